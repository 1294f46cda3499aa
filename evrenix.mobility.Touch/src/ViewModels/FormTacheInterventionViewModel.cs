/*
 * Backs a form that edits or creates one intervention task. Init binds the task, creating one
 * under the parent intervention when none is given, and starts loading its personalisation in the
 * background; LoadData is a separate step that fills the status and non-completion cause pickers
 * and finds the neighbouring tasks. Each background load builds its lists off the main thread and
 * sets the bound picker properties back on it. Submit copies the picker selections into the task
 * fields, checks them, saves, then navigates back. Previous and Next reuse this same view model by
 * running Init and LoadData again on the neighbouring task.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.ViewModels.Common;
using data;
using dao;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels
{
    public class FormTacheInterventionViewModel : TacheInterventionViewModel
    {
        public dao.Intervention ParentObject
        {
            get => _parentObject;
            set => SetProperty(ref _parentObject, value);
        }

        public ObservableCollectionFast<ModelItem> StatutDataSource
        {
            get => _statutDataSource;
            set => SetProperty(ref _statutDataSource, value);
        }

        public ObservableCollectionFast<dao.CodeLibelle> CauseNonRealisationDataSource
        {
            get => _causeNonRealisationDataSource;
            set => SetProperty(ref _causeNonRealisationDataSource, value);
        }

        public string DefaultStatut
        {
            get => _defaultStatut;
            set => SetProperty(ref _defaultStatut, value);
        }

        public int StatutTacheIndex
        {
            get => _statutTacheInterventionIndex;
            set
            {
                // Both cause properties depend on the selected status, so the UI is told to
                // re-read them whenever the index changes.
                SetProperty(ref _statutTacheInterventionIndex, value);
                RaisePropertyChange(nameof(CauseNonRealisationVisible));
                RaisePropertyChange(nameof(CauseNonRealisationRequired));
            }
        }
        public int CauseNonRealisationIndex
        {
            get => _causeNonRealisationIndex;
            set => SetProperty(ref _causeNonRealisationIndex, value);
        }

        public bool HasModifications
        {
            get => _hasModifications;
            set
            {
                // The flag can only turn true when there is no personalisation or it is not
                // read-only; any other assignment stores false, so a read-only task never counts
                // as modified.
                if (value && (Personnalisation == null || Personnalisation.ReadOnly == false))
                    SetProperty(ref _hasModifications, value);
                else
                    SetProperty(ref _hasModifications, false);
            }
        }

        public bool CreationMode
        {
            get => _creationMode;
            set
            {
                SetProperty(ref _creationMode, value);
                // A new task is marked modified from the start, so it counts as unsaved until the
                // first successful Submit.
                if (value)
                    HasModifications = true;
            }
        }

        public bool CauseNonRealisationVisible
        {
            get
            {
                // An index of -1 means no status matched in LoadStatuts; returning here keeps the
                // list from being indexed with it.
                if (_statutTacheInterventionIndex < 0 || StatutDataSource.Count == 0)
                    return false;
                else
                    return Personnalisation?.CauseNonRealisation?.Visible == true && StatutDataSource[_statutTacheInterventionIndex]?.Statut?.Equals(Referentiel.Statuts.TacheIntervention.CodeNonFait) == true;
            }
        }

        public bool CauseNonRealisationRequired
        {
            get
            {
                // The global option forces the cause to be required; only when it is off does the
                // personalisation's Required flag decide.
                bool required = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.gestionCauseNonRealisationTache", false);
                if (!required)
                    return Personnalisation?.CauseNonRealisation?.Required == true;
                return required;
            }
        }

        public bool PreviousTaskVisible
        {
            get => PreviousTask != null;
        }

        public bool NextTaskVisible
        {
            get => NextTask != null;
        }

        public TacheIntervention PreviousTask { get; private set; }
        public TacheIntervention NextTask { get; private set; }

        public ICommand SubmitCommand { get; private set; }

        public ICommand PreviousCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        private dao.Intervention _parentObject = null;
        private string _defaultStatut = string.Empty;
        private ObservableCollectionFast<ModelItem> _statutDataSource = new ObservableCollectionFast<ModelItem>();
        private ObservableCollectionFast<dao.CodeLibelle> _causeNonRealisationDataSource = new ObservableCollectionFast<dao.CodeLibelle>();
        /// <summary>
        /// -1 means no selection, and it stays -1 when the task's current status is not in the
        /// filtered list.
        /// </summary>
        private int _statutTacheInterventionIndex = -1;
        private int _causeNonRealisationIndex = -1;
        /// <summary>
        /// Cleared by Init when it moves to a different task and set at the end of
        /// LoadPersonnalisation.
        /// </summary>
        private bool _persoLoaded = false;
        private bool _creationMode = false;
        private bool _hasModifications = false;

        public FormTacheInterventionViewModel() : base()
        {
            // Passing true means a successful save from the button also navigates back.
            SubmitCommand = new Command(() => Submit(true));
            PreviousCommand = new Command(Previous);
            NextCommand = new Command(Next);
        }

        public Task Init(TacheIntervention tacheIntervention, dao.Intervention parentObject = null)
        {
            // Set before Create, which reads ParentObject to attach the new task and give it its
            // initial status.
            ParentObject = parentObject;

            if (tacheIntervention == null)
            {
                tacheIntervention = Create();
                CreationMode = true;
            }

            // Another task is another personalisation: its read-only state and field rules.
            if (tacheIntervention != Entity) _persoLoaded = false;
            var resp = base.Init(tacheIntervention);
            Load(true);
            Title = Trad.tache.UpperFirstChar(); ;
            LoadPersonnalisation();
            return resp;
        }
        /// <summary>
        /// Init does not call this, so whoever calls Init also calls LoadData, as Previous and Next
        /// do.
        /// </summary>
        public void LoadData()
        {
            LoadCausesNonRealisation();
            LoadStatuts();
            LoadNextAndPrevious();
        }

        /// <summary>
        /// Runs once per task: Init clears _persoLoaded when it moves to another task, so each task
        /// gets its own read-only state and field rules.
        /// </summary>
        private async void LoadPersonnalisation()
        {
            if (_persoLoaded)
            {
                return;
            }
            await Task.Run(() =>
            {
                Personnalisation.ReadOnly = false;
                // Read-only when the parent intervention reports any read-only state other than
                // NONE, or when the task has this particular sub-status.
                if ((ParentObject != null && InterventionFactory.Factory.IsReadOnly(ParentObject) != InterventionFactory.InterventionReadOnly.NONE) || Entity != null && Entity.SousStatutId == "ITVTASKNPF")
                {
                    Personnalisation.ReadOnly = true;
                }

                Dictionary<string, string> lstCle = new Dictionary<string, string>();
                foreach (System.Reflection.PropertyInfo prop in typeof(ModelTacheIntervention).GetRuntimeProperties())
                {
                    string keyPerso = prop.Name;
                    // Keys drop a trailing "Id", so a property named "StatutId" is stored under
                    // "Statut"; if a plain "Statut" property also exists, whichever is enumerated
                    // last overwrites the other.
                    if (keyPerso.EndsWith("Id"))
                    {
                        keyPerso = keyPerso.Substring(0, keyPerso.Length - 2);
                    }
                    // Each value is the property read from the entity's model as text, or an empty
                    // string when there is no entity or the value is null.
                    lstCle[keyPerso] = Entity == null ? "" : prop.GetValue(Entity.Model)?.ToString() ?? "";
                }
                List<PersonnalisationModel> lst = LoadPersonnalisation("TacheIntervention", lstCle, "");
                Personnalisation.Load(lst);
                //Libellé required par défaut
                Personnalisation.Libelle.Required = true;
                _persoLoaded = true;
            });
        }

        private async void LoadStatuts()
        {
            await Task.Run(() =>
            {
                // With a status label "A" and a sub-status label "B" this gives "A - B"; with an
                // empty sub-status label it gives just "A".
                DefaultStatut = string.IsNullOrEmpty(SousStatutLibelle) ? StatutLibelle : StatutLibelle + " - " + SousStatutLibelle;
                var lstStatut = new List<ModelItem>();
                int index = -1;

                foreach (ModelItem row in InterventionFactory.Factory.LoadStatusTache())
                {
                    // A status is hidden when its "droit.statut.<code>" setting is false; with no
                    // setting the default of true keeps it.
                    if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + row.Statut, true))
                    {
                        continue;
                    }
                    lstStatut.Add(row);
                    // The match needs both status and sub-status to agree, and the index counts
                    // only statuses that passed the rights filter.
                    if (Statut == row.Statut && SousStatut == row.SousStatut)
                    {
                        index = lstStatut.Count - 1;
                    }
                }

                if (lstStatut.Count == 0)
                {
                    // When no status is allowed, both fields are locked because there is nothing
                    // to choose from.
                    Personnalisation.Statut.ReadOnly = true;
                    Personnalisation.SousStatut.ReadOnly = true;
                }
                // The picker's source and index are bound, so they are set on the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    StatutDataSource = new ObservableCollectionFast<ModelItem>(lstStatut);
                    StatutTacheIndex = index;
                });
            });
        }

        private async void LoadCausesNonRealisation()
        {
            await Task.Run(() =>
            {
                var lstCauseNonRealisation = new List<dao.CodeLibelle>();
                int index = -1;
                var source = engine.Sync.GetCodesLibelle(SCodeClasse.CL_NON_REALIS_TACHE);
                foreach (dao.CodeLibelle causeNonRealisation in source)
                {
                    lstCauseNonRealisation.Add(causeNonRealisation);
                    // The current cause is matched by Id, so its position in the code list becomes
                    // the picker index.
                    if (CauseNonRealisation != null && CauseNonRealisation == causeNonRealisation.Id)
                    {
                        index = lstCauseNonRealisation.Count - 1;
                    }
                }
                if (lstCauseNonRealisation.Count == 0)
                {
                    // An empty code list locks the cause field.
                    Personnalisation.CauseNonRealisation.ReadOnly = true;
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    CauseNonRealisationDataSource = new ObservableCollectionFast<dao.CodeLibelle>(lstCauseNonRealisation);
                    CauseNonRealisationIndex = index;
                });
            });
        }

        private async void LoadNextAndPrevious()
        {
            // The task detail is loaded on the calling thread before the background work looks up
            // the neighbours.
            InterventionFactory.Factory.LoadDetail("");
            await Task.Run(() =>
            {
                var taches = InterventionFactory.Factory.DetailTaches;
                NextTask = InterventionFactory.Factory.TacheSuivante(Entity);
                PreviousTask = InterventionFactory.Factory.TachePrecedente(Entity);

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Both visibility properties are computed from PreviousTask and NextTask, so
                    // they are raised only after those are set.
                    RaisePropertyChange(nameof(PreviousTaskVisible));
                    RaisePropertyChange(nameof(NextTaskVisible));
                });
            });
        }

        private TacheIntervention Create()
        {
            var obj = DomainObjectFactory.NewObject<TacheIntervention>();
            if (ParentObject != null)
            {
                obj.Intervention = ParentObject;
                // The initial status is given only when there is a parent intervention.
                obj.Statut = Referentiel.Statuts.TacheIntervention.ObjAFaire;
            }
            return obj;
        }

        public bool Submit(bool backAfterSucces = false)
        {

            // With no picker selection the task keeps its existing status and sub-status.
            if (_statutTacheInterventionIndex >= 0)
            {
                Statut = StatutDataSource[_statutTacheInterventionIndex].Statut;
                SousStatut = StatutDataSource[_statutTacheInterventionIndex].SousStatut;
            }

            Statut oStatut = StatutHelper.GetObject(Statut);
            SousStatut oSousStatut = SousStatutHelper.GetObject(SousStatut);

            //Sous-statut obligatoire
            if (StatutHelper.IsSousStatutObligatoire(oStatut) && oSousStatut == null)
            {
                // A status that demands a sub-status with none chosen stops the save here, before
                // anything is bound to the entity.
                evrenix.mobility.UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.OrangeRed, Trad.error_sous_statut_obligatoire.UpperFirstChar(), 0);
                return false;
            }
            // These two steps leave the cause required only when the status is the not-done code;
            // for any other status Required is set to false, even when personalisation had set it.
            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.gestionCauseNonRealisationTache", false))
            {
                Personnalisation.CauseNonRealisation.Required = true;
            }
            if (oStatut.Code != Referentiel.Statuts.TacheIntervention.CodeNonFait)
            {
                Personnalisation.CauseNonRealisation.Required = false;
            }
            // The chosen cause is copied only when the picker has a selection; otherwise the
            // current value stays.
            if (_causeNonRealisationIndex >= 0)
            {
                CauseNonRealisation = CauseNonRealisationDataSource[_causeNonRealisationIndex].Id;
            }

            // The mandatory check runs after the Required flags above have been adjusted, so it
            // uses the status-dependent rule.
            if (!CheckMandatory())
            {
                evrenix.mobility.UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.OrangeRed, Trad.erreur_validation_message.UpperFirstChar(), 0);
                return false;
            }

            // Form values are copied onto the entity before it is saved.
            BindToEntity();
            if (Entity.Save())
            {
                HasModifications = false;
                // When a new task was opened from the task selection page, that page is removed
                // from the stack so that going back skips it; this happens whatever
                // backAfterSucces is.
                if (CreationMode && App.PreviousPage is ViewForms.Tache.SelectionTacheView)
                {
                    App.CurrentPage.Navigation.RemovePage(App.PreviousPage);
                    AbstractAppManager.Instance.Back(true);
                }
                else if (backAfterSucces)
                {
                    AbstractAppManager.Instance.Back(true);
                }
                return true;
            }

            // On a failed save HasModifications is left as it was, so the form still counts as
            // modified.
            return false;
        }

        private void Previous()
        {
            // With no neighbour the command does nothing.
            if (PreviousTask == null)
                return;

            // The same parent intervention is passed on, so read-only checks and new tasks still
            // use it.
            Init(PreviousTask, ParentObject);
            LoadData();
        }

        private void Next()
        {
            if (NextTask == null)
                return;

            Init(NextTask, ParentObject);
            LoadData();
        }
    }
}
