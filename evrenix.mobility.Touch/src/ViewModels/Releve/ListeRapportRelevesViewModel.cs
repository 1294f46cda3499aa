/*
 * Lists the reading reports ("rapports de relevés") of one report type for the current
 * intervention, with each report grouped with its readings, and drives the actions on them. Init
 * resolves the report type and the read-only state, and LoadDataAsync must run after it because it
 * reads TypeRapport, ReadOnly and AddReleveAllowed. LoadDataAsync builds report rows on a
 * background task by grouping readings by RapportId, adds reports that have no reading, then
 * publishes DataSource on the main thread. The commands open forms, add reports or readings
 * through an action sheet, delete, and sign. Signing keeps the report in _currentRapport, which
 * SignerRapport, PresentSignature and SignatureCaptured share in that order; a successful
 * signature reloads the list.
 */
using core;
using dao;
using data;
using static data.Enums;
using service;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms;
using evrenix.mobility.Touch.ViewForms.Intervention;
using evrenix.mobility.Touch.ViewForms.Releve;
using evrenix.mobility.Touch.ViewModels.Common;
using engine;
using tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static core.StringExtensions;
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.UIKit.Dialogs;
using System.IO;
using System.Text.RegularExpressions;
using Acr.UserDialogs;

namespace evrenix.mobility.Touch.ViewModels.Releve
{
    using Document = dao.Document;
    using CodeLibelle = dao.CodeLibelle;
    using CompteurMesure = dao.CompteurMesure;
    using Intervention = dao.Intervention;
    /// <summary>
    /// Title, IsLoading and the parameterless Init come from ViewModelBase; this class only sets
    /// them.
    /// </summary>
    public class ListeRapportRelevesViewModel : ViewModelBase
    {
        
        #region Constantes
        /// <summary>
        /// Licence code passed to EvrenixServices.IsValid; when that check returns true, the plus
        /// menu is hidden and no report row gets CanAddReleve.
        /// </summary>
        private const string LICENCE_2H_ENERGY = "AE50";
        #endregion

        #region Properties

        #region bindable properties
        /// <summary>
        /// type du rapport visé
        /// </summary>
        public CodeLibelle TypeRapport { get; private set; }

        /// <summary>
        /// Backing list of report rows. LoadDataAsync replaces it whole, while DeleteRapport
        /// removes a single row from it.
        /// </summary>
        private ObservableCollectionFast<ListeRapportReleveModel> _dataSource = new ObservableCollectionFast<ListeRapportReleveModel>();
        /// <summary>
        /// La liste qui contient les rapports avec leurs compteurs associés
        /// </summary>
        public ObservableCollectionFast<ListeRapportReleveModel> DataSource
        {
            get => _dataSource;
            set => SetProperty(ref _dataSource, value);
        }

        /// <summary>
        /// Set right after each DataSource replacement on the main thread, so it is true exactly
        /// when the last load produced no report row.
        /// </summary>
        private bool _dataSourceEmpty = false;
        /// <summary>
        /// Indique si la liste est vide
        /// </summary>
        public bool DataSourceEmpty
        {
            get => _dataSourceEmpty;
            set => SetProperty(ref _dataSourceEmpty, value);
        }

        /// <summary>
        /// Starts visible; LoadMenuBoutonsContextuels recomputes it during Init, except when Init
        /// leaves early because the report type is unknown.
        /// </summary>
        private bool _isMenuPlusVisible = true;
        /// <summary>
        /// Indique la visibilté du bouton +
        /// </summary>
        public bool IsMenuPlusVisible
        {
            get => _isMenuPlusVisible;
            set => SetProperty(ref _isMenuPlusVisible, value);
        }

        /// <summary>
        /// Null means not yet computed. The first read of AddReleveAllowed evaluates both rights
        /// and keeps the result for the life of this view model, so later changes to the rights are
        /// not seen.
        /// </summary>
        private bool? _addReleveAllowed = null;
        /// <summary>
        /// Indique si on peut ajouter un relevé (accessible depuis la fiche d'intervention.
        /// </summary>
        public bool AddReleveAllowed
        {
            get
            {
                if (_addReleveAllowed != null) return _addReleveAllowed.Value;
                // ces droits sur l'intervention contrôlent les boutons + de la page liste des relevés
                _addReleveAllowed = DroitManager.Authorized("releveLibre.nouveau", "intervention", false, true) && DroitManager.Authorized("releveLibre.nouveau", "rapportReleves", false, true);
                return _addReleveAllowed.Value;
            }
        }

        /// <summary>
        /// Intervention en cours
        /// </summary>
        public Intervention Intervention { get; set; } = null;
        #endregion

        #region derived properties

        /// <summary>
        /// Filled by Init with the label of TypeRapport, or empty when the type has no label.
        /// </summary>
        private string _subtitle = String.Empty;

        public string Subtitle
        {
            get => _subtitle;
            set => SetProperty(ref _subtitle, value);
        }

        /// <summary>
        /// Report currently being signed. SignerRapport sets it, and PresentSignature and
        /// SignatureCaptured read it, so those two must not run before a successful SignerRapport.
        /// It stays null until then.
        /// </summary>
        private RapportReleve _currentRapport = null;

        /// <summary>
        /// Set to true by Init when the intervention is read-only at any level. It hides the plus
        /// menu, blocks adding readings to rows and makes every listed report non-signable.
        /// </summary>
        public bool ReadOnly { get; set; } = false;
        #endregion

        #endregion

        #region Commands

