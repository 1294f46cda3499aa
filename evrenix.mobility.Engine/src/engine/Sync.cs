/*
 * Holds the sync engine's shared state and the helpers around it. RaiseSynchroEvent sends progress
 * messages to monitoring and to SynchroStep subscribers. Configuration flags are computed on first
 * read and cached for the life of the instance. The context helpers each load ModelContextState
 * from DataManager.AppData, change a list or field, and save the whole context back. The send,
 * file, password and version paths call online services, then report through events, toasts or
 * dialogs. Every path that raises an OnGoing or Notification step ends by raising Stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;

using Xamarin.Forms;
using Newtonsoft.Json.Linq;

using dao;
using service;
using data;
using tools;
using core;
using Newtonsoft.Json;
using ZenriVan;

namespace engine
{
    public partial class Sync
    {
        #region STATIC

        /// <summary>
        /// Other members here, such as GestionAcceptationPointage, GestionReleveLibre and
        /// ChangePassword, read this shared instance as Sync.Engine, so it must be assigned before
        /// they run.
        /// </summary>
        public static Sync Engine { get => _engine; set => _engine = value; }

        #endregion

        #region CONSTRUCTEUR

        /// <summary>
        /// The constructor is protected, so instances come only from this class or a subclass and
        /// are then published through Engine.
        /// </summary>
        protected Sync()
        {

        }

        #endregion

        #region EVENEMENT

        /// <summary>
        /// Receives the step, messages and state built by RaiseSynchroEvent.
        /// </summary>
        public event EventHandler<SynchroEventArgs> SynchroStep;
        /// <summary>
        /// Raised by RaiseBackgroundSynchronizationEvent with whether a background sync is running.
        /// </summary>
        public event EventHandler<bool> BackgroundSynchronizationPerforming;
        /// <summary>
        /// A value of -1 means no step count is set; RaiseSynchroEvent then sends -1 as the step
        /// instead of the value it was given.
        /// </summary>
        public int StepCount { get => _stepCount; }
        #endregion

        #region PUBLIC

        /// <summary>
        /// Clears all ten background-check flags, so each category counts as unchecked again.
        /// </summary>
        public static void ResetBackgroundCheckSwitches()
        {
            BackgroundCheckFichiers = false;
            BackgroundCheckParcs = false;
            BackgroundCheckCompteurs = false;
            BackgroundCheckStocks = false;
            BackgroundCheckReferentiels = false;
            BackgroundCheckComplements = false;
            BackgroundCheckRecapitulatif = false;
            BackgroundCheckCataloguePrix = false;
            BackgroundCheckFournisseurComptoir = false;
            BackgroundCheckOptions = false;
        }
        #endregion

        #region PROPRIETES

        /// <summary>
        /// True while pulling or pushing, or when explicitly set to true. The setter only stores an
        /// override, so it cannot make Running false while _pulling or _pushing is true. For
        /// example, with running=false and _pushing=true, Running reads true.
        /// </summary>
        public bool Running
        {
            get { return _pulling || _pushing || this.running.HasValue && this.running.Value; }
            set { this.running = value; }
        }

        public bool Authenticating { get { return _authenticating; } set { _authenticating = value; } }

        public bool AppRegistred = false;
        public int NB_DAYS_HISTORY_TRACE = 28;

        public bool BgSyncInProgress { get; set; } = false;

        public bool MdpExpired { get; set; } = false;

        #endregion


        protected const string STEP_ERREUR = "Erreur lors de la synchronisation";
        protected const string STEP_MISE_A_JOUR = "Mise à jour";
        /// <summary>
        /// These are batch sizes and day windows for sync. NB_JOURS_DEVIS_TO_SYNC is also passed as
        /// the third argument of the warning toast in VerifierPrerequisVersion.
        /// </summary>
        public const int NB_ELEM_PANIER_HISTO_TO_LOAD = 5;
        public const int NB_ELEM_PANIER_DI_TO_SYNC = 10;
        public const int NB_ELEM_PANIER_PARC_TO_SYNC = 10;
        public const int NB_ELEM_HISTO_PARC_TO_SYNC = 10;
        public const int NB_ELEM_DI_PARC_TO_SYNC = 10;
        public const int TAG_NB_JOURS_DI_TO_SYNC = 15;
        public const int NB_JOURS_DEVIS_TO_SYNC = 20;

        protected int _stepCount = -1;

        /// <summary>
        /// Null means the value has not been computed yet. Each Gestion* getter fills its field on
        /// first read and never recomputes it, so configuration changes made later are not seen.
        /// </summary>
        private bool? _gestionDevis;
        private bool? _gestionArticle;
        private bool? _gestionFacturation;
        private bool? _gestionLivraisonAchat;
        private bool? _gestionAcceptationPointage;
        private bool? _gestionRapportReleve;
        private bool? _gestionReleveLibre;
        private bool astreintesActif;
        private bool horodateUniquement;
        private bool afficherPlanning;
        private bool articleActif;
        private bool saisieInterventionLibre;
        private bool agenda;

        /// <summary>
        /// Null means no override is set, and false adds nothing. Only true makes Running true by
        /// itself.
        /// </summary>
        private bool? running = null;

        private bool _authenticating = false;

        /// <summary>
        /// Holds the last message composed by RaiseSynchroEvent, as "message1 / message2" when the
        /// second part is not empty.
        /// </summary>
        protected string lastSynchroEvent = string.Empty;

        protected bool _pulling = false;
        protected bool _pushing = false;
        protected bool _reset = false;
        protected DateTime? _resyncToDate = null;
        private bool _pullAllSaveState = false;
        private List<string> _downloadedShapeTypes = new List<string>();

        /// <summary>
        /// Holds the latest value passed to RaiseBackgroundSynchronizationEvent; it is read again
        /// after the start delay.
        /// </summary>
        private bool _isPerforming = false;
        public bool IsBackgroundSynchronizationPerforming = false;
        /// <summary>
        /// Builds the combined message and optionally sends it to monitoring, then decides whether
        /// to raise SynchroStep. The forced states are inside the second operand of the ||, so they
        /// are sent even when onlyMonitoring is true. The step reaches subscribers as -1 whenever
        /// _stepCount is -1.
        /// </summary>
        public void RaiseSynchroEvent(double step, string message1, string message2 = "", SynchroEventArgs.EState state = SynchroEventArgs.EState.OnGoing, bool monitoring = true, bool onlyMonitoring = false, bool showProgress = false, bool keepCurrentValue = false, bool allwaysNotify = false)
        {
            lastSynchroEvent = string.IsNullOrEmpty(message2) ? message1 : message1 + " / " + message2;

            // The last argument is true only for the Stop, Complete, Fail and Error states.
            if (monitoring) Diagnostic.Monitoring(this.lastSynchroEvent, state.ToString(), TimeSpan.Zero,
                state == SynchroEventArgs.EState.Stop || state == SynchroEventArgs.EState.Complete || state == SynchroEventArgs.EState.Fail || state == SynchroEventArgs.EState.Error);

            // Events go to subscribers when notification is allowed and the call is not
            // monitoring-only. Authentication, password change, stop, complete and culture-change
            // states are always sent, so the UI can leave a busy state or open the password form
            // even when notifications are off (they are until a background sync resumes them).
            if ((EvrenixServices.CanNotify || allwaysNotify) && !onlyMonitoring || new SynchroEventArgs.EState[] { SynchroEventArgs.EState.FailAuthenticate, SynchroEventArgs.EState.Authenticate, SynchroEventArgs.EState.ChangePassword, SynchroEventArgs.EState.Stop, SynchroEventArgs.EState.Complete, SynchroEventArgs.EState.CultureChanged }.Contains(state))
                SynchroStep?.Invoke(this, new SynchroEventArgs(_stepCount != -1 ? step : -1, message1, message2, state) { ShowProgress = showProgress, KeepCurrentValue = keepCurrentValue });
        }
        /// <summary>
        /// A start (true) is published only after a 5 s wait, while a stop (false) is published at
        /// once. For example, a call with true at 0 s and a call with false at 2 s send false at 2
        /// s; at 5 s the first call sees _isPerforming false and sends nothing.
        /// </summary>
        public async void RaiseBackgroundSynchronizationEvent(bool isPerforming = false)
        {
            _isPerforming = isPerforming;

            if (_isPerforming)
            {
                await Task.Delay(5000);//5s
            }
            else
            {
                IsBackgroundSynchronizationPerforming = isPerforming;
                BackgroundSynchronizationPerforming.Invoke(this, isPerforming);
            }
            // Checks the shared field, not the parameter, so a stop that arrives during the delay
            // cancels the pending start notification.
            if (_isPerforming)
            {
                IsBackgroundSynchronizationPerforming = isPerforming;
                BackgroundSynchronizationPerforming.Invoke(this, isPerforming);
            }
        }

        private DateTime? _lastRefresh;
        /// <summary>
        /// Read lazily from GetLastSynchroInfo on first access and cached. It falls back to
        /// DateTime.MinValue when no info exists; the protected setter lets sync code replace the
        /// cached value.
        /// </summary>
        public DateTime LastRefresh
        {
            get
            {
                if (!_lastRefresh.HasValue)
                {
                    SynchroInfo info = GetLastSynchroInfo();

                    if (info != null)
                        _lastRefresh = info.Date;
                    else
                        _lastRefresh = DateTime.MinValue;
                }

                return _lastRefresh.Value;
            }
            protected set
            {
                _lastRefresh = value;
            }
        }

        private string[] _mesMagasins = null;
        /// <summary>
        /// Loaded once from the context and cached. Later changes to the stored list are not seen,
        /// unless the stored value was null, in which case the context is reloaded on each read.
        /// </summary>
        public string[] MesMagasins
        {
            get
            {
                if(_mesMagasins == null)
                {
                    ModelContextState state = DataManager.AppData.LoadContext();
                    _mesMagasins = state.MesMagasins;
                }
                return _mesMagasins;
            }
        }
        private bool? _gestionModuleGaz;
        /// <summary>
        /// True when any of the three gas family customization keys has a non-empty value.
        /// </summary>
        public bool GestionModuleGaz
        {
            get
            {
                if(_gestionModuleGaz == null)
                {
                    _gestionModuleGaz = !string.IsNullOrEmpty(core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.gaz.famille.gazNeuf")) 
                                        || !string.IsNullOrEmpty(core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.gaz.famille.gazUsage"))
                                        || !string.IsNullOrEmpty(core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.gaz.famille.parcFroid")); ;
                }
                return _gestionModuleGaz.Value;
            }
        }


        public bool GestionDevis
        {
            get
            {
                if (_gestionDevis == null)
                {
                    // Quotes are managed only in service mode and only when the configuration flag
                    // is also set.
                    _gestionDevis = EvrenixServices.ModeService && core.ConfigurationManagerAccess.Manager.GetBoolValue("synchro.devis.actif");
                }
                return _gestionDevis.Value;
            }
        }

        public bool GestionArticle
        {
            get
            {
                if (_gestionArticle == null)
                {
                    _gestionArticle = core.ConfigurationManagerAccess.Manager.GetBoolValue("synchro.article.actif",true);
                }
                return _gestionArticle.Value;
            }
        }
        public bool GestionFacturation
        {
            get
            {
                if (_gestionFacturation == null)
                {
                    _gestionFacturation = core.ConfigurationManagerAccess.Manager.GetBoolValue("affichage.onglet.facturation",true);
                }
                return _gestionFacturation.Value;
            }
        }
        public bool GestionLivraisonAchat
        {
            get
            {
                if (_gestionLivraisonAchat == null)
                {
                    _gestionLivraisonAchat = core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.livraisonAchat.afficher", true);
                }
                return _gestionLivraisonAchat.Value;
            }
        }

        /// <summary>
        /// True when the finished pointage status has at least one sub-status. It goes through the
        /// Sync.Engine instance rather than this one.
        /// </summary>
        public bool GestionAcceptationPointage
        {
            get
            {
                if (_gestionAcceptationPointage == null)
                {
                    List<DomainObject> statutsAcceptesRefusesAnnules = Sync.Engine.GetSousStatuts(Referentiel.Statuts.Pointage.ObjSP70Termine);
                    _gestionAcceptationPointage = statutsAcceptesRefusesAnnules.Count() > 0;
                }
                return _gestionAcceptationPointage.Value;
            }
        }

        public bool GestionRapportReleve
        {
            get
            {
                if (_gestionRapportReleve == null)
                {
                    // True when the report reading type code class has at least one label.
                    _gestionRapportReleve = GetCodesLibelle(SCodeClasse.CL_TYPE_RAPPORT_RELEVE).Count > 0;
                }
                return _gestionRapportReleve.Value;
            }
 
        }

        public bool GestionReleveLibre
        {
            get
            {
                if (_gestionReleveLibre == null)
                {
                    // True when at least one free-entry reading is defined.
                    _gestionReleveLibre = Sync.Engine.GetReleveSaisieLibre().Count > 0;
                }
                return _gestionReleveLibre.Value;
            }
        }

        /// <summary>
        /// A lunch break counts as taken when a lunch state both started and ended today. InBreak
        /// below instead looks for one started today whose Fin is still DateTime.MinValue.
        /// </summary>
        public bool HaveBreak
        {
            get
            {
                ModelContextState Taches = DataManager.AppData.LoadContext();

                string dejeuner = ModelContextState.InfosEtat.ACTION_DEJEUNER;
                return Taches.Etats.Exists(x => x.Action == dejeuner && x.Debut.Date == DateTime.Today && x.Fin.Date == DateTime.Today);
            }
        }
        public bool InBreak
        {
            get
            {
                ModelContextState Taches = DataManager.AppData.LoadContext();

                string dejeuner = ModelContextState.InfosEtat.ACTION_DEJEUNER;
                return Taches.Etats.Exists(x => x.Action == dejeuner && x.Debut.Date == DateTime.Today && x.Fin == DateTime.MinValue);
            }
        }
        /// <summary>
        /// A Fin of DateTime.MinValue marks a state as still open. The begin and end methods below
        /// rely on this to find the running diagnostic for an intervention.
        /// </summary>
        public bool ITVInDiagnostique(string v)
        {
            ModelContextState Taches = DataManager.AppData.LoadContext();

            string itvDiag = ModelContextState.InfosEtat.ACTION_DIAGNOSTIQUE;
            return Taches.Etats.Exists(x => x.Action == itvDiag && x.Intervention == v && x.Fin == DateTime.MinValue);
        }
        /// <summary>
        /// No second open diagnostic is added for the same intervention. The context is loaded once
        /// for the check and again for the change.
        /// </summary>
        public void BeginITVDiagnostique(string v)
        {
            if (!ITVInDiagnostique(v))
            {
                ModelContextState Taches = DataManager.AppData.LoadContext();
                Taches.Etats.Add(new ModelContextState.InfosEtat() { Action = ModelContextState.InfosEtat.ACTION_DIAGNOSTIQUE, Intervention = v, Debut = DateTime.Now });
                DataManager.AppData.SaveContext(Taches);
            }
        }
        /// <summary>
        /// Closes the first open diagnostic entry for the intervention by stamping its end time,
        /// then saves.
        /// </summary>
        public void EndITVDiagnostique(string v)
        {
            if (ITVInDiagnostique(v))
            {
                ModelContextState Taches = DataManager.AppData.LoadContext();
                ModelContextState.InfosEtat etat = Taches.Etats.Find(x => x.Action == ModelContextState.InfosEtat.ACTION_DIAGNOSTIQUE && x.Intervention == v && x.Fin == DateTime.MinValue);
                etat.Fin = DateTime.Now;
                DataManager.AppData.SaveContext(Taches);
            }
        }
        /// <summary>
        /// Appends a SYNCHROCOMPLETE action each time; entries accumulate, and
        /// GetDateSynchroComplete takes the latest one.
        /// </summary>
        public void LogSynchroComplete(DateTime date)
        {
            ModelContextState Taches = DataManager.AppData.LoadContext();
            Taches.Actions.Add(new ModelContextState.InfosAction() { Action = "SYNCHROCOMPLETE", Date = date });
            DataManager.AppData.SaveContext(Taches);
        }

        /// <summary>
        /// Returns the latest SYNCHROCOMPLETE date, or DateTime.MinValue when none was logged.
        /// </summary>
        public DateTime GetDateSynchroComplete()
        {
            ModelContextState Taches = DataManager.AppData.LoadContext();
            List<ModelContextState.InfosAction> dates = Taches.Actions.FindAll(x => x.Action == "SYNCHROCOMPLETE");
            if (dates.Count > 0)
                return dates.Max(x => x.Date);
            return DateTime.MinValue;
        }

        /// <summary>
        /// Always stamps LastSynchroDate. A true result sets DateSynchro to now, but an explicit
        /// dateSynchro is applied afterwards and wins. The message is written when a result or a
        /// non-empty message is given, so SetSynchroInfos(true, null, d) stores DateSynchro=d,
        /// result true and a null message.
        /// </summary>
        public void SetSynchroInfos(bool? result = null, string message = null, DateTime? dateSynchro = null)
        {
            ModelContextState Taches = DataManager.AppData.LoadContext();
            Taches.LastSynchroDate = DateTime.Now;
            if (result != null)
            {
                Taches.LastSynchroResult = result.Value;
                if (result == true)
                    Taches.DateSynchro = DateTime.Now;
            }
            if (dateSynchro != null)
                Taches.DateSynchro = dateSynchro.Value;
            if (result != null)
                Taches.LastSynchroResult = result.Value;
            if (result != null || !string.IsNullOrEmpty(message))
                Taches.LastSynchroMessage = message;
            DataManager.AppData.SaveContext(Taches);
        }

        /// <summary>
        /// Inserts or updates the content entry keyed by the document's unique id, recording the
        /// file and the time it was loaded.
        /// </summary>
        public void ContentLoaded(RelDocumentFichier document, string file)
        {
            ModelContextState Taches = DataManager.AppData.LoadContext();

            ModelContextState.InfosContent content = Taches.Contents.Find(x => x.ContentId == document.GetUniqueId());

            if (content == null)
            {
                content = new ModelContextState.InfosContent() { ContentId = document.GetUniqueId() };

                Taches.Contents.Add(content);
            }

            content.Date = DateTime.Now;
            content.File = file;

            DataManager.AppData.SaveContext(Taches);
        }

        /// <summary>
        /// Saves pending intervention changes first, then sends it. A pointage takes priority over
        /// the intervention, and emailsOnly only adds a final true to the intervention send. When a
        /// connection is possible, it ends by starting a service run.
        /// </summary>
        public virtual void SyncSendTo(Intervention intervention, LigneDepense pointage, Personne destinataire, string interlocuteur, string emails, bool modeSignature, bool emailsOnly = false)
        {
            if (intervention != null && intervention.HaveChanged)
            {
                intervention.Save();
            }

            if (pointage != null)
                InterventionFactory.Factory.EnvoyerPointage(pointage, destinataire, interlocuteur, emails);
            else if (intervention != null)
            {
                if (emailsOnly)
                    InterventionFactory.Factory.EnvoyerIntervention(intervention, destinataire, interlocuteur, emails, true);
                else
                    InterventionFactory.Factory.EnvoyerIntervention(intervention, destinataire, interlocuteur, emails);
            }

            if (EvrenixServices.CanConnect)
                EvrenixServices.Execute(null, true);
        }

        /// <summary>
        /// Saves pending quote changes, sends the quote, and starts a service run when a connection
        /// is possible.
        /// </summary>
        public virtual void SyncSendTo(Devis devis, Personne destinataire, string interlocuteur, string emails, bool modeSignature = false)
        {
            if (devis != null && devis.HaveChanged)
            {
                devis.Save();
            }
            DevisFactory.Factory.EnvoyerDevis(devis, destinataire, interlocuteur, emails);

            if (EvrenixServices.CanConnect)
                EvrenixServices.Execute(null, true);
        }

        /// <summary>
        /// Fetches the file by id, passing the local document path, and records a successful
        /// download in the context.
        /// </summary>
        public virtual byte[] SyncFile(Fichier fichier)
        {
            byte[] buffer = null;

            if (fichier != null)
            {
                string path = EvrenixUtils.GetDocumentFilename(fichier, false);

                try
                {
                    RaiseSynchroEvent(0, evrenix.mobility.Engine.Cultures.Trad.synchro_mise_a_jour.UpperFirstChar() + " ", fichier.Nom, SynchroEventArgs.EState.OnGoing);

                    RemoteFile remote = DataManager.Online.GetFile(fichier.Id,path);
                    // A failed download is reported (log and toast) only when a connection is
                    // possible, and then an empty array is returned. Offline, the failure falls
                    // through with no message.
                    if(remote == null || !remote.Downloaded)
                    {
                        if (EvrenixServices.CanConnect)
                        {
                            Diagnostic.Log(Diagnostic.ELevelLog.Error, "SyncFile", $"ERROR : {remote?.FileName} / {remote?.ContentSize} octets");
                            evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.ALERT, $"{evrenix.mobility.Engine.Cultures.Trad.ouverture_impossible.UpperFirstChar()}" +
                                $" : {evrenix.mobility.Engine.Cultures.Trad.fichier_non_recupere.UpperFirstChar()}");//on affiche l'erreur seulement en ligne 
                            return new byte[0];
                        }
                      
                    }
                    if (remote != null && remote.Downloaded)
                    {
                        ModelContextState Taches = DataManager.AppData.LoadContext();

                        Taches.UpdateRemoteFile(remote);

                        DataManager.AppData.SaveContext(Taches);

                        Diagnostic.Log(Diagnostic.ELevelLog.Info, "SyncFile", $"SUCCESS : {remote.FileName} / {remote.ContentSize} octets");
                    }
                }
                finally
                {
                    // Runs on every exit, including the early return and exceptions, so
                    // subscribers always receive Stop; RaiseSynchroEvent forwards Stop even when
                    // notifications are off.
                    RaiseSynchroEvent(100, "", "", SynchroEventArgs.EState.Stop);
                }

            }

            // This method leaves buffer null, so only the online failure path returns an empty
            // array.
            return buffer;
        }

        public Personne CurrentUser { get; set; }

        public string CurrentUserCode
        {
            // Falls back to the literal "{Utilisateur}" when no user is loaded.
            get { return CurrentUser?.Id ?? "{Utilisateur}"; }
        }

        public string CurrentUserServiceId
        {
            get { return CurrentUser?.ServiceEquipePreferentielId ?? string.Empty; }
        }

        /// <summary>
        /// Loads the user from offline data, sends a password-change operation online, and returns
        /// false when the user is unknown, the server refuses, or an exception occurs.
        /// </summary>
        public bool ChangePassword(string database, string user, string ancienMDP, string nouveauMDP, string confirmationMDP)
        {
            try
            {
                this.CurrentUser = DataManager.Offline.GetObject<Personne>("Personne", user);

                if (this.CurrentUser != null)
                {
                    RaiseSynchroEvent(0, evrenix.mobility.Engine.Cultures.Trad.modicafication_mdp.UpperFirstChar(), "", SynchroEventArgs.EState.Notification);

                    OperationState state = new OperationState("operation.personne.modifierMotDePAsse", this.CurrentUser.Model, null);
                    state.AddPersistentParametre("personne", this.CurrentUser);
                    state.AddParametre("ancienMDP", ancienMDP);
                    state.AddParametre("nouveauMDP", nouveauMDP);
                    state.AddParametre("confirmationMDP", confirmationMDP);
                    EvrenixServiceResult result = DataManager.Online.SaveObjects(new List<SaveState>(new SaveState[] { state }));
                    // On success the session stores the confirmation value as the new password and
                    // saves it. CurrentUser is then cleared, authentication runs again with the
                    // session's credentials, and the Authenticate state is raised.
                    if (result.Resultat)
                    {
                        // On met à jour le mot de passe en local

                        EvrenixServices.SessionUser.Mdp = confirmationMDP;
                        DataManager.AppData.SaveSession(EvrenixServices.SessionUser);

                        // On se reconnecte au service
                        Sync.Engine.CurrentUser = null;
                        Authenticate(EvrenixServices.SessionUser.Url, EvrenixServices.SessionUser.SecretKey, EvrenixServices.SessionUser.Base, EvrenixServices.SessionUser.User, EvrenixServices.SessionUser.Mdp, true);

                        RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.Authenticate);
                        return true;
                    }
                    else
                    {
                        EvrenixMessage message = result.ToEvrenixMessage();
                        // With no title or text from the server, a generic error alert is shown;
                        // otherwise the server's title and message are shown.
                        if (String.IsNullOrEmpty(message.Title) && String.IsNullOrEmpty(message.Message))
                            evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.ALERT, $"{evrenix.mobility.Engine.Cultures.Trad.erreur_modification_mdp.UpperFirstChar()}");

                        else
                            evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.ERROR, $"{message.Title} : {message.Message}");
                        return false;
                    }
                }
                else return false;
            }
            catch (Exception e)
            {
                // Clears the user loaded at the start, so a failed change leaves no user set.
                Sync.Engine.CurrentUser = null;

                string message = evrenix.mobility.Engine.Cultures.Trad.erreur_modification_mdp.UpperFirstChar();

                EvrenixServices.CatchServiceException(e, message, true);

                return false;
            }
            finally
            {
                // Stop is raised on every exit path, ending the Notification step raised above.
                RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.Stop);
            }
        }


        /// <summary>
        /// First checks against local prerequisites. If any version is below a threshold, it calls
        /// itself once with checkOnline true, which refreshes configuration from the server when
        /// connected and checks again; the second call cannot recurse. A block shows an alert and
        /// returns false, a warning shows a toast and returns true, and any exception returns true.
        /// </summary>
        public bool VerifierPrerequisVersion(bool checkOnline = false)
        {
            if (checkOnline && EvrenixServices.CanConnect)
            {
                var dictionnary = DataManager.Online.GetConfigProperties();

                ConfigurationManagerAccess.Manager.ApplyConfiguration(dictionnary.Select(kvp => kvp.Key + "=" + kvp.Value).ToArray());
            }

            try
            {
                // The label used for the server part in messages depends on service mode.
                string serveur = EvrenixServices.ModeService ? "Evrenix Business" : "Evrenix Progress";
                JsonTextReader reader = AppManagerAccess.Manager.RecupererInfosPrerequis();
                JsonSerializer serializer = new JsonSerializer();
                PrerequisVersion prerequis = serializer.Deserialize(reader, typeof(PrerequisVersion)) as PrerequisVersion;

                List<string> parties = new List<string>();
                // System.Version compares each part as a number. A 2.9 server against a block
                // level of 2.10 is below it and is blocked, while 2.10 against 2.9 passes.
                if (EvrenixServices.VersionEvrenix < new Version(prerequis.NiveauBlocageBusiness)) parties.Add(serveur);
                if (EvrenixServices.VersionEvrenixApi < new Version(prerequis.NiveauBlocageAPI)) parties.Add("Evrenix Api");

                if (parties.Count() > 0)
                {
                    if (!checkOnline)
                        return VerifierPrerequisVersion(true);

                    string message = evrenix.mobility.Engine.Cultures.Trad.niveau_blocage_debut.UpperFirstChar() + 
                                     " " + String.Join(" " + evrenix.mobility.Engine.Cultures.Trad.et + " ", parties) + 
                                     " " + evrenix.mobility.Engine.Cultures.Trad.niveau_blocage_fin;
                    evrenix.mobility.UIKit.Dialogs.Dialog.ShowAlert(evrenix.mobility.Engine.Cultures.Trad.avertissement.UpperFirstChar(), message, evrenix.mobility.Engine.Cultures.Trad.ok.UpperFirstChar());

                    return false;
                }

                parties = new List<string>();
                // The full server versions are compared at the warning level.
                if (EvrenixServices.VersionEvrenix < new Version(prerequis.NiveauAlerteBusiness)) parties.Add(serveur);
                if (EvrenixServices.VersionEvrenixApi < new Version(prerequis.NiveauAlerteAPI)) parties.Add("Evrenix Api");

                if (parties.Count() > 0)
                {
                    if (!checkOnline)
                        return VerifierPrerequisVersion(true);

                    string message = evrenix.mobility.Engine.Cultures.Trad.niveau_alerte_debut.UpperFirstChar() +
                                    " " + String.Join(" " + evrenix.mobility.Engine.Cultures.Trad.et + " ", parties) +
                                    " " + evrenix.mobility.Engine.Cultures.Trad.niveau_alerte_fin;
                    // The warning does not block: execution falls through and the method returns
                    // true.
                    evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.INFORMATION, message, Sync.NB_JOURS_DEVIS_TO_SYNC);
                }
            }
            catch (Exception)
            {
                return true;
            }
            return true;
        }
    }
}
