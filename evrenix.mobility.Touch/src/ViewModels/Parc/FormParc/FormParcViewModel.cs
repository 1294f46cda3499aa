/*
 * A view model for an ElementParc edit form. It splits the entity's date-time values into separate
 * date and time fields for pickers and joins them back. It loads pick lists (criticality,
 * inventory state, manufacturers) on background tasks and publishes them on the main thread. It
 * builds a category-grouped list of complement properties with header rows, and fills the text
 * fields named by CurrentField from barcode or NFC scans. Init runs the base Init, then Load, then
 * BindToView, while Submit checks mandatory fields before BindToEntity. HasModificationFormulaire
 * and HasModificationComplements record unsaved edits, and complement edits arrive through the
 * "saveComplements" message.
 */
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Popup;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Complements;
using evrenix.mobility.Touch.ViewModels.Etablissement;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using engine;
using Plugin.NFC;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Parc.FormParc
{
    using Article = dao.Article;
    using CodeLibelle = dao.CodeLibelle;
    using Etablissement = dao.Etablissement;
    /// <summary>
    /// Extends ElementParcViewModel, whose properties (Fabricant, Article, Criticite, the
    /// entity-side dates, QuantiteInstallee and others) are read and written throughout; this class
    /// adds view-only splitting, pick lists, complements and scanning on top of them.
    /// </summary>
    public class FormParcViewModel : ElementParcViewModel
    {
        /// <summary>
        /// Backing flag only; the public getter also looks at ComplementsLoaded, so the two must be
        /// read together.
        /// </summary>
        private bool _complementsLoading;

        /// <summary>
        /// Reads true only while loading is flagged and the complements are not yet loaded: once
        /// ComplementsLoaded is true this returns false even if the backing flag is still set.
        /// </summary>
        public bool IsComplementsLoading
        {
            get { return _complementsLoading && !ComplementsLoaded; }
            set { SetProperty(ref _complementsLoading, value); }
        }

        /// <summary>
        /// Holds the form field a scan result should go to: "RefExterne", "NumeroSerie" or
        /// "Appellation". Any other value means a scan result is not written to any field.
        /// </summary>
        private string _currentField = string.Empty;
        public string CurrentField
        {
            get => _currentField;
            set => SetProperty(ref _currentField, value);
        }

        /// <summary>
        /// Guards LoadComplements against reloading; it is set true on the main thread after the
        /// list is published, and the refresh command clears it to force a new load.
        /// </summary>
        public bool ComplementsLoaded { get; set; }

        /// <summary>
        /// Unsaved-change flags for the complements tab and the main form, exposed through the
        /// properties below.
        /// </summary>
        private bool _hasModificationComplements = false;
        private bool _hasModificationFormulaire = false;
        private bool _isFormulaireLoading = false;

        public bool IsFormulaireLoading
        {
            get => _isFormulaireLoading;
            set => SetProperty(ref _isFormulaireLoading, value);
        }

        /// <summary>
        /// Set true when a complement view model sends "saveComplements" or the matching command
        /// runs; set false after a load or refresh.
        /// </summary>
        public bool HasModificationComplements
        {
            get => _hasModificationComplements;
            set
            {
                // Setting false always sends "saveComplementsDone" afterwards, even if the flag
                // was already false, because the return value of SetProperty is not checked.
                SetProperty(ref _hasModificationComplements, value);
                /* si on annule le changement dans le PopUp d'enregistrement du/des onglet(s) "Complements", 
                 * on propage ce statut au ViewModel global */
                if (!value)
                {
                    NotifyComplementsSaveDone();
                }
            }
        }

        /// <summary>
        /// Set true by scan results and by manufacturer or supplier selection so the view can offer
        /// saving.
        /// </summary>
        public bool HasModificationFormulaire
        {
            get => _hasModificationFormulaire;
            set
            {
                SetProperty(ref _hasModificationFormulaire, value);
            }
        }

        /// <summary>
        /// Mixes header rows (IsHeader with a category label) and property rows; LoadComplements
        /// replaces the whole collection on the main thread rather than editing it in place.
        /// </summary>
        private ObservableCollectionFast<FormComplementsViewModel> _complements = new ObservableCollectionFast<FormComplementsViewModel>();
        public ObservableCollectionFast<FormComplementsViewModel> ComplementsDataSource
        {
            get
            {
                return _complements;
            }
            set
            {
                SetProperty(ref _complements, value);
            }
        }

        /// <summary>
        /// View-side halves of three entity dates: each date field holds the day and each time
        /// field holds the time of day, and setters recombine them into DateMiseEnService,
        /// DateFinDeService and DateFinGarantie.
        /// </summary>
        private TimeSpan _heureMiseEnServiceView;
        private TimeSpan _heureFinDeServiceView;
        private TimeSpan _heureFinGarantieView;
        private DateTime _dateMiseEnServiceView;
        private DateTime _dateFinDeServiceView;
        private DateTime _dateFinGarantieView;

        public DateTime DateMiseEnServiceView
        {
            get => _dateMiseEnServiceView;
            set
            {
                // The new day is combined with the current time field: a picked day at midnight
                // with HeureMiseEnServiceView at 14:30 gives DateMiseEnService on that day at
                // 14:30.
                SetProperty(ref _dateMiseEnServiceView, value);

                // Clearing the date to DateTime.MinValue also zeroes the time, so the combined
                // value stays at MinValue instead of MinValue plus a leftover time.
                if (value.Equals(DateTime.MinValue))
                {
                    HeureMiseEnServiceView = TimeSpan.Zero;
                }
                DateMiseEnService = value + HeureMiseEnServiceView;
            }
        }

        public TimeSpan HeureMiseEnServiceView
        {
            get => _heureMiseEnServiceView;
            set
            {

                // Only a real change updates the combined value, which keeps the date part taken
                // from DateMiseEnService (not from the view field) and replaces its time of day.
                if (value != _heureMiseEnServiceView)
                {
                    SetProperty(ref _heureMiseEnServiceView, value);
                    DateMiseEnService = DateMiseEnService.Date + value;
                }
            }
        }
        /// <summary>
        /// Any value up to the fixed cutoff built here counts as no date, which covers
        /// DateTime.MinValue and other early placeholders.
        /// </summary>
        public bool DateMiseEnServiceIsNull => DateMiseEnServiceView <= new DateTime(1900, 1, 1);

        public DateTime DateFinDeServiceView
        {
            get => _dateFinDeServiceView;
            set
            {

                // Same date and time recombination as DateMiseEnServiceView, applied to
                // DateFinDeService.
                SetProperty(ref _dateFinDeServiceView, value);

                if (value.Equals(DateTime.MinValue))
                {
                    HeureFinDeServiceView = TimeSpan.Zero;
                }
                DateFinDeService = value + HeureFinDeServiceView;
            }
        }

        public TimeSpan HeureFinDeServiceView
        {
            get => _heureFinDeServiceView;
            set
            {

                // Changes only the time of day of DateFinDeService, keeping its current date.
                if (value != _heureFinDeServiceView)
                {
                    SetProperty(ref _heureFinDeServiceView, value);
                    DateFinDeService = DateFinDeService.Date + value;
                }
            }
        }

        /// <summary>
        /// Same cutoff test as DateMiseEnServiceIsNull, on the end-of-service date.
        /// </summary>
        public bool DateFinDeServiceIsNull => DateFinDeServiceView <= new DateTime(1900, 1, 1);

        public TimeSpan HeureFinGarantieView
        {
            get => _heureFinGarantieView;
            set
            {

                // Changes only the time of day of DateFinGarantie, keeping its current date.
                if (value != _heureFinGarantieView)
                {
                    SetProperty(ref _heureFinGarantieView, value);
                    DateFinGarantie = DateFinGarantie.Date + value;
                }
            }
        }

        public DateTime DateFinGarantieView
        {
            get => _dateFinGarantieView;
            set
            {
                // Same recombination as the other date fields: MinValue also zeroes the time, then
                // DateFinGarantie becomes day plus time.
                SetProperty(ref _dateFinGarantieView, value);

                if (value.Equals(DateTime.MinValue))
                {
                    HeureFinGarantieView = TimeSpan.Zero;
                }
                DateFinGarantie = value + HeureFinGarantieView;
            }
        }

        /// <summary>
        /// Same cutoff test, on the warranty end date.
        /// </summary>
        public bool DateFinGarantieIsNull => DateFinGarantieView <= new DateTime(1900, 1, 1);

        /// <summary>
        /// -1 means no selection; a non-negative value indexes CriticiteDataSource, so that list
        /// must already be set before the index, as LoadCriticite does.
        /// </summary>
        private int _criticiteIndex = -1;
        public int CriticiteIndex
        {
            get => _criticiteIndex;
            set
            {
                SetProperty(ref _criticiteIndex, value);
                // Negative values leave Criticite as it is; otherwise the selected item's Tag, the
                // code Id, becomes the stored value.
                if (value > -1)
                    Criticite = CriticiteDataSource[value].Tag.ToString();
            }
        }

        /// <summary>
        /// Same rule as CriticiteIndex, applied to EtatInventaireDataSource and EtatInventaire.
        /// </summary>
        private int _etatInventaireIndex = -1;
        public int EtatInventaireIndex
        {
            get => _etatInventaireIndex;
            set
            {
                SetProperty(ref _etatInventaireIndex, value);
                if (value > -1)
                    EtatInventaire = EtatInventaireDataSource[value].Tag.ToString();
            }
        }

        /// <summary>
        /// Items built by LoadCriticite, with Tag holding the code Id that CriticiteIndex copies
        /// into Criticite.
        /// </summary>
        private List<ModelItem> _criticiteDataSource = new List<ModelItem>();
        public List<ModelItem> CriticiteDataSource
        {
            get => _criticiteDataSource;
            set => SetProperty(ref _criticiteDataSource, value);
        }

        /// <summary>
        /// Items built by LoadEtatInventaire, used by EtatInventaireIndex in the same way.
        /// </summary>
        private List<ModelItem> _etatInventaireDataSource = new List<ModelItem>();
        public List<ModelItem> EtatInventaireDataSource
        {
            get => _etatInventaireDataSource;
            set => SetProperty(ref _etatInventaireDataSource, value);
        }

        /// <summary>
        /// Refilled in place by LoadFabricants and handed to the selection page by SelectFabricant,
        /// so its contents are those of the latest load.
        /// </summary>
        private readonly List<ModelItem> _listFabricants = new List<ModelItem>();

        public ICommand HasModificationComplementsCommand { get; set; }
        public ICommand SelectFabricantCommand { get; set; }
        public ICommand SelectFournisseurCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand RefreshComplementsCommand { get; set; }
        public ICommand IncrementQuantiteInstalleeCommand { get; set; }
        public ICommand DecrementQuantiteInstalleeCommand { get; set; }
        public ICommand LoadCriticiteCommand { get; set; }
        public ICommand LoadEtatInventaireCommand { get; set; }

        public ICommand ScanRefExterneCommand { get; set; }
        public ICommand ScanNumeroSerieCommand { get; set; }
        public ICommand ScanAppellationCommand { get; set; }

        /// <summary>
        /// Wires the commands; the three scan commands only differ in the field name they pass,
        /// which must match the names tested in OnScannerResult and NFCScannerAsync.
        /// </summary>
        public FormParcViewModel()
        {
            // données du formulaire
            HasModificationComplementsCommand = new Command(() => HasModificationComplements = true);
            SelectFabricantCommand = new Command(SelectFabricant);
            SubmitCommand = new AsyncCommand(Submit);
            // Order matters: clearing the modification flag sends "saveComplementsDone", and
            // clearing ComplementsLoaded is what stops LoadComplements from returning at once.
            RefreshComplementsCommand = new Command(async () =>
            {
                IsRefreshing = true;
                HasModificationComplements = false;
                ComplementsLoaded = false;
                await LoadComplements();
                IsRefreshing = false;
            });
            IncrementQuantiteInstalleeCommand = new Command(IncrementQuantiteInstallee);
            DecrementQuantiteInstalleeCommand = new Command(DecrementQuantiteInstallee);
            LoadCriticiteCommand = new Command(LoadCriticite);
            LoadEtatInventaireCommand = new Command(LoadEtatInventaire);
            ScanRefExterneCommand = new Command(() =>
            {
                // The returned task is not awaited, so the command returns as soon as the scan
                // flow has started.
                ScannerAsync("RefExterne");
            });
            ScanNumeroSerieCommand = new Command(() =>
            {
                ScannerAsync("NumeroSerie");
            });
            ScanAppellationCommand = new Command(() =>
            {
                ScannerAsync("Appellation");
            });
        }

        /// <summary>
        /// The task from the base Init is returned without being awaited here, so Load and
        /// BindToView run right after it starts, not after it finishes.
        /// </summary>
        public virtual Task Init(ElementParc dao)
        {
            Task task = base.Init(dao);

            // Initialisation des données
            Load();

            BindToView();

            return task;
        }

        /// <summary>
        /// Fills the view fields from the entity after the base binding: placeholder labels when no
        /// manufacturer or supplier is set, split date and time fields, and article-derived values.
        /// </summary>
        public override void BindToView()
        {
            base.BindToView();

            // A null id shows the translated prompt; otherwise the label set by the base binding
            // is kept.
            FabricantLibelle = (Fabricant == null) ? Trad.select_fabricant.UpperFirstChar() : FabricantLibelle;
            FournisseurLibelle = (Fournisseur == null) ? Trad.fournisseur.UpperFirstChar() : FournisseurLibelle;
            // Each date is set before its time: the date setter combines with the previous time,
            // then the time setter puts in the entity's time if it differs, so the combined value
            // ends equal to the entity's.
            DateMiseEnServiceView = Entity.DateMiseEnService.Date;
            HeureMiseEnServiceView = Entity.DateMiseEnService.TimeOfDay;
            DateFinDeServiceView = Entity.DateFinDeService.Date;
            HeureFinDeServiceView = Entity.DateFinDeService.TimeOfDay;
            DateFinGarantieView = Entity.DateFinGarantie.Date;
            HeureFinGarantieView = Entity.DateFinGarantie.TimeOfDay;

            // When the item belongs to an article, the manufacturer reference and manufacturer
            // come from the article read from the offline store; if that lookup returns null the
            // values from the base binding remain.
            if (!string.IsNullOrEmpty(Article))
            {
                Article tArticle = DataManager.Offline.GetObject<Article>("Article", Article);
                if (tArticle != null)
                {
                    ReferenceFabricant = tArticle.RefFabricant;
                    Fabricant = tArticle.Fabricant?.Libelle;
                }
            }
        }

        /// <summary>
        /// When an article is set, the manufacturer reference and manufacturer are first reset from
        /// the entity's stored values, so those values, and not the ones taken from the article in
        /// BindToView, go to the base BindToEntity.
        /// </summary>
        public override void BindToEntity()
        {
            if (!string.IsNullOrEmpty(Article))
            {
                ReferenceFabricant = Entity.ReferenceFabricant;
                Fabricant = Entity.FabricantId;
            }

            base.BindToEntity();
        }

        /// <summary>
        /// Builds the variables for form customisation and loads its rules. ReadOnly is cleared on
        /// the calling thread before the work moves to a background task, and the result is true
        /// whenever the task completes.
        /// </summary>
        protected virtual async Task<bool> LoadPersonnalisation()
        {
            Personnalisation.ReadOnly = false;
            return await Task.Run(() =>
            {
                Dictionary<string, string> bindVariables = new Dictionary<string, string>();

                // On rajoute les variables métiers au dictionaire
                foreach (PropertyInfo propertyInfo in typeof(ModelElementParc).GetRuntimeProperties())
                {
                    string name = propertyInfo.Name;
                    if (name.EndsWith("Id"))
                    {
                        // A trailing "Id" is removed so "FabricantId" becomes the key "Fabricant";
                        // a property named exactly "Id" yields an empty key, and if two names
                        // reduce to the same key the one enumerated later wins.
                        name = name.Substring(0, name.Length - 2);
                    }
                    // Null property values and a null Entity both give an empty string, so every
                    // key gets a value.
                    bindVariables[name] = Entity != null ? propertyInfo.GetValue(Entity.Model)?.ToString() ?? "" : "";
                }

                List<PersonnalisationModel> models = LoadPersonnalisation("ElementParc", bindVariables, "");
                Personnalisation.Load(models);
                // Si formulaire fils de famille d'articles
                if (!string.IsNullOrEmpty(Article))
                {
                    Personnalisation.ReferenceFabricant.ReadOnly = true;
                    Personnalisation.ReferenceFabricant.Required = false;
                    Personnalisation.Fabricant.ReadOnly = true;
                    Personnalisation.Fabricant.Required = false;
                }

                return true;
            });
        }

        /// <summary>
        /// Builds the complements list on a background task and publishes it on the main thread. It
        /// returns at once when ComplementsLoaded is true.
        /// </summary>
        protected virtual async Task LoadComplements()
        {
            if (ComplementsLoaded)
            {
                return;
            }

            await Task.Run(() =>
            {
                // The factory calls load the property relations and their values; ComplementsData
                // and ProprietesData are read from the factory afterwards.
                IsComplementsLoading = true;
                ParcFactory.Factory.LoadComplements();
                ParcFactory.Factory.GetDataSource(() =>
                {
                    return ParcFactory.Factory.LoadProprietes();
                });

                // liste des composants du formulaire sera dans cette liste
                var newList = new List<FormComplementsViewModel>();

                //////////////////////////////////////////////////////////////
                //  TRIER SELON CATEGORIE, NumeroOrdre (origine Websynpro) //
                ////////////////////////////////////////////////////////////

                var CategorieAndNumeroOrdreSorted = ParcFactory.Factory
                    .ComplementsData
                        .OrderBy(r => r.Propriete?.CategoriePropriete?.NumeroOrdre ?? 0)
                        .ThenBy(r => r.Propriete?.CategoriePropriete?.Libelle ?? "")
                        .ThenBy(r => r.NumeroOrdre) // utilisation des numéros d'odres de Websynpro
                        .ThenBy(r => r.Propriete?.Libelle);

                // The save permission lookup defaults to true; it decides whether rows not marked
                // read-only by their relation can be edited.
                string permission = "droit.ElementParc.cmd.enregistrer";
                bool readOnly = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation(permission, true);

                // Trie et ajout des scalaires dans la liste
                foreach (RelPropriete relPropriete in CategorieAndNumeroOrdreSorted)
                {
                    // Relations without a property or marked not visible are skipped and get no
                    // row.
                    if (relPropriete?.Propriete == null)
                    {
                        continue; // exception a remonter ?
                    }

                    // Exclu les scalaires non visibles
                    if (!relPropriete.Visible)
                    {
                        continue;
                    }

                    // Finds an existing value whose Description is this property; without one, the
                    // row is built from the bare property so it can still be filled in.
                    ProprieteValeur valeur = (ProprieteValeur)ParcFactory.Factory.ProprietesData
                        .Find(x => ((ProprieteValeur)x).Description == relPropriete.Propriete);

                    var vm = new FormComplementsViewModel();

                    if (valeur != null)
                    {
                        // enrichi ViewModel avec sa valeur
                        vm.Init(valeur);
                    }
                    else
                    {
                        // n'est pas encore enrichi d'une valeur
                        vm.Init(relPropriete.Propriete);
                    }

                    vm.Required = relPropriete.Obligatoire;
                    // A relation marked read-only always gives a read-only row; otherwise the row
                    // is read-only only when the save permission is false.
                    vm.ReadOnly = relPropriete.LectureSeule ? relPropriete.LectureSeule : !readOnly;
                    vm.BindToView();
                    vm.Owner = newList; // mise a jour url plugin sur copie si vm ou copie dans newList?
                    newList.Add(vm);
                }

                // Groupage des scalaires visibles par catégorie
                var sortedGroup = newList
                    .GroupBy(a => a.DescriptionModel.Entity.CategoriePropriete?.Libelle ?? "");

                // Génération du formulaire trié par catégorie avec header par catégorie
                List<FormComplementsViewModel> actionsAndScalars = new List<FormComplementsViewModel>();
                // Each category becomes a header row followed by its property rows: rows a1, a2 in
                // category A and b1 in B give [A, a1, a2, B, b1].
                foreach (var sortedScalarsByCategorie in sortedGroup)
                {
                    actionsAndScalars.Add(new FormComplementsViewModel()
                    {
                        IsHeader = true,
                        Header = sortedScalarsByCategorie.Key
                    });
                    actionsAndScalars.AddRange(sortedScalarsByCategorie.ToList());
                }


                // Publishing on the main thread keeps collection and flag changes on the UI
                // thread, and the final reset of HasModificationComplements also sends
                // "saveComplementsDone".
                Device.BeginInvokeOnMainThread(() =>
                {
                    ComplementsDataSource = new ObservableCollectionFast<FormComplementsViewModel>(actionsAndScalars);

                    ComplementsLoaded = true;
                    IsComplementsLoading = false;

                    /* La propriété d'énregistrement actif passe a 'false' apres le traitement
                    afin d'activer le changement d'état du bouton d'énregistrement 
                    a l'affichage de l'onglet sur la page MasterDetail */
                    HasModificationComplements = false;
                });
            });
        }

        /// <summary>
        /// Reloads the manufacturer list from offline establishments flagged as manufacturers,
        /// sorted by Nom. It returns true on success and false on any exception, in which case
        /// SelectFabricant does not open the picker.
        /// </summary>
        protected async Task<bool> LoadFabricants()
        {
            return await Task.Run(() =>
                {
                    try
                    {
                        // Récupération des fabricants
                        Filtre filtre = new Filtre("Etablissement");
                        filtre.AddFiltreAttribute("Fabricant", true);
                        List<Etablissement> fabricants = DataManager.Offline.GetObjects<Etablissement>(filtre);

                        // Clearing comes after the query, so a failing query leaves the previous
                        // list untouched; a failure while adding leaves it partly filled.
                        _listFabricants.Clear();
                        IEnumerable<Etablissement> enumerable = fabricants.OrderBy(x => x.Nom);
                        foreach (Etablissement fabricant in enumerable)
                        {
                            // Tag holds the unique id for selection, and Focused marks the current
                            // manufacturer so the picker can highlight it.
                            _listFabricants.Add(new ModelItem(fabricant)
                            {
                                Tag = fabricant.GetUniqueId(),
                                Title = fabricant.NomComplet,
                                Focused = fabricant?.Id == Fabricant
                            });
                        }

                        return true;
                    }
                    catch (Exception)
                    {
                        // ignored
                    }

                    return false;
                }
            );
        }

        /// <summary>
        /// Builds the criticality items on a background task and records the position of the
        /// current Criticite, or -1 when none matches; with duplicate ids the last match is kept.
        /// </summary>
        protected async void LoadCriticite()
        {
            await Task.Run(() =>
            {
                var index = -1;
                var _listCriticitesModels = new List<ModelItem> { };

                var codesLibelle = Sync.GetCodesLibelle(SCodeClasse.CL_CRITICITE);
                foreach (CodeLibelle code in codesLibelle)
                {
                    _listCriticitesModels.Add(new ModelItem { SortKey = "", Tag = code.Id, Title = code.Libelle, Id = code.GetUniqueId() });
                    if (Criticite == code.Id)
                        index = (_listCriticitesModels.Count - 1);
                }

                // The list is assigned before the index because the index setter reads the item at
                // that position from CriticiteDataSource.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    CriticiteDataSource = _listCriticitesModels;
                    CriticiteIndex = index;
                });
            });
        }

        /// <summary>
        /// Same flow as LoadCriticite for the inventory state code list and EtatInventaire.
        /// </summary>
        protected async void LoadEtatInventaire()
        {
            await Task.Run(() =>
            {
                var index = -1;
                var _listEtatsInventaireModels = new List<ModelItem> { };

                var codesLibelle = Sync.GetCodesLibelle(SCodeClasse.CL_ETAT_INVENTAIRE);
                foreach (CodeLibelle code in codesLibelle)
                {
                    _listEtatsInventaireModels.Add(new ModelItem { SortKey = "", Tag = code.Id, Title = code.Libelle, Id = code.GetUniqueId() });
                    if (EtatInventaire == code.Id)
                        index = (_listEtatsInventaireModels.Count - 1);
                }

                // List first, index second, for the same reason as in LoadCriticite.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    EtatInventaireDataSource = _listEtatsInventaireModels;
                    EtatInventaireIndex = index;
                });
            });
        }

        /// <summary>
        /// Tells subscribers that the complements modification state was reset.
        /// </summary>
        private void NotifyComplementsSaveDone()
        {
            MessagingCenter.Send(this, "saveComplementsDone");
        }

        /// <summary>
        /// Asks each property row to drop its message subscriptions; header rows are built with
        /// only IsHeader and Header, so they are skipped.
        /// </summary>
        public void UnsubscribeComplements()
        {
            if (ComplementsDataSource.Count > 0)
            {
                foreach (FormComplementsViewModel vm in ComplementsDataSource)
                {
                    if (vm.IsHeader)
                    {
                        continue;
                    }

                    // Définir la portée du message du ViewModel "enfants"
                    vm.MessageUnsubscribe();
                }
            }
        }

        /// <summary>
        /// Any complement row sending "saveComplements" marks the complements tab as modified;
        /// MessageUnsubscribe removes this subscription.
        /// </summary>
        public void MessageSubscribe()
        {
            /* Enregistrement des modifications dans le caddie sur "OnDisappearing" */
            MessagingCenter.Subscribe(this, "saveComplements", (FormComplementsViewModel sender) =>
            {
                HasModificationComplements = true;
            });
        }

        public void MessageUnsubscribe()
        {
            MessagingCenter.Unsubscribe<FormComplementsViewModel>(this, "saveComplements");
        }

        /// <summary>
        /// Records the target field before scanning, since the result arrives later through a
        /// callback. Android shows a popup to choose NFC or camera scanning; other platforms go
        /// straight to the camera scanner.
        /// </summary>
        public virtual async Task ScannerAsync(string targetField)
        {
            CurrentField = targetField;

            if (Device.RuntimePlatform == Device.Android)
            {
                ScannerPopup popupScanner = new ScannerPopup();

                // A new popup and handler are created for each call, so a handler from an earlier
                // scan is not reused.
                popupScanner.ScanTypeSelected += OnScanTypeClicked;
                MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushPopupAsync(popupScanner));

            }
            else
            {
                ClassicScannerAsync();
            }
        }

        /// <summary>
        /// Starts the chosen scan without awaiting it and closes the popup in every case, including
        /// unknown choices, which start nothing.
        /// </summary>
        private async void OnScanTypeClicked(object sender, string scanTypeSelected)
        {
            if (scanTypeSelected == "NFC")
            {
                NFCScannerAsync();
            }
            else if (scanTypeSelected == "ScanClassic")
            {
                ClassicScannerAsync();
            }
            await Application.Current.MainPage.Navigation.RemovePopupPageAsync((Rg.Plugins.Popup.Pages.PopupPage)sender);
        }
        /// <summary>
        /// Opens the platform scanner; its callback passes the result to OnScannerResult through
        /// background work after the pause described below.
        /// </summary>
        public virtual async Task ClassicScannerAsync()
        {
            AbstractAppManager.Instance.Scanner((content, barcodeFormat) =>
            {
                AppManagerAccess.Manager.BackgroundWork(() =>
                {
                    // Ajouter un delai entre fermeture du scanner et récupération du code
                    Thread.Sleep(500);
                    OnScannerResult(content, barcodeFormat);
                });
            });
        }
        /// <summary>
        /// Does nothing unless NFC is supported, available and enabled. The global NFC handler is
        /// detached so the next tag goes only to this form, and the finally block attaches it again
        /// on every path through the try.
        /// </summary>
        public virtual async Task NFCScannerAsync()
        {
            if (CrossNFC.IsSupported && CrossNFC.Current.IsAvailable && CrossNFC.Current.IsEnabled)
            {
                CrossNFC.Current.OnMessageReceived -= ViewModelBase.NFCService.OnNFCMessageReceivedGlobal;
                var messageReceivedTaskCompletionSource = new TaskCompletionSource<ITagInfo>();
                // Detaches itself after the first tag and completes the wait, unless the popup was
                // already dismissed and the wait cancelled.
                void OnMessageReceived(ITagInfo tagInfo)
                {
                    CrossNFC.Current.OnMessageReceived -= OnMessageReceived;

                    if (messageReceivedTaskCompletionSource.Task.Status != TaskStatus.Canceled)
                    {
                        messageReceivedTaskCompletionSource.SetResult(tagInfo);
                    }
                }
                CrossNFC.Current.OnMessageReceived += OnMessageReceived;
                try
                {
                    NFCPopup popupNFC = new NFCPopup(
                        Trad.nfc_lecture_attente
                        .UpperFirstChar());

                    // Tapping outside the popup cancels a wait that has not completed; the await
                    // below then throws TaskCanceledException, which is caught and ignored.
                    void NFCPopup_BackgroundClicked()
                    {
                        if (!messageReceivedTaskCompletionSource.Task.IsCompleted)
                        {
                            CrossNFC.Current.OnMessageReceived -= OnMessageReceived;
                            messageReceivedTaskCompletionSource.TrySetCanceled();
                        }
                    }
                    popupNFC.BackgroundClickedCommand = new Command(NFCPopup_BackgroundClicked);
                    MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushPopupAsync(popupNFC));
                    // Waits for either a tag or a cancellation; the popup is closed afterwards
                    // without awaiting the close.
                    ITagInfo tagInfo = await messageReceivedTaskCompletionSource.Task;
                    Navigation.RemovePopupPageAsync(popupNFC); //Ferme le PopUpNFC

                    if (tagInfo != null)
                    {
                        // The tag's serial number goes into the field named by CurrentField and
                        // the form is marked modified; an empty serial number only shows an error
                        // toast.
                        if (!string.IsNullOrEmpty(tagInfo.SerialNumber))
                        {
                            if (CurrentField.Equals("RefExterne"))
                            {
                                RefExterne = tagInfo.SerialNumber;
                            }
                            else if (CurrentField.Equals("NumeroSerie"))
                            {
                                NumeroSerie = tagInfo.SerialNumber;
                            }
                            else if (CurrentField.Equals("Appellation"))
                            {
                                Appellation = tagInfo.SerialNumber;
                            }

                            HasModificationFormulaire = true;
                        }
                        else
                        {
                            Toast.Show(Toast.EBadge.ERROR, Trad.nfc_aucun_enregistrement_texte
                                .UpperFirstChar());
                        }
                    }
                }
                catch (TaskCanceledException)
                {
                    // On gère pas ce cas(on annule)
                }
                catch (Exception ex)
                {
                    // Other failures are logged and shown as a toast; the global handler is still
                    // restored in finally.
                    Diagnostic.Log(Diagnostic.ELevelLog.Error, Trad.nfc_erreur_lecture.UpperFirstChar() + " : ", ex.Message);
                    Toast.Show(Toast.EBadge.ERROR, Trad.nfc_erreur_lecture.UpperFirstChar());
                }
                finally
                {
                    // sans annulation
                    CrossNFC.Current.OnMessageReceived += ViewModelBase.NFCService.OnNFCMessageReceivedGlobal;
                }
            }
        }

        /// <summary>
        /// Receives results from ClassicScannerAsync. Only QR, Code 39, Code 128 and EAN-13 results
        /// are used; other formats show an invalid-type toast, and empty contents leave the form
        /// unchanged.
        /// </summary>
        protected virtual async void OnScannerResult(string contents, string format)
        {
            try
            {
                if (format == "QR_CODE" || format == "CODE_39" || format == "CODE_128" || format == "EAN_13")
                {
                    if (!string.IsNullOrEmpty(contents))
                    {
                        if (CurrentField.Equals("RefExterne"))
                        {
                            RefExterne = contents;
                        }
                        else if (CurrentField.Equals("NumeroSerie"))
                        {
                            NumeroSerie = contents;
                        }
                        else if (CurrentField.Equals("Appellation"))
                        {
                            Appellation = contents;
                        }

                        // Set whenever contents are non-empty, even when CurrentField names none
                        // of the three fields.
                        HasModificationFormulaire = true;
                    }

                }
                else
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.scan_type_invalide
                        .UpperFirstChar());
                }
                
            }
            catch (Exception ex)
            {
                // Any exception is logged with its stack trace and not rethrown.
                Diagnostic.Log(Diagnostic.ELevelLog.Error, nameof(OnScannerResult), ex.StackTrace, ex);
            }

        }

        /// <summary>
        /// Reloads manufacturers first and opens the selection page only when that load succeeds,
        /// with FabricantSelected as the callback.
        /// </summary>
        protected async void SelectFabricant()
        {
            // Récupération des fabricants
            if (await LoadFabricants())
            {
                AbstractAppManager.Instance.PresentContentPage<SelectionEtablissementViewModel>(Trad.fabricant, _listFabricants, new ViewModelBase.ActionCallBack<object>(FabricantSelected), false, string.IsNullOrEmpty(Fabricant), true);
            }
        }

        /// <summary>
        /// Picker callback: it always returns true and marks the form modified. A failed cast is
        /// logged and the fresh Etablissement created above is used instead, while a null argument
        /// casts to null and clears Fabricant.
        /// </summary>
        protected bool FabricantSelected(object o)
        {
            Etablissement value = new Etablissement();

            try
            {
                value = (Etablissement)o;
            }
            catch (Exception exception)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, nameof(FabricantSelected), exception.Message);
            }

            Fabricant = value?.Id;
            // A null or empty full name falls back to the translated "select manufacturer" prompt.
            FabricantLibelle = (value?.NomComplet == null || value?.NomComplet == "") ?
                Trad.select_fabricant.UpperFirstChar() : value?.NomComplet;

            HasModificationFormulaire = true;
            return true;
        }

        /// <summary>
        /// Same handling as FabricantSelected for the supplier, with the "select supplier" prompt
        /// as fallback.
        /// </summary>
        protected bool FournisseurSelected(object o)
        {
            Etablissement value = new Etablissement();

            try
            {
                value = (Etablissement)o;
            }
            catch (Exception exception)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, nameof(FournisseurSelected), exception.Message);
            }

            Fournisseur = value?.Id;
            FournisseurLibelle = (value?.NomComplet == null || value?.NomComplet == "") ?
                Trad.select_fournisseur.UpperFirstChar() : value?.NomComplet;

            HasModificationFormulaire = true;
            return true;
        }

        /// <summary>
        /// Adds one with no upper bound.
        /// </summary>
        private void IncrementQuantiteInstallee()
        {
            QuantiteInstallee += 1;
        }

        private void DecrementQuantiteInstallee()
        {
            // Quantities of one or more drop by one (2.5 gives 1.5); anything below one, such as
            // 0.5, is set to 0, so the value never goes negative.
            if(this != null && QuantiteInstallee >= decimal.One)
            {
                QuantiteInstallee -= 1;
            } else
            {
                QuantiteInstallee = 0;
            }
        }


        /// <summary>
        /// Validates then copies view values to the entity: failed mandatory checks show a toast
        /// and return false, otherwise BindToEntity runs and true is returned.
        /// </summary>
        protected virtual async Task<bool> Submit()
        {
            IsLoading = true;
            try
            {
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.erreur_validation_message
                        .UpperFirstChar());
                    return false;
                }

                BindToEntity();
            }

            finally
            {
                // Runs on both the failure and success paths, so the loading indicator never stays
                // on.
                IsLoading = false;
            }

            return true;
        }

    }
}