        /// <summary>
        /// Bound by the view. All commands are created once in the constructor.
        /// </summary>
        public ICommand LoadDataCommand { get; set; }
        public ICommand OpenRapportCommand { get; set; }
        public ICommand OpenReleveCommand { get; set; }

        public ICommand ConsulterRapportCommand { get; set; }

        public ICommand AddRapportCommand { get; set; }
        public ICommand AddReleveLibreCommand { get; set; }
        public ICommand AddReleveCompteurCommand { get; set; }

        public ICommand DeleteRapportCommand { get; set; }
        public ICommand DeleteReleveCommand { get; set; }

        public ICommand SignerRapportCommand { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Wires each command to its handler. The add-reading lambdas pass only the row, so the
        /// optional chosen item is null and the first call always shows the picker.
        /// </summary>
        public ListeRapportRelevesViewModel()
        {
            LoadDataCommand = new AsyncCommand(LoadDataAsync);
            OpenReleveCommand = new Command<string>(OpenReleve);
            OpenRapportCommand = new Command<string>(OpenRapport);

            ConsulterRapportCommand = new AsyncCommand<string>(ConsulterRapport);

            // DeleteReleveCommand receives a reading row view model, whereas DeleteRapportCommand
            // receives a whole report row.
            DeleteReleveCommand = new AsyncCommand<ReleveCompteurViewModel>(DeleteReleve);
            DeleteRapportCommand = new AsyncCommand<ListeRapportReleveModel>(DeleteRapport);
            AddReleveLibreCommand = new Command<ListeRapportReleveModel>(x => AddReleveLibre(x));
            AddReleveCompteurCommand = new Command<ListeRapportReleveModel>(x => AddReleveCompteur(x));
            AddRapportCommand = new Command(AddRapport);
            SignerRapportCommand = new Command<string>(SignerRapport);
        }
        #endregion

        #region inits

        /// <summary>
        /// Initialise le viewmodel avec le code du type de rapport
        /// </summary>
        /// <param name="codeTypeRapport"></param>
        public virtual Task Init(string codeTypeRapport = null)
        {					
            // The factory's current entity may be null; ReadOnly then stays false and the
            // read-only check below is skipped.
            Intervention = InterventionFactory.Factory.Entity;
            
            // récupère le CodeLibelle correspondant
            TypeRapport = engine.Sync.GetCodesLibelle(SCodeClasse.CL_TYPE_RAPPORT_RELEVE).FirstOrDefault(x => x.Code == codeTypeRapport);
            // A null or unmatched codeTypeRapport shows a toast and returns early, so Title,
            // Subtitle and the plus menu keep their defaults and TypeRapport stays null.
            if (TypeRapport == null)
            {
                Toast.Show(Toast.EBadge.Informational, Trad.error_type_rapport_releve_inconnu.UpperFirstChar());
                return base.Init();
            }
            
            // Any read-only level other than Not makes the whole page read-only.
            if (Intervention != null && InterventionFactory.Factory.IsReadOnly(Intervention) != InterventionFactory.InterventionReadOnly.Not)
            {
                ReadOnly = true;
            }
            
            Title = Trad.rapports_releves.UpperFirstChar();
            Subtitle = TypeRapport?.Libelle ?? String.Empty;

            // Must come after ReadOnly is set, because the plus menu visibility depends on it.
            LoadMenuBoutonsContextuels();
            
            // Returns the base Init task; the list itself is loaded by LoadDataCommand.
            return base.Init(); // en async
        }

        /// <summary>
        /// Charge la liste des rapports (avec les compteurs si besoin)
        /// </summary>
        async Task<bool> LoadDataAsync()
        {
            // Re-entrancy guard: a second call while a load runs returns false at once and is not
            // queued. The finally block below always clears the flag.
            if (IsLoading)
                return false;

            try
            {
                IsLoading = true;
                // All data assembly runs on a thread-pool thread. BeginInvokeOnMainThread only
                // queues the final assignment, so this task, and IsLoading, can finish before
                // DataSource is actually replaced.
                await Task.Run(() =>
                {
                    // boolean pour autorisation de création de relevés nouveau niveau licénce

                    bool AddReleveAvecNiveauLicence = !EvrenixServices.IsValid(LICENCE_2H_ENERGY)
                        && !ReadOnly
                        && AddReleveAllowed;

                    // les rapports de relevés depuis les éventuels relevés de l'intervention et ses types de rapports
                    List<DomainObject> relevesData = new List<DomainObject>();
                    // The reading list is used only when the factory reports a successful load for
                    // TypeRapport; otherwise no grouped rows are built and only reports without
                    // readings appear.
                    if (InterventionFactory.Factory.LoadRelevesOfTypeRapport(TypeRapport))
                        relevesData = InterventionFactory.Factory.RelevesOfRapportsData;

                    // toutes les compteurViewModel filles de chaque RapportReleve
                    List<ReleveCompteurViewModel> releves = new List<ReleveCompteurViewModel>();

                    // The foreach casts each DomainObject to HistoriqueCompteurMesure, so an
                    // object of another type throws inside the task.
                    foreach (HistoriqueCompteurMesure releve in relevesData)
                    {
                        // Classifies the row: Boolean when the property type id equals the boolean
                        // type id, Compteur when it differs and a counter id is set, Default
                        // otherwise. If ProprieteDesc is missing and the boolean type id also
                        // resolves to null, both sides are null and the first branch picks
                        // Boolean.
                        TypeReleve typeReleve = TypeReleve.Default;

                        if (releve.ProprieteDesc?.TypeProprieteId ==
                            Referentiel.CodeLibelles.TypePropriete?.ObjBool?.Id)
                        {
                            // propriété
                            typeReleve = TypeReleve.Boolean;
                        }
                        else if (releve.ProprieteDesc?.TypeProprieteId !=
                                 Referentiel.CodeLibelles.TypePropriete?.ObjBool?.Id && releve.CompteurMesureId is not null)
                        {
                            typeReleve = TypeReleve.Compteur;
                        }

                        // The description is filled only for done readings. Each row is read-only
                        // when its report is signed, and Value carries the boolean value shown by
                        // boolean rows.
                        releves.Add(new ReleveCompteurViewModel
                        {
                            Releve = releve,
                            Id = releve?.Id ?? string.Empty,
                            Title = releve.Title(true),
                            RapportId = releve.RapportId,
                            Description = releve.ReleveFait ? releve.ValeurInfos(false, true, false) : string.Empty,
                            Lieu = releve.Lieu,
                            TypeReleve = typeReleve,
                            Value = releve.ValeurBool,
                            ReadOnly = releve.Rapport?.Signe ?? false,
                            NumeroOrdre = releve.NumeroOrdre
                        });
                    }

                    // list de vm rapport rel (=> peut contenir des compteurs)
                    List<ListeRapportReleveModel> rapportsModel = new List<ListeRapportReleveModel>();

                    // les rapports grâce aux relevés / compteurs viewmodels
                    foreach (IGrouping<string, ReleveCompteurViewModel> gr in releves.GroupBy(gr => gr.RapportId))
                    {
                        // Each distinct RapportId is looked up in the offline store; a group whose
                        // report is not found adds no row.
                        RapportReleve rapport =
                            DataManager.Offline.GetObject<RapportReleve>("RapportReleve", gr.Key);

                        if (rapport != null)
                        {
                            // CanAddReleve needs the licence and rights flag and an unsigned
                            // report. IsDeletable needs an unsigned report with no done reading.
                            // IsSignable needs a writable page and an unsigned report; the count
                            // test always passes because GroupBy never yields an empty group.
                            ListeRapportReleveModel rapportModel = new ListeRapportReleveModel
                            {
                                Libelle = rapport?.NomComplet ?? string.Empty,
                                Commentaire = rapport?.Commentaire ?? string.Empty,
                                Id = rapport?.Id ?? string.Empty,
                                Rapport = rapport,
                                CanAddReleve = AddReleveAvecNiveauLicence && !rapport.Signe,
                                IsDeletable = !rapport.Signe && gr.ToList().All(x => !x.Releve.ReleveFait),
                                IsSignable = !ReadOnly && gr.ToList().Count > 0 && !rapport.Signe
                            };

                            // Rows are sorted by NumeroOrdre, then Title: orders 2, 0, 1 become 0,
                            // 1, 2, and equal numbers fall back to alphabetical title.
                            rapportModel.AddRange(gr.OrderBy(x => x.NumeroOrdre).ThenBy(x => x.Title).ToList());
                            rapportsModel.Add(rapportModel);
                        }

                        // Flags the group's first and last row view models; a group with a single
                        // reading gets both flags on the same row.
                        if (gr.ToList().Count > 0)
                        {
                            gr.FirstOrDefault().IsFirst = true;
                            gr.LastOrDefault().IsLast = true;
                        }
                    }

                    // les rapports vides grâce aux relevés / compteurs viewmodels en fonction du type du rapport
                    foreach (RapportReleve rapport in InterventionFactory.Factory.RapportRelevesData
                        .Cast<RapportReleve>()
                        .Where(x => x.TypeRapportReleve?.Code == TypeRapport?.Code &&
                                    !InterventionFactory.Factory.RelevesData
                                        .Exists(r => ((HistoriqueCompteurMesure)r).RapportId == x.GetUniqueId())))
                    {
                        // These are reports of the current type with no reading in RelevesData,
                        // matched by comparing RapportId to GetUniqueId. They carry no rows, so
                        // they are never signable, and they are deletable whenever unsigned.
                        rapportsModel.Add(new ListeRapportReleveModel
                        {
                            Libelle = rapport?.NomComplet ?? string.Empty,
                            Commentaire = rapport?.Commentaire ?? string.Empty,
                            Rapport = rapport,
                            Id = rapport?.Id ?? string.Empty,
                            CanAddReleve = AddReleveAvecNiveauLicence && !rapport.Signe,
                            IsDeletable = !rapport.Signe,
                            IsSignable = false
                        });
                    }

                    // on envoie les données sur le tread principal
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // A new collection replaces the old one, so bindings get a single property
                        // change instead of one per row.
                        DataSource = new ObservableCollectionFast<ListeRapportReleveModel>(rapportsModel);

                        // met à jour le marqueur signalant qu'il n'y a pas de données à afficher
                        DataSourceEmpty = DataSource.Count == 0;
                    });
                });
            }
            finally
            {
                // Runs even when the task throws; the exception still propagates to the
                // AsyncCommand.
                IsLoading = false;
            }
            // True means a load actually ran rather than being skipped by the guard.
            return true;
        }
        #endregion

