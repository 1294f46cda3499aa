/*
 * Drives the screen for one intervention, covering its time entries, how the intervention is
 * ended, tag and equipment scans, attachments, signatures and report sending. Start, pause, trip
 * and end requests go through ActionPointage, which turns a screen state into a workflow action,
 * makes sure exactly one time entry is the workflow's current activity, and runs it through
 * WorkflowInterventionFactory. Ending the intervention goes through TerminerIntervention, then
 * DemarrageParcEtTerminerIntervention, then ContinueTerminerIntervention, and dialogs can pause
 * that chain and resume it later. State is shared through the singletons
 * InterventionFactory.Factory.Persistent and WorkflowIntervention.Instance (current date, activity
 * and entry), and many steps set these before calling the factories. The page is updated through
 * "refresh" and "toast" MessagingCenter messages sent on the main thread, which reach this
 * instance once MessageSubscribe has been called.
 */
using System;
using engine;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using core;
using dao;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.Cultures;
using data;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using static engine.Sync;
using service;
using tools;
using System.IO;
using evrenix.mobility.Touch.Services;
using Acr.UserDialogs;
using static data.Enums;
using dotMorten.Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    using Document = dao.Document;
    using Article = dao.Article;
    using LigneDepense = dao.LigneDepense;
    /// <summary>
    /// Adds the time-entry workflow, the end-of-intervention checks and the signature flow on top
    /// of the base intervention view model. Entity is the intervention being shown. Init must run
    /// before any action, because it sets PointageAssocie, which most methods read.
    /// </summary>
    public class InterventionViewModel : evrenix.mobility.Touch.ViewModels.InterventionViewModel
    {
        /// <summary>
        /// Backing field for PointageAssocie. After any Init call it holds either a model of a real
        /// time entry or the empty placeholder, and it is never null.
        /// </summary>
        private PointageModel _pointageAssocie = null;
        /// <summary>
        /// Next resume date for the time entry. DateTime.MinValue means none is planned.
        /// ActionPointage sets it to now on a pause when it is unset, and to the supplied date on
        /// PlanifierReprise.
        /// </summary>
        public DateTime DatePointageSuivant { get; protected set; } = DateTime.MinValue;

        /// <summary>
        /// A deferred end action. When it is non-null at signature time, SignatureCaptured runs
        /// TerminerPointage with its date, status, sub-status and tasks, then sets it back to null
        /// so it runs only once.
        /// </summary>
        private ActionPointageParametre prochaineAction = null;

        /// <summary>
        /// Read from configuration on every access, with no caching, so a changed setting takes
        /// effect on the next binding read.
        /// </summary>
        public bool ModeSaisieLibre
        {
            get
            {
                return ConfigurationManagerAccess.Manager.GetBoolValue("synchro.intervention.saisieLibre");
            }
        }

        /// <summary>
        /// The time entry the screen works on. ActionPointage reads its Pointage, Id and Astreinte.
        /// Each Init replaces the whole model, so bindings see a new object rather than changed
        /// fields.
        /// </summary>
        public PointageModel PointageAssocie
        {
            get => _pointageAssocie;
            set
            {
                SetProperty(ref _pointageAssocie, value);
            }
        }


        /// <summary>
        /// True only for a loaded intervention that requires a QR code and has not been scanned
        /// yet. A null Entity gives false. ScanControlTag uses the same test to decide whether to
        /// open the scanner.
        /// </summary>
        public bool NeedScan
        {
            get
            {
                return Entity != null ? Entity.QrCodeObligatoire && !Entity.ScanneEffectue : false;
            }
        }
        
        /// <summary>
        /// Menu and contextual-button state bound by the page. Each has a public property that
        /// raises a change notification through SetProperty.
        /// </summary>
        private bool _menuVisible = false;
        private bool _menuOpen = false;
        private bool _shouldRefresh = false;
        private ObservableCollectionFast<ModelCommand> _listBoutonsContextuels = new ObservableCollectionFast<ModelCommand>();
        private ObservableCollectionFast<ModelCommand> _listMenu = new ObservableCollectionFast<ModelCommand>();
        private bool _isInterventionSigned = false;
        private bool _contextualMenuIsOpen;

        private bool _readOnly = false;
        /// <summary>
        /// When true, ActionPointage refuses every workflow step with an error toast before
        /// touching the workflow. States that map to no action are not affected. Only derived
        /// classes can change it.
        /// </summary>
        public bool ReadOnly
        {
            get => _readOnly;
            protected set
            {
                SetProperty(ref _readOnly, value);
            }
        }

        /// <summary>
        /// Setting true sends a "refresh" message with no argument, while NotifyRefresh sends one
        /// with a bool. MessagingCenter keeps the two forms apart, so this one reaches only
        /// subscribers of the argument-less form. Setting false sends nothing, and the flag is
        /// never reset here.
        /// </summary>
        public bool ShouldRefresh
        {
            get => _shouldRefresh;
            set
            {
                _shouldRefresh = value;
                if (value)
                {
                    MessagingCenter.Send(this, "refresh");
                }
            }
        }

        /// <summary>
        /// Setting this also copies the value into IsMenuOpen, so both stay in step. HideMenu only
        /// raises the change for this property and does not write the field.
        /// </summary>
        public bool MenuIsOpen
        {
            get
            {
                return _menuOpen;
            }
            set
            {
                SetProperty(ref _menuOpen, value);
                IsMenuOpen = value;
            }
        }
        public bool MenuVisible
        {
            get
            {
                return _menuVisible;
            }
            set
            {
                SetProperty(ref _menuVisible, value);
            }
        }


        /// <summary>
        /// Bound to the open state of the contextual menu. HideMenu sets it back to false on the
        /// main thread.
        /// </summary>
        public bool ContextualMenuIsOpen
        {
            get
            {
                return _contextualMenuIsOpen;
            }
            set
            {
                SetProperty(ref _contextualMenuIsOpen, value);
            }
        }
        
        
        
        /// <summary>
        /// The whole collection can be swapped, which raises a property change. Adding to or
        /// removing from the current collection is reported by the collection itself.
        /// </summary>
        public ObservableCollectionFast<ModelCommand> ListMenu
        {
            get => _listMenu;
            set
            {
                SetProperty(ref _listMenu, value);
            }
        }

        public ObservableCollectionFast<ModelCommand> ListBoutonsContextuels
        {
            get => _listBoutonsContextuels;
            set { SetProperty(ref _listBoutonsContextuels, value); }
        }

        public InterventionViewModel InstanceInterventionViewModel { get; set; }

        /// <summary>
        /// Checks whether the workflow's current date lies inside a window of days around today,
        /// with both bounds included. For example, borneInf -7 and borneSup 30 accept dates from
        /// seven days ago through thirty days ahead. Both settings are read again on every access.
        /// </summary>
        public bool EstDateValide => WorkflowIntervention.Instance.DateCourante >= DateTime.Today.AddDays(ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneInf"))
                                     && WorkflowIntervention.Instance.DateCourante <= DateTime.Today.AddDays(ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneSup"));

        public bool IsInterventionSigned
        {
            get => _isInterventionSigned;
            set => SetProperty(ref _isInterventionSigned, value);
        }

        /// <summary>
        /// Written only by CheckRelevesObligatoire, and it keeps the last result until the next
        /// check. Its default is false before any check runs.
        /// </summary>
        public bool ThereIsRequiredUncompletedReleves { get; private set; } = false;

        #region Commandes

        /// <summary>
        /// The getter is protected, so only this class and derived ones can fetch the command to
        /// run it, while bindings can still assign it. The constructor wraps ActionPointage so the
        /// command parameter arrives as an ActionPointageParametre.
        /// </summary>
        public ICommand ActionPointageCommand { protected get; set; }
        public ICommand ScanCommand { get; protected set; }
        public ICommand SignatureCommand { get; protected set; }
        public ICommand RenvoyerCommand { get; protected set; }
        public ICommand CreateSuiteCommand { get; protected set; }
        public ICommand GeolocaliserCommand { get; protected set; }
        public ICommand AfficherQRCodeCommand { get; protected set;}
        public ICommand ActionComplementairesCommand { get; protected set; }

        /// <summary>
        /// The picture, file, refresh, start and pause commands have public setters, so a page may
        /// replace the handlers the constructor assigns.
        /// </summary>
        public ICommand TakePictureCommand { get; set; }
        public ICommand PickPictureCommand { get; set; }
        public ICommand AddFileCommand { get; set; }
        public ICommand RefreshCommand { get; set; }
        public ICommand DemarrerCommand { get; set; }

        public ICommand PauseCommand { get; set; }
        #endregion


        #region Constructeur
        /// <summary>
        /// Wires the commands to their handlers. The parameterless Command lambdas discard any Task
        /// a handler returns, so a command completes before async work such as a photo capture
        /// ends.
        /// </summary>
        public InterventionViewModel()
        {
            ActionPointageCommand = new AsyncCommand<ActionPointageParametre>(ActionPointage);
            CreateSuiteCommand = new Command(() => CreateSuite());
            GeolocaliserCommand = new Command(() => Geolocaliser());
            AfficherQRCodeCommand = new Command(() => AfficherQRCode());
            PickPictureCommand = new Command(() => PickPicture());
            TakePictureCommand = new Command(() => TakePicture());
            AddFileCommand = new Command(() => AddFile());
            ScanCommand = new Command(() => Scanner());
            RefreshCommand = new Command(() => Refresh());
            DemarrerCommand = new Command(() => Demarrer());
            PauseCommand = new Command(() => PauseDemarrer());
            SignatureCommand = new Command(() => Signer());
            RenvoyerCommand = new Command(() => Renvoyer());

        }
        #endregion Constructeur


        #region Méthodes workflow intervention



        public virtual Task Init(dao.Intervention intervention, LigneDepense pointage, bool isScanParcToFinish)
        {
            // With an intervention but no entry, its time entry is looked up by the intervention's
            // unique id. Both arguments are passed by ref, so the lookup may replace the
            // intervention as well as fill the entry.
            if (intervention != null && pointage == null)
            {
                InterventionUtils.GetEntity(intervention?.GetUniqueId(), ref intervention, ref pointage, false);
            }

            // A missing entry is replaced by an empty placeholder model, so PointageAssocie itself
            // is never null after Init. A completed entry is kept: it is the report the sheet's
            // Signer entry asks for.
            PointageAssocie = pointage == null
                ? new PointageModel(null) {Tag = "()", SubTitle = ""}
                : new PointageModel(pointage);

            // The Task from the base Init is returned, but callers in this class do not await it.
            // PointageAssocie is already set synchronously before the base work starts.
            return base.Init(intervention);
        }

        /// <summary>
        /// Start button handler. It is virtual so a derived screen can change what "start" means,
        /// and by default it is PauseDemarrer with pause=false.
        /// </summary>
        public virtual void Demarrer()
        {
            PauseDemarrer();
        }

        private void PauseDemarrer(bool pause = false)
        {
            // Reloads the workflow for today first, so ActiviteCourante reflects the entry running
            // right now before it is compared with this intervention.
            WorkflowIntervention.Instance.DateCourante = DateTime.Today;
            WorkflowIntervention.Instance.Charger();

            // Pressing start on the intervention that is already running means "pause". The first
            // call only asks for confirmation, and the confirmed answer calls back with
            // pause=true.
            if (WorkflowIntervention.Instance.ActiviteCourante?.Intervention != null
                && WorkflowIntervention.Instance.ActiviteCourante?.Intervention?.GetUniqueId() == Entity?.GetUniqueId())
            {
                if (!pause)
                {
                    Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.confirm_pause_intervention.UpperFirstChar(),
                        () => PauseDemarrer(true), null, Trad.oui, Trad.non);
                }
                else
                {
                    // This second view model is initialised but never used afterwards; the pause
                    // is done through this instance.
                    InterventionViewModel itvViewModelEncours = new InterventionViewModel();
                    itvViewModelEncours.Init(WorkflowIntervention.Instance.ActiviteCourante.Intervention, WorkflowIntervention.Instance.ActiviteCourante.Pointage,
                        false);

                    // The Task is not awaited, so the pause runs in the background. It reuses the
                    // current report text and keeps the intervention's status and sub-status, with
                    // no next date or duration.
                    ActionPointage(new ActionPointageParametre
                    {
                        State = EWorkFlowInterventionState.AccorderPause,
                        Action = WorkflowInterventionFactory.EWorkflowAction.Pause,
                        CompteRendu = DescriptifCompteRendu,
                        Statut = Entity.Statut,
                        SousStatut = Entity.SousStatut,
                        DatePtgSuivant = DateTime.MinValue,
                        DureePtgSuivant = 0,
                        Taches = null
                    });
                }
            }
            else if (PointageAssocie?.Pointage != null)
            {
                // Makes this screen's entry the workflow's current activity before the sync, so
                // the follow-up action works on it.
                WorkflowIntervention.Instance.DefinirActivite(PointageAssocie?.Pointage);

                // An entry with no sub-line, or one not yet on site or finished, is synced and
                // then started. An entry already on site or finished is only synced and redrawn.
                if (PointageAssocie?.Pointage.SousLigneDepense == null ||
                    (PointageAssocie?.Pointage.SousLigneDepense.StatutId != Referentiel.Statuts.Pointage.CodeSP60SurSite 
                     && PointageAssocie?.Pointage.SousLigneDepense.StatutId != Referentiel.Statuts.Pointage.CodeSP70Termine))
                {
                    // The second delegate runs after the sync of the entry completes, and only
                    // then does it start the entry through ActionPointage with the
                    // DemarrerPointage state.
                    AppManagerAccess.Manager.BackgroundWork(() => this.SyncPointage(PointageAssocie?.Pointage),
                        () => ActionPointage(new ActionPointageParametre
                        {
                            State = EWorkFlowInterventionState.DemarrerPointage,
                            SousStatut = null
                        }));
                }
                else
                {
                    AppManagerAccess.Manager.BackgroundWork(() => this.SyncPointage(PointageAssocie?.Pointage),
                        () => this.RefreshView());
                }
            }
            else
            {
                // With no entry of its own, the intervention itself is synced and then started.
                // ActionPointage will then either reuse an unfinished hours entry or create a
                // planned one.
                AppManagerAccess.Manager.BackgroundWork(() => this.SyncPointage(Entity), () =>
                    ActionPointage(new ActionPointageParametre {State = EWorkFlowInterventionState.DemarrerPointage, SousStatut = null}));
            }
        }

        /// <summary>
        /// Opens the abandon-reason picker as a modal page. The view model and page are built on a
        /// worker thread, and only the push runs on the main thread. IsLoading is cleared as soon
        /// as the push is queued, not once the page appears.
        /// </summary>
        public virtual async void Abandon()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                ChoixRaisonAbandonViewModel viewModel = new ChoixRaisonAbandonViewModel(this);
                viewModel.Init();
                ViewForms.Intervention.ChoixRaisonAbandonView view = new ViewForms.Intervention.ChoixRaisonAbandonView(viewModel);
                MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushModalAsync(view));
                IsLoading = false;
            });
        }

        public  bool CheckRelevesObligatoire()
        {
            // Loads the detail through the factory so that DetailReleves holds this intervention's
            // readings before they are counted.
            InterventionFactory.Factory.GetDataSource(() => InterventionFactory.Factory.LoadDetail("").Result, true, false, false, true);

            List<HistoriqueCompteurMesure> releves = InterventionFactory.Factory.DetailReleves;
            if (releves.Count() > 0)
            {
                // Example: with three readings, where one flagged required is done and one whose
                // NatureReleve is required is not done, one undone reading remains. The flag
                // becomes false and the method returns false, which blocks the end.
                var relevesObligatoiresNonFaits = releves.Where(x =>
                    (x.Obligatoire || x.NatureReleve?.ReleveObligatoire == true) && !x.ReleveFait);
                // The flag is true when no required reading is left undone, despite its name; with
                // no readings at all the check also passes. A reading counts as required if it is
                // flagged itself or its NatureReleve is.
                ThereIsRequiredUncompletedReleves = relevesObligatoiresNonFaits.Count() == 0;
            }
            else
            {
                ThereIsRequiredUncompletedReleves = true;
            }

            return ThereIsRequiredUncompletedReleves;
        }

        /// <summary>
        /// OK callback of the required-readings alert. The "relevesObligatoires" message lets the
        /// page take the user to the readings once the alert is dismissed.
        /// </summary>
        private void RequiredUncompletedReleves()
        {
            MessagingCenter.Send(this, "relevesObligatoires");
        }

        /// <summary>
        /// Applies its gates in order: the right to the target status, the downtime rule, the
        /// required readings, a required time entry, the task status, and then the final
        /// authorisation. Any gate that blocks or opens a dialog returns false. True comes only
        /// when the whole end completes in this call. No await is used, so the method runs
        /// synchronously on the calling thread.
        /// </summary>
        public async Task<bool> TerminerIntervention(bool abandonner, SousStatut sousStatut, string statutTacheString ="")
        {
            // The right is looked up as "droit.statut." plus the target status code, Abandonnee
            // when abandoning and Terminee otherwise. It defaults to true when the setting is
            // absent.
            if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." +
                                                                            ( abandonner
                                                                                ? Referentiel.Statuts.Intervention.CodeAbandonnee
                                                                                : Referentiel.Statuts.Intervention.CodeTerminee),
                                                                            true))
            {
                // Droits insuffisants
                Toast.Show(Toast.EBadge.Error, Trad.error_droits_insuffisant.UpperFirstChar());
                return false;
            }

            if (!abandonner )
            {
                // Loaded only for a normal end, because only the downtime rule reads its
                // TypesArret list.
                Parametre parametre = DataManager.Offline.GetObject<Parametre>(new Filtre(nameof(Parametre)));
                
                // The downtime rule only applies when ending normally. "toujours" blocks the end,
                // "avertissement" only warns, and "non" skips the check. Any other value runs the
                // check but has no effect. The type matched against Parametre.TypesArret is the
                // sub-type when there is one, otherwise the maintenance type, and the rule fires
                // only when DureeArret is 0.
                if (ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.dureeArretObligatoire")?.ToLower() != "non")
                {
                    // Example: when the sub-type is set and its id is in TypesArret, DureeArret is
                    // 0, and the setting is "toujours", the error toast shows and the end is
                    // blocked. With "avertissement" a warning shows and the checks go on.
                    if (parametre != null && Entity.TypeMaintenanceId != null
                                          && (parametre?.TypesArret?.Contains(Entity.SousTypeMaintenance != null
                                              ? Entity.SousTypeMaintenanceId
                                              : Entity.TypeMaintenanceId) ?? false)
                                          && Entity.DureeArret == 0)
                    {
                        if (ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.dureeArretObligatoire")?.ToLower() == "toujours")
                        {
                            Toast.Show(Toast.EBadge.Error, Trad.duree_arret_obligatoire.UpperFirstChar());
                            return false;
                        }
                        else
                        {
                            if (ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.dureeArretObligatoire")?.ToLower() == "avertissement")
                            {
                                Toast.Show(Toast.EBadge.Warning, Trad.duree_arret_conseillee.UpperFirstChar());
                            }
                        }
                    }
                }
            }

            // Readings are checked only for a normal end. An abandon skips this and the downtime
            // rule and goes straight to the authorisation.
            if (!abandonner && !CheckRelevesObligatoire())
            {
                var title = Trad.fin_itv_interdite.UpperFirstChar();
                var message = Trad.releves_obligatoires_non_saisis.UpperFirstChar();
                Action okAction = RequiredUncompletedReleves;
                Dialog.ShowAlert(title, message, Trad.ok.UpperFirstChar(), okAction);
                return false;
            }

            // This one authorisation result drives the next three checks: the time-entry
            // requirement, the task-status prompt and the refusal test.
            InterventionFactory.EAutorisationStatut autorisationTerminerIntervention = InterventionFactory.Factory.AutoriserStatutTerminee(Entity, abandonner, true);

            // PointageAvecHeuresNonTermine blocks the end only when the option is on. With the
            // option off, the same result lets the end go on.
            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.pointageObligatoireAvantClotureITV", false) && autorisationTerminerIntervention == InterventionFactory.EAutorisationStatut.PointageAvecHeuresNonTermine)
            {
                Toast.Show(Toast.EBadge.Error, Trad.pointage_non_present.UpperFirstChar());
                return false;
            }

            // When tasks have no status and none was chosen yet, the user picks "done" or "not
            // done" in AskTachesNonRealises. That picker calls this method again with the chosen
            // value, so this call returns false and the real end happens later.
            if (string.IsNullOrEmpty(statutTacheString) && autorisationTerminerIntervention == InterventionFactory.EAutorisationStatut.TacheSansStatut)
            {
                Dialog.ShowAlert(Trad.taches_non_realisees.UpperFirstChar(), Trad.taches_non_realisees_message.UpperFirstChar(), Trad.ok.UpperFirstChar(), () =>
                {
                    AskTachesNonRealises(abandonner, sousStatut);
                });
                return false;
            }
            
            // A Refuse result falls through to a refresh and false; every other authorisation
            // value carries on with the end.
            if (autorisationTerminerIntervention != InterventionFactory.EAutorisationStatut.Refuse)
            {
                Statut statutTache = null;
                SousStatut sousStatutTache = null;
                try
                {
                    // statutTacheString has the form "statusId#subStatusId". An empty string
                    // splits to one empty element, so the status lookup still runs with an empty
                    // id. Any lookup exception aborts the end with false.
                    string[] statuts = statutTacheString.Split('#');
                    statutTache = statuts.Length > 0 ? DataManager.Offline.GetObject<Statut>(nameof(Statut), statuts[0]) : null;
                    sousStatutTache = statuts.Length > 1 ? DataManager.Offline.GetObject<SousStatut>(nameof(SousStatut), statuts[1]) : null;
                }
                catch (Exception) {
                    return false;
                }
                // May return false even when nothing is wrong, because the equipment restart
                // question can defer the end to a dialog.
                return DemarrageParcEtTerminerIntervention(abandonner, sousStatut, statutTache, sousStatutTache);
            }

            this.NotifyRefresh();
            return false;
        }

        private bool DemarrageParcEtTerminerIntervention(bool abandonnerIntervention, SousStatut sousStatut, Statut statutTache = null, SousStatut sousStatutTache = null)
        {
            // The equipment is read offline by id. The restart dialog then uses Entity.Parc for
            // its current rate and date.
            ElementParc parcObject = DataManager.Offline.GetObject<ElementParc>(nameof(ElementParc), Entity.ParcId);
            // When the equipment is flagged as stopped, or its running rate is 0, the user is
            // offered a restart before ending. Both dialog answers go on to
            // ContinueTerminerIntervention, but this branch returns false at once, because the
            // outcome is only known after the dialog.
            if (Entity.AlerteArret || (parcObject != null && parcObject.TauxMarche == 0))
            {
                Dialog.ShowQuestion(Trad.information, Trad.ask_redemarrez_equipement,
                    async () =>
                    {
        
                        // A null date means the user cancelled the date prompt. The equipment then
                        // stays stopped, but the intervention is still ended.
                        DateTime? resultDate = await evrenix.mobility.Touch.ViewModels.Parc.ParcUtils.AskDateMarcheArret(Entity.Parc.TauxMarche, Entity.Parc.DateTauxMarche);
                        if (resultDate.HasValue)
                        {
                            // The equipment is set as the parc factory's Persistent before
                            // MarcheArret, which restarts it at the chosen date. Then the
                            // intervention end goes on.
                            ParcFactory.Factory.Persistent = Entity.Parc;
                            ParcFactory.Factory.MarcheArret(true, resultDate.Value, Entity, null);
                        }

                        ContinueTerminerIntervention(abandonnerIntervention, sousStatut, statutTache, sousStatutTache);
                    },
                    () =>
                    {
                        ContinueTerminerIntervention(abandonnerIntervention, sousStatut, statutTache, sousStatutTache);
                    },
                   Trad.oui, Trad.non);
                // False here only means the result is not known yet. The dialog callbacks finish
                // the end, or fail, without reporting back to the caller.
                return false;
            }
            else
            {
                return ContinueTerminerIntervention(abandonnerIntervention, sousStatut, statutTache, sousStatutTache);
            }
        }

        private bool ContinueTerminerIntervention(bool abandonnerIntervention, SousStatut sousStatut, Statut statutTache = null, SousStatut sousStatutTache = null)
        {
            // InterventionFactory.Terminer applies the final status, passing the task status and
            // sub-status chosen earlier. Any result other than Autorise or Avertissement returns
            // false, and this method shows no toast for it.
            InterventionFactory.EAutorisationStatut autorisation = InterventionFactory.Factory.Terminer(Entity, abandonnerIntervention, statutTache, sousStatutTache, sousStatut);

            // Avertissement counts as success, just like Autorise. The view model is then reloaded
            // without a time entry, so PointageAssocie becomes the empty placeholder.
            if (autorisation == InterventionFactory.EAutorisationStatut.Autorise ||
                autorisation == InterventionFactory.EAutorisationStatut.Avertissement)
            {
                Init(Entity, null,false);
                // The refresh is sent with fromSynchro true once the reload has been requested.
                NotifyRefresh(true);
                return true;
            }
            else
            {
                return false;
            }
        }


        private void AskTachesNonRealises(bool abandonnerIntervention, SousStatut sousStatut)
        {
            // Uses a bottom sheet on every platform except Android. Cancel has no action, so
            // cancelling leaves the intervention unended.
            ActionSheetConfig actionConfig = new ActionSheetConfig()
            {
                Title = Trad.tache.UpperFirstChar(),
                Message = Trad.select_statut_tache.UpperFirstChar(),
                UseBottomSheet = !(Device.RuntimePlatform == Device.Android),
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar())
            };
            // Only the done and not-done task statuses are offered. Each option passes its Tag as
            // statutTacheString, in the "status#subStatus" form, and TerminerIntervention splits
            // it.
            foreach (ModelItem item in InterventionFactory.Factory.LoadStatusTache().Where(x =>
                x.Statut == Referentiel.Statuts.TacheIntervention.CodeFait || x.Statut == Referentiel.Statuts.TacheIntervention.CodeNonFait))
            {
                actionConfig.Add(item.Title, () =>
                {
                    // The returned Task is ignored. A successful end refreshes the screen on its
                    // own through ContinueTerminerIntervention.
                    TerminerIntervention(abandonnerIntervention, sousStatut, item.Tag.ToString());
                });
            }

            UserDialogs.Instance.ActionSheet(actionConfig);
        }

        /// <summary>
        /// Example: MajIntervention("", "") sets the in-progress status and clears the sub-status.
        /// MajIntervention with the Terminee code returns false and changes nothing.
        /// </summary>
        public bool MajIntervention(string codeStatut = "", string codeSousStatut = "")
        {

            // Terminee and Abandonnee are refused here, since those statuses only come through
            // TerminerIntervention. An empty code means "in progress", and an empty sub-status
            // code clears the sub-status.
            if (codeStatut == Referentiel.Statuts.Intervention.CodeTerminee)
            {
                // Intervention terminée droit refusé
                return false;
            }
            else if (codeStatut == Referentiel.Statuts.Intervention.CodeAbandonnee)
            {
                // Intervention abandonnée droit refusé
                return false;
            }

            Statut statut = Referentiel.Statuts.Intervention.ObjEnCours;
            if (!string.IsNullOrEmpty(codeStatut))
            {
                // Non-empty codes are resolved through DomainObjectFactory, and each result is
                // assigned as is.
                statut =  DomainObjectFactory.GetObject<Statut>(codeStatut);
            }
            SousStatut sousStatut = null;
            if (!string.IsNullOrEmpty(codeSousStatut))
            {
                sousStatut =  DomainObjectFactory.GetObject<SousStatut>(codeSousStatut);
            }

            Entity.Statut = statut;
            Entity.SousStatut = sousStatut;

            // Saves only when the assignment actually changed something. The refresh is sent only
            // if the save succeeded, but true is returned either way.
            if (Entity.HaveChanged)
            {
                if (Entity.Save())
                {
                    NotifyRefresh(false);
                }
            }

            return true;
        }

        /// <summary>
        /// Runs on a worker thread, and only the toast goes back to the main thread. Any non-null
        /// intervention returns true, even when the flag already had the requested value and
        /// nothing was saved. Example: Reserve false with defaut true saves and shows the reported
        /// message, followed by the number text and the Id.
        /// </summary>
        public async Task<bool> Defaut(dao.Intervention intervention,  bool defaut = false) 
       {
            return await Task.Run(() =>
            {
                if (intervention != null)
                {
                    // Only a real change is saved and toasted. The toast appears only when the
                    // flag is being set, not cleared. The number is appended only for an
                    // intervention that already exists and whose unique id has no '-'.
                    bool changed = intervention.Reserve != defaut;
                    if(changed)
                    {
                        intervention.Reserve = defaut;
                        intervention.Save();
                        
                        if (intervention.Reserve)
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                SendToast(string.Concat(Trad.defaut_signale_message.UpperFirstChar(),
                                    (intervention?.ToCreate == false && intervention.GetUniqueId()?.Contains("-") == false) 
                                        ? string.Concat(Trad.num, intervention.Id) : ""));
                            });
                        }
                    }
                    return true;
                }
                else
                    return false;
            });
        }
        
        public async Task<bool> DefautLeve(dao.Intervention intervention,  bool levee = false) 
        {
            // Returns true for any non-null intervention and false only for null, as Defaut does.
            return await Task.Run(() =>
            {
                if (intervention != null)
                {
                    // Same rule as Defaut, applied to LeveeDeReserve.
                    bool changed = intervention.LeveeDeReserve != levee;
                    if(changed)
                    {
                        intervention.LeveeDeReserve = levee;
                        intervention.Save();
                        
                        if (intervention.LeveeDeReserve)
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                SendToast(string.Concat(Trad.defaut_corrige_message.UpperFirstChar(),
                                    (intervention?.ToCreate == false && intervention.GetUniqueId()?.Contains("-") == false) 
                                        ? string.Concat(Trad.num, intervention.Id) : ""));
                            });
                        }
                    }
                    return true;
                }
                else
                    return false;
            });
        }

        public virtual async Task<bool> ActionPointage(ActionPointageParametre parameter)
        {
            // The intervention factory is pointed at this intervention first. The on-call bonus
            // check and the creation of a new entry read InterventionFactory.Factory.Entity and
            // Persistent.
            InterventionFactory.Factory.Persistent = Entity;

            string msgToast = "";

            // Makes the workflow act on this screen's entry rather than whichever entry it loaded
            // last.
            if (PointageAssocie?.Pointage != null)
            {
                WorkflowIntervention.Instance.DefinirActivite(PointageAssocie?.Pointage);
            }

            // Maps the requested screen state to a workflow action and a toast text. States not
            // listed leave parameter.Action as supplied, and when that is not positive no workflow
            // step runs; the toast and refresh still follow.
            switch (parameter.State)
            {
                case EWorkFlowInterventionState.AccorderPointageIntempestif:
                    parameter.Action = WorkflowInterventionFactory.EWorkflowAction.ValiderPointageIntempestif;
                    msgToast = Trad.pointage_accepte.UpperFirstChar();
                    break;

                case EWorkFlowInterventionState.DemarrerTrajet:
                    parameter.Action = WorkflowInterventionFactory.EWorkflowAction.DemarrerTrajet;
                    msgToast = Trad.pointage_en_trajet.UpperFirstChar();
                    break;

                case EWorkFlowInterventionState.DemarrerPointage:
                    parameter.Action = WorkflowInterventionFactory.EWorkflowAction.DemarrerPointage;
                    msgToast = Trad.pointage_demarre.UpperFirstChar();
                    break;

                // Confirming a stop, granting a pause and granting an unplanned pause all become
                // the same Pause action with the same toast.
                case EWorkFlowInterventionState.ConfirmerArretPointage:
                case EWorkFlowInterventionState.AccorderPause:
                case EWorkFlowInterventionState.AccorderPauseIntempestive:
                    parameter.Action = WorkflowInterventionFactory.EWorkflowAction.Pause;
                    // A pause keeps an already planned next date; it only stamps "now" when none
                    // is set. PlanifierReprise overwrites the date with the one supplied.
                    if (this.DatePointageSuivant.Equals(DateTime.MinValue))
                    {
                        this.DatePointageSuivant = DateTime.Now;
                    }
                    msgToast = Trad.pointage_pause.UpperFirstChar();
                    break;

                // Planning a resume shows no toast. Only DatePointageSuivant and the action
                // change.
                case EWorkFlowInterventionState.PlanifierReprise:
                    parameter.Action = WorkflowInterventionFactory.EWorkflowAction.PlanifierReprise;
                    this.DatePointageSuivant = parameter.DatePtgSuivant;
                    break;

                case EWorkFlowInterventionState.Terminer:
                    parameter.Action = WorkflowInterventionFactory.EWorkflowAction.Terminer;
                    msgToast = Trad.pointage_arrete.UpperFirstChar();
                    break;

                case EWorkFlowInterventionState.AbandonnerIntervention:
                    parameter.Action = WorkflowInterventionFactory.EWorkflowAction.Abandonner;
                    break;

                case EWorkFlowInterventionState.TerminerIntervention:
                {
                    // A report text is required only once time has been logged and the current
                    // status demands one. Without any time entry the end goes through with no
                    // report.
                    if (Entity.Pointages.Count > 0 &&
                        string.IsNullOrEmpty(Entity.DescriptifCompteRendu) &&
                        InterventionFactory.Factory.CompteRenduObligatoire(Entity.Statut.Code))
                    {
                        Toast.Show(Toast.EBadge.Error, Trad.compte_rendu_obligatoire.UpperFirstChar());
                        return false;
                    }

                    parameter.Action = WorkflowInterventionFactory.EWorkflowAction.TerminerPointage;
                    msgToast = Trad.pointage_termine.UpperFirstChar();
                    break;
                }
                    
            }

            // Starts as true, so states that map to no action still send their toast and a
            // refresh.
            bool res = true;
            // Compares the action enum's numeric value, so an unset or zero action skips every
            // check and workflow call below.
            if (parameter.Action > 0)
            {
                // Validations ITV
                if (ReadOnly)
                {
                    Toast.Show(Toast.EBadge.Error, Trad.intervention_readonly.UpperFirstChar());
                    return false;
                }
                // Action is a flag set, so the test is whether TerminerPointage is included. The
                // required-reading and on-call bonus checks also only run while the "AA82" service
                // is valid.
                if ((parameter.Action & WorkflowInterventionFactory.EWorkflowAction.TerminerPointage) ==
                    WorkflowInterventionFactory.EWorkflowAction.TerminerPointage)
                {
                    // When the service check fails, an end goes on with no reading or bonus check.
                    if (EvrenixServices.IsValid("AA82"))
                    {
                        if (!CheckRelevesObligatoire())
                        {
                            var title = Trad.fin_itv_interdite.UpperFirstChar();
                            var message = Trad.releves_obligatoires_non_saisis.UpperFirstChar();
                            Action okAction = RequiredUncompletedReleves;
                            Dialog.ShowAlert(title, message, Trad.ok.UpperFirstChar(), okAction);
                            res = false;
                            // The assignment to res has no effect because the method returns at
                            // once.
                            return false;
                        }

                        if (PointageAssocie?.Astreinte == true)
                        {
                            // The miscellaneous entries are loaded for the workflow's current
                            // date, which is not reset to today until after this check. The bonus
                            // list then reflects that date for this intervention.
                            WorkflowIntervention.Instance.PointagesDivers.SetIntervention((dao.Intervention) InterventionFactory.Factory.Persistent);
                            WorkflowIntervention.Instance.PointagesDivers.Charger(WorkflowIntervention.Instance.DateCourante, null, null, null, null);
                            
                            // For an on-call entry, ending requires at least one bonus recorded
                            // for today's date on this intervention.
                            if (WorkflowIntervention.Instance.PointagesDivers.Primes == null 
                                || WorkflowIntervention.Instance.PointagesDivers.Primes.Count == 0)
                            {
                                Toast.Show(Toast.EBadge.Error, Trad.error_prime_obligatoire_terminer_intervention.UpperFirstChar());
                                return false;
                            }
                        }
                    }
                }

                // Reloads today's activity so the check below sees which entry is currently
                // running.
                WorkflowIntervention.Instance.DateCourante = DateTime.Today;
                WorkflowIntervention.Instance.Charger();

                // Only one entry may run at a time. Starting a job or a trip while another
                // unfinished entry is active first asks to pause that one. Declining, or a failure
                // while pausing, aborts the start.
                if (WorkflowIntervention.Instance.ActiviteCourante != null
                    && !WorkflowIntervention.Instance.ActiviteCourante.Realise
                    && PointageAssocie?.Id != WorkflowIntervention.Instance.ActiviteCourante.Id
                    && (parameter.Action == WorkflowInterventionFactory.EWorkflowAction.DemarrerPointage ||
                        parameter.Action == WorkflowInterventionFactory.EWorkflowAction.DemarrerTrajet))
                {
                    // The question is shown on the main thread and its answer awaited. OK pauses
                    // the other entry, and Cancel aborts this start with an info toast.
                    bool result = await Dialog.BeginInvokeOnMainThreadAsync(()
                        => Dialog.ShowQuestionAsync(Trad.avertissement, Trad.confirm_pause_activite_courante.UpperFirstChar(),
                            Trad.ok, Trad.annuler));

                    if (result)
                    {
                        try
                        {
                            WorkflowIntervention.Instance.DefinirActivite(WorkflowIntervention.Instance.ActiviteCourante.Pointage);
                            // The other running entry is paused with this call's report, duration,
                            // date, status and tasks. The activity is switched to that entry first
                            // and back to ours afterwards.
                            WorkflowInterventionFactory.Factory.SP70Termine(WorkflowInterventionFactory.EWorkflowAction.Pause, parameter.CompteRendu,
                                parameter.DureePtgSuivant, parameter.DatePtgSuivant, parameter.Statut, parameter.SousStatut,
                                parameter.Taches);
                            // On reset l'activité pour mettre le bon pointage d'après
                            if (PointageAssocie?.Pointage != null) WorkflowIntervention.Instance.DefinirActivite(PointageAssocie?.Pointage);
                        }
                        catch
                        {
                            Toast.Show(Toast.EBadge.Error, Trad.error_pause_activite_courante.UpperFirstChar());
                            return false;
                        }
                    }
                    else
                    {
                        Toast.Show(Toast.EBadge.Ok, Trad.pointage_non_demarre.UpperFirstChar());
                        return false;
                    }
                }

                // Starting or planning without an open entry of our own reuses an unfinished hours
                // entry on this intervention. Entries already at SP70 or in trip state are left
                // out. The user's own entries come first, picking the earliest DateAchatVente; if
                // the user has a preferred team, team members' entries are tried next.
                if ((PointageAssocie?.Pointage == null || PointageAssocie.Pointage.Realise) &&
                    ((parameter.Action == WorkflowInterventionFactory.EWorkflowAction.PlanifierReprise ||
                      parameter.Action == WorkflowInterventionFactory.EWorkflowAction.DemarrerTrajet) ||
                     parameter.Action == WorkflowInterventionFactory.EWorkflowAction.DemarrerPointage))
                {
                    // Example: own unfinished entries dated 08:00 and 10:00 give 08:00. Because of
                    // the "<=" test, entries with equal dates go to the later one in list order.
                    LigneDepense ptg = null;
                    Filtre filtrePointages = new Filtre(nameof(LigneDepense));

                    filtrePointages.AddFiltreAttribute("ImputationIntervention", InterventionFactory.Factory.Entity.GetUniqueId());
                    filtrePointages.AddFiltreAttribute("Realise", false);
                    filtrePointages.AddFiltreAttribute("TypeMouvement", Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures);
                    // The offline query only returns unfinished hours entries on this
                    // intervention. The FindAll then drops entries whose sub-line id ends with the
                    // SP70 code, and those in trip state.
                    List<dao.LigneDepense> pointages = DataManager.Offline
                        .GetObjects<dao.LigneDepense>(filtrePointages).FindAll(x =>
                            (x.SousLigneDepense == null ||
                             !x.SousLigneDepenseId.EndsWith(Referentiel.Statuts.Pointage.CodeSP70Termine))
                            && (x.Etat == null || x.Etat != EtatPointage.EtatTrajet)
                        );

                    foreach (LigneDepense pointage in pointages )
                    {
                        // The first pass keeps only entries charged to the signed-in user.
                        if (pointage.ImputationPersonneId != Sync.Engine.CurrentUser.Id)
                        {
                            continue;
                        }

                        if (ptg == null || ptg.Realise || pointage.DateAchatVente <= ptg.DateAchatVente)
                        {
                            ptg = pointage;
                        }
                    }

                    if (ptg == null && Sync.Engine.CurrentUser.ServiceEquipePreferentiel != null)
                    {
                        foreach (LigneDepense pointage in pointages )
                        {
                            // In the team pass, an entry whose person is null is not skipped,
                            // because the null-conditional test gives null and that is not equal
                            // to false. Only people with ServiceEquipe false are excluded.
                            if (pointage.ImputationPersonne?.ServiceEquipe == false)
                            {
                                continue;
                            }

                            if (ptg == null || ptg.Realise || pointage.DateAchatVente <= ptg.DateAchatVente)
                            {
                                ptg = pointage;
                            }
                        }
                    }

                    // When nothing can be reused, a new planned (SP10) hours entry is created. Its
                    // person is the given resource or else the manager, and its time is rounded to
                    // now. The sub-line is saved before the entry that points to it.
                    if (ptg == null)
                    {
                        ptg =  DomainObjectFactory.NewObject<LigneDepense>();
                        ptg.ImputationIntervention = InterventionFactory.Factory.Entity;
                        ptg.ImputationAdresseItv = ptg.ImputationIntervention?.Adresse;
                        ptg.Libelle = ptg.ImputationIntervention?.Libelle;
                        ptg.ImputationParc = ptg.ImputationIntervention?.Parc;
                        ptg.ImputationPersonne = parameter.Ressource ?? Entity.Responsable;
                        ptg.TypeMouvement = Referentiel.CodeLibelles.TypeMouvement.ObjT40PointageHeures;
                        // The planned quantity comes from a personalisation setting, which
                        // defaults to 0 when it is absent.
                        ptg.QuantiteAchatVente = ConfigurationManagerAccess.Manager.GetDecimalPersonnalisation("option.intervention.chargePlanificationDI", 0M);
                        ptg.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
                        // The Realise flag and the on-call flag come from the caller's parameter,
                        // so a caller can create an already completed or on-call entry.
                        ptg.Realise = parameter.Realise;
                        ptg.FigeeDate = true;
                        ptg.FigeePersonne = true;
                        ptg.SousLigneDepense =  DomainObjectFactory.NewObject<SousLigneDepense>();
                        ptg.SousLigneDepense.ImputationIntervention = ptg.ImputationIntervention;
                        ptg.SousLigneDepense.Statut = Referentiel.Statuts.Pointage.ObjSP10Planifie;
                        ptg.SousLigneDepense.Astreinte = parameter.Astreinte;
                        ptg.SousLigneDepense.Save();
                        ptg.Save();
                    }

                    // The chosen or created entry becomes the workflow activity, so SPAction below
                    // applies to it.
                    WorkflowIntervention.Instance.DefinirActivite(ptg);
                }

                // SPAction performs the transition on the current activity, and its result becomes
                // this method's result.
                res = WorkflowInterventionFactory.Factory.SPAction(parameter.CompteRendu, parameter.DureePtgSuivant, parameter.DatePtgSuivant, parameter.Action, parameter.Statut, parameter.SousStatut, parameter.Taches);
                // Reloads with the workflow's current entry so PointageAssocie follows the entry
                // the action just used.
                Init(Entity, WorkflowIntervention.Instance.Pointage, false);
            }
            // On failure there is no toast, no refresh and no chained start, and false is
            // returned.
            if (res)
            {
                // Used to chain a start of another intervention once this action has succeeded.
                if (parameter.InterventionADemarrer != null)
                {
                    // The chained start runs only after this action succeeds, and it goes through
                    // that view model's own Demarrer.
                    parameter.InterventionADemarrer.Demarrer();
                }

                if (!string.IsNullOrEmpty(msgToast))
                {
                    SendToast(msgToast);
                }
                
                NotifyRefresh(true);
            }
            
            return res;
        }
        #endregion

        #region Methodes Page 

        /// <summary>
        /// Builds the follow-up intervention and opens its edit form. The factories are pointed at
        /// the new intervention before the form view model is initialised, because its Init is
        /// given InterventionFactory.Factory.Entity.
        /// </summary>
        public async void CreateSuite()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                HideMenu();

                dao.Intervention oldIntervention = Entity;
                dao.Intervention newIntervention = InterventionUtils.CreateSuite(oldIntervention, true);

                // A null follow-up sets the parc factory's Persistent to null through the
                // null-conditional access.
                ParcFactory.Factory.Persistent = newIntervention?.Parc;

                InterventionFactory.Factory.Persistent = newIntervention;
                ReleveCompteurFactory.Factory.Persistent = newIntervention;

                var viewModel = new FormInterventionViewModel();
                viewModel.Init(InterventionFactory.Factory.Entity);
                var view = new evrenix.mobility.Touch.ViewForms.Intervention.FormIntervention.FormInterventionView
                {
                    BindingContext = viewModel
                };
                MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(view));
                IsLoading = false;
            });
        }



        /// <summary>
        /// Opens the geolocation page as a modal. The view model gets this instance, so it can act
        /// on the same intervention.
        /// </summary>
        private async void Geolocaliser()
        {
            await Task.Run(() =>
            {
                HideMenu();
                IsLoading = true;

                GeolocalisationViewModel viewModel = new GeolocalisationViewModel(this);
                ViewForms.Intervention.GeolocalisationView view = new ViewForms.Intervention.GeolocalisationView(viewModel);
                viewModel.Init();
                MainThread.BeginInvokeOnMainThread(() =>  Application.Current.MainPage.Navigation.PushModalAsync(view));
                IsLoading = false;
            });
        }

        private void AfficherQRCode()
        {
            try
            {
                // The payload is "ShapeType=<type>&Id=<id>", which is the form OnControlTagResult
                // parses first. Any exception while building or showing the popup becomes an
                // unknown-error toast.
                Navigation.ShowPopup(new ViewForms.QRCodePopupView($"ShapeType={Entity.ShapeType}&Id={Entity.Id}", Trad.scanner_ouvrir_fiche.UpperFirstChar()));
            }
            catch(Exception)
            {
                Toast.Show(Toast.EBadge.Error, Trad.erreur_inconnue.UpperFirstChar());
            }
        }

        /// <summary>
        /// Runs on the main thread because it changes bound properties. It is virtual so derived
        /// screens can close their own menus too.
        /// </summary>
        public virtual void HideMenu()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                MenuVisible = false;
                ContextualMenuIsOpen = false;
                RaisePropertyChange(nameof(MenuIsOpen));
            });
        }

        #endregion Methodes Page



        #region Event + 


        
        /// <summary>
        /// The argument is cast to ElementParc on each test, so any other domain object type
        /// throws. Example: a code ending in "0000" is refused with the creation-forbidden toast
        /// and returns false.
        /// </summary>
        public bool ParcChanged(dao.DomainObject elementParc)
        {
            // Equipment is refused when entry is forbidden on it, when its code ends in "0000", or
            // when it is of the on-address type. Only a change to another element reaches the
            // save.
            if(!((dao.ElementParc)elementParc).InterdireSaisieITV && !((dao.ElementParc)elementParc).CodeParc.EndsWith("0000")
                && ((dao.ElementParc)elementParc).TypeElementParc.Code != Referentiel.CodeLibelles.TypeElementParc.CodeSurAdresse)
            {
                dao.ElementParc newParc = (dao.ElementParc)elementParc;

                Entity.Parc = newParc;
                Entity.Adresse = newParc.Adresse;

                Entity.CodeParc = newParc.CodeParc;

                // Saves only when the new equipment, address or code actually changed the
                // intervention, but the factories are cleared and the page reloaded in either
                // case.
                if (Entity.HaveChanged)
                    Entity.Save();

                // Clearing the factory state makes the next page load reread the intervention with
                // its new equipment.
                InterventionFactory.Factory.Persistent = null;
                ReleveCompteurFactory.Factory.Persistent = null;
                RefreshPage();

                return true;
            }
            else
            {
                evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Error, Trad.creation_itv_interdite.UpperFirstChar());
            }
            return false;
        }

        /// <summary>
        /// Lists the contacts that can be chosen as requester. The filter value is "&lt;user's
        /// establishment id&gt;|&lt;intervention address id&gt;". People from the user's own
        /// establishment get a "1#" prefix in their subtitle and sort key, and others get "0#". The
        /// person whose unique id equals value is checked.
        /// </summary>
        public List<ModelItem> PersonnesDemandeurs(string value)
        {
            Filtre filtrePersonne = new Filtre(nameof(Personne));
            filtrePersonne.AddFiltreAttribute("Etablissement", $"{Sync.Engine.CurrentUser?.EtablissementId}|{InterventionFactory.Factory.Entity?.Adresse?.Id}");
            List<dao.DomainObject> personnes = DataManager.Offline.GetObjects<dao.DomainObject>(filtrePersonne);
            personnes.Sort();
            List<ModelItem> modelItems = new List<ModelItem>();
            foreach (dao.Personne personne in personnes)
            {
                modelItems.Add(new ModelItem(personne)
                {
                    Tag = personne.GetUniqueId(),
                    Title = personne.NomComplet,
                    SubTitle = personne.EtablissementId == Sync.Engine.CurrentUser?.EtablissementId ? "1#" + personne.Etablissement.Nom : "0#" + personne.Etablissement.Nom,
                    Check = personne.GetUniqueId() == value,
                    SortKey = personne.EtablissementId == Sync.Engine.CurrentUser?.EtablissementId ? "1#" + personne.NomComplet : "0#" + personne.NomComplet
                });
            }

            // Sorted with ModelItem's own ordering after the domain list was sorted, so the final
            // order is that of the model items.
            modelItems.Sort();
            string configAdmissible = "operation.personne.enregistrerPersonneAdresseLivraisonIntervention";
            // The choice of setting reads the request factory's address, while the person filter
            // above used the intervention factory's address.
            if (DemandeInterventionFactory.Factory.Entity?.Adresse != null)
            {
                if (DemandeInterventionFactory.Factory.Entity.Adresse.Id == Sync.Engine.CurrentUser?.EtablissementId)
                {
                    configAdmissible = "operation.personne.enregistrerPersonneSite";
                }
                else if (DemandeInterventionFactory.Factory.Entity.Adresse.EtablissementClientId ==
                         DemandeInterventionFactory.Factory.Entity.Adresse.Id)
                {
                    configAdmissible = "operation.personne.enregistrerPersonneClient";
                }
            }

            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation(configAdmissible, false))
            {
                // The "other contact" entry (Tag "...") is placed first, after sorting. The
                // setting that allows it depends on whether the request address is the user's
                // site, a client site, or a delivery address.
                modelItems.Insert(0, new ModelItem()
                {
                    Tag = "...",
                    Title = Trad.autre_interlocuteur.UpperFirstChar()
                });
            }

            return modelItems;
        }
        
        /// <summary>
        /// Opens the planning page for this intervention as a modal. The view model gets this
        /// instance.
        /// </summary>
        public virtual async void Planification()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                PlanificationViewModel viewModel = new PlanificationViewModel(this);
                ViewForms.Intervention.PlanificationView view = new ViewForms.Intervention.PlanificationView(viewModel);
                viewModel.Init();
                MainThread.BeginInvokeOnMainThread(() =>
                    Application.Current.MainPage.Navigation.PushModalAsync(view));
                IsLoading = false;
            });
        }

        /// <summary>
        /// Reuses the planning page with a view model for a newly created intervention, built from
        /// Entity rather than from this view model.
        /// </summary>
        public virtual async void PlanificationPostCreationIntervention()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                PlanificationCreationInterventionViewModel viewModel = new PlanificationCreationInterventionViewModel(this.Entity);
                ViewForms.Intervention.PlanificationView view = new ViewForms.Intervention.PlanificationView(viewModel);
                viewModel.Init();
                MainThread.BeginInvokeOnMainThread(() =>
                    Application.Current.MainPage.Navigation.PushModalAsync(view));
                IsLoading = false;
            });
        }


        #endregion Event



        #region Scan
        protected override void OnScannerElementParc(ElementParc elementParc, DomainObject o)
        {
            // The decision is based on the factory's current intervention, and the base handler
            // also gets that intervention rather than the scanned context object o.
            dao.Intervention intervention = InterventionFactory.Factory.Entity;
            // Offering to reassign the equipment is allowed only on an open intervention (not
            // archived or finished) that has no maintenance operation and is not already on that
            // equipment. In every other case the base scan handling runs.
            if (intervention.Statut.Code != Referentiel.Statuts.Intervention.CodeHistorisee
                && intervention.Statut.Code != Referentiel.Statuts.Intervention.CodeTerminee 
                && string.IsNullOrEmpty(intervention.OperationMaintenanceId)
                && intervention.Parc?.Id != elementParc.Id)
            {
                Dialog.ShowQuestion(Trad.ask_affecter_parc.UpperFirstChar(), elementParc.Libelle,
                    () => ParcChanged(elementParc), null,
                    Trad.oui, Trad.non);
            }
            else
            {
                base.OnScannerElementParc(elementParc, intervention);
            }
        }

        protected override void OnScannerArticle(Article article, DomainObject o)
        {
            // Reloads the resources first, so RessourcesData holds the current store requests when
            // the match is made.
            InterventionFactory.Factory.LoadRessources();

            // A scanned article first fills the first pending store request still short of its
            // quantity; with no such request, a stock issue is opened.
            DemandeSortieMagasin demande =
                InterventionFactory.Factory.RessourcesData.OfType<DemandeSortieMagasin>().FirstOrDefault(
                    d => d.ArticleId == article.Id && d.QuantiteDemande > d.QuantiteServieTotale);

            if (demande != null)
            {
                var viewModel = new evrenix.mobility.Touch.ViewModels.Achat.FormDemandeSortieMagasinViewModel();
                viewModel.Init(demande);
                var view = new evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle.FormDemandeArticleView
                {
                    BindingContext = viewModel
                };
                Device.BeginInvokeOnMainThread(() =>
                {
                    App.CurrentPage.Navigation.PushAsync(view);
                });
            }
            else 
            {
                if (article != null)
                {
                    var viewModel = new evrenix.mobility.Touch.ViewModels.Achat.FormSortieStockViewModel();
                    // The stock issue form is pushed only when Create returns true. A null article
                    // opens nothing.
                    var inited = viewModel.Create(Entity, article);
                    var view = new evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock.FormSortieStockView
                    {
                        BindingContext = viewModel
                    };
                    if (inited)
                        Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
                }

            }
        }

        protected override void OnScannerRessourceMaterielle(Ressource ressource, DomainObject o)
        {
            // A scanned material resource always opens a new resource form for it. Create runs
            // before the page is built, and the push runs on the main thread.
            var viewModel = new evrenix.mobility.Touch.ViewModels.Fourniture.FormRessourcesMateriellesViewModel();
            viewModel.Create(ressource);
            var page = new evrenix.mobility.Touch.ViewForms.Fourniture.FormRessourcesMateriellesView() { BindingContext = viewModel };
            Device.BeginInvokeOnMainThread(() =>
            {
                App.CurrentPage.Navigation.PushAsync(page);
            });
        }


        /// <summary>
        /// The scanner opens in background work only when a tag scan is still required. Its result
        /// goes to OnControlTagResult for this intervention, and its second callback sets
        /// ShouldRefresh. When no scan is needed, the refresh is sent at once. A null Entity does
        /// nothing.
        /// </summary>
        private void ScanControlTag()
        {
            if (Entity != null)
            {
                if (Entity.QrCodeObligatoire && !Entity.ScanneEffectue)
                {
                    AppManagerAccess.Manager.BackgroundWork(() =>
                    {
                        AppManagerAccess.Manager.Scanner((content, barcodeFormat) => { OnControlTagResult(Entity, content, barcodeFormat); }, () =>
                        {
                            this.ShouldRefresh = true;
                        });
                    }, null);
                }
                else
                {
                    this.ShouldRefresh = true;
                }
            }
        }

        /// <summary>
        /// The "toast" message carries the text. It is sent on the main thread, so this can be
        /// called from worker threads.
        /// </summary>
        public void SendToast(string message)
        {
            MainThread.BeginInvokeOnMainThread(() => MessagingCenter.Send(this, "toast", message));
        }

        /// <summary>
        /// The bool goes to subscribers as the fromSynchro argument. MessageSubscribe passes it to
        /// RefreshView.
        /// </summary>
        public virtual void NotifyRefresh(bool fromSynchro = true)
        {
            MainThread.BeginInvokeOnMainThread(() => MessagingCenter.Send(this, "refresh", fromSynchro));
        }

        #region Media & Files

        /// <summary>
        /// The photo is attached through the capture callback only when a file path comes back, so
        /// an empty path stores nothing. The refresh is sent after the capture has been awaited.
        /// </summary>
        private async Task<MediaFile> TakePicture()
        {
            MediaFile file = await ViewModelBase.CameraService.TakePhoto("Intervention","", true,
                (filePath => {
                    if (!String.IsNullOrEmpty(filePath))
                    {
                        InterventionFactory.Factory.AjouterPhoto(this.Entity, filePath, "", true, true);
                    }
                }));
            NotifyRefresh(true);
            return file;
        }

        /// <summary>
        /// The pick is not awaited, so the refresh is sent at once. The photo is attached later in
        /// the callback when a path is returned.
        /// </summary>
        private Task<MediaFile> PickPicture()
        {
            var file = ViewModelBase.CameraService.PickPhoto(true,
                (filePath => {
                    if (!String.IsNullOrEmpty(filePath))
                    {
                        InterventionFactory.Factory.AjouterPhoto(this.Entity, filePath, string.Empty, true, true);
                    }
                }));
            NotifyRefresh(true);
            return file;
        }

        /// <summary>
        /// The file picker must run on the main thread. A cancelled pick returns null and does
        /// nothing. The document is attached in background work to the factory's current
        /// intervention, then the page is refreshed and the menu closed.
        /// </summary>
        private void AddFile()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var file = await FilePicker.PickAsync();
                    if (file != null)
                    {
                      AppManagerAccess.Manager.BackgroundWork(() =>
                        {
                            InterventionFactory.Factory.AjouterDocument((dao.Intervention)InterventionFactory.Factory.Persistent, file.FullPath, String.Empty, String.Empty, null);
                            
                        }, () =>
                      {
                          NotifyRefresh(true);

                          HideMenu();
                      });
                    }
                }
                catch (Exception)
                {
                    
                }
            });
        }
        #endregion

        /// <summary>
        /// Checks a scanned control tag against the intervention. It resolves the scanned text to
        /// an equipment element and lets InterventionFactory.ControlTag judge that element's code.
        /// The action argument does not change the result.
        /// </summary>
        public bool OnControlTagResult(dao.Intervention itv, string content, string barcodeFormat, string action = "")
        {
            DomainObject elemParc = null;
            // The QR payload can come in two forms: "ShapeType=...&Id=..." (the form
            // AfficherQRCode produces), where the Id value is looked up directly as an
            // ElementParc, or any other non-empty text, which goes to ParcFactory.RechercheParc.
            // The first key named Id, matched case-insensitively, wins; pairs without '=' are
            // skipped.
            string elemId = string.Empty;
            if (content?.StartsWith("ShapeType") == true)
            {
                string[] values = content.Split('&');
                for (int i = 0; i < values.Length; i++)
                {
                    // Example: "ShapeType=T&Id=123" gives the id "123", and "id=5" also matches. A
                    // pair such as "Id=1=2" keeps only "1", because the split is on every '='.
                    var parametres = values[i].Split('=');
                    if (parametres.Length > 1)
                    {
                        if (parametres[0].Equals("Id", StringComparison.CurrentCultureIgnoreCase))
                        {
                            elemId = parametres[1];
                            break;
                        }
                    }
                }

                if (string.IsNullOrEmpty(elemId))
                {
                    Toast.Show(Toast.EBadge.Error, Trad.control_tag_ko.UpperFirstChar());
                    return false;
                }

                // The element is read by id from offline data. An unknown id gives null and falls
                // to the failure toast.
                elemParc = DataManager.Offline.GetObject<DomainObject>(nameof(ElementParc), elemId);
            }
            else
            {
                if (string.IsNullOrEmpty(content))
                {
                    Toast.Show(Toast.EBadge.Error, Trad.control_tag_ko.UpperFirstChar());
                    return false;
                }

                // Any other non-empty text, such as a plain equipment code, is passed unchanged to
                // the equipment search.
                elemParc = ParcFactory.Factory.RechercheParc(content);
            }

            // Every failure path (no Id, empty content, unknown element, tag refused by
            // ControlTag) shows the same control_tag_ko toast and returns false, so callers cannot
            // tell them apart.
            if (elemParc != null)
            {
                // The element is cast to ElementParc, and only its CodeParc is passed to
                // ControlTag along with the intervention.
                if (InterventionFactory.Factory.ControlTag(itv, ((ElementParc) elemParc).CodeParc))
                {
                    Toast.Show(Toast.EBadge.Success, Trad.control_tag_ok.UpperFirstChar());
                    return true;
                }
                else
                {
                    Toast.Show(Toast.EBadge.Error, Trad.control_tag_ko.UpperFirstChar());
                    return false;
                }
            }
            else
            {
                Toast.Show(Toast.EBadge.Error, Trad.control_tag_ko.UpperFirstChar());
                return false;
            }
        }
        #endregion Scan

        #region Methodes

        /// <summary>
        /// Listens to "refresh" messages that carry a bool from any InterventionViewModel, not only
        /// this one, and calls RefreshView with that bool. Pair it with MessageUnsubscribe so the
        /// subscription stops with the page.
        /// </summary>
        public virtual void MessageSubscribe()
        {
            MessagingCenter.Subscribe<evrenix.mobility.Touch.ViewModels.Intervention.InterventionViewModel, bool>(this, "refresh", (sender, arg) =>
            {
                this.RefreshView(arg);
            });
        }

        public virtual void MessageUnsubscribe()
        {
            // Removes only the bool-argument "refresh" subscription made by MessageSubscribe.
            MessagingCenter.Unsubscribe<evrenix.mobility.Touch.ViewModels.Intervention.InterventionViewModel, bool>(this, "refresh");
        }

        /// <summary>
        /// Pull-to-refresh handler. With a current workflow entry, that entry is synced. Otherwise
        /// the factory's intervention is synced, and the page is told to refresh afterwards.
        /// </summary>
        protected virtual void Refresh()
        {
            // Only one sync at a time: when a sync is already running, this only shows a toast.
            // The workflow's current entry is synced in preference to the intervention.
            if (!Sync.Engine.Running)
            {
                DomainObject persistent = null;
                if (WorkflowIntervention.Instance.Pointage != null)
                {
                    persistent = WorkflowIntervention.Instance.Pointage;
                }
                else
                {
                    persistent = InterventionFactory.Factory.Persistent;
                }
                AppManagerAccess.Manager.BackgroundWork(() => this.SyncPointage(persistent), () =>
                {
                    NotifyRefresh();
                });
            }
            else
            {
                Toast.Show(Toast.EBadge.Ok, Trad.maj_deja_encours.UpperFirstChar());
            }
        }

        /// <summary>
        /// Does nothing here. Derived screens override it to redraw, and it runs after syncs, sends
        /// and refresh messages.
        /// </summary>
        protected virtual void RefreshView(bool fromSynchro = false)
        {
        }

        /// <summary>
        /// Syncs either a time entry or an intervention with the server and then reloads this view
        /// model on the intervention with no entry. Any other object type leaves the factory's
        /// Persistent null and syncs nothing.
        /// </summary>
        public virtual void SyncPointage(DomainObject persistent)
        {
            dao.Intervention itv = null;
            LigneDepense ptg = null;

            if (persistent is LigneDepense)
            {
                ptg = (LigneDepense)persistent;
                itv = ptg.ImputationIntervention;
            }
            else if (persistent is dao.Intervention)
            {
                itv = (dao.Intervention)persistent;
            }

            // The intervention factory is pointed at the intervention being synced before the sync
            // starts, even when the object is null.
            InterventionFactory.Factory.Persistent = itv;
               
            
            
                // Any sync failure marks the intervention as failed in the saved context and is
                // then rethrown; IsLoading is always reset.
                if (persistent != null)
                {
                    
                    try
                    {
                        IsLoading = true;
                        // The sync and the reload both run inside EvrenixServices.Execute. A sync
                        // error therefore skips the Init.
                        EvrenixServices.Execute(() =>
                        {
                            if (persistent is LigneDepense)
                            {
                                Sync.Engine.SyncPointage(ptg, false);
                            }
                            else if (persistent is dao.Intervention)
                            {
                                Sync.Engine.SyncIntervention(itv, false, true);
                            }
                            Init(itv, null, false);
                        }, true,true,null);
                    }
                    catch
                    {
                        if (itv != null) {
                            ModelContextState ctx = DataManager.AppData.LoadContext();
                            ctx.AddElementSyncState(persistent.ShapeType, itv.Id, ModelContextState.ElementSyncState.ESyncState.Failed);
                            DataManager.AppData.SaveContext(ctx);
                        }

                        throw;
                    }
                    finally
                    {
                        IsLoading = false;
                    }
                }
        }
        
        #region Methode Signature

        /// <summary>
        /// Applies a captured signature. It records who signed, attaches the signed report, stores
        /// the client's signature image, runs a deferred end, and then sends the report according
        /// to synchro.signature.modeEnvoi.
        /// </summary>
        private void SignatureCaptured(string file, byte[] signature, EModeSignature modes, string signataire, string fileName)
        {
            string signatures = "";
            if ((modes & EModeSignature.Client) == EModeSignature.Client)
            {
                signatures += Trad.signe_client.UpperFirstChar();
                Entity.SignatureClient = true;
            }

            if ((modes & EModeSignature.Technicien) == EModeSignature.Technicien)
            {
                // Example: both client and technician signing gives the client text, then " " plus
                // Trad.et plus " ", then the technician text. This string becomes the attached
                // document's description.
                signatures += string.IsNullOrEmpty(signatures)
                    ? Trad.signe_technicien.UpperFirstChar()
                    : " " + Trad.et + " " + Trad.signe_technicien;
                Entity.SignatureIntervenant = true;
            }
            
            // The signature flags are saved before the document is attached.
            Entity.Save();
            
            // The report name is cut at its first '.', so "rapport.v2.pdf" gives "rapport", and
            // spaces become '_'.
            string[] nom = fileName.Split('.');
            // Example: fileName "Rapport ITV.pdf", unique id U and file ".../sig.png" give the
            // name "signature_Rapport_ITV_U" followed by "sig.png".
            string docFileName =  nom[0].Replace(' ', '_');

            InterventionFactory.Factory.AjouterDocument(Entity, file, signatures, "signature_" + docFileName + "_" + Entity.GetUniqueId() + Path.GetFileName(file));
            
            // The intervention selected in the workflow receives the signature image and the
            // automatic send, not Entity.
            dao.Intervention intervention = WorkflowIntervention.Instance.InterventionSelectionnee;
            
            // A signature image is stored only for a client signature, on the intervention
            // selected in the workflow.
            if (signature != null && (modes & EModeSignature.Client) == EModeSignature.Client)
            {
                InterventionFactory.Factory.AjouterSignature(intervention, signature, signataire, DateTime.Now);
            }

            // An end that was put off until the signature is now run as TerminerPointage, then
            // cleared so that it runs only once.
            if (prochaineAction != null)
            {
                WorkflowInterventionFactory.Factory.State = EWorkFlowInterventionState.TerminerIntervention;
                WorkflowInterventionFactory.Factory.SPAction(null, 0M, prochaineAction.DatePtgSuivant, WorkflowInterventionFactory.EWorkflowAction.TerminerPointage, prochaineAction.Statut, prochaineAction.SousStatut, prochaineAction.Taches);
                prochaineAction = null;
            }


            // MANUEL asks for extra e-mail addresses before sending. AUTO sends right away and
            // goes back. Any other value sends nothing.
            string modeEnvoi = ConfigurationManagerAccess.Manager.GetValue("synchro.signature.modeEnvoi", "");
            if (modeEnvoi == "MANUEL")
            {
                EnvoiRapportITV();
            }
            else if (modeEnvoi == "AUTO")
            {
                this.SendTo(intervention, null, true);
                AbstractAppManager.Instance.Back(true);
            }
        }

        /// <summary>
        /// Opens the extra e-mails page for the factory's current intervention, with its requester
        /// preselected only when that requester is not an internal resource. The result comes back
        /// in EmailsComplementairesCompleted.
        /// </summary>
        private void EnvoiRapportITV()
        {
            dao.Intervention intervention = (dao.Intervention)InterventionFactory.Factory.Persistent;
            dao.Personne destinataire = null;
            if (intervention.Demandeur?.Ressource == false)
            {
                destinataire = intervention.Demandeur;
            }

            AbstractAppManager.Instance.PresentContentPage<Devis.FormEmailsComplementairesViewModel>(
                new ViewModelBase.ActionCallBack<object>(EmailsComplementairesCompleted), destinataire, false);
        }

        /// <summary>
        /// Callback of the extra e-mails page, for both the signature flow and Renvoyer. Example:
        /// [list, "emailsOnly"] sends only to the listed addresses. The report is sent with
        /// signature mode off, and the method always returns true.
        /// </summary>
        public bool EmailsComplementairesCompleted(object obj)
        {
            string emails = string.Empty;
            string modes = string.Empty;
            bool emailsOnly = false;
            string[] results = obj as string[];
            // The callback result is expected as [emails, modes]. A missing or short array leaves
            // both empty, and the send still happens with no extra addresses.
            try
            {
                emails = results[0];
                modes = results[1];
                if (modes.Contains("emailsOnly"))
                { 
                    emailsOnly = true;
                }
            }
            catch
            {

            }

            // The send uses the factory's current intervention, so that factory must still hold it
            // when the page closes.
            dao.Intervention intervention = (dao.Intervention)InterventionFactory.Factory.Persistent;
            
            this.SendTo(intervention, null, false, emails, emailsOnly);
            
            return true;
        }

        /// <summary>
        /// Recuperer les signatures
        /// Si 0 signature alors on génère un fichier pdf avec le template système
        /// Sinon on demande le choix du fichier pdf pour connaitre le modele de signature
        /// </summary>
        protected virtual void Signer()
        {
            HideMenu();
            // Looks for signature model documents. With at least one, the user picks a model in a
            // list page that calls ActionSignature. With none, the built-in report template is
            // used.
            Filtre filtre = new Filtre(nameof(Document));
            filtre.AddFiltreAttribute("TypeDocument", Referentiel.CodeLibelles.TypeDocument.CodeTypeModeleSignatureItv);
            List<Document> documents = DataManager.Offline.GetObjects<Document>(filtre);
            if (documents.Count > 0)
            {
                ListeModelesSignaturesViewModel viewModel = new ListeModelesSignaturesViewModel();
                ViewForms.Intervention.ListeModelesSignaturesView view = new ViewForms.Intervention.ListeModelesSignaturesView();
                viewModel.Init(ActionSignature, Referentiel.CodeLibelles.TypeDocument.CodeTypeModeleSignatureItv, Trad.modeles_signature.UpperFirstChar());
                view.BindingContext = viewModel;
                MainThread.BeginInvokeOnMainThread(() =>  Application.Current.MainPage.Navigation.PushAsync(view));
            }
            else
            {
                // The culture suffix picks two EvrenixUtils constants by reflection, the
                // template's resource path and its file name, both ending in "_" followed by the
                // suffix.
                string dotxCulture = EvrenixUtils.DotxCultureAvailable();

                byte[] templateData = EvrenixUtils.GetEmbeddedResourceBytes(
                    this.GetType().Assembly,
                    typeof(EvrenixUtils).GetField(String.Format("ASSEMBLYPATH_MODELE_RAPPORT_INTERVENTION_{0}", dotxCulture)).GetValue(null).ToString());

                // The template is written into the personal documents folder under the constant
                // file name.
                string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                string filePath = tools.Tools.Path.Combine(
                    documentsPath, typeof(EvrenixUtils).GetField(String.Format("FILENAME_MODELE_RAPPORT_INTERVENTION_{0}", dotxCulture)).GetValue(null).ToString());

                string[] filePathArray = filePath.Split('/');
                // The file name is taken as the seventh '/' segment of the path, so this depends
                // on how deep the documents folder sits.
                string[] level2Array = filePathArray[6].Split('.');
                string docFileName = level2Array[0].Replace(' ', '_');

                // The embedded template is rewritten on each signature, so the form always starts
                // blank.
                if (File.Exists(filePath)) File.Delete(filePath);

                File.WriteAllBytes(filePath, templateData);

                PresentSignature(filePath, true, Trad.template_filename_rapport_intervention);
            }
        }

        /// <summary>
        /// Opens the extra e-mails page with no requester preselected and true as its last
        /// argument. The send then goes through EmailsComplementairesCompleted like the signature
        /// flow.
        /// </summary>
        private void Renvoyer()
        {
            HideMenu();
            AbstractAppManager.Instance.PresentContentPage<Devis.FormEmailsComplementairesViewModel>(
                new ViewModelBase.ActionCallBack<object>(EmailsComplementairesCompleted), null, true);
        }

        /// <summary>
        /// Callback from the model list. It opens the chosen model as a non-default template.
        /// </summary>
        protected void ActionSignature(string filePath, string[] parameters = null)
        {
            // parameters[0] carries the chosen model's file name; a null array throws here.
            PresentSignature(filePath, false, parameters[0]);
        }

        /// <summary>
        /// Example: with synchro.signature.reel off, DebutReel and FinReel are locked. With
        /// synchro.signature.charge off, ChargePrevu, ChargeReel and DureeAchatVente are locked.
        /// </summary>
        protected void PresentSignature(string filePath, bool defaultTemplate, string fileName ="")
        {
            List<string> lockedDataFields = new List<string>();
            // Only the built-in template locks fields. Each disabled synchro.signature.* setting
            // makes its fields read-only on the form.
            if (defaultTemplate)
            {
                // On regarde les Configurations pour locker les champs 
                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.type"))
                {
                    lockedDataFields.Add("TypeMaintenance");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.butee"))
                {
                    lockedDataFields.Add("DateButee");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.reel"))
                {
                    lockedDataFields.Add("DebutReel");
                    lockedDataFields.Add("FinReel");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.prevu"))
                {
                    lockedDataFields.Add("DebutPrevu");
                    lockedDataFields.Add("FinPrevu");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.charge"))
                {
                    lockedDataFields.Add("ChargePrevu");
                    lockedDataFields.Add("ChargeReel");
                    lockedDataFields.Add("DureeAchatVente");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.contrat"))
                {
                    lockedDataFields.Add("ContratMaintenance");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.responsable"))
                {
                    lockedDataFields.Add("Responsable");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.axeAnalytique"))
                {
                    lockedDataFields.Add("AxeAnalytique");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.sectionBudgetaire"))
                {
                    lockedDataFields.Add("SectionBudgetaire");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.tache"))
                {
                    lockedDataFields.Add("Taches");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.releve"))
                {
                    lockedDataFields.Add("Releves");
                }

                if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.consigne"))
                {
                    lockedDataFields.Add("Consignes");
                }
            }
            
            // The PDF view model is initialised before any page is shown, and SignatureCaptured is
            // passed as its callback. When Init fails, the error is toasted and logged, and no
            // page is pushed.
            PDFViewerViewModel vm = new PDFViewerViewModel();
            
            try
            {
                vm.Init(Entity, filePath, fileName, defaultTemplate, SignatureCaptured, Entity.Demandeur?.NomComplet, lockedDataFields);
            }
            catch (FileNotFoundException e)
            {
                Toast.Show(Toast.EBadge.Error, Trad.error_modele_rapport_intervention_not_found.UpperFirstChar());
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "InterventionViewModel/PresentSignature", e.Message, e, true);
                return;
            }
            catch (Exception ex)
            {
                Toast.Show(Toast.EBadge.Error, Trad.erreur_inconnue.UpperFirstChar());
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "PDFViewerViewModel/PresentSignature", ex.Message, ex, true);
                return;
            }
            
            
            
            // The viewer is pushed on the main thread. Its BindingContext is the view model
            // initialised above.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                var view = new ViewForms.PDFViewerView();
                view.BindingContext = vm;

                await App.CurrentPage.Navigation.PushAsync(view);

                // When opened from the model list, that list is removed so Back returns to the
                // intervention.
                if (App.PreviousPage is evrenix.mobility.Touch.ViewForms.Intervention.ListeModelesSignaturesView)
                    App.CurrentPage.Navigation.RemovePage(App.PreviousPage);

            });
        }
        
        /// <summary>
        /// Sends the report in background work through Sync.Engine.SyncSendTo, then calls
        /// RefreshView. The flags for signature mode and e-mails only are passed through unchanged.
        /// </summary>
        protected void SendTo(dao.Intervention intervention, dao.LigneDepense pointage, bool modeSignature, string emails = null, bool emailsOnly = false)
        {
            dao.Personne destinataire = null;
            // The requester is added as recipient only when they are not an internal resource.
            if (intervention.Demandeur?.Ressource == false)
            {
                destinataire = intervention.Demandeur;
            }

            AppManagerAccess.Manager.BackgroundWork(
                () => Sync.Engine.SyncSendTo(intervention, pointage, destinataire, null, emails, 
                                        modeSignature, emailsOnly: emailsOnly),
                () => RefreshView());
        }


        #endregion Methode Signature

        #endregion Methodes
    }
}
