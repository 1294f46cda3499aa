/*
 * Holds the planning form for an intervention's next step: intervenant, date and time of day,
 * duration, the Realise and Astreinte flags, and the pointage-type and hourly-rate pickers. The
 * Date and Time setters keep Date's time of day equal to Time. Init takes the workflow's current
 * resource as the default intervenant. SelectIntervenantCommand loads candidates online, opens a
 * selection page modally and receives the choice through IntervenantSelected. Submit checks the
 * inputs off the UI thread, then hands a planning pointage to the wrapped InterventionViewModel.
 * It may also move an abandoned intervention back to in progress before navigating back.
 */
using core;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static engine.Sync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    public class PlanificationViewModel : LigneDepenseViewModel
    {
        dao.Personne _intervenant = null;
        DateTime _date = DateTime.Now;
        TimeSpan _time = DateTime.Now.TimeOfDay;
        /// <summary>
        /// Default duration is read from the chargePlanificationDI setting at construction. It is
        /// zero when the setting is unset, and Submit refuses a zero duration until one is entered.
        /// </summary>
        TimeSpan _duree = EvrenixUtils.DecimalToTime(ConfigurationManagerAccess.Manager.GetDecimalPersonnalisation("option.intervention.chargePlanificationDI", decimal.Zero));
        bool _realise = false;
        bool _astreinte = false;
        string _intervenantLibelle = Cultures.Trad.saisir_responsable;
        string _formatDate = EvrenixUtils.CurrentCulture.DateTimeFormat.ShortDatePattern;
        List<ModelItem> _listIntervenants = new List<ModelItem>();
        /// <summary>
        /// -1 means no pointage type is picked; Submit ignores any index outside the picker.
        /// </summary>
        int _typePointageIndex = -1;
        List<ModelItem> _typePointageDataSource = new List<ModelItem>();
        bool _isTypePointageVisible = false;
        /// <summary>
        /// Starts at 0, the first picker entry.
        /// </summary>
        int _tauxHoraireIndex = 0;
        List<ModelItem> _tauxHoraireDataSource = new List<ModelItem>();
        bool _isTauxHoraireVisible = false;
        string _scheduleButtonName = core.StringExtensions.UpperFirstChar(Cultures.Trad.planifier);

        /// <summary>
        /// InterventionViewModel may be null, as the creation variant passes. When it is set, its
        /// Entity is read without a null check.
        /// </summary>
        public PlanificationViewModel(InterventionViewModel interventionViewModel)
        {
            InterventionViewModel = interventionViewModel;

            if (InterventionViewModel != null)
            {
                // The num prefix appears only for an entity that is not to be created and has no
                // '-' in its unique id; otherwise the id follows the word directly.
                Title = core.StringExtensions.UpperFirstChar(Cultures.Trad.intervention) + " " + (InterventionViewModel.Entity.ToCreate == false && InterventionViewModel.Entity.GetUniqueId().Contains("-") == false ? Cultures.Trad.num : "") + InterventionViewModel.Entity.Id + " > " + Cultures.Trad.replanifier;
            }

            // Submit is virtual, so the command calls a subclass override when there is one.
            SubmitCommand = new Command(Submit);
            SelectIntervenantCommand = new Command(SelectIntervenant);
        }

        public string Libelle { get; protected set; } = Cultures.Trad.indiquer_pochaine_date_itv;

        public dao.Personne Intervenant
        {
            get => _intervenant;
            set
            {
                // IsIntervenantCompleted is derived from Intervenant, so its change is raised here
                // too.
                SetProperty(ref _intervenant, value);
                RaisePropertyChange(nameof(IsIntervenantCompleted));
            }
        }

        public DateTime Date
        {
            get => _date;
            set
            {
                // After the setter stores the new value, its time of day is replaced by Time.
                // Example: setting 03:00 on a day while Time is 09:15 stores 09:15 on that day.
                SetProperty(ref _date, value);
                _date = _date.Date + Time;
            }
        }

        public TimeSpan Time
        {
            get => _time;
            set
            {
                SetProperty(ref _time, value);
                // Rewrites the time part of _date directly, without raising a Date change.
                _date = Date.Date + _time;
            }
        }

        public TimeSpan Duree
        {
            get => _duree;
            set
            {
                SetProperty(ref _duree, value);
            }
        }

        public bool Realise
        {
            get => _realise;
            set => SetProperty(ref _realise, value);
        }

        public bool Astreinte
        {
            get => _astreinte;
            set => SetProperty(ref _astreinte, value);
        }

        public string IntervenantLibelle
        {
            get => _intervenantLibelle;
            set
            {
                SetProperty(ref _intervenantLibelle, value);
            }
        }

        public string FormatDate => _formatDate;

        public ModelItem SelectedItem { get; set; } = null;

        public bool IsIntervenantCompleted => Intervenant != null;

        public int TypePointageIndex
        {
            get => _typePointageIndex;
            set => SetProperty(ref _typePointageIndex, value);
        }

        public List<ModelItem> TypePointageDataSource
        {
            get => _typePointageDataSource;
            set => SetProperty(ref _typePointageDataSource, value);
        }

        public bool IsTypePointageVisible
        {
            get => _isTypePointageVisible;
            set => SetProperty(ref _isTypePointageVisible, value);
        }

        public bool IsTauxHoraireVisible
        {
            get => _isTauxHoraireVisible;
            set => SetProperty(ref _isTauxHoraireVisible, value);
        }

        public int TauxHoraireIndex
        {
            get => _tauxHoraireIndex;
            set => SetProperty(ref _tauxHoraireIndex, value);
        }

        public List<ModelItem> TauxHoraireDataSource
        {
            get => _tauxHoraireDataSource;
            set => SetProperty(ref _tauxHoraireDataSource, value);
        }

        public string ScheduleButtonName
        {
            get => _scheduleButtonName;
            set => SetProperty(ref _scheduleButtonName, value);
        }

        public InterventionViewModel InterventionViewModel { get; private set; }

        public dao.Intervention Intervention { get; set; }

        public virtual ICommand SubmitCommand { get; set; }
        public ICommand SelectIntervenantCommand { get; set; }

        /// <summary>
        /// Base Init runs first. A non-zero dureeAPlanifier replaces the default duration, and
        /// Intervenant is reset to the workflow's current resource. The label keeps its prompt text
        /// when that resource is null.
        /// </summary>
        public virtual Task Init(decimal dureeAPlanifier = decimal.Zero)
        {
            Task task = base.Init();
            if (dureeAPlanifier != decimal.Zero) Duree = EvrenixUtils.DecimalToTime(dureeAPlanifier);
            Intervenant = WorkflowInterventionFactory.Factory.Resource;
            if (Intervenant != null)
            {
                IntervenantLibelle = Intervenant.NomComplet;
            }
            return task;
        }

        private void LoadIntervenants()
        {
            Filtre filtre = new Filtre("Personne", "Intervenant");
            // The filter value combines the current user's EtablissementId and the current
            // intervention's address id in one string; either part is empty when its source is
            // null.
            filtre.AddFiltreAttribute("Etablissement", engine.Sync.Engine.CurrentUser?.EtablissementId + "|" + InterventionFactory.Factory.Entity?.Adresse?.Id + "!");

            // Fetched online and synchronously on the calling thread, then sorted by the objects'
            // own ordering.
            List<DomainObject> insResponsables = DataManager.Online.GetObjects(filtre);
            insResponsables.Sort();
            List<ModelItem> listItem = new List<ModelItem>();
            foreach (dao.Personne ins in insResponsables)
            {
                // Each item keeps the person's unique id as Tag. SubTitle is empty for team
                // services; otherwise it is a 1# or 0# prefix, the latter followed by the
                // preferred team label. Focused marks the current intervenant.
                listItem.Add(new ModelItem(ins)
                {
                    Tag = ins.GetUniqueId(),
                    Title = ins.NomComplet,
                    SubTitle = ins.ServiceEquipe ? "" : ins.ServiceEquipePreferentiel == null ? "1#" : "0#" + ins.ServiceEquipePreferentiel.Libelle,
                    Focused = ins?.Id == Intervenant?.Id
                });
            }
            // Replaced on every call, so each selection shows freshly loaded data.
            _listIntervenants = listItem;
        }

        private void SelectIntervenant()
        {
            // The online load runs before the page opens, on whichever thread invoked the command;
            // only the push below goes to the main thread.
            LoadIntervenants();

            Personne.SelectionPersonneViewModel viewModel = new Personne.SelectionPersonneViewModel();
            viewModel.Init("responsable", _listIntervenants, IntervenantSelected, string.IsNullOrEmpty(Intervenant?.NomComplet), null, false, true);
            ViewForms.Personne.SelectionPersonneView view = new ViewForms.Personne.SelectionPersonneView(viewModel);
            MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushModalAsync(view));
        }

        private bool _isSubmitting = false;
        /// <summary>
        /// _isSubmitting blocks repeated taps. It is set from the task's result, and every path in
        /// the task returns false, so it clears when the work ends.
        /// </summary>
        protected virtual async void Submit()
        {
            if (_isSubmitting) return;
            _isSubmitting = true;

            _isSubmitting = await Task.Run(() =>
            {
                // Captured once in UTC for the past-date comparison below.
                DateTime now = DateTime.Now.ToUniversalTime();
                if (Intervenant == null || Date == DateTime.MinValue || Duree.Equals(TimeSpan.Zero))
                {
                    Toast.Show(Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Cultures.Trad.erreur_validation_message));
                    return false;
                }

                // This branch covers a past day, or today with a non-zero time. A future day, or
                // today at 00:00, falls to the horodate check instead, so today at 00:00 with
                // horodate-only on is refused for a missing time.
                if (Date.Date < DateTime.Today || Date.Date == DateTime.Today && Time > TimeSpan.Zero)
                {
                    // Compares full date and time in UTC, allowing one minute of slack; a 10:00
                    // plan checked at 10:00:30 passes, at 10:02 fails.
                    if (Date.ToUniversalTime().Subtract(now).TotalMinutes < -1)
                    {
                        Toast.Show(Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Cultures.Trad.date_saisie_passee));
                        return false;
                    }
                }
                else if (ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.horodateUniquement"))
                {
                    if (Time == TimeSpan.Zero)
                    {
                        Toast.Show(Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Cultures.Trad.heure_intervention_obligatoire));
                        return false;
                    }
                    else
                    {
                        // An empty availability list only warns; planning continues.
                        List<Disponibilite> listeDisponibilitesJour = DashBoardFactory.Factory.RecupererDisponibilites(Date.Date, engine.Sync.Engine.CurrentUser);
                        if (listeDisponibilitesJour.Count == 0)
                        {
                            Toast.Show(Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Cultures.Trad.plus_disponibilite_jour));
                        }
                    }
                }

                // Planning is delegated to the wrapped view model, which must be non-null here;
                // the duration is passed as a decimal.
                this.InterventionViewModel.ActionPointage(new ActionPointageParametre
                {
                    State = EWorkFlowInterventionState.ePlanning,
                    Action = WorkflowInterventionFactory.EWorkflowAction.RDVContactPlanifie,
                    DatePtgSuivant = Date,
                    Ressource = Intervenant,
                    Astreinte = Astreinte,
                    Realise = Realise,
                    DureePtgSuivant = EvrenixUtils.TimeToDecimal(Duree)
                }); 

                // An abandoned intervention moves back to in progress only when that status is
                // allowed for the entity.
                if (InterventionFactory.Factory.AllowInterventionStatusEnCours(this.InterventionViewModel.Entity))
                {
                    if (this.InterventionViewModel.Entity.Statut.Code == Referentiel.Statuts.Intervention.CodeAbandonnee)
                    {
                        this.InterventionViewModel.MajIntervention(Referentiel.Statuts.Intervention.CodeEnCours, "");

                    }
                }
                // Navigation back runs from the worker thread.
                AbstractAppManager.Instance.Back(true);

                
                return false;
            });
        }

        /// <summary>
        /// Selection callback. A value that is not a Personne is logged and leaves s as a fresh
        /// empty Personne, while a null argument sets Intervenant to null. Returns true in every
        /// case.
        /// </summary>
        public bool IntervenantSelected(object o)
        {
            dao.Personne s = DomainObjectFactory.NewObject<dao.Personne>();
            try
            {
                s = (dao.Personne)o;
            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "ResponsableSelected", ex.Message, ex);
            }

            Intervenant = s;

            // Shows the person's full name, or the prompt again when that name is null or empty.
            IntervenantLibelle = s?.NomComplet is not null and not "" ? s?.NomComplet : core.StringExtensions.UpperFirstChar(Cultures.Trad.saisir_responsable);
            return true;
        }
    }
}