        #region menus contextuels
        /// <summary>
        /// chargement des menus contextuels
        /// </summary>
        private void LoadMenuBoutonsContextuels()
        {
            // When the licence check passes, the plus menu is hidden whatever the rights;
            // otherwise it needs a writable page and the "rapportReleves.nouveau" right on
            // "intervention".
            if (!EvrenixServices.IsValid(LICENCE_2H_ENERGY))
            {
                IsMenuPlusVisible = !ReadOnly
                                    && DroitManager.Authorized("rapportReleves.nouveau", "intervention", false, true);
            }
            else
            {
                IsMenuPlusVisible = false;
            }
        }
        #endregion

        #region Methodes de base
        /// <summary>
        /// Opens the matching edit form for a reading. A reading with ProprieteDescId opens the
        /// free-reading form, any other reading opens the counter form, and an empty or unknown id
        /// does nothing.
        /// </summary>
        private void OpenReleve(string releveId)
        {
            if (string.IsNullOrEmpty(releveId)) return;
            HistoriqueCompteurMesure releve = DataManager.Offline.GetObject<HistoriqueCompteurMesure>("HistoriqueCompteurMesure", releveId);
            if (releve != null)
            {
                if (releve.ProprieteDescId != null)
                {
                    FormReleveLibreViewModel vm = new FormReleveLibreViewModel();
                    vm.Init(releve);
                    Page view = new FormReleveLibreView { BindingContext = vm };
                    // Navigation is pushed on the main thread because page stack changes must
                    // happen on the UI thread.
                    MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
                }
                else
                {
                    FormReleveCompteurViewModel vm = new FormReleveCompteurViewModel();
                    vm.Init(releve);
                    Page view = new FormReleveCompteurView { BindingContext = vm };
                    MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
                }
            }
        }
        /// <summary>
        /// Opens the report form for an existing report; an empty or unknown id does nothing.
        /// </summary>
        private void OpenRapport(string rapportId)
        {
            if (string.IsNullOrEmpty(rapportId)) return;
            RapportReleve rapport = DataManager.Offline.GetObject<RapportReleve>("RapportReleve", rapportId);
            if (rapport != null)
            {
                FormRapportReleveViewModel vm = new FormRapportReleveViewModel();
                vm.Init(rapport, false);
                Page view = new FormRapportReleveView { BindingContext = vm };
                MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            }
        }


