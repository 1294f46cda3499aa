/*
 * Drives the create and edit form for a free quote line: quantity, unit price, discount, sale
 * type, unit and the parc the line is charged to. Create builds a new line prefilled from an
 * article or article-establishment link, then Init binds it, loads field settings and resolves the
 * imputation parc from its code or id. The type and unit pickers keep an index into their lists,
 * -1 meaning no selection, and Submit maps those indexes back to ids before validating. After the
 * line is saved, Submit also recomputes and saves the quote header amount from the top-level
 * lines. Parc selection goes through an ArboParcView whose callback checks the chosen parc type
 * and fills the imputation fields on the main thread.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using engine;
using EngineSync = engine.Sync;
using Microsoft.AppCenter.Crashes;
using service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.Touch.ViewForms;
using evrenix.mobility.Touch.ViewForms.Parc;
using evrenix.mobility.Touch.ViewModels.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using static data.Referentiel;
using static ZenriVan.Data.Referentiel;

namespace evrenix.mobility.Touch.ViewModels.Devis.FormLigneDevis
{
    using Article = dao.Article;
    using CodeLibelle = dao.CodeLibelle;
    using System.ComponentModel;
    using System.Net.WebSockets;
    using System.Reflection;
    using evrenix.mobility.Touch.ViewModels.Common;
    using static data.Referentiel;
    using data;

    public class FormLigneDevisViewModel : LigneDevisViewModel
    {
        /// <summary>
        /// Guards only the background settings load; the read-only test in LoadPersonnalisation
        /// still runs on every call.
        /// </summary>
        private bool _persoLoaded = false;
        private bool _hasModificationFormulaire = false;
        public bool HasModificationFormulaire
        {
            get => _hasModificationFormulaire;
            set => SetProperty(ref _hasModificationFormulaire, value);
        }

        private bool _isFormulaireLoading = false;
        
        public bool IsFormulaireLoading
        {
            get => _isFormulaireLoading;
            set => SetProperty(ref _isFormulaireLoading, value);
        }
        
        /// <summary>
        /// Stored by Init; it sets the modification flag there, and Submit decides a line is new
        /// from Entity.ToCreate and its Numero instead.
        /// </summary>
        private bool _creationMode = false;
        
        public dao.Devis Devis { get; private set; }
        public ElementParc ImputationParcObject { get; private set; }

        /// <summary>
        /// Stays -1 until LoadTypesAchatVente finds the line's current type. Submit reads the list
        /// at this index with no range check, so with -1 the indexer throws and the catch shows the
        /// not-saved toast.
        /// </summary>
        private int _typeAchatVenteIndex = -1;

        public int TypeAchatVenteIndex
        {
            get => _typeAchatVenteIndex;
            set => SetProperty(ref _typeAchatVenteIndex, value);
        }

        private ObservableCollection<ModelItem> _typeAchatVenteDataSource = new ObservableCollection<ModelItem>();

        public ObservableCollection<ModelItem> TypeAchatVenteDataSource
        {
            get => _typeAchatVenteDataSource;
            set => SetProperty(ref _typeAchatVenteDataSource, value);
        }


        /// <summary>
        /// Updated through its backing field by LoadUnitesAchatVente; Submit maps -1 to a null unit
        /// instead of failing.
        /// </summary>
        private int _uniteAchatVenteIndex = -1;

        public int UniteAchatVenteIndex
        {
            get => _uniteAchatVenteIndex;
            set => SetProperty(ref _uniteAchatVenteIndex, value);
        }

        private ObservableCollection<ModelItem> _uniteAchatVenteDataSource = new ObservableCollection<ModelItem>();

        public ObservableCollection<ModelItem> UniteAchatVenteDataSource
        {
            get => _uniteAchatVenteDataSource;
            set => SetProperty(ref _uniteAchatVenteDataSource, value);
        }
        
        /// <summary>
        /// Computed from ImputationParc and ImputationParcObject, so each method that changes them
        /// raises this name by hand; an empty id falls back to the select-parc prompt.
        /// </summary>
        public string TitleImputationParc => !string.IsNullOrEmpty(ImputationParc)
            ? ImputationParcObject?.LibelleAppellation
            : Trad.select_parc.UpperFirstChar();

        public string IconeImputationParc => ParcFactory.GetIconeParc(ImputationParcObject);
        
        public ICommand SubmitCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand LoadCommand { get; set; }
        public ICommand SelectImputationParcCommand { get; set; }
        public ICommand ClearImputationParcCommand { get; set; }
        public ICommand DecrementQuantityCommand { get; set; }
        public ICommand IncrementQuantityCommand { get; set; }
        public ICommand CalculateMontantCommand { get; set; }

        public FormLigneDevisViewModel() : base()
        {
            SubmitCommand = new Command(Submit);
            CancelCommand = new Command(Cancel);
            SelectImputationParcCommand = new Command(SelectImputationParc);
            ClearImputationParcCommand = new Command(ClearImputationParc);
            // Any quantity below 1 becomes 0, so it never goes negative; 3 becomes 2. Both
            // quantity buttons mark the form modified and recompute Montant at once.
            DecrementQuantityCommand = new Command(() =>
            {
                if (QuantiteAchatVente < 1)
                {
                    QuantiteAchatVente = 0;
                }
                else
                {
                    QuantiteAchatVente -= 1;
                }
                HasModificationFormulaire = true;
                CalculateMontant();
            });
            IncrementQuantityCommand = new Command(() =>
            {
                QuantiteAchatVente += 1;
                HasModificationFormulaire = true;
                CalculateMontant();
            });
            CalculateMontantCommand = new Command(CalculateMontant);
            
            // Null when DevisFactory's Persistent object is not a dao.Devis; the status check in
            // LoadPersonnalisation then makes the form read-only.
            Devis = DevisFactory.Factory.Persistent as dao.Devis;
        }

        public virtual Task Init(LigneDevis ligneDevis, bool creationMode = false)
        {
            // BindToView runs before LoadPersonnalisation, so the property values the form shows
            // are already in place when LoadPersonnalisation reads NoteCalculPrix and Article
            // after its background step.
            var task = base.Init(ligneDevis);
            BindToView();
            LoadPersonnalisation();
            Title = Trad.ligne_devis.UpperFirstChar();
            _creationMode = creationMode;
            HasModificationFormulaire = _creationMode;
            
            if (!string.IsNullOrEmpty(ligneDevis.CodeImputationParc) || !string.IsNullOrEmpty(ligneDevis.ImputationParcId))
            {
                // The parc code takes priority: with a code the parc comes from ParcFactory, and
                // only a line without a code is looked up offline by ImputationParcId.
                ImputationParcObject = string.IsNullOrEmpty(ligneDevis.CodeImputationParc) ? DataManager.Offline.GetObject<ElementParc>("ElementParc", ligneDevis.ImputationParcId) : ParcFactory.GetParcFromCodeParc(ligneDevis.CodeImputationParc);
                
                this.RaisePropertyChange(nameof(IconeImputationParc));
                this.RaisePropertyChange(nameof(TitleImputationParc));
            }
            
            return task;
        }

        public override void BindToView()
        {
            base.BindToView();
            // The entity keeps the discount as a fraction and the form shows a percentage: 0.15 is
            // shown as 15, and BindToEntity divides by 100 on the way back.
            Remise = Entity.Remise * 100;
        }
        
        public override void BindToEntity()
        {
            base.BindToEntity();
            Entity.Remise = Remise / 100;
        }

        public async void LoadPersonnalisation()
        {
            Personnalisation.ReadOnly = false;

            // Editable only when the status is CodeCree, or CodeEnvoye with the sent-quote option
            // on. Convert.ToBoolean on the option text reads null as false and throws on text
            // other than true or false.
            if (Devis?.Statut?.Code != Statuts.Devis.CodeCree && !(Devis?.Statut?.Code == Statuts.Devis.CodeEnvoye && Convert.ToBoolean(ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.autoriserModifDevisEnvoye"))))
            {
                Personnalisation.ReadOnly = true;
                HasModificationFormulaire = false;
            }

            // The status test above runs again on each call, but the field settings load only once
            // per instance.
            if (_persoLoaded) return;

            var success = await Task.Run(() =>
            {
                var dico = new Dictionary<string, string>();

                foreach (var prop in typeof(ModelLigneDevis).GetRuntimeProperties())
                {
                    var propertyName = prop.Name;
                    if (propertyName.EndsWith("Id"))
                    {
                        propertyName = propertyName.Substring(0, propertyName.Length - 2);
                    }

                    // Trailing Id is stripped from each property name to form the key, and a
                    // missing entity or null value gives an empty string.
                    dico[propertyName] = Entity is null ? string.Empty : prop.GetValue(Entity.Model)?.ToString() ?? string.Empty;
                }

                var perso = LoadPersonnalisation("LigneDevis", dico, "");
                Personnalisation.Load(perso);
                
                _persoLoaded = true;
                
                return true;
            });
            
            // These overrides run after the await, after Load, so they win over the loaded
            // settings; a call that stops at the guard above skips them.
            Personnalisation.Article.ReadOnly = true;
            Personnalisation.Montant.ReadOnly = true;
            Personnalisation.NoteCalculPrix.ReadOnly = true;
            Personnalisation.TypeAchatVente.Required = true;
            Personnalisation.Libelle.Required = true;
            Personnalisation.UniteAchatVente.Required = true;
            // The price stays optional only when the option text is exactly Autoriser; any other
            // value, null included, makes it required.
            Personnalisation.PrixUnitaire.Required =
                ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.autorisationPrixNul") == "Autoriser" ? false : true;

            if (Article == null)
            {
                Personnalisation.Article.Required = false;
            }
            // The article field is always hidden here, and it is not required when no article is
            // bound.
            Personnalisation.Article.Visible = false;


            // Create puts a non-empty note on lines built from an article-establishment link,
            // which keeps this field visible for them.
            if (string.IsNullOrEmpty(NoteCalculPrix)) Personnalisation.NoteCalculPrix.Visible = false;

            Personnalisation.ImputationParc.Required = true;

        }

        /// <summary>
        /// Keeps only the three sale types listed in the condition, in the order the sync engine
        /// returns them. Items are appended to whatever the collection already holds, and the index
        /// points at the line's current type when it is among them.
        /// </summary>
        public void LoadTypesAchatVente()
        {

            foreach (CodeLibelle typeAchatVente in EngineSync.GetCodesLibelle(SCodeClasse.CL_TYPE_ACHAT_VENTE))
            {
                if (typeAchatVente == CodeLibelles.TypeAchatVente.ObjVenteFR || typeAchatVente == CodeLibelles.TypeAchatVente.ObjVentePiece || typeAchatVente == CodeLibelles.TypeAchatVente.ObjVenteService)
                {
                    TypeAchatVenteDataSource.Add(new ModelItem() { Id = typeAchatVente.Id, Tag = typeAchatVente.Code, Title = typeAchatVente.Libelle });
                    if (typeAchatVente.Id == TypeAchatVente) TypeAchatVenteIndex = TypeAchatVenteDataSource.Count - 1;
                }
            }
            RaisePropertyChange("TypeAchatVenteDataSource");
            RaisePropertyChange(nameof(TypeAchatVenteIndex));
        }

        public void LoadUnitesAchatVente()
        {
            // When the offline list is empty, the device can connect and local data is not recent
            // enough, one filter sync runs and the list is read again; otherwise the offline
            // result is used as is.
            var list = DataManager.Offline.GetObjects<DomainObject>(Filtres.GetUniteGestionFiltre(), 0);
            if ((list == null || list.Count == 0) && EvrenixServices.CanConnect && !DomainObjectFactory.HaveLocalData(DomainObjectFactory.GetLocalFiltre(Filtres.GetUniteGestionFiltre().GetUniqueId()), 5))
            {
                //si derniere sync > 5 mn on retente une sync!
                EngineSync.Engine.SyncFiltre(Filtres.GetUniteGestionFiltre());
                list = DataManager.Offline.GetObjects<DomainObject>(Filtres.GetUniteGestionFiltre(), 0);
            }
            try
            {
                // A list still null after the retry makes this loop throw, which goes to the
                // logging below. Items are added through the backing fields, so change notices for
                // the list and index are raised once afterwards.
                foreach (UniteGestion uniteGestion in list)
                {
                    _uniteAchatVenteDataSource.Add(new ModelItem() { Id = uniteGestion.Id, Tag = uniteGestion.Code, Title = uniteGestion.Libelle });
                    if (uniteGestion.Id == UniteAchatVente) _uniteAchatVenteIndex = _uniteAchatVenteDataSource.Count - 1;
                }

                //pour éviter des problèmes de thread avec Lambda
                Device.BeginInvokeOnMainThread(() =>
                {
                    RaisePropertyChange("UniteAchatVenteDataSource");
                    RaisePropertyChange(nameof(UniteAchatVenteIndex));
                });
            }

            catch (Exception ex)
            {
                // Logs and reports the error with the current list size and index, then rethrows,
                // so the caller still sees the failure.
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.ERROR, "LoadUnitesAchatVente", "Erreur chargement Unités", ex, true);
                Crashes.TrackError(ex, new Dictionary<string, string>()
                {
                    {"Unite dataSource", $"{UniteAchatVenteDataSource?.Count ?? 0}"},
                    {"Unite Index", $" {UniteAchatVenteIndex}"}
                });
                throw ex;
            }
        }

        /// <summary>
        /// Builds the tree picker rooted at an address parc and opens it; the chosen parc comes
        /// back through SelectImputationParc_ParcSelected.
        /// </summary>
        public async void SelectImputationParc()
        {
            // Racine arbo parc
            ElementParc racine = null;

            // Si pas de parc sélectionné, on affiche le parc sur lequel à été lancé la création de la ligne
            if (ImputationParcObject == null && DevisFactory.Factory.LignesData.OfType<LigneDevis>().Any(x => !string.IsNullOrEmpty(x.CodeImputationParc)))
                racine = ParcFactory.Factory.RechercheParcAdresse(DevisFactory.Factory.LignesData.OfType<LigneDevis>()
                    .FirstOrDefault(x => !string.IsNullOrEmpty(x.CodeImputationParc)).ImputationParc);
            // Sinon on affiche le parc sur lequel est imputé la ligne
            else if(ImputationParcObject != null)
            {
                racine = ParcFactory.Factory.RechercheParcAdresse(ImputationParcObject);
            }

            var vm = new ArboParcViewModel();
            // Passes the root id, the current selection id, the selection callback and the two
            // titles; the other arguments are left null or false.
            vm.Init(racine?.GetUniqueId(), null, ImputationParcObject?.GetUniqueId(), null, null, false, false, false
                , SelectImputationParc_ParcSelected
                , null
                , Trad.ligne_devis.UpperFirstChar()
                , Trad.select_parc.UpperFirstChar()
                , null);

            ArboParcView view = new ArboParcView() { BindingContext = vm };

            // On pousse dans un Thread compatile avec l'affichage
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.CurrentPage.Navigation.PushAsync(view);
            });
        }


        /// <summary>
        /// On contrôle le type du parc sélectionné et on le selectionne s'il correspond au type autorisé
        /// </summary>
        /// <param name="domainObject"></param>
        /// <returns></returns>
        public bool SelectImputationParc_ParcSelected(DomainObject domainObject)
        {
            // Anything that is not an ElementParc is refused with no message, and the form is left
            // as it was.
            if (domainObject == null || !(domainObject is ElementParc)) return false;

            ElementParc parc = domainObject as ElementParc;
            
            // Si c'est pas un parc classique, adresse, tech ou imputable qu'on est pas en bien
            if (!((parc?.TypeElementParc?.Code ?? string.Empty) == CodeLibelles.TypeElementParc.CodeAdresse || (parc?.TypeElementParc?.Code ?? string.Empty) == CodeLibelles.TypeElementParc.CodeSurTech || (parc?.TypeElementParc?.Code ?? string.Empty) == CodeLibelles.TypeElementParc.CodeTechMachine || (parc?.TypeElementParc?.Code ?? string.Empty) == CodeLibelles.TypeElementParc.CodeReparable))
            {
                Toast.Show(Toast.EBadge.ERROR, String.Format(Trad.error_mauvais_parc_ligne_devis.UpperFirstChar(), parc?.TypeElementParc?.Libelle));
                return false;
            }
            
            
            
            // The picker is closed first; the field updates are queued to the main thread, so true
            // is returned before they run.
            Back();
            
            MainThread.BeginInvokeOnMainThread(() =>
            {
                HasModificationFormulaire = true;
                ImputationParcObject = parc;
                // Sets the id, label, code and object together, so the title, the icon and the
                // code Submit passes to the quote header all point to the same parc.
                ImputationParc = parc.Id;
                ImputationParcLibelle = parc.LibelleAppellation;

                CodeImputationParc = parc.CodeParc;

                this.RaisePropertyChange(nameof(IconeImputationParc));
                this.RaisePropertyChange(nameof(TitleImputationParc));
            });
            
            return true;
        }

        public void ClearImputationParc()
        {
            // Clearing the id makes TitleImputationParc fall back to the select-parc prompt, and a
            // null object gives the default icon from ParcFactory.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ImputationParcObject = null;
                ImputationParc = string.Empty;
                CodeImputationParc = string.Empty;

                HasModificationFormulaire = true;
                this.RaisePropertyChange(nameof(IconeImputationParc));
                this.RaisePropertyChange(nameof(TitleImputationParc));
            });
        }
        private void Cancel()
        {
            // Rebinding from the entity drops the unsaved edits, including the discount, which is
            // converted back to a percentage.
            BindToView();
            HasModificationFormulaire = false;
            AbstractAppManager.Instance.Back(true);
        }
        private void Submit()
        {
            IsLoading = true;
            try
            {
                // The picker selections are copied into the bound properties before
                // CheckMandatory, so validation sees the chosen type and unit.
                TypeAchatVente = TypeAchatVenteDataSource[TypeAchatVenteIndex].Id;
                UniteAchatVente = UniteAchatVenteIndex > -1 ? UniteAchatVenteDataSource[UniteAchatVenteIndex].Id : null;

                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.erreur_validation_message.UpperFirstChar());
                    return;
                }
                BindToEntity();

                // TryParse gives 0 for a null or non-numeric Numero, so a new line with no number
                // yet also gets the created status and a creation date.
                int.TryParse(Entity.Numero, out int numero);
                if (Entity.ToCreate && (Entity.Numero == "0" || numero == 0))
                {
                    Entity.Statut = data.Referentiel.Statuts.LigneDevis.ObjCree;
                    Entity.DateCreation = DateTime.Now;
                }

                if (Entity.Save()) 
                {
                    if (Entity.Entete != null)
                    {
                        DevisFactory.AddImputationCodeParc(CodeImputationParc, Entity.Entete);
                        DevisFactory.Factory.LoadLignes();
                        // Sums only top-level lines, those with no Mere: lines of 100 and 50 with
                        // a child line of 20 give a header amount of 150. MontantTTC is then reset
                        // to 0 before the header is saved.
                        Entity.Entete.Montant = DevisFactory.Factory.LignesData.Where(l =>
                                                    (l as LigneDevis).Mere == null).Sum(l => (l as LigneDevis).Montant);
                        ((ModelDevis)Entity.Entete.Model).MontantTTC = 0;

                        Entity.Entete.Save();
                    }

                    Toast.Show(Toast.EBadge.INFO, Trad.modifications_enregistrees.UpperFirstChar());
                    AbstractAppManager.Instance.Back(true);
                    HasModificationFormulaire = false;
                }
                else
                {
                    // A save that returns false and an exception show the same not-saved toast,
                    // and the modification flag stays set in both cases.
                    Toast.Show(Toast.EBadge.ERROR, Trad.ligne_devis_non_enregistre.UpperFirstChar());
                }
            }
            catch (Exception ex)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.ligne_devis_non_enregistre.UpperFirstChar());
            }
            finally
            {
                IsLoading = false;
            }
        }

        public void Create(DomainObject parentObject, DomainObject article = null, CustomRelArticleEtablissement relArticleEtablissement = null, string imputationParcId = null)
        {

            var ligneDevis = DomainObjectFactory.NewObject<LigneDevis>();

            if (!string.IsNullOrEmpty(imputationParcId))
            {
                // The parc code comes from the parc found offline, and is set to an empty string
                // when no parc matches the id.
                ligneDevis.ImputationParc = DataManager.Offline.GetObject<ElementParc>("ElementParc", imputationParcId);
                ligneDevis.CodeImputationParc = ligneDevis.ImputationParc?.CodeParc ?? string.Empty;
            }

            ligneDevis.Entete = parentObject as dao.Devis;
            ligneDevis.TypeLigne = CodeLibelles.TypeLigneDevis.ObjLibre;

            DevisFactory.Factory.LoadLignes();
            ligneDevis.NumeroOrdre = DevisFactory.Factory.LignesData.Count + 1;

            // Values from the article-establishment link are applied first, so an article given as
            // well replaces the unit with its proposed unit.
            if(relArticleEtablissement != null)
            {
                ligneDevis.PrixUnitaire = relArticleEtablissement.PrixUnitaire;
                ligneDevis.NoteCalculPrix = "¤";
                ligneDevis.UniteAchatVente = relArticleEtablissement.Unite;
                ligneDevis.Remise = relArticleEtablissement.Remise;
                ligneDevis.Delai = relArticleEtablissement.Delai;
            }
            
            if (article is Article)
            {
                Article domainArticle = article as Article;
                ligneDevis.Article = domainArticle;
                ligneDevis.Designation = domainArticle?.Designation ?? string.Empty;
                ligneDevis.Libelle = domainArticle.Libelle;
                ligneDevis.UniteAchatVente = domainArticle.UniteGestionProposee;
            }

            // Derived from the article, which may be null when no article was given; the quantity
            // then starts at 1.
            ligneDevis.TypeAchatVente =
                DevisFactory.Factory.GetTypeAchatVenteFromTypeArticle(ligneDevis.Article, null);
            ligneDevis.QuantiteAchatVente = 1;

            // Creation mode marks the form as modified from the start, so the new line counts as
            // unsaved until it is submitted.
            Init(ligneDevis, true);
        }

        private void CalculateMontant()
        {
            // Remise is a percentage here: a price of 20, a quantity of 3 and a discount of 10
            // give 60 × 0.9 = 54.00. Math.Round to two places sends midpoints to the even digit,
            // so 2.125 becomes 2.12.
            Montant = Math.Round((PrixUnitaire * QuantiteAchatVente) * (1 - (Remise / 100)), 2);
        }
    }
}
