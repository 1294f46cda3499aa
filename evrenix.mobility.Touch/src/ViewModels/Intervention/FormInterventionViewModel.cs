/*
 * Edits one intervention through a form of bindable fields. BindToView copies the intervention
 * into those fields and BindToEntity writes them back. Pick lists, field rules and complement rows
 * are built on worker threads, and their results are published on the main thread. Each selection
 * opens a selection page, whose callback stores the chosen id and label and marks the form as
 * modified. Submit checks the fields, saves the intervention, its new photos and changed
 * complements, then either applies a status or shows a confirmation and asks for a refresh. The
 * flags HasModificationFormulaire, HasModificationComplements and ComplementsLoaded track pending
 * edits and stale data between these steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AsyncAwaitBestPractices.MVVM;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Complements;
using evrenix.mobility.Touch.ViewModels.Personne;
using evrenix.mobility.Touch.ViewModels.SectionBudgetaire;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using engine;
using Device = Xamarin.Forms.Device;
using MainThread = Xamarin.Essentials.MainThread;
using MessagingCenter = Xamarin.Forms.MessagingCenter;
using MediaModel = evrenix.mobility.Touch.ViewModels.DemandeIntervention.MediaModel;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    /// <summary>
    /// Form tab of an intervention: its sections (business section, type, information,
    /// requester/responsible, times, photos) and its complements. Submit checks the required
    /// fields and saves; in report mode (ModeCompteRendu) it then applies ActionCodeStatut and
    /// ActionCodeSoutStaut through the intervention sheet's view model.
    /// </summary>
    public class FormInterventionViewModel : InterventionViewModel
    {
        #region Properties

        /// <summary>
        /// The status code that a report-mode Submit applies; when it is empty Submit only saves,
        /// because changerStatut is then false.
        /// </summary>
        private string _actionCodeStatut;
        public string ActionCodeStatut { get => _actionCodeStatut; set => SetProperty(ref _actionCodeStatut, value); }

        /// <summary>
        /// The sub-status code sent with the status: for Terminée or Abandonnée a non-empty code is
        /// turned into a SousStatut object, and for any other status the code is passed as it is to
        /// MajIntervention.
        /// </summary>
        private string _actionCodeSoutStaut;
        public string ActionCodeSoutStaut { get => _actionCodeSoutStaut; set => SetProperty(ref _actionCodeSoutStaut, value); }

        /// <summary>
        /// Only in this mode can Submit ask for a report and change the status.
        /// </summary>
        private bool _modeCompteRendu = false;
        public bool ModeCompteRendu { get => _modeCompteRendu; set => SetProperty(ref _modeCompteRendu, value); }

        /// <summary>
        /// Init copies this into HasModificationFormulaire, so a new intervention counts as
        /// modified from the start; after saving, Submit may open the planning.
        /// </summary>
        private bool _creationMode = false;
        public bool CreationMode { get => _creationMode; set => SetProperty(ref _creationMode, value); }

        /// <summary>
        /// Every selection callback sets this to true and a successful Submit clears it;
        /// LoadTypesMaintenance restores its earlier value after it sets the index from the stored
        /// type.
        /// </summary>
        private bool _hasModificationFormulaire = false;
        public bool HasModificationFormulaire { get => _hasModificationFormulaire; set => SetProperty(ref _hasModificationFormulaire, value); }

        /// <summary>
        /// Set by a row's "saveComplements" message; cleared when the complements are read again or
        /// saved.
        /// </summary>
        private bool _hasModificationComplements = false;
        public bool HasModificationComplements { get => _hasModificationComplements; set => SetProperty(ref _hasModificationComplements, value); }

        private bool _isFormulaireLoading = false;
        public bool IsFormulaireLoading { get => _isFormulaireLoading; set => SetProperty(ref _isFormulaireLoading, value); }

        /// <summary>
        /// LoadComplements sets this only when IsRefreshing is false, so a pull-to-refresh started
        /// by RefreshComplements shows no second indicator.
        /// </summary>
        private bool _isComplementsLoading = false;
        public bool IsComplementsLoading { get => _isComplementsLoading; set => SetProperty(ref _isComplementsLoading, value); }

        private bool _complementsVisibles = false;
        public bool ComplementsVisibles { get => _complementsVisibles; set => SetProperty(ref _complementsVisibles, value); }

        /// <summary>
        /// Holds header rows (IsHeader) between the complement rows; every loop over it skips the
        /// headers. LoadComplements replaces the whole collection rather than editing it.
        /// </summary>
        private ObservableCollectionFast<FormComplementsViewModel> _complementsDataSource = new ObservableCollectionFast<FormComplementsViewModel>();
        public ObservableCollectionFast<FormComplementsViewModel> ComplementsDataSource { get => _complementsDataSource; set => SetProperty(ref _complementsDataSource, value); }

        /// <summary>
        /// Cleared to make LoadComplements read the complements again (another type chosen, a
        /// sync).
        /// </summary>
        public bool ComplementsLoaded { get; set; } = false;

        /// <summary>
        /// Set to make the form view rebuild its sections on its next appearing.
        /// </summary>
        public bool FormNeedRefresh { get; set; } = false;

        public bool SectionAffaireLoaded { get; set; }
        public bool SectionTypeNatureLoaded { get; set; }
        public bool SectionInformationsLoaded { get; set; }
        public bool SectionPersonnesLoaded { get; set; }
        public bool SectionTempsLoaded { get; set; }
        public bool SectionPhotosLoaded { get; set; }

        /// <summary>
        /// The terms offered while typing the label (their notes fill the descriptions).
        /// </summary>
        public List<DomainObject> Termes { get; private set; } = new List<DomainObject>();

        /// <summary>
        /// The page title: the intervention's number, or "new intervention" before its first sync.
        /// </summary>
        public string PageName => Entity == null || Entity.ToCreate || Entity.GetUniqueId().Contains("-")
            ? Trad.nouvelle_intervention
            : Trad.num + Entity.GetUniqueId();

        /// <summary>
        /// The time part of DateOuverture, edited apart from the date; BindToView fills it from
        /// TimeOfDay, so 14:30 stored appears as 14:30.
        /// </summary>
        private TimeSpan _dateOuvertureTime;
        public TimeSpan DateOuvertureTime { get => _dateOuvertureTime; set => SetProperty(ref _dateOuvertureTime, value); }

        private TimeSpan _dateButeeTime;
        public TimeSpan DateButeeTime { get => _dateButeeTime; set => SetProperty(ref _dateButeeTime, value); }

        private TimeSpan _dateRemiseEnServiceTime;
        public TimeSpan DateRemiseEnServiceTime { get => _dateRemiseEnServiceTime; set => SetProperty(ref _dateRemiseEnServiceTime, value); }

        /// <summary>
        /// Id of the chosen responsible person; when it is empty the label shows the selection
        /// prompt and BindToEntity writes null.
        /// </summary>
        private string _responsable;
        public string Responsable { get => _responsable; set => SetProperty(ref _responsable, value); }

        private string _responsableLibelle;
        public string ResponsableLibelle { get => _responsableLibelle; set => SetProperty(ref _responsableLibelle, value); }

        private List<ModelItem> _typeMaintenanceDataSource = new List<ModelItem>();
        public List<ModelItem> TypeMaintenanceDataSource { get => _typeMaintenanceDataSource; set => SetProperty(ref _typeMaintenanceDataSource, value); }

        /// <summary>
        /// -1 means no entry is selected; it stays -1 until LoadTypesMaintenance finds the stored
        /// type.
        /// </summary>
        private int _typeMaintenanceIndex = -1;
        /// <summary>
        /// An entry is a type (empty SubTitle, Tag = type id) or a sub-type (SubTitle = its type's
        /// id, Tag = sub-type id); -1 clears both. Another type reloads the complements.
        /// </summary>
        public int TypeMaintenanceIndex
        {
            get => _typeMaintenanceIndex;
            set
            {
                SetProperty(ref _typeMaintenanceIndex, value);
                // An index outside the list is treated like -1: both type and sub-type are
                // cleared.
                if (value >= 0 && value < TypeMaintenanceDataSource.Count)
                {
                    var modelItem = TypeMaintenanceDataSource[value];
                    // Example: the entry {Tag = T, SubTitle = ""} gives type T and no sub-type;
                    // the entry {Tag = S, SubTitle = T} gives type T and sub-type S.
                    TypeMaintenance = string.IsNullOrEmpty(modelItem.SubTitle) ? modelItem.Tag.ToString() : modelItem.SubTitle;
                    SousTypeMaintenance = string.IsNullOrEmpty(modelItem.SubTitle) ? null : modelItem.Tag.ToString();
                }
                else
                {
                    TypeMaintenance = null;
                    SousTypeMaintenance = null;
                }
                // Every assignment clears the flag, even one that repeats the same index, so the
                // next LoadComplements reads the rows for the new type. LoadTypesMaintenance puts
                // the old value back for its own assignment.
                ComplementsLoaded = false;
            }
        }

        /// <summary>
        /// Each entry carries the code's unique id in Tag, and Focused marks the intervention's
        /// current priority.
        /// </summary>
        private List<ModelItem> _prioriteDataSource = new List<ModelItem>();
        public List<ModelItem> PrioriteDataSource { get => _prioriteDataSource; set => SetProperty(ref _prioriteDataSource, value); }

        /// <summary>
        /// The descriptions as the form read them from the intervention (see TakeDescriptifs).
        /// </summary>
        private string[] _descriptifsLus;

        /// <summary>
        /// Both person lists are rebuilt each time their selection page is opened, so they follow
        /// the current choice.
        /// </summary>
        private List<ModelItem> _listDemandeurs = new List<ModelItem>();
        private List<ModelItem> _listResponsables = new List<ModelItem>();

        /// <summary>
        /// Photos taken or picked but not yet attached; Submit attaches each one and then empties
        /// the list.
        /// </summary>
        private ObservableCollection<MediaModel> _takenPicturesDataSource = new ObservableCollection<MediaModel>();
        public ObservableCollection<MediaModel> TakenPicturesDataSource { get => _takenPicturesDataSource; set => SetProperty(ref _takenPicturesDataSource, value); }

        public ICommand SubmitCommand { get; private set; }
        public ICommand RefreshComplementsCommand { get; private set; }
        public ICommand SelectSectionAffaireCommand { get; private set; }
        public ICommand SelectDemandeurCommand { get; private set; }
        public ICommand SelectResponsableCommand { get; private set; }
        public ICommand ShowDialogAddPictureCommand { get; private set; }
        public ICommand ShowDialogRemovePictureCommand { get; private set; }
        public ICommand OpenPictureCommand { get; private set; }

        #endregion

        #region Constructors

        public FormInterventionViewModel() : base()
        {
            // Only Submit returns a Task that its command can await; the other commands start
            // async void methods, which return to the caller at their first await.
            SubmitCommand = new AsyncCommand(Submit);
            RefreshComplementsCommand = new Xamarin.Forms.Command(RefreshComplements);
            SelectSectionAffaireCommand = new Xamarin.Forms.Command(SelectSectionAffaire);
            SelectDemandeurCommand = new Xamarin.Forms.Command(SelectDemandeur);
            SelectResponsableCommand = new Xamarin.Forms.Command(SelectResponsable);
            ShowDialogAddPictureCommand = new Xamarin.Forms.Command(ShowDialogAddPicture);
            ShowDialogRemovePictureCommand = new Xamarin.Forms.Command<MediaModel>(ShowDialogRemovePicture);
            OpenPictureCommand = new Xamarin.Forms.Command<MediaModel>(OpenPicture);
        }

        /// <summary>
        /// The form of an intervention sheet: status changes go through the sheet's view model.
        /// </summary>
        public FormInterventionViewModel(InterventionViewModel instanceInterventionViewModel) : this()
        {
            // When this is null, status changes and the refresh go through this form itself;
            // OnMenuClicked treats it as a FicheInterventionViewModel.
            InstanceInterventionViewModel = instanceInterventionViewModel;
        }

        #endregion

        #region Init / Load

        public override Task Init(dao.Intervention intervention)
        {
            // Plain form: not in report mode, not a creation, and empty status codes, so Submit
            // only saves.
            return Init(intervention, false, false, "", "");
        }

        /// <summary>
        /// Keeps the intervention, copies it into the form, loads the terms and the field rules.
        /// creationMode marks a new intervention (photos are offered); the status codes are the
        /// ones a report-mode Submit applies.
        /// </summary>
        public Task Init(dao.Intervention intervention, bool modeCompteRendu, bool creationMode, string actionCodeStatut, string actionCodeSousStatut)
        {
            // The mode and the status codes are set before base.Init and BindToView run.
            ModeCompteRendu = modeCompteRendu;
            CreationMode = creationMode;
            ActionCodeStatut = actionCodeStatut;
            ActionCodeSoutStaut = actionCodeSousStatut;

            // The base task is returned to the caller rather than awaited here, so BindToView and
            // the lines after it run as soon as base.Init returns.
            Task task = base.Init(intervention);
            BindToView();

            // Relations with no term are dropped; the remaining terms are kept as DomainObject for
            // the label suggestions.
            Termes = DataManager.Offline.GetObjects<RelTerme>(Filtres.GetRelTermesInterventionFiltre(), 0)
                .Where(x => x.Terme != null).Select(x => x.Terme).Cast<DomainObject>().ToList();

            // Runs on a worker thread and is not awaited; Personnalisation is assigned later, on
            // the main thread.
            LoadPersonnalisation();
            HasModificationFormulaire = CreationMode;
            // PageName is computed, so it has to be raised by hand whenever the entity may have
            // changed.
            RaisePropertyChange(nameof(PageName));
            return task;
        }

        /// <summary>
        /// Without an entity (or on reload) the intervention the factory holds is taken.
        /// </summary>
        public override Task Load(bool reload = false)
        {
            // Without a factory entity the current one is kept even when reload is asked;
            // base.Load still runs in every case.
            if ((Entity == null || reload) && InterventionFactory.Factory.Entity != null)
            {
                Entity = InterventionFactory.Factory.Entity;
                BindToView();
                RaisePropertyChange(nameof(PageName));
            }
            return base.Load(reload);
        }

        public override void BindToView()
        {
            base.BindToView();
            if (Entity == null)
                return;

            // A snapshot of both descriptions as read, which TakeDescriptifs compares against
            // later; index 0 is the request and index 1 the report.
            _descriptifsLus = new[] { Entity.DescriptifDemande, Entity.DescriptifCompteRendu };
            DateOuvertureTime = Entity.DateOuverture.TimeOfDay;
            DateButeeTime = Entity.DateButee.TimeOfDay;
            DateRemiseEnServiceTime = Entity.DateRemiseEnService.TimeOfDay;
            Responsable = Entity.ResponsableId;
            // Entity.Responsable may still be null when only the id is set, and then the label is
            // null.
            ResponsableLibelle = string.IsNullOrEmpty(Responsable) ? Trad.select_responsable.UpperFirstChar() : Entity.Responsable?.NomComplet;
            // With no requester chosen, the free-text contact name is shown as the requester.
            if (string.IsNullOrEmpty(Demandeur) && !string.IsNullOrEmpty(Interlocuteur)) DemandeurLibelle = Interlocuteur;
            // Runs after the contact-name fallback, so the prompt appears only when neither a
            // requester nor a contact name gave a label.
            if (string.IsNullOrEmpty(DemandeurLibelle)) DemandeurLibelle = Trad.saisir_demandeur.UpperFirstChar();
        }

        /// <summary>
        /// A date and its time are edited apart; the stored moment is the date plus the time
        /// (an empty date stays empty).
        /// </summary>
        public override void BindToEntity()
        {
            base.BindToEntity();
            if (Entity == null)
                return;

            // A date whose year is 1901 or earlier leaves the stored date as it is. Otherwise
            // .Date drops any time on the picked date, and the edited time is added: the picked
            // day plus 09:15 gives 09:15 on that day.
            if (DateOuverture.Year > 1901) Entity.DateOuverture = DateOuverture.Date.Add(DateOuvertureTime);
            if (DateButee.Year > 1901) Entity.DateButee = DateButee.Date.Add(DateButeeTime);
            if (DateRemiseEnService.Year > 1901) Entity.DateRemiseEnService = DateRemiseEnService.Date.Add(DateRemiseEnServiceTime);
            // The id is turned back into a person object, because the entity stores the object.
            Entity.Responsable = string.IsNullOrEmpty(Responsable) ? null : (dao.Personne)DomainObjectFactory.GetObject<dao.Personne>(Responsable);
        }

        /// <summary>
        /// A description the intervention got since the form read it (a time entry on an internal
        /// activity saves both) replaces the form's, which its save would write back; one the
        /// intervention kept leaves the form's own edit.
        /// </summary>
        public void TakeDescriptifs()
        {
            // Before any BindToView there is no snapshot, so there is nothing to compare.
            if (Entity == null || _descriptifsLus == null)
                return;
            // Example: the form read "A" and the user typed "B". If the intervention now holds
            // "C", the form and the snapshot become "C" and "B" is dropped; if it still holds "A",
            // "B" stays.
            if (Entity.DescriptifDemande != _descriptifsLus[0]) DescriptifDemande = _descriptifsLus[0] = Entity.DescriptifDemande;
            if (Entity.DescriptifCompteRendu != _descriptifsLus[1]) DescriptifCompteRendu = _descriptifsLus[1] = Entity.DescriptifCompteRendu;
        }

        /// <summary>
        /// Field rules of the intervention form; a read-only intervention (closed, signed, scan
        /// required …) locks every field.
        /// </summary>
        public async Task<bool> LoadPersonnalisation()
        {
            // Without an entity Personnalisation is left untouched.
            if (Entity == null)
                return false;

            return await Task.Run(() =>
            {
                // Maps each property of the intervention's model to its value as text, with null
                // written as an empty string.
                var dico = new Dictionary<string, string>();
                // A trailing "Id" is dropped so the names match the fields of the rules.
                foreach (var prop in typeof(data.ModelIntervention).GetRuntimeProperties())
                {
                    var key = prop.Name;
                    // For example ResponsableId becomes Responsable. When both X and XId exist,
                    // whichever comes later in GetRuntimeProperties order overwrites the other.
                    if (key.EndsWith("Id"))
                        key = key.Substring(0, key.Length - 2);
                    dico[key] = prop.GetValue(Entity.Model)?.ToString() ?? "";
                }

                var personnalisation = new PersonnalisationIntervention();
                // An intervention still to be created is never locked; any other is locked unless
                // the factory answers Not.
                personnalisation.ReadOnly = !Entity.ToCreate && InterventionFactory.Factory.IsReadOnly(Entity) != InterventionFactory.InterventionReadOnly.Not;
                personnalisation.Load(LoadPersonnalisation("Intervention", dico));
                // Assigned on the main thread because the view binds to it.
                MainThread.BeginInvokeOnMainThread(() => Personnalisation = personnalisation);
                return true;
            });
        }

        /// <summary>
        /// The maintenance types, each followed by its sub-types when the option shows them; the
        /// intervention's own type is kept in the list even when no longer offered.
        /// </summary>
        public void LoadTypesMaintenance()
        {
            var typesMaintenances = Sync.GetCodesLibelle(SCodeClasse.CL_TYPE_MAINTENANCE);
            // Compared by Code, so an intervention whose type is no longer offered still shows
            // that type.
            if (Entity?.TypeMaintenance != null && !typesMaintenances.Exists(x => x.Code == Entity.TypeMaintenance.Code)) typesMaintenances.Add(Entity.TypeMaintenance);
            // The option defaults to false, which means types only.
            bool sousTypes = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.sousTypeMaintenance", false);

            int index = -1;
            List<ModelItem> listeTypesMaintenance = new List<ModelItem>();
            foreach (dao.CodeLibelle item in typesMaintenances)
            {
                listeTypesMaintenance.Add(new ModelItem { SortKey = string.Empty, Tag = item.Id, Title = item.Libelle, Id = item.GetUniqueId(), SubTitle = string.Empty });
                // A type entry is selected only when no sub-type entry should win. With sub-types
                // shown and sub-type S stored, the later sub-type entry takes the index instead.
                if (item.Id == TypeMaintenance && (!sousTypes || string.IsNullOrEmpty(SousTypeMaintenance)))
                    index = listeTypesMaintenance.Count - 1;

                if (sousTypes)
                {
                    // A new filter for each type, passed by ref to the sub-type lookup.
                    Filtre filtre = null;
                    foreach (var subItem in Sync.GetSousTypesMaintenance(ref filtre, item))
                    {
                        // Shown as "Type - Sub-type", with SubTitle holding the parent type id
                        // that the index setter reads back.
                        listeTypesMaintenance.Add(new ModelItem { SortKey = string.Empty, Tag = subItem.Id, Title = $"{item.Libelle} - {subItem.Libelle}", Id = subItem.GetUniqueId(), SubTitle = item.Id });
                        if (subItem.Id == SousTypeMaintenance)
                            index = listeTypesMaintenance.Count - 1;
                    }
                }
            }

            // List first, then index, so the index setter reads the new list; the index set from
            // the stored type is no edit of the user.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                bool modification = HasModificationFormulaire;
                bool complementsLoaded = ComplementsLoaded;
                TypeMaintenanceDataSource = listeTypesMaintenance;
                TypeMaintenanceIndex = index;
                HasModificationFormulaire = modification;
                // The index setter clears ComplementsLoaded; putting the old value back keeps the
                // complements already read for the stored type.
                ComplementsLoaded = complementsLoaded;
            });
        }

        public void LoadPriorites()
        {
            // Unlike the type list, Tag holds the unique id and Id the plain id.
            var priorites = Sync.GetCodesLibelle(SCodeClasse.CL_PRIORITE_ITV)
                .Select(item => new ModelItem(item) { Tag = item.GetUniqueId(), Title = item.Libelle, Id = item.Id, Focused = item.Id == Priorite })
                .ToList();
            MainThread.BeginInvokeOnMainThread(() => PrioriteDataSource = priorites);
        }

        /// <summary>
        /// The people who may be the requester: those of the user's site and of the intervention's
        /// address.
        /// </summary>
        public void LoadDemandeurs()
        {
            _listDemandeurs = PersonnesDemandeurs(Demandeur);
        }

        /// <summary>
        /// The people who may be responsible: those of the user's site, then the subcontractors.
        /// </summary>
        private void LoadResponsables()
        {
            // Only people of the current user's establishment; when there is no current user the
            // attribute is null.
            Filtre filtre = new Filtre("Personne");
            filtre.AddFiltreAttribute("Etablissement", Sync.Engine.CurrentUser?.EtablissementId);
            List<dao.Personne> personnes = DataManager.Offline.GetObjects<dao.Personne>(filtre, 0);
            List<dao.Personne> sousTraitants = Sync.GetSousTraitant();
            // Subcontractors already in the establishment list are removed, so each person appears
            // once before the list is sorted by full name.
            sousTraitants.RemoveAll(x => personnes.Exists(y => y.Id == x.Id));
            personnes.AddRange(sousTraitants);

            // Focused marks the person currently chosen as responsible.
            _listResponsables = personnes.OrderBy(x => x.NomComplet)
                .Select(item => new ModelItem(item) { Tag = item.GetUniqueId(), Title = item.NomComplet, Focused = item.Id == Responsable })
                .ToList();
        }

        #endregion

        #region Selections

        private async void SelectSectionAffaire()
        {
            // The list is built and the page presented from a worker thread.
            await Task.Run(() =>
            {
                IsLoading = true;
                // Every business section is offered; Focused marks the current one.
                List<ModelItem> sections = DataManager.Offline.GetObjects<dao.SectionBudgetaire>(new Filtre("SectionBudgetaire"), 0)
                    .Select(item => new ModelItem(item) { Tag = item.GetUniqueId(), Title = item.Libelle, Focused = item.Id == SectionBudgetaire })
                    .ToList();
                AbstractAppManager.Instance.PresentContentPage<SelectionSectionBudgetaireViewModel>(
                    new object[] { Trad.section_affaire, sections, (ViewModelBase.ActionCallBack<object>)SelectSectionAffaire_Callback, string.IsNullOrEmpty(SectionBudgetaire) });
                // Cleared as soon as the page is presented, not when the user picks.
                IsLoading = false;
            });
        }

        public bool SelectSectionAffaire_Callback(object o)
        {
            // Anything other than a SectionBudgetaire, null included, clears the section and
            // empties its label, yet still marks the form modified.
            dao.SectionBudgetaire section = o as dao.SectionBudgetaire;
            SectionBudgetaire = section?.GetUniqueId();
            SectionBudgetaireLibelle = section?.Libelle ?? string.Empty;
            HasModificationFormulaire = true;
            return true;
        }

        private async void SelectDemandeur()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                // Rebuilt from the current Demandeur before each opening.
                LoadDemandeurs();
                AbstractAppManager.Instance.PresentContentPage<SelectionPersonneViewModel>(
                    new object[] { Trad.demandeur, _listDemandeurs, (ViewModelBase.ActionCallBack<object>)SelectDemandeur_Callback, string.IsNullOrEmpty(Demandeur), Entity, true, false, false });
                IsLoading = false;
            });
        }

        public bool SelectDemandeur_Callback(object o)
        {
            dao.Personne demandeur = o as dao.Personne;
            Demandeur = demandeur?.GetUniqueId();
            DemandeurLibelle = string.IsNullOrEmpty(demandeur?.NomComplet) ? Trad.saisir_demandeur.UpperFirstChar() : demandeur.NomComplet;
            // Example: Nom "X" and Prenom "Y" give "X Y". Clearing the choice keeps the previous
            // contact name.
            Interlocuteur = demandeur != null ? demandeur.Nom + " " + demandeur.Prenom : Interlocuteur;
            HasModificationFormulaire = true;
            return true;
        }

        private async void SelectResponsable()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                // The responsible page gets other trailing flags than the requester page (false,
                // true, false instead of true, false, false).
                LoadResponsables();
                AbstractAppManager.Instance.PresentContentPage<SelectionPersonneViewModel>(
                    new object[] { Trad.responsable, _listResponsables, (ViewModelBase.ActionCallBack<object>)SelectResponsable_Callback, string.IsNullOrEmpty(Responsable), Entity, false, true, false });
                IsLoading = false;
            });
        }

        public bool SelectResponsable_Callback(object o)
        {
            dao.Personne responsable = o as dao.Personne;
            Responsable = responsable?.GetUniqueId();
            // An empty choice shows the selection prompt again.
            ResponsableLibelle = string.IsNullOrEmpty(responsable?.NomComplet) ? Trad.select_responsable.UpperFirstChar() : responsable.NomComplet;
            HasModificationFormulaire = true;
            return true;
        }

        #endregion

        #region Photos

        private async void TakeFormPicture()
        {
            IsLoading = true;
            // A null or empty path adds nothing to the list.
            await CameraService.TakePhoto("Intervention", "", true, filePath =>
            {
                if (!string.IsNullOrEmpty(filePath))
                    TakenPicturesDataSource.Add(new MediaModel(filePath));
            });
            // Cleared only after TakePhoto completes.
            IsLoading = false;
        }

        private async void PickFormPicture()
        {
            IsLoading = true;
            // A picked photo follows the same rule: an empty path is ignored.
            await CameraService.PickPhoto(true, filePath =>
            {
                if (!string.IsNullOrEmpty(filePath))
                    TakenPicturesDataSource.Add(new MediaModel(filePath));
            });
            IsLoading = false;
        }

        private async void OpenPicture(MediaModel model)
        {
            // A null model opens nothing.
            if (model != null)
                await LauncherAppService.OpenFileAsync(model.Path);
        }

        /// <summary>
        /// The action sheet is shown on the main thread, as dialogs must be.
        /// </summary>
        private void ShowDialogAddPicture()
        {
            var cfg = new ActionSheetConfig
            {
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar(), null)
            };
            cfg.Add(Trad.prendre_une_photo.UpperFirstChar(), () => TakeFormPicture());
            cfg.Add(Trad.phototheque.UpperFirstChar(), () => PickFormPicture());
            MainThread.BeginInvokeOnMainThread(() => UserDialogs.Instance.ActionSheet(cfg));
        }

        private void ShowDialogRemovePicture(MediaModel model)
        {
            // The photo is removed only after the user confirms, and a null model is ignored.
            Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.ask_confirmer_suppression_image.UpperFirstChar(),
                () => { if (model != null) TakenPicturesDataSource.Remove(model); }, yes: Trad.oui, no: Trad.non);
        }

        #endregion

        #region Complements

        /// <summary>
        /// Reads the complements of the intervention (for the type and nature on screen) with
        /// their stored values, grouped by category under header rows. Does nothing when already
        /// loaded, unless forceLoad.
        /// </summary>
        public async Task LoadComplements(bool forceLoad = false)
        {
            // forceLoad clears the gate so the read happens even when rows are already loaded.
            if (forceLoad)
                ComplementsLoaded = false;
            if (ComplementsLoaded || Entity == null)
                return;

            await Task.Run(() =>
            {
                IsComplementsLoading = !IsRefreshing;

                // The factory is shared state: these calls fill ComplementsData and
                // ProprietesData, which are read below, for the type and technical nature
                // currently on screen.
                InterventionFactory.Factory.LoadComplements(TypeMaintenance, NatureTechnique, null);
                InterventionFactory.Factory.GetDataSource(() => InterventionFactory.Factory.LoadProprietes(), true, false, false, true);

                // Without this right every row is read-only; the right defaults to true.
                bool canModifyComplements = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.intervention.cmd.enregistrer", true);
                List<FormComplementsViewModel> models = new List<FormComplementsViewModel>();
                // Sorted by category order (0 when missing), then category label, row order and
                // property label. So category 1 comes before category 2, and within a category row
                // 3 comes before row 5.
                var datasource = (InterventionFactory.Factory.ComplementsData ?? new List<RelPropriete>())
                    .OrderBy(r => r.Propriete?.CategoriePropriete?.NumeroOrdre ?? 0)
                    .ThenBy(r => r.Propriete?.CategoriePropriete?.Libelle ?? "")
                    .ThenBy(r => r.NumeroOrdre)
                    .ThenBy(r => r.Propriete?.Libelle);

                foreach (RelPropriete relPropriete in datasource)
                {
                    // Null rows, rows without a property and hidden rows are skipped.
                    if (relPropriete?.Propriete == null || !relPropriete.Visible)
                        continue;

                    // The stored value is the one whose Description is this property; with none
                    // found, the row starts from the property alone.
                    var valeur = (ProprieteValeur)InterventionFactory.Factory.ProprietesData?.Find(x => ((ProprieteValeur)x).Description == relPropriete.Propriete);
                    FormComplementsViewModel model = new FormComplementsViewModel();
                    if (valeur != null)
                        model.Init(valeur);
                    else
                        model.Init(relPropriete.Propriete);

                    model.RelPropriete = relPropriete;
                    model.Required = relPropriete.Obligatoire;
                    // Read-only when the relation says so, the right is missing or the form is
                    // locked.
                    model.ReadOnly = relPropriete.LectureSeule || !canModifyComplements || Personnalisation.ReadOnly;
                    model.BindToView();
                    // Every row shares the list of data rows, which holds no headers.
                    model.Owner = models;
                    models.Add(model);
                }

                var itemList = new List<FormComplementsViewModel>();
                // GroupBy keeps the order in which categories first appear, so groups follow the
                // sort above; rows without a category go under an empty header.
                foreach (var group in models.GroupBy(a => a.DescriptionModel.Entity.CategoriePropriete?.Libelle ?? ""))
                {
                    itemList.Add(new FormComplementsViewModel { IsHeader = true, Header = group.Key });
                    itemList.AddRange(group);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Replaced in one step on the main thread, and only then is the gate set.
                    ComplementsDataSource = new ObservableCollectionFast<FormComplementsViewModel>(itemList);
                    ComplementsLoaded = true;
                    IsComplementsLoading = false;
                    // Freshly read rows hold no pending edits.
                    HasModificationComplements = false;
                });
            });
        }

        private async void RefreshComplements()
        {
            // Set before loading, so LoadComplements leaves IsComplementsLoading false.
            IsRefreshing = true;
            await LoadComplements(true);
            IsRefreshing = false;
        }

        /// <summary>
        /// Stops at the first required complement left empty (header rows skipped).
        /// </summary>
        public bool CheckMandatoryComplements(bool showToast = false)
        {
            // Works on a copy of the collection; each row is bound first, so IsEmpty sees the
            // latest input.
            foreach (FormComplementsViewModel item in ComplementsDataSource.ToList())
            {
                if (item.IsHeader)
                    continue;

                item.BindToEntity();
                if (item.Required && item.IsEmpty())
                {
                    if (showToast)
                        Toast.Show(Toast.EBadge.Danger, Trad.erreur_validation_complements_message.UpperFirstChar());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Saves each complement whose value changed, then tells the complement rows.
        /// </summary>
        private void SaveComplements()
        {
            foreach (FormComplementsViewModel complement in ComplementsDataSource.ToList())
            {
                if (complement.IsHeader)
                    continue;

                // Binds each row to the intervention; only rows with changed properties are saved.
                complement.BindToEntity(Entity, Referentiel.CodeLibelles.EntiteAvecProprietes.ObjIntervention);
                if (complement.Entity != null && complement.Entity.ModifiedProperty.Count > 0)
                    complement.Entity.Save();
            }
            HasModificationComplements = false;
            // Sent after every row has been handled, with this form as sender.
            MessagingCenter.Send(this, "saveComplementsDone");
        }

        public override void MessageSubscribe()
        {
            base.MessageSubscribe();
            // A row's "saveComplements" message only marks the complements as changed here.
            MessagingCenter.Subscribe<FormComplementsViewModel>(this, "saveComplements", (sender) =>
            {
                HasModificationComplements = true;
            });
            // Only rows present at this moment are subscribed; rows from a later LoadComplements
            // are not.
            foreach (FormComplementsViewModel viewModel in ComplementsDataSource.Where(x => !x.IsHeader))
                viewModel.MessageSubscribe();
        }

        public override void MessageUnsubscribe()
        {
            base.MessageUnsubscribe();
            // Leaves the rows subscribed; UnsubscribeComplements does that separately.
            MessagingCenter.Unsubscribe<FormComplementsViewModel>(this, "saveComplements");
        }

        public void UnsubscribeComplements()
        {
            foreach (FormComplementsViewModel viewModel in ComplementsDataSource.Where(x => !x.IsHeader))
                viewModel.MessageUnsubscribe();
        }

        #endregion

        #region Submit / menu

        /// <summary>
        /// Checks the required fields and complements, saves the intervention, its new photos and
        /// complements. In report mode a status that requires a report asks for it when empty, and
        /// the status is then applied: Terminée/Abandonnée through TerminerIntervention, any other
        /// through MajIntervention, on the sheet's view model when there is one. A new intervention
        /// with a load to plan then opens its planning.
        /// </summary>
        public async Task<bool> Submit()
        {
            // No entity: returns false without touching IsLoading.
            if (Entity == null)
                return false;

            // The finally clears IsLoading on every return path below.
            IsLoading = true;
            try
            {
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.Danger, Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }
                // The toast for a missing complement is shown inside the check.
                if (!CheckMandatoryComplements(true))
                    return false;

                bool changerStatut = ModeCompteRendu && !string.IsNullOrEmpty(ActionCodeStatut);
                // The report is asked for only when the status requires one and the current report
                // is blank.
                if (changerStatut && string.IsNullOrWhiteSpace(DescriptifCompteRendu) && InterventionFactory.Factory.CompteRenduObligatoire(ActionCodeStatut))
                {
                    PromptResult result = await UserDialogs.Instance.PromptAsync(new PromptConfig()
                    {
                        OkText = Trad.valider.UpperFirstChar(),
                        CancelText = Trad.annuler.UpperFirstChar(),
                        Title = Trad.compte_rendu.UpperFirstChar(),
                        InputType = InputType.Name,
                        Placeholder = Trad.compte_rendu_itv_placeholder.UpperFirstChar()
                    });
                    // Cancel or blank text stops Submit before anything is saved.
                    if (!result.Ok || string.IsNullOrWhiteSpace(result.Text))
                    {
                        Toast.Show(Toast.EBadge.Error, Trad.compte_rendu_obligatoire.UpperFirstChar());
                        return false;
                    }
                    DescriptifCompteRendu = result.Text;
                }

                // The form is written into the entity first; a failed save stops Submit before
                // photos and complements.
                BindToEntity();
                if (Entity.HaveChanged && !Entity.Save())
                    return false;

                // Photos are attached one after another, and the list is cleared only once the
                // loop has finished.
                foreach (MediaModel model in TakenPicturesDataSource)
                    await InterventionFactory.Factory.AjouterPhoto(Entity, model.Path, string.Empty);
                TakenPicturesDataSource.Clear();

                // Complements are saved after the intervention and always run, even when none
                // changed.
                SaveComplements();
                HasModificationFormulaire = false;

                if (changerStatut)
                {
                    // Without the sheet's view model the status is applied through this form.
                    InterventionViewModel instance = InstanceInterventionViewModel ?? this;
                    // Both closing statuses go through TerminerIntervention, whose first argument
                    // is true only for Abandonnée.
                    if (ActionCodeStatut == Referentiel.Statuts.Intervention.CodeTerminee || ActionCodeStatut == Referentiel.Statuts.Intervention.CodeAbandonnee)
                    {
                        SousStatut sousStatut = string.IsNullOrEmpty(ActionCodeSoutStaut) ? null : DomainObjectFactory.GetObject<SousStatut>(ActionCodeSoutStaut);
                        return await instance.TerminerIntervention(ActionCodeStatut == Referentiel.Statuts.Intervention.CodeAbandonnee, sousStatut);
                    }
                    // Any other status: its result is returned directly, with no toast and no
                    // refresh here.
                    return instance.MajIntervention(ActionCodeStatut, ActionCodeSoutStaut);
                }

                Toast.Show(Toast.EBadge.Information, Trad.modifications_enregistrees.UpperFirstChar());
                (InstanceInterventionViewModel ?? this).NotifyRefresh(false);
                // A new intervention with a load to plan (its own, or the setting's) is planned
                // at once, as InterventionUtils.Create does for a maintenance operation.
                if (CreationMode && (Entity.ChargeAPlanifier > 0 || ConfigurationManagerAccess.Manager.GetDecimalPersonnalisation("option.intervention.chargePlanificationDI") > 0))
                    PlanificationPostCreationIntervention();
                // Reached only on the plain save path, when no status was applied.
                return true;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// The form has no menu of its own: the sheet's menu opens or closes (the sheet view
        /// model's own MenuVisible and MenuIsOpen, which hide the base's and which the page binds).
        /// </summary>
        public void OnMenuClicked()
        {
            // Flips the sheet's MenuVisible and raises MenuIsOpen, which the page binds.
            var instance = (FicheInterventionViewModel)InstanceInterventionViewModel;
            instance.MenuVisible = !instance.MenuVisible;
            instance.RaisePropertyChange(nameof(instance.MenuIsOpen));
        }

        #endregion
    }
}