        /// <summary>
        /// Permet de récupérer un résumé PDF d'un rapport de relevés déjà signé.
        /// </summary>
        /// <param name="rapportId">l'identifiant du rapport cible</param>
        /// <returns></returns>
        private async Task<bool> ConsulterRapport(string rapportId)
        {
            // Returns false for an empty id, an unsigned or unknown report, or a missing PDF, and
            // shows a toast in the last three cases.
            if (string.IsNullOrEmpty(rapportId)) return false;

            RapportReleve rapport = DataManager.Offline.GetObject<RapportReleve>("RapportReleve", rapportId);

            // Only a signed report is looked up. An unsigned one gets the same "not available"
            // toast as a missing file.
            if (rapport != null && rapport.Signe)
            {
                string fileName = await Task.Run(() =>
                {
                    // The PDF is found by a document Note exactly equal to "Rapport " followed by
                    // the report's unique id; with id R1 it searches for "Rapport R1". The first
                    // match wins.
                    string filterText = "Rapport " + rapport.GetUniqueId();
                    string rapportFilename = string.Empty;
                    // récupérer tous les documents associé à l'intervention et chercher
                    InterventionFactory.Factory.LoadDocuments();

                    // The intervention's documents are reloaded just above, so the search sees the
                    // current document list; each entry is cast to RelDocumentFichier.
                    foreach (RelDocumentFichier doc in InterventionFactory.Factory.DocumentsData)
                        if (doc.Note == filterText)
                        {
                            rapportFilename = EvrenixUtils.GetDocumentFilename(doc);
                            break;
                        }

                    return rapportFilename;
                });

                // The file must exist locally. A document record whose file is not on the device
                // counts as unavailable.
                if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                {
                    Toast.Show(Toast.EBadge.Informational, Trad.error_rapport_releve_non_dispo.UpperFirstChar());
                    return false;
                }

                // Hands the file to an external application as PDF content.
                await ViewModelBase.LauncherAppService.OpenFileAsync(fileName, EApplicationContentType.PDF, "");
            }
            else
            {
                Toast.Show(Toast.EBadge.Informational, Trad.error_rapport_releve_non_dispo.UpperFirstChar());
                return false;
            }

            return true;
        }

        #endregion

