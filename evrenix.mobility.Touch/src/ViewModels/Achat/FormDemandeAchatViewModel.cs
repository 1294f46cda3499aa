/*
 * Drives a purchase-request form. Create builds a new request from an optional parent intervention
 * and article, looking up a stock relation for the article first. Init, BindToView and
 * LoadPersonnalisation then fill the form fields and set which fields are visible, required or
 * read-only. The selection commands push list pages, and their callbacks write the chosen
 * intervention, store, supplier or delivery address into both Entity and the bound fields. Submit
 * validates, copies the fields back into Entity, saves, then navigates back.
 * HasModificationFormulaire is set by Create and by each edit, and is cleared only after a
 * successful save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Etablissement;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.Touch.ViewModels.ReceptionAchat;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using core;
using data;
using static data.Referentiel;
using static engine.Sync;
using Xamarin.Forms;
using evrenix.mobility.Touch.ViewForms.Intervention;
using evrenix.mobility.Touch.ViewForms.Etablissement;
using evrenix.mobility.Touch.ViewForms.ReceptionAchat;
using evrenix.mobility.Touch.ViewForms.Achat;
using engine;
using evrenix.mobility.Touch.ViewModels.Parc;

namespace evrenix.mobility.Touch.ViewModels.Achat
{
    using Etablissement = dao.Etablissement;
    using Intervention = dao.Intervention;
    using LigneDepense = dao.LigneDepense;
    using Article = dao.Article;
    public class FormDemandeAchatViewModel : DemandeAchatViewModel
    {
        public bool IsDA { get; private set; } = true;

        /// <summary>
        /// True when Create received no article. LoadPersonnalisation then makes the Article field
        /// not required (Article.Required is its negation).
        /// </summary>
        public bool IsArticleLibre { get; private set; } = true;

        /// <summary>
        /// Passed in by Create. When true, Create skips the fallback lookup of a current
        /// intervention, and LoadPersonnalisation makes the intervention field read-only.
        /// </summary>
        public bool IsInterventionReadOnly { get; private set; } = false;

        private DateTime _dateReceptionView;
        private TimeSpan _heureReceptionView;

        /// <summary>
        /// Display text for the linked intervention: its unique id, or a "not synchronised" label
        /// when the intervention is still to be created or its id contains a hyphen.
        /// </summary>
        private string _interventionId;
        public string InterventionId
        {
            get => _interventionId;
            set => SetProperty(ref _interventionId, value);
        }

        /// <summary>
        /// -1 means no unit is selected. Submit copies the selected item's Id into UniteAchatVente
        /// only when this is above -1.
        /// </summary>
        private int _uniteAchatVenteIndex = -1;
        public int UniteAchatVenteIndex
        {
            get => _uniteAchatVenteIndex;
            set => SetProperty(ref _uniteAchatVenteIndex, value);
        }

        /// <summary>
        /// Filled by LoadUnitesAchatVente, which appends without clearing. Calling it twice
        /// therefore lists each unit twice.
        /// </summary>
        private ObservableCollection<ModelItem> _uniteAchatVenteDataSource = new ObservableCollection<ModelItem>();
        public ObservableCollection<ModelItem> UniteAchatVenteDataSource
        {
            get => _uniteAchatVenteDataSource;
            set => SetProperty(ref _uniteAchatVenteDataSource, value);
        }

        public DateTime DateReceptionView
        {
            get => _dateReceptionView;
            // .Date drops any time carried by the picked value, so the hour comes only from
            // _heureReceptionView.
            set
            {
                SetProperty(ref _dateReceptionView, value);
                DateAchatVente = value.Date.Add(_heureReceptionView);
            }
        }

        /// <summary>
        /// The date setter keeps the current time, and this setter applies a new time to the current
        /// date. For example, date 2024-03-05 then 14:30 gives 2024-03-05 14:30. The equality check
        /// means setting the same time again does not re-add it.
        /// </summary>
        public TimeSpan HeureReceptionView
        {
            get => _heureReceptionView;
            set
            {
                if (value != _heureReceptionView)
                {
                    SetProperty(ref _heureReceptionView, value);
                    DateAchatVente = DateAchatVente.Date.Add(value);
                }
            }
        }

        private bool _isFormulaireLoading = false;
        public bool IsFormulaireLoading
        {
            get => _isFormulaireLoading;
            set => SetProperty(ref _isFormulaireLoading, value);
        }

        /// <summary>
        /// Set by Create, by the quantity commands and by the selection callbacks, except the
        /// delivery-address one. Cleared only after a successful save in Submit.
        /// </summary>
        private bool _hasModificationFormulaire = false;
        public bool HasModificationFormulaire
        {
            get => _hasModificationFormulaire;
            set => SetProperty(ref _hasModificationFormulaire, value);
        }

        public ICommand IncrementQuantityCommand { set; get; }
        public ICommand DecrementQuantityCommand { set; get; }

        public ICommand LoadUnitesAchatVenteCommand { set; get; }
        public ICommand SelectAdresseLivraisonCommand { set; get; }
        public ICommand SelectMagasinCommand { set; get; }
        public ICommand SelectInterventionCommand { set; get; }
        public ICommand SelectFournisseurCommand { set; get; }
        public ICommand SubmitCommand { set; get; }

        /// <summary>
        /// Submit is wrapped in an AsyncCommand so its task is awaited by the command. The other
        /// commands run synchronously on the calling thread.
        /// </summary>
        public FormDemandeAchatViewModel()
        {
            // Commands
            IncrementQuantityCommand = new Command(IncrementQuantity);
            DecrementQuantityCommand = new Command(DecrementQuantity);
            LoadUnitesAchatVenteCommand = new Command(LoadUnitesAchatVente);
            SelectAdresseLivraisonCommand = new Command(SelectAdresseLivraison);
            SelectMagasinCommand = new Command(SelectMagasin);
            SelectInterventionCommand = new Command(SelectIntervention);
            SelectFournisseurCommand = new Command(SelectFournisseur);
            SubmitCommand = new AsyncAwaitBestPractices.MVVM.AsyncCommand(Submit);
        }

        /// <summary>
        /// Hides the base Init. It binds the view and starts the personalization load right after
        /// starting the base initialization, and returns only the base task. The
        /// LoadPersonnalisation task is not awaited here, so its field rules may be applied after
        /// this method returns. When no supplier is set, the supplier label falls back to the
        /// select-supplier prompt.
        /// </summary>
        public virtual new Task Init(DemandeAchat da)
        {
            var task = base.Init(da);
            BindToView();
            LoadPersonnalisation();
            Title = Trad.demande_achat.UpperFirstChar();
            FournisseurLibelle = Entity.Fournisseur?.Libelle ?? Trad.select_fournisseur.UpperFirstChar();
            return task;
        }

        public override void BindToView()
        {
            base.BindToView();
            // An empty or missing address label is replaced by a prompt string. BindToEntity
            // recognizes that same string and clears it before saving.
            AdresseLivraisonLibelle = string.IsNullOrEmpty(Entity.AdresseLivraison?.Libelle) ? Trad.select_adresse_reception.UpperFirstChar() : Entity.AdresseLivraison?.Libelle;
            // The hyphen check treats ids containing "-" as not yet synchronised. Such an
            // intervention shows the translated label instead of its id.
            if (Entity?.ImputationIntervention != null)
                InterventionId = Entity.ImputationIntervention.ToCreate || Entity.ImputationIntervention.GetUniqueId().Contains("-") ? Trad.non_synchronise.UpperFirstChar() : Entity?.ImputationIntervention?.GetUniqueId();
            // Date before time: setting the date keeps the current time part of DateAchatVente,
            // and the next line sets the entity's time.
            DateReceptionView = Entity.DateAchatVente.Date;
            HeureReceptionView = Entity.DateAchatVente.TimeOfDay;
        }
        public override void BindToEntity()
        {
            // Clears the placeholder prompt so the base binding does not store the prompt text as
            // the delivery address label.
            if (AdresseLivraisonLibelle == Trad.select_adresse_reception.UpperFirstChar())
            {
                AdresseLivraisonLibelle = string.Empty;
            }
            base.BindToEntity();
        }

        /// <summary>
        /// The selected unit must be copied before CheckMandatory, because the unit is a required
        /// field. On a validation failure, Entity is not touched and the method returns false. On
        /// success, the request is forced to the direct-purchase type and saved, and the page is
        /// closed. The finally block resets IsLoading on every path, including exceptions.
        /// </summary>
        private async Task<bool> Submit()
        {
            IsLoading = true;
            try
            {
                if (UniteAchatVenteIndex > -1)
                {
                    UniteAchatVente = UniteAchatVenteDataSource[UniteAchatVenteIndex].Id;
                }
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }
                else
                {
                    BindToEntity();
                    Entity.TypeAchatVente = CodeLibelles.TypeAchatVente.ObjAchatDirect;
                    // The article's label is overwritten with the request's label, so edits to the
                    // request label carry over to the linked article before saving.
                    if (Entity.Article != null)
                    {
                        Entity.Article.Libelle = Entity.Libelle;
                    }
                    if (Entity.Save())
                    {
                        HasModificationFormulaire = false;
                        Toast.Show(Toast.EBadge.INFO, Trad.success_da.UpperFirstChar());
                    }
                    else
                    {
                        Toast.Show(Toast.EBadge.ERROR, Trad.error_da.UpperFirstChar());
                        return false;
                    }
                    // Navigation back happens only after a successful save. Both failure paths
                    // return false before reaching here, leaving the form open.
                    AbstractAppManager.Instance.Back(true);
                }
            }
            finally
            {
                IsLoading = false;
            }

            return true;
        }

        /// <summary>
        /// A request whose imputed intervention has any read-only state other than Not cannot be
        /// deleted. The user gets a warning and false is returned. Any other object, or a request
        /// without an intervention, goes to the base Delete.
        /// </summary>
        public override async Task<bool> Delete(DomainObject objToDeleted, bool notifyUser = true)
        {
            if (objToDeleted is DemandeAchat da)
            {
                if (da.ImputationIntervention != null && InterventionFactory.Factory.IsReadOnly(da.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not)
                {
                    Toast.Show(Toast.EBadge.WARNING, Trad.intervention_readonly.UpperFirstChar());
                    return false;
                }
            }
            return await base.Delete(objToDeleted, notifyUser);
        }

        /// <summary>
        /// Builds a new request and initializes the form from it. The stock lookup first tries a
        /// relation matched by the article's id. If none is found, it takes the first relation for
        /// that article whose article has at least one proposed store. When a relation is found,
        /// its article replaces the one passed in, and its management unit becomes the purchase
        /// unit. Otherwise the article's proposed unit is used.
        /// </summary>
        public void Create(DomainObject parentObject, Article article, bool isInterventionReadOnly = false)
        {
            RelQteArticleMagasin stock = null;
            IsArticleLibre = article == null;
            IsInterventionReadOnly = isInterventionReadOnly;
            HasModificationFormulaire = true;
            if (stock == null)
            {
                if (article != null)
                {
                    Filtre filtre = new Filtre("RelQteArticleMagasin");
                    filtre.AddFiltreAttribute("Id", article.Id + "!");
                    if (DataManager.Offline.Has(filtre, 1))
                    {
                        stock = DataManager.Offline.GetObject<RelQteArticleMagasin>(filtre);
                    }
                    else
                    {
                        Filtre filtre2 = new Filtre("RelQteArticleMagasin");
                        filtre2.AddFiltreAttribute("ArticleId", article.Id + "!");
                        stock = DataManager.Offline.GetObjects<RelQteArticleMagasin>(filtre2).Where((RelQteArticleMagasin rel) => StockFactory.Factory.RechercherMagasin(rel.Article).Count() >= 1).FirstOrDefault();
                    }
                }
                if (stock != null)
                {
                    article = stock.Article;
                }
            }
            // With no parent intervention and no read-only flag, the request is imputed to the
            // current activity's intervention if there is one, or else to the factory's current
            // intervention. With the read-only flag set and no parent, it stays without an
            // intervention.
            var intervention = parentObject as Intervention;
            if (intervention == null && !isInterventionReadOnly)
            {
                intervention = WorkflowIntervention.Instance.ActiviteCourante?.Intervention != null ? WorkflowIntervention.Instance.ActiviteCourante?.Intervention : InterventionFactory.Factory.Entity;
            }
            var demandeAchat = DomainObjectFactory.NewObject<DemandeAchat>();
            demandeAchat.Statut = Statuts.DemandeAchat.ObjEnvoyee;
            demandeAchat.ImputationIntervention = intervention;
            demandeAchat.ImputationEtablissement = intervention?.Adresse;
            demandeAchat.Article = article;
            // The date starts at DateTime.MinValue. BindToView then splits it into a date part and
            // a time part of 00:00 for the pickers.
            demandeAchat.DateAchatVente = DateTime.MinValue;
            demandeAchat.ImputationPersonne = engine.Sync.Engine.CurrentUser;
            demandeAchat.QuantiteAchatVente = 1;
            demandeAchat.Stock = stock;
            demandeAchat.UniteAchatVente = stock != null ? stock.UniteGestion : demandeAchat.Article?.UniteGestionProposee;
            demandeAchat.Libelle = demandeAchat.Article?.Libelle ?? string.Empty;
            demandeAchat.Designation = demandeAchat.Article?.Designation ?? string.Empty;
            // The Task returned by Init is not awaited, so Create returns before the base
            // initialization finishes.
            Init(demandeAchat);
        }

        /// <summary>
        /// The form becomes read-only if the intervention is read-only in any degree, or if the
        /// status is DAPRISECPT. It also becomes read-only for DAVALIDEE or DAVALIDEPT unless the
        /// option "option.achat.autorisationModificationDaValidee" is true (default false). The
        /// personalization rules are then loaded off the UI thread. The fixed settings after the
        /// await are applied last, so they override whatever the loaded rules said for those
        /// fields.
        /// </summary>
        protected virtual async Task<bool> LoadPersonnalisation()
        {
            Personnalisation.ReadOnly = false;
            if (Entity.ImputationIntervention != null && InterventionFactory.Factory.IsReadOnly(Entity.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not)
            {
                Personnalisation.ReadOnly = true;
            }

            if (Entity.StatutId == "DAPRISECPT" || ((Entity.StatutId == "DAVALIDEE" || Entity.StatutId == "DAVALIDEPT") && !ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.achat.autorisationModificationDaValidee", false))) Personnalisation.ReadOnly = true;

            var ret = await Task.Run(() =>
            {
                Dictionary<string, string> variables = new Dictionary<string, string>();
                // Each property of ModelDemandeAchat becomes a variable. A trailing "Id" is
                // dropped from the name, so "FournisseurId" becomes "Fournisseur". The value is
                // the property read from Entity.Model as a string, or empty when Entity or the
                // value is null.
                foreach (var property in typeof(ModelDemandeAchat).GetRuntimeProperties())
                {
                    string libelle = property.Name;
                    if (libelle.EndsWith("Id")) { libelle = libelle.Substring(0, libelle.Length - 2); }
                    variables[libelle] = Entity != null ? property.GetValue(Entity.Model)?.ToString() ?? string.Empty : string.Empty;
                }

                var personnalisationModel = LoadPersonnalisation("DemandeAchat", variables);
                Personnalisation.Load(personnalisationModel);
                return true;
            });
            Personnalisation.Acheteur.Required = false;
            Personnalisation.ImputationEtablissement.Required = false;
            Personnalisation.Libelle.Visible = true;
            Personnalisation.Article.Visible = false;
            Personnalisation.Libelle.Required = true;
            Personnalisation.Article.Required = !IsArticleLibre;
            Personnalisation.QuantiteAchatVente.Required = true;
            Personnalisation.UniteAchatVente.Required = true;
            Personnalisation.Article.ReadOnly = true;
            Personnalisation.ImputationIntervention.ReadOnly = IsInterventionReadOnly;
            // Only the label becomes read-only for these three statuses. The other fields keep the
            // rules set above.
            if (Entity.StatutId == "DAENCMDE" || Entity.StatutId == "DASOLDEMAN" || Entity.StatutId == "DASOLDEREC")
                Personnalisation.Libelle.ReadOnly = true;

            return ret;
        }

        /// <summary>
        /// Loads every management unit from the offline store into the picker. The index is set to
        /// the position of the unit matching UniteAchatVente. For example, if the match is the
        /// third unit added, the index is 2. With no match, the index stays as it was.
        /// </summary>
        private void LoadUnitesAchatVente()
        {
            var unitesGestion = DataManager.Offline.GetObjects<DomainObject>(Filtres.GetUniteGestionFiltre());

            foreach (UniteGestion uniteGestion in unitesGestion)
            {
                UniteAchatVenteDataSource.Add(new ModelItem() { Id = uniteGestion.Id, Tag = uniteGestion.Code, Title = uniteGestion.Libelle });
                if (uniteGestion.Id == UniteAchatVente)
                {
                    UniteAchatVenteIndex = UniteAchatVenteDataSource.Count - 1;
                }
            }

            // Explicit notifications make the picker re-read both the list and the index after the
            // loop has filled them.
            RaisePropertyChange("UniteAchatVenteDataSource");
            RaisePropertyChange("UniteAchatVenteIndex");
        }

        private void IncrementQuantity()
        {
            QuantiteAchatVente += 1;
            HasModificationFormulaire = true;
        }

        private void DecrementQuantity()
        {
            // Floors the quantity at zero: 1 becomes 0, and 0 stays 0.
            QuantiteAchatVente = QuantiteAchatVente - 1 >= 0 ? QuantiteAchatVente - 1 : 0;
            HasModificationFormulaire = true;
        }

        /// <summary>
        /// Two sources are used. When a parc is current, the list holds that parc's interventions
        /// whose status is to-do, in progress or prepared. Otherwise it holds the interventions
        /// referenced by time-entry lines, filtered on the same three statuses and deduplicated by
        /// unique id, keeping the first. Either list is sorted newest planned start first, with
        /// ties broken by descending unique id. The current imputation is marked as focused.
        /// </summary>
        private void SelectIntervention()
        {
            var interventions = new List<Intervention>();
            if (ParcFactory.Factory.Entity != null)
            {
                var filtre = new Filtre("Intervention");
                filtre.AddFiltreAttribute("Statut", string.Join("|", Statuts.Intervention.CodeAFaire, Statuts.Intervention.CodeEnCours, Statuts.Intervention.CodePreparee));
                filtre.AddFiltreAttribute("CodeParc", ParcFactory.Factory.CodeParc);
                interventions.AddRange(DataManager.Offline.GetObjects<Intervention>(filtre));
            }
            else
            {
                var ptgs = DataManager.Offline.GetObjects<LigneDepense>(Filtres.GetPointagesFiltre()).Where(ptg => ptg.ImputationInterventionId != null).ToList();
                interventions.AddRange(ptgs.Select(ptg => ptg.ImputationIntervention));
                interventions = interventions.FindAll(x => x.StatutId == Statuts.Intervention.CodeAFaire || x.StatutId == Statuts.Intervention.CodePreparee || x.StatutId == Statuts.Intervention.CodeEnCours);
                interventions = interventions.GroupBy(x => x.GetUniqueId()).Select(x => x.First()).ToList();
            }
            interventions = interventions.OrderByDescending(x => x.DebutPrevu).ThenByDescending(x => x.GetUniqueId()).ToList();
            var items = new List<ModelItem>();
            foreach (var intervention in interventions)
            {
                // The client name comes from the intervention's address. When that is empty, the
                // parc's address is built from its path instead.
                string client = string.IsNullOrEmpty(intervention.Adresse?.Nom) ? ParcFactory.Factory.AdresseParc(intervention.ParcChemin, intervention.ParcCheminCourt) : intervention.Adresse.Nom;
                items.Add(new ModelIntervention() { Persistent = intervention, Tag = intervention.GetUniqueId(), Title = intervention.Libelle, Description = intervention.DescriptifDemande, ClientLibelle = client, ParcLibelle = ParcUtils.LibelleParc(intervention.ParcCheminCourt), Date = intervention.DebutPrevu, Focused = intervention.GetUniqueId() == ImputationIntervention });
            }

            var model = new SelectionInterventionViewModel();
            model.Init(Trad.interventions.UpperFirstChar(), items, SelectIntervention_CallBack, false, false);
            var appView = new SelectionInterventionView() { BindingContext = model };
            // The page push is queued on the main thread, so this method returns before the page
            // is shown.
            Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(appView));
        }

        /// <summary>
        /// For an Intervention, updates the entity and all four bound fields and marks the form
        /// modified. Any other value, including null, changes nothing and returns false. The
        /// selection page is popped in both cases.
        /// </summary>
        private bool SelectIntervention_CallBack(object o)
        {
            bool ret = false;
            if (o != null && o is Intervention)
            {
                var module = o as Intervention;
                Entity.ImputationIntervention = module;
                InterventionId = module.ToCreate || module.GetUniqueId().Contains("-") ? Trad.non_synchronise.UpperFirstChar() : module.GetUniqueId();
                ImputationIntervention = module.GetUniqueId();
                ImputationInterventionLibelle = module.Libelle;
                HasModificationFormulaire = true;
                ret = true;
            }
            else
            {
                ret = false;
            }
            Back();
            return ret;
        }

        /// <summary>
        /// Stores come only from StockFactory's proposals for the request's article. With exactly
        /// one proposal, a warning is shown instead of a list. With none, for instance when there
        /// is no article, an empty list page is still opened.
        /// </summary>
        private void SelectMagasin()
        {
            var data = new List<ModelItem>();
            if (Entity.Article != null)
            {
                var magasinsProposes = StockFactory.Factory.RechercherMagasin(Entity?.Article);
                foreach (var magasin in magasinsProposes)
                {
                    data.Add(new ModelItem() { Id = magasin.Id, Focused = magasin.Id == Magasin, Title = magasin.Libelle });
                }
            }
            if (data.Count == 1)
            {
                Toast.Show(Toast.EBadge.WARNING, Trad.aucune_autre_proposition_dispo.UpperFirstChar());
            }
            else
            {
                var model = new SelectionViewModel();
                model.Init(Trad.magasin.UpperFirstChar(), data, SelectMagasin_CallBack, false, false);
                var view = new SelectionMagasinView() { BindingContext = model };
                Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            }
        }

        /// <summary>
        /// The chosen store is reloaded from the offline store by its id. If that lookup returns
        /// null, nothing changes, the result is false, and the page is still popped.
        /// </summary>
        private bool SelectMagasin_CallBack(object o)
        {
            bool ret = false;
            if (o != null && o is ModelItem)
            {
                var magasinModel = o as ModelItem;
                var magasin = DataManager.Offline.GetObject<Magasin>("Magasin", magasinModel.Id);

                if (magasin != null)
                {
                    Entity.Magasin = magasin;
                    Magasin = Entity?.Magasin?.Id ?? string.Empty;
                    MagasinLibelle = Entity?.Magasin?.Libelle ?? string.Empty;
                    HasModificationFormulaire = true;
                    ret = true;
                }
            }
            else
            {
                ret = false;
            }
            Back();
            return ret;
        }

        /// <summary>
        /// Lists all suppliers from the offline store as items carrying the Etablissement itself,
        /// sorted by name, with the current supplier focused.
        /// </summary>
        private void SelectFournisseur()
        {
            var listEtablissement = DataManager.Offline.GetObjects<Etablissement>(Filtres.GetFournisseursFiltre());
            var data = new List<ModelItem>();
            data.AddRange(listEtablissement.Select(r => new ModelItem { Persistent = r, Tag = r.Id, Title = r.Nom, Focused = r.Id == Fournisseur, SubTitle = string.Empty }).OrderBy(x => x.Title));
            var model = new SelectionEtablissementViewModel();
            model.Init(Trad.fournisseurs, data, SelectFournisseur_CallBack, string.IsNullOrEmpty(Fournisseur), true);
            var view = new SelectionEtablissementView() { BindingContext = model };
            App.CurrentPage.Navigation.PushAsync(view);
        }

        /// <summary>
        /// An Etablissement becomes the entity's supplier. Any other value clears the bound
        /// supplier id, restores the prompt label and still marks the form modified, but returns
        /// false.
        /// </summary>
        private bool SelectFournisseur_CallBack(object o)
        {
            var ret = false;
            if (o != null && o is Etablissement)
            {
                var fournisseur = o as Etablissement;
                if (fournisseur != null)
                {
                    Entity.Fournisseur = fournisseur;
                    Fournisseur = Entity?.Fournisseur?.Id ?? string.Empty;
                    FournisseurLibelle = Entity?.Fournisseur?.Libelle ?? string.Empty;
                    HasModificationFormulaire = true;
                    ret = true;
                }
            }
            else
            {
                HasModificationFormulaire = true;
                Fournisseur = null;
                FournisseurLibelle = Trad.select_fournisseur.UpperFirstChar();
            }
            Back();
            return ret;
        }

        private void SelectAdresseLivraison()
        {
            var selectionAdresse = new ListeReceptionnerAchatViewModel();
            selectionAdresse.Init(SelectAdresseLivraison_CallBack, AdresseLivraison);
            var view = new ListeReceptionnerAchatView() { BindingContext = selectionAdresse };
            App.CurrentPage.Navigation.PushAsync(view);
        }

        /// <summary>
        /// An Etablissement becomes the delivery address. If it has no label, the prompt is shown,
        /// which BindToEntity later clears. Any other value removes the address from the entity and
        /// resets the bound fields. Neither branch changes HasModificationFormulaire.
        /// </summary>
        private bool SelectAdresseLivraison_CallBack(object o)
        {
            var ret = false;
            if (o is Etablissement)
            {
                Entity.AdresseLivraison = o as Etablissement;
                AdresseLivraison = Entity.AdresseLivraison?.Id ?? string.Empty;
                AdresseLivraisonLibelle = Entity.AdresseLivraison?.Libelle ?? Trad.select_adresse_reception.UpperFirstChar();
                ret = true;
            }
            else
            {
                Entity.AdresseLivraison = null;
                AdresseLivraison = string.Empty;
                AdresseLivraisonLibelle = Trad.select_adresse_reception.UpperFirstChar();
            }
            Back();
            return ret;
        }


    }
}