        #region Methodes gestion Signature
        /// <summary>
        /// Permet de filtrer les items masqués en fonction des réglages signature du Q18
        /// </summary>
        /// <returns>liste des items masqués</returns>
        private List<string> GetHiddenProperties()
        {
            // Builds the names of properties hidden on the signature PDF, one configuration flag
            // per group. For example, synchro.signature.reel set to false hides DebutReel and
            // FinReel. When every flag is true, the list is empty.
            List<string> hiddenProperties = new List<string>();

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.type"))
            {
                hiddenProperties.Add("TypeMaintenance");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.butee"))
            {
                hiddenProperties.Add("DateButee");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.reel"))
            {
                hiddenProperties.Add("DebutReel");
                hiddenProperties.Add("FinReel");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.prevu"))
            {
                hiddenProperties.Add("DebutPrevu");
                hiddenProperties.Add("FinPrevu");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.charge"))
            {
                hiddenProperties.Add("ChargePrevu");
                hiddenProperties.Add("ChargeReel");
                hiddenProperties.Add("DureeAchatVente");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.contrat"))
            {
                hiddenProperties.Add("ContratMaintenance");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.responsable"))
            {
                hiddenProperties.Add("Responsable");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.axeAnalytique"))
            {
                hiddenProperties.Add("AxeAnalytique");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.sectionBudgetaire"))
            {
                hiddenProperties.Add("SectionBudgetaire");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.tache"))
            {
                hiddenProperties.Add("Taches");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.releve"))
            {
                hiddenProperties.Add("Releves");
            }

            if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.consigne"))
            {
                hiddenProperties.Add("Consignes");
            }

            return hiddenProperties;
        }
        /// <summary>
        /// Permet la signature du rapport de réléve
        /// </summary>
        /// <param name="rapportId">id du rapport de relevé</param>
        private void SignerRapport(string rapportId)
        {
            // Starts signing: it either shows the template list, or writes the embedded default
            // template to disk and opens it directly.
            if (string.IsNullOrEmpty(rapportId)) return;
            
            RapportReleve rapport = DataManager.Offline.GetObject<RapportReleve>("RapportReleve", rapportId);
            
            if (rapport == null)
            {
                // An unknown report shows a "not transmitted" toast and leaves _currentRapport
                // unchanged.
                Toast.Show(Toast.EBadge.Informational, Trad.rapport_non_transmis.UpperFirstChar());
                return;
            }

            // Set before either branch, because PresentSignature, reached directly or through the
            // ActionSignature callback, reads it.
            _currentRapport = rapport;

            // récupérer la liste des modèles signatures
            Filtre filtreModelesSignature = new Filtre(nameof(Document));
            // Selects the Document records whose TypeDocument is the signature template code for
            // reading reports.
            filtreModelesSignature.AddFiltreAttribute("TypeDocument",
                Referentiel.CodeLibelles.TypeDocument.CodeTypeModeleSignatureReleve);

            List<Document> modelesSignatures = DataManager.Offline.GetObjects<Document>(filtreModelesSignature);

            // With at least one template, the user picks one in a list page that receives
            // ActionSignature as its callback.
            if (modelesSignatures.Count > 0)
            {
                // si on a des modèles, on fait afficher la liste des modèles signatures
                ListeModelesSignaturesViewModel vm = new ListeModelesSignaturesViewModel();
                ListeModelesSignaturesView view = new ListeModelesSignaturesView();
                vm.Init(ActionSignature, Referentiel.CodeLibelles.TypeDocument.CodeTypeModeleSignatureReleve,
                    Trad.modeles_signature.UpperFirstChar());

                view.BindingContext = vm;
                MainThread.BeginInvokeOnMainThread(async() => await Application.Current.MainPage.Navigation.PushAsync(view));
            }
            else
            {
                // pas de modèle, on utilise notre modèle pré signature dotx.
                string localizedCode = EvrenixUtils.DotxCultureAvailable();
                
                // extraction des bytes du fichier modèle depuis les Resources
                byte[] datas = EvrenixUtils.GetEmbeddedResourceBytes(GetType().Assembly, typeof(EvrenixUtils).GetField($"ASSEMBLYPATH_MODELE_RAPPORT_RELEVES_{localizedCode}").GetValue(null).ToString());
                
                // définition du chemin de stockage pour le fichier en local
                string destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                // The template is written into the user's documents folder under the name from the
                // culture-specific field.
                string path = Tools.Path.Combine(destination, typeof(EvrenixUtils).GetField($"FILENAME_MODELE_RAPPORT_RELEVES_{localizedCode}").GetValue(null).ToString());
                
                // le nom du rapport avec son extension
                string[] parts = path.Split('/');
                // Takes the last path segment up to its first dot, with spaces turned into
                // underscores; "Rapport releves.dotx" gives "Rapport_releves".
                string[] fileArray = parts[parts.Length - 1].Split('.');
                string fileName = fileArray[0].Replace(' ', '_');
                
                // si un fichier temporaire existe, on le détruit
                if (File.Exists(path))
                    File.Delete(path);
                
                // stockage du fichier dans le dossier de documents
                File.WriteAllBytes(path, datas);
                
                // True marks the embedded default template, as opposed to a template chosen from
                // the list.
                PresentSignature(path, true, fileName);
            }
        }
        /// <summary>
        /// Callback for a chosen template: parameters[0] is used as the file name, so the caller
        /// must pass at least one parameter.
        /// </summary>
        private void ActionSignature(string filePath, string[] parameters = null)
        {
            PresentSignature(filePath, false, parameters[0]);
        }
        
        /// <summary>
        /// Permet l'affichage en PDF pour signature
        /// </summary>
        /// <param name="filePath">chemin du document PDF pour signature</param>
        /// <param name="defaultTemplate">modèle de document par défaut, true, sinon false</param>
        private void PresentSignature(string filePath, bool defaultTemplate = false, string fileName = "")
        {
            // récupérer la liste des propriétés masquées
            List<string> hiddenProp = GetHiddenProperties();

            // récupérer le rapport en cours
            RapportReleveModel rapportReleveModel = new RapportReleveModel(_currentRapport);
            // A signed report keeps its last modification date as the report date; an unsigned one
            // uses the current time.
            rapportReleveModel.DateRapport = _currentRapport.Signe ? _currentRapport.DateModif : DateTime.Now;

            // Keeps only done readings whose Rapport is the current report; readings still to do
            // do not appear on the PDF.
            rapportReleveModel.Releves = DataManager.Offline.GetObjects<HistoriqueCompteurMesure>(InterventionFactory.Factory.FiltreReleves).ToList().FindAll(o => o.Rapport == _currentRapport && o.ReleveFait);

            // compléter ici les infos supplémentaires (trigrammes, signature client...)
            PDFViewerViewModel vm = new PDFViewerViewModel();
            // A missing template file gets its own message and any other failure a generic one;
            // both are logged and stop before any navigation.
            try
            {
                // A signed report opens in visualisation mode, otherwise in normal mode.
                // SignatureCaptured is the callback that receives the result.
                vm.Init(rapportReleveModel, filePath, fileName, true, SignatureCaptured, _currentRapport.NomComplet, hiddenProp, _currentRapport.Signe ? EModeSignature.VISUALISATION : EModeSignature.NORMAL);
            }
            catch (FileNotFoundException e)
            {
                Toast.Show(Toast.EBadge.Informational,
                    Trad.error_modele_rapport_releves_not_found.UpperFirstChar());
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "PDFViewerViewModel/PresentSignature",
                    e.Message, e);
                return;
            }
            catch (Exception e)
            {
                Toast.Show(Toast.EBadge.Informational,
                    Trad.erreur_inconnue.UpperFirstChar());
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "PDFViewerViewModel/PresentSignature",
                    e.Message, e);
                return;
            }

            // After the viewer is pushed, a template list page just below it is removed, so going
            // back returns to this list.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                PDFViewerView view = new PDFViewerView();
                view.BindingContext = vm;
                await App.CurrentPage.Navigation.PushAsync(view);
                if (App.PreviousPage is ListeModelesSignaturesView)
                    App.CurrentPage.Navigation.RemovePage(App.PreviousPage);
            });
        }
        /// <summary>
        /// Permet de recueillir la signature du client et les modes pour le rapport de releves
        /// </summary>
        /// <param name="file">le document en PDF au format byte[]</param>
        /// <param name="signature">la signature du client au format byte[]</param>
        /// <param name="modes">les modes du rapport de réléve</param>
        private void SignatureCaptured(string file, byte[] signature,
            EModeSignature modes, string signataire, string fileName)
        {
            // The stored name is "signature_", the file name up to its first dot with spaces as
            // underscores, the report's unique id and a yyyyMMdd_HHmmss timestamp, plus ".pdf";
            // "Modele A.pdf" on report R1 gives signature_Modele_A_R1_<timestamp>.pdf.
            string[] fullname = fileName.Split('.');
            string filterName = fullname[0].Replace(' ', '_');

            // enlever les spéciaux pour le nom du fichier

            InterventionFactory.Factory.AjouterDocument(_currentRapport.Intervention, file, string.Empty,
                "signature_" + filterName + "_" + _currentRapport.GetUniqueId() + "_" +
                DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".pdf");

            // The factory's Persistent is set to the report's intervention before the signature is
            // recorded through the factory.
            InterventionFactory.Factory.Persistent = _currentRapport.Intervention;
            // Only on success are the report's pending readings deleted, the report marked signed
            // and saved, and the list reloaded. The PDF document above has already been added
            // either way.
            if (InterventionFactory.Factory.AjouterSignatureRapport(_currentRapport, signature))
            {
                // tous les relevés non faits du rapport doivent être supprimés.
                Filtre filtreReleves = new Filtre(nameof(HistoriqueCompteurMesure));
                // Same filter shape as in DeleteRapport: readings of this intervention and report
                // whose ReleveFait is false.
                filtreReleves.AddFiltreAttribute("Intervention", null,
                    _currentRapport.Intervention.GetUniqueId() + '!');
                filtreReleves.AddFiltreAttribute("Rapport", null, _currentRapport.GetUniqueId() + '!');
                filtreReleves.AddFiltreAttribute("ReleveFait", false);
                foreach (DomainObject relevefait in DataManager.Offline.GetObjects<DomainObject>(filtreReleves))
                {
                    relevefait.Delete();
                }


                _currentRapport.Signe = true;
                _currentRapport.Save();
                // Not awaited. If a load is already running, the guard makes this call return
                // without reloading.
                LoadDataAsync();
            }
        }

        #endregion

        #region Add Rapport/ReleveLibre/ReleveCompteur
        
        /// <summary>
        /// Permet d'ajouter un relevé libre avec un choix de nature de relevé
        /// </summary>
        /// <param name="rapportModel"></param>
        /// <param name="releveChosen"></param>
        private void AddReleveLibre(ListeRapportReleveModel rapportModel, ProprieteDesc releveChosen = null)
        {
            // exclure le bouton ajout relevé si autre droit de création
            if (!DroitManager.Authorized("releveLibre.nouveau", "rapportReleves", false, true)
                || !DroitManager.Authorized("releveLibre.nouveau", "intervention", false, true))
            {
                // Both rights are required; missing either one shows the not-allowed message.
                DroitManager.NotAllowedMessage();
                return;
            }

            // Récupère la NatureReleve si elle n'a pas encore été renseignée
            if (releveChosen == null)
            {
                // The first call only builds a picker. Choosing an option calls this method again
                // with the chosen nature, which takes the else branch.
                ActionSheetConfig actions = new ActionSheetConfig();
                actions.Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar());
                actions.Title = Trad.releves_libres.UpperFirstChar();
                actions.Message = Trad.select_releve_libre.UpperFirstChar();
                // A bottom sheet is used on every platform except Android.
                actions.UseBottomSheet = Xamarin.Forms.Device.RuntimePlatform != "Android";

                // on récupère uniquement les natures de relevés pouvant être renseignées (sql filtre sur les droits avec trigrammes)
                List<ProprieteDesc> proprietes =
                    engine.Sync.Engine.GetReleveSaisieLibre()?.Cast<ProprieteDesc>().OrderBy(x => x.Libelle)
                    .ToList() ?? new List<ProprieteDesc>();

                // The list is never null here thanks to the fallback above, so only the count
                // decides between picker and toast.
                if (proprietes != null && proprietes.Count > 0)
                {
                    foreach (ProprieteDesc releveLibre in proprietes)
                    {
                        
                        // l'option "avec rapport inactif" ne permet pas l'archivage du relevé dans un rapport existant.
                        if (!string.IsNullOrEmpty(releveLibre.NatureReleve.Note))
                        {
                            // A nature whose Note has an <AvecRapportInactif/> tag is never
                            // offered, because it cannot be filed into an existing report.
                            Match mInactif = Regex.Match(releveLibre.NatureReleve.Note, $@"<AvecRapportInactif/>",
                                RegexOptions.IgnoreCase);
                            if (mInactif.Success)
                            {
                                continue;
                            }
                            
                            // On n'affiche pas les natures de relevés qui ne concernent pas le type de rapport courant.
                            Match mCode = Regex.Match(releveLibre.NatureReleve.Note, $@"<RapportReleve>(.*)</RapportReleve>",
                                RegexOptions.IgnoreCase);
                            if (mCode.Success)
                            {
                                // The tag content is uppercased and tested with Contains against
                                // the report type code. Content "A,B" accepts type A, and content
                                // "AB" also accepts type A, because this is a substring test.
                                string code = mCode.Groups[1].Value.Trim().ToUpper();
                                if (!code.Contains(rapportModel.Rapport.TypeRapportReleve.Code))
                                {
                                    continue;
                                }
                            }
                        }
                        
                        // The foreach variable is fresh on each iteration, so each option's lambda
                        // keeps its own nature.
                        actions.Add(releveLibre.Libelle?.UpperFirstChar(),
                            () => AddReleveLibre(rapportModel, releveLibre));
                    }

                    UserDialogs.Instance.ActionSheet(actions);
                }
                else
                {
                    // No eligible nature at all shows a toast; a list where every nature was
                    // filtered out still opens an empty picker.
                    Toast.Show(Toast.EBadge.Informational,
                        Trad.error_aucun_type_releve.UpperFirstChar());
                }
            }
            else
            {
                // Reloads the report by the row's id so the form works on the stored object.
                RapportReleve rapport =
                    DataManager.Offline.GetObject<RapportReleve>("RapportReleve", rapportModel.Id);
                if (rapport != null)
                {
                    // Récupère le numéro de relevé max de ce rapport (max du numéro +1)
                    ListeRapportReleveModel rrvm =
                        DataSource.FirstOrDefault(rap => rap.Id == rapport.Id);
                    // Next order number is the highest NumeroOrdre among the rows currently in
                    // DataSource plus one, floored at zero: rows 0, 1, 4 give 5, an empty report
                    // gives 0, and rows all at -3 give 0. Only rows already loaded are counted.
                    int numeroRelevé = 0; // dans le cas d'un rapport vide
                    if (rrvm != null && rrvm.Count > 0)
                        numeroRelevé =
                            System.Math.Max(0,
                                rrvm.Select(rel => rel.NumeroOrdre).Max() +
                                1); // on s'assure d'avoir numeroRelevé supérieur ou égal à 0 pour éviter des bugs

                    FormReleveLibreViewModel vm = new FormReleveLibreViewModel
                    {
                        Title = rapport?.TypeRapportReleve?.Libelle?.UpperFirstChar(),
                        Subtitle = rapport?.NomComplet?.UpperFirstChar()
                    };
                    
                    // Argument order here is report, nature, number, whereas the counter form's
                    // Create takes counter, report, number.
                    vm.Create(rapport, releveChosen, numeroRelevé);
                    Page view = new FormReleveLibreView { BindingContext = vm };
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await App.CurrentPage.Navigation.PushAsync(view);
                    });
                }
            }
        }
        
        /// <summary>
        /// Permet d'ajouter un relevé compteur avec un choix de compteur
        /// </summary>
        /// <param name="rapportModel"></param>
        /// <param name="releveChosen"></param>
        private void AddReleveCompteur(ListeRapportReleveModel rapportModel, CompteurMesure releveChosen = null)
        {
            // exclure le bouton ajout relevé si autre droit de création
            if (!DroitManager.Authorized("releveCompteur.nouveau", "rapportReleves", false, true)
                || !DroitManager.Authorized("releveCompteur.nouveau", "intervention", false, true))
            {
                // Both rights are required; missing either one shows the not-allowed message.
                DroitManager.NotAllowedMessage();
                return;
            }

            // Récupère le compteur si il ne l'a pas encore été renseignée
            if (releveChosen == null)
            {
                ActionSheetConfig actions = new ActionSheetConfig();
                actions.Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar());
                actions.Title = Trad.releves_compteurs.UpperFirstChar();
                actions.Message = Trad.select_releve_compteur.UpperFirstChar();
                actions.UseBottomSheet = Xamarin.Forms.Device.RuntimePlatform != "Android";

                // Fills CompteurData with the counters to offer; every counter loaded is listed,
                // with no filter on the report type.
                ReleveCompteurFactory.Factory.LoadCompteur();

                if (ReleveCompteurFactory.Factory.CompteurData != null && ReleveCompteurFactory.Factory.CompteurData.Count > 0)
                {
                    foreach (CompteurMesure compteur in ReleveCompteurFactory.Factory.CompteurData)
                    {
                        actions.Add(compteur.Libelle?.UpperFirstChar(),
                            () => AddReleveCompteur(rapportModel, compteur));
                    }

                    // Choosing a counter calls this method again with it, which takes the else
                    // branch.
                    UserDialogs.Instance.ActionSheet(actions);
                }
                else
                {
                    Toast.Show(Toast.EBadge.Informational,
                        Trad.error_aucun_type_releve.UpperFirstChar());
                }
            }
            else
            {
                RapportReleve rapport =
                    DataManager.Offline.GetObject<RapportReleve>("RapportReleve", rapportModel.Id);
                if (rapport != null)
                {
                    // Récupère le numéro de relevé max de ce rapport (max du numéro +1)
                    ListeRapportReleveModel rrvm =
                        DataSource.FirstOrDefault(rap => rap.Id == rapport.Id);
                    // Same numbering as for free readings: highest loaded NumeroOrdre plus one,
                    // floored at zero, and 0 for an empty report.
                    int numeroRelevé = 0; // dans le cas d'un rapport vide
                    if (rrvm != null && rrvm.Count > 0)
                        numeroRelevé =
                            System.Math.Max(0,
                                rrvm.Select(rel => rel.NumeroOrdre).Max() +
                                1); // on s'assure d'avoir numeroRelevé supérieur ou égal à 0 pour éviter des bugs

                    FormReleveCompteurViewModel vm = new FormReleveCompteurViewModel
                    {
                        Title = rapport?.TypeRapportReleve?.Libelle?.UpperFirstChar(),
                        Subtitle = rapport?.NomComplet?.UpperFirstChar()
                    };
                    
                    vm.Create(releveChosen, rapport, numeroRelevé);
                    Page view = new FormReleveCompteurView { BindingContext = vm };

                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await App.CurrentPage.Navigation.PushAsync(view);
                    });
                }
            }
        }

        /// <summary>
        /// Permet d'ajouter un rapport de relevés
        /// </summary>
        private void AddRapport()
        {
            // Opens a creation form for a new report tied to the current intervention and
            // TypeRapport; this method does not reload the list itself.
            FormRapportReleveViewModel vm = new FormRapportReleveViewModel();
            vm.Create(Intervention, TypeRapport);
            Page view = new FormRapportReleveView { BindingContext = vm };
            MainThread.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
        }

        #endregion

        #region suppression d'un rapport ou d'un relevé

        /// <summary>
        /// Permet de supprimer un relevé
        /// </summary>
        /// <param name="releveCompteurVM"></param>
        private async Task<bool> DeleteReleve(ReleveCompteurViewModel releveCompteurVM)
        {
            // Returns false only for a missing row or id. It returns true otherwise, even when the
            // user cancels.
            if (releveCompteurVM == null || string.IsNullOrEmpty(releveCompteurVM.Id)) return false;

            bool confirmation = await Dialog.ShowQuestionAsync(Trad.information.UpperFirstChar(),
                Trad.confirm_delete_releve_message.UpperFirstChar(), Trad.ok, Trad.annuler);

            if (confirmation)
            {
                // Deletion goes through FormReleveLibreViewModel for every reading row, whatever
                // its type, and the list is reloaded only when Delete succeeds.
                FormReleveLibreViewModel vm = new FormReleveLibreViewModel();
                vm.Init(releveCompteurVM.Releve);
                if (vm.Delete())
                    LoadDataAsync();
            }

            return true;
        }
        
        /// <summary>
        /// Permet de supprimer un rapport
        /// </summary>
        /// <param name="rapportVM">Le rapport de relevés à supprimer.</param>
        private async Task<bool> DeleteRapport(ListeRapportReleveModel rapportVM)
        {
            // A missing row or id returns true without doing anything.
            if (rapportVM == null || string.IsNullOrEmpty(rapportVM.Id)) return true;

            bool confirmation = await Dialog.ShowQuestionAsync(Trad.information.UpperFirstChar(),
                Trad.confirm_delete_rapport_releve_message.UpperFirstChar(), Trad.ok, Trad.annuler);

            if (confirmation)
            {
                RapportReleve rapport = rapportVM.Rapport;

                // Il ne doit pas y avoir de rapport signé
                if (rapport.Signe)
                {
                    Toast.Show(Toast.EBadge.Informational, Trad.error_delete_rapport_signe.UpperFirstChar());
                    return false;
                }

                // il ne doit pas y avoir de relevé fait.
                if ((rapportVM.Releves?.Count ?? 0) > 0 && rapportVM.Releves.Exists(x => x.Releve.ReleveFait))
                {
                    Toast.Show(Toast.EBadge.Informational, Trad.error_delete_rapport_releve_fait.UpperFirstChar());
                    return false;
                }

                // Il doit y suppression des relevés à faire attachés au rapport
                if ((rapportVM.Releves?.Count ?? 0) > 0)
                {
                    // Each pending reading is deleted in turn. Any failure stops before the report
                    // itself is deleted, but readings already deleted stay deleted.
                    bool deletionSucceeded = true; // Drapeau indiquant si la ou les suppressions des relevés ont réussi.

                    Filtre filtreRelevesAFaire = new Filtre(nameof(HistoriqueCompteurMesure));
                    filtreRelevesAFaire.AddFiltreAttribute("Intervention", null,
                        rapport.Intervention.GetUniqueId() + '!');
                    filtreRelevesAFaire.AddFiltreAttribute("Rapport", null, rapport.GetUniqueId() + '!');
                    filtreRelevesAFaire.AddFiltreAttribute("ReleveFait", false);
                    foreach (DomainObject releve in DataManager.Offline.GetObjects<DomainObject>(filtreRelevesAFaire))
                    {
                        if (!releve.Delete()) deletionSucceeded = false;
                    }

                    if (!deletionSucceeded) return false; // On arrête si la suppression n'a pas marchée.
                }

                // signaler que l'objet est supprimé
                if (!rapport.Delete()) return false;

                // Only this row is removed on the main thread, instead of reloading the whole
                // list.
                MainThread.BeginInvokeOnMainThread(() => DataSource.Remove(rapportVM));
                return true;
            }

            // Reached when the user cancels the confirmation.
            return false;
        }
        #endregion
        
        
    }
}
