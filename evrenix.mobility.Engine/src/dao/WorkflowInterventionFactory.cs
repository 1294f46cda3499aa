/*
 * Runs the technician's intervention workflow on the device. A single shared instance takes a
 * requested EWorkflowAction and moves the selected time entry (LigneDepense) and its sub-line
 * through the planned, accepted, travelling, on-site and finished steps. SPAction is the entry
 * point: it reloads WorkflowIntervention.Instance and hands off to one SPxx method, which edits
 * the entry, the selected intervention and any travel line. PreparePull then deletes realised
 * lines of zero length and batch-saves the rest offline. ValiderJournee and ValiderPointages close
 * out all of the day's entries in one batch. Every step reads and writes
 * WorkflowIntervention.Instance, so its activity and entry must be loaded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using data;
using static data.Referentiel;
using engine;
using service;
using Xamarin.Forms;
using tools;

namespace dao
{
    /// <summary>
    /// A single shared instance is exposed through Factory and the constructor is private, so
    /// Resource, Persistent and State are the same for every caller in the process.
    /// </summary>
    public class WorkflowInterventionFactory
    {
        #region Enums
        /// <summary>
        /// Bit flags: SPAction and SP70Termine test one bit at a time with (action &amp; X) == X,
        /// so a step can carry modifiers such as Pause or Diagnostique, e.g. Fin | Pause = 128 | 2
        /// = 130.
        /// </summary>
        [Flags]
        public enum EWorkflowAction : int
        {
            /// <summary>
            /// Default is zero, so it matches no bit test; SPAction then routes it by the
            /// activity's current status alone.
            /// </summary>
            Default = 0,
            Aucun = 1 << 0,
            Pause = 1 << 1,
            Diagnostique = 1 << 2,
            Trajet = 1 << 3,
            Echec = 1 << 4,
            Debut = 1 << 6,
            Fin = 1 << 7,
            Signature = 1 << 8,
            SignatureIntervenant = 1 << 9,
            ReIntervenir = 1 << 10,
            Planification = 1 << 12,
            Accepter = 1 << 14,

            // The names the screens use for the steps above.
            DemarrerPointage = Debut,
            /// <summary>
            /// Each alias has exactly the value of its target, so DemarrerTrajet and Trajet, or
            /// Terminer, TerminerPointage and Fin, take the same path in every bit test.
            /// </summary>
            DemarrerTrajet = Trajet,
            ValiderPointageIntempestif = Accepter,
            PlanifierReprise = Planification,
            RDVContactPlanifie = Planification,
            Terminer = Fin,
            TerminerPointage = Fin,
            Abandonner = Echec,
            /// <summary>
            /// Abandonner, SuiteADonner and Campaignin all equal Echec, so each of them closes the
            /// activity through SP70Termine.
            /// </summary>
            SuiteADonner = Echec,
            Campaignin = Echec,
        }
        #endregion

        #region EndOfLine data

        private DomainObject persistent;
        /// <summary>
        /// Objet persistant en cours d'utilisation - c'est indifféremment une intervention ou un formulaire (annexe)
        /// </summary>
        public DomainObject Persistent
        {
            get { return persistent; }
            set { persistent = value; }
        }

        private string persistentId;
        /// <summary>
        /// Clé unique de l'objet persistant en cours d'utilisation - c'est indifféremment une intervention ou un formulaire (annexe)
        /// </summary>
        public string PersistentId
        {
            get { return persistentId; }
            set { persistentId = value; }
        }

        #endregion
        #region Initialize method

        private Personne resource = null;
        /// <summary>
        /// Intervenant du evrenix impliqué dans les actions
        /// </summary>
        public Personne Resource
        {
            // The person is loaded lazily from the logged-in user's id on the first read and then
            // cached. Later reads return the cached object until a caller assigns another one;
            // assigning null makes the next read load it again.
            get
            {
                if (resource == null)
                {
                    resource = DomainObjectFactory.GetObject<Personne>(service.EvrenixServices.Utilisateur);
                }

                return resource;
            }
            set { resource = value; }
        }

        public event EventHandler<SynchroEventArgs> SynchroStep;

        /// <summary>
        /// Static fields hold the current state and the state before it; both start at Aucun.
        /// </summary>
        private static EWorkFlowInterventionState _state = EWorkFlowInterventionState.Aucun;
        private static EWorkFlowInterventionState _stateN1 = EWorkFlowInterventionState.Aucun;

        public EWorkFlowInterventionState State
        {
            get => _state;
            set
            {
                // Assigning Aucun or the current value is ignored, so BackState only changes on a
                // real transition. E.g. Aucun to ConsultationJournee sets BackState to Aucun, and
                // assigning ConsultationJournee again leaves both unchanged.
                if (_state != value && value != EWorkFlowInterventionState.Aucun)
                {
                    _stateN1 = _state;
                    _state = value;
                }
            }
        }

        /// <summary>
        /// The state held before the last accepted transition.
        /// </summary>
        public EWorkFlowInterventionState BackState => _stateN1;

        #endregion

        private static readonly WorkflowInterventionFactory instance = new WorkflowInterventionFactory();

        /// <summary>
        /// Factory only
        /// </summary>
        private WorkflowInterventionFactory()
        {
        }

        /// <summary>
        /// Singleton
        /// </summary>
        public static WorkflowInterventionFactory Factory
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Charger la journée en cours
        /// </summary>
        public void ChargerJournee()
        {
            // Charger is called with an empty key and false. On success, the selected activity is
            // reset with an empty id and the current activity is reloaded from storage. The
            // current activity is then dropped if it is no longer EnCours, so ActiviteCourante
            // stays set only for an activity that is still in progress.
            if (WorkflowIntervention.Instance.Charger(string.Empty, null, false))
            {
                WorkflowIntervention.Instance.DefinirActivite(string.Empty);
                if (WorkflowIntervention.Instance.ActiviteCourante != null)
                {
                    WorkflowIntervention.Instance.ActiviteCourante.Reload();
                    if (!WorkflowIntervention.Instance.ActiviteCourante.EnCours)
                    {
                        WorkflowIntervention.Instance.DefinirActiviteCourante(null);
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that passes no administrative tasks.
        /// </summary>
        public bool SPAction(string compteRendu, decimal qtePtgSuivant, DateTime datePtgSuivant,
            EWorkflowAction action, Statut statut, SousStatut sousStatut)
        {
            return SPAction(compteRendu, qtePtgSuivant, datePtgSuivant, action, statut, sousStatut, null);
        }

        /// <summary>
        /// Exécuter l'action demandée sur l'activité en cours
        /// </summary>
        public bool SPAction(string compteRendu, decimal qtePtgSuivant, DateTime datePtgSuivant,
            EWorkflowAction action, Statut statut, SousStatut sousStatut, List<Tache> tachesAdministratives)
        {
            // With no selected activity, nothing runs and false is returned. Otherwise the current
            // date is reset to today and the workflow is reloaded, so the steps below act on fresh
            // data.
            if (WorkflowIntervention.Instance.Activite == null)
                return false;

            WorkflowIntervention.Instance.DateCourante = DateTime.Today;
            WorkflowIntervention.Instance.Charger(null, null, false);

            // The order of these tests sets precedence when several bits are set: Planification
            // beats Accepter, which beats Echec and then Fin. E.g. Planification | Fin goes to
            // SP10Planification and the Fin bit is ignored.
            if ((action & EWorkflowAction.Planification) == EWorkflowAction.Planification)
                return SP10Planification(action, qtePtgSuivant, datePtgSuivant);

            if ((action & EWorkflowAction.Accepter) == EWorkflowAction.Accepter)
                return SP40Acceptation();

            // Echec and Fin both close the activity through SP70Termine. The whole action is
            // passed on, so Pause and Diagnostique bits still take effect there.
            if ((action & EWorkflowAction.Echec) == EWorkflowAction.Echec)
                return SP70Termine(action, compteRendu, qtePtgSuivant, datePtgSuivant, statut, sousStatut, tachesAdministratives);

            if ((action & EWorkflowAction.Fin) == EWorkflowAction.Fin)
                return SP70Termine(action, compteRendu, qtePtgSuivant, datePtgSuivant, statut, sousStatut, tachesAdministratives);

            // For other actions, the route depends on the activity status. No status, or any
            // status other than on site or finished, leads to travelling or arriving; SP60 or SP70
            // leads to closing.
            var codeStatut = WorkflowIntervention.Instance.Activite.CodeStatut;
            if (codeStatut == null
                || (codeStatut != Statuts.Pointage.CodeSP60SurSite && codeStatut != Statuts.Pointage.CodeSP70Termine))
            {
                // A Trajet bit on an activity that is not yet on site starts travel instead of
                // arrival.
                if ((action & EWorkflowAction.Trajet) == EWorkflowAction.Trajet)
                    return SP50EnTrajet();

                var pointage = WorkflowIntervention.Instance.Activite.Pointage;
                // A sub-line whose Going flag is false is accepted first, so the entry passes
                // through SP40 before SP60SurSite. A missing sub-line skips this, and the result
                // of SP40Acceptation is not checked.
                if (pointage != null && pointage.SousLigneDepense?.Going == false)
                {
                    SP40Acceptation();
                }

                return SP60SurSite();
            }

            // An activity already at SP60 or SP70 with no terminating bit still ends in
            // SP70Termine; e.g. Default on an on-site activity closes it.
            return SP70Termine(action, compteRendu, qtePtgSuivant, datePtgSuivant, statut, sousStatut, tachesAdministratives);
        }

        /// <summary>
        /// Day validation and on-call validation share the same routine, and both return true.
        /// </summary>
        public bool StateValiderActivites()
        {
            return ValiderPointages();
        }

        public bool StateValiderAstreintes()
        {
            return ValiderPointages();
        }

        /// <summary>
        /// Valider les pointages de la journée
        /// </summary>
        public virtual void ValiderJournee()
        {
            // Looks up the session user's availabilities for tomorrow. With the descending sort,
            // LastOrDefault picks the earliest matching Jour; with no match, the date falls back
            // to tomorrow at midnight.
            Filtre f = new Filtre("Disponibilite");
            f.AddFiltreAttribute("Jour", DateTime.Now.AddDays(1));
            f.AddFiltreAttribute("Personne", EvrenixServices.SessionUser.User);

            var lejour = DataManager.Offline.GetObjects<Disponibilite>(f).OrderByDescending(x => x.Jour).ToList();
            var derniereDate = DateTime.Now.Date.AddDays(1);
            if (lejour != null && lejour.Count > 0)
                derniereDate = lejour.LastOrDefault().Jour;

            // Parcoure des pointages de la journée
            List<DomainObject> objects = new List<DomainObject>();
            // Regular entries and bonus entries (Primes) follow the same rule into one shared
            // list, so a single SaveObjects call writes the whole day.
            foreach (var pointage in WorkflowIntervention.Instance.PointagesDivers.Data)
            {
                ValiderPointage(pointage, objects, derniereDate);
            }

            // Parcoure des pointages de la journée
            foreach (var pointage in WorkflowIntervention.Instance.PointagesDivers.Primes)
            {
                ValiderPointage(pointage, objects, derniereDate);
            }
            DataManager.Offline.SaveObjects(objects);

            // When the licence string contains the AA82 code, a day-validation operation is also
            // run. It uses the technician read from the online store and the workflow's current
            // date.
            if (EvrenixServices.Licence.Contains("AA82"))
            {
                var tech = DataManager.Online.GetObject<Personne>("Personne", EvrenixServices.Utilisateur);

                var state = new OperationState("operation.cram.validerJournee");
                state.AddPersistentParametre("technicien", tech);
                state.AddParametre("date", WorkflowIntervention.Instance.DateCourante);
                DataManager.Offline.RunOperation(state.Operation, state);
            }

            // The sync engine is told the day is validated before the screen state switches to the
            // day summary.
            engine.Sync.Engine.ValidateDay(WorkflowIntervention.Instance.DateCourante);
            State = EWorkFlowInterventionState.ConsultationJournee;
        }

        /// <summary>
        /// Valider le pointages en question
        /// </summary>
        public virtual void ValiderPointage(LigneDepense pointage, List<DomainObject> objects, DateTime dateProchaineDispo)
        {
            // Creates a sub-line tied to the same intervention when missing, since its status is
            // set below.
            if (pointage.SousLigneDepense == null)
            {
                pointage.SousLigneDepense = DomainObjectFactory.NewObject<SousLigneDepense>();
                pointage.SousLigneDepense.ImputationIntervention = pointage.ImputationIntervention;
            }

            // Réalisation
            if (pointage.TypeMouvement == CodeLibelles.TypeMouvement.ObjT40PointageHeures)
            {
                // Pointage d'heures
                if (pointage.Realise)
                {
                    // Validation de baselitem complet
                    pointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP70Termine;
                    // Hours already realised are only closed and marked with Validation1.
                    pointage.SousLigneDepense.Validation1 = true;
                }
                else if (pointage.ImputationActivite != null && pointage.ImputationActivite.Absence)
                {
                    // Absence
                    pointage.Realiser(realise: true);
                    // Absences count as done: the entry is marked realised, then closed and
                    // validated like a completed one.
                    pointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP70Termine;
                    pointage.SousLigneDepense.Validation1 = true;
                }
                else
                {
                    // Prévision de dispo
                    pointage.Realiser(dateProchaineDispo);
                    // Hours neither realised nor an absence stay open. Realiser moves them to
                    // dateProchaineDispo, and the sub-line returns to SP0APlanifier without
                    // Validation1.
                    pointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP0APlanifier;
                }
            }
            else
            {
                // Entries of any other movement type are marked realised, closed and validated
                // whatever their state.
                pointage.Realiser(realise: true);
                pointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP70Termine;
                pointage.SousLigneDepense.Validation1 = true;
            }

            // Enregistrement
            if (pointage.SousLigneDepense.ToCreate)
            {
                // Nothing is saved here; new or changed objects are appended to the caller's list
                // for its single batch save.
                objects.Add(pointage.SousLigneDepense);
            }
            if (pointage.HaveChanged)
            {
                objects.Add(pointage);
            }
            if (pointage.SousLigneDepense.HaveChanged)
            {
                objects.Add(pointage.SousLigneDepense);
            }
        }

        protected virtual bool ValiderPointages()
        {
            // Same lookup as ValiderJournee, but sorted ascending, so LastOrDefault returns the
            // latest matching Jour; tomorrow's date is the fallback.
            Filtre f = new Filtre("Disponibilite");
            f.AddFiltreAttribute("Jour", DateTime.Now.AddDays(1));
            f.AddFiltreAttribute("Personne", EvrenixServices.SessionUser.User);

            var lejour = DataManager.Offline.GetObjects<Disponibilite>(f).OrderBy(x => x.Jour).ToList();
            var derniereDate = DateTime.Now.Date.AddDays(1);
            if (lejour != null && lejour.Count > 0)
                derniereDate = lejour.LastOrDefault().Jour;

            // Parcoure des pointages de la journée
            List<DomainObject> objects = new List<DomainObject>();
            // Progress events bracket the work: OnGoing with a label before the loops, and Stop
            // after the save and state change.
            engine.Sync.Engine.RaiseSynchroEvent(-1, "Validation des pointages", string.Empty, SynchroEventArgs.EState.OnGoing);

            foreach (var pointage in WorkflowIntervention.Instance.PointagesDivers.Data)
            {
                ValiderPointage(pointage, objects, derniereDate);
            }

            // Parcoure des pointages de la journée
            foreach (var pointage in WorkflowIntervention.Instance.PointagesDivers.Primes)
            {
                ValiderPointage(pointage, objects, derniereDate);
            }

            DataManager.Offline.SaveObjects(objects);
            // Unlike ValiderJournee, this runs no licence-dependent operation and does not call
            // ValidateDay on the sync engine.
            State = EWorkFlowInterventionState.ConsultationJournee;
            engine.Sync.Engine.RaiseSynchroEvent(-1, string.Empty, string.Empty, SynchroEventArgs.EState.Stop);

            return true;
        }

        /// <summary>
        /// StatAutomate V4 - Faire une activité
        /// </summary>
        private bool SP40Acceptation()
        {
            // Si on n'a pas déjà accepté
            if (WorkflowIntervention.Instance.Pointage.SousLigneDepense == null
                || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut == null
                || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code != Statuts.Pointage.CodeSP50EnTrajet)
            {
                // Entries already at SP50EnTrajet are skipped; any other entry gets the technician
                // and a rounded current time stamped on it. Pointage is dereferenced without a
                // check, so a loaded entry is required.
                WorkflowIntervention.Instance.Pointage.ImputationPersonne = Resource;
                WorkflowIntervention.Instance.Pointage.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);

                if (WorkflowIntervention.Instance.Pointage.SousLigneDepense == null)
                {
                    WorkflowIntervention.Instance.Pointage.SousLigneDepense = DomainObjectFactory.NewObject<SousLigneDepense>();
                    WorkflowIntervention.Instance.Pointage.SousLigneDepense.ImputationIntervention = WorkflowIntervention.Instance.Pointage.ImputationIntervention;
                }

                // Only entries with no status, SP0 or SP10 move to SP40Accepte. Entries at SP30 or
                // SP40 keep their status, and their new stamps are not saved by this method.
                if (WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut == null
                    || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code == Statuts.Pointage.CodeSP0APlanifier
                    || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code == Statuts.Pointage.CodeSP10Planifie)
                {
                    WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP40Accepte;
                    WorkflowIntervention.Instance.Pointage.SousLigneDepense.SP40_Quand = EvrenixUtils.RoundDateTime(DateTime.Now);

                    if (WorkflowIntervention.Instance.Pointage?.ImputationIntervention?.EtapeApres != null)
                    {
                        // A pending next step on the intervention is cleared and saved at once,
                        // outside the batch written by PreparePull.
                        WorkflowIntervention.Instance.Pointage.ImputationIntervention.EtapeApres = null;
                        WorkflowIntervention.Instance.Pointage.ImputationIntervention.Save();
                    }
                    // The selected intervention is passed only when it has unsaved changes.
                    bool b = PreparePull((WorkflowIntervention.Instance.InterventionSelectionnee != null && WorkflowIntervention.Instance.InterventionSelectionnee.HaveChanged) ? WorkflowIntervention.Instance.InterventionSelectionnee : null, WorkflowIntervention.Instance.Pointage, null);
                    if (!b)
                    {
                        return false;
                    }
                }
            }

            // The result only says whether an entry with a sub-line exists, not whether its status
            // changed.
            return WorkflowIntervention.Instance.Pointage != null && WorkflowIntervention.Instance.Pointage.SousLigneDepense != null;
        }

        /// <summary>
        /// StatAutomate V4 - Se déplacer
        /// </summary>
        private bool SP50EnTrajet()
        {
            // Si on n'a pas déjà commencer le traget
            if (WorkflowIntervention.Instance.Pointage.SousLigneDepense == null
                || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut == null
                || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code != Statuts.Pointage.CodeSP50EnTrajet)
            {
                // Entries already travelling are left alone; for any other entry, the start time
                // is set to now (rounded) before the status check below.
                WorkflowIntervention.Instance.Pointage.ImputationPersonne = Resource;
                WorkflowIntervention.Instance.Pointage.Realiser(EvrenixUtils.RoundDateTime(DateTime.Now));

                if (WorkflowIntervention.Instance.Pointage.SousLigneDepense == null)
                {
                    WorkflowIntervention.Instance.Pointage.SousLigneDepense = DomainObjectFactory.NewObject<SousLigneDepense>();
                    WorkflowIntervention.Instance.Pointage.SousLigneDepense.ImputationIntervention = WorkflowIntervention.Instance.Pointage.ImputationIntervention;
                }

                // Travel can start from no status, SP0, SP10, SP30 or SP40; entries at SP60 or
                // SP70 only keep the new start time.
                if (WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut == null
                    || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code == Statuts.Pointage.CodeSP0APlanifier
                    || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code == Statuts.Pointage.CodeSP10Planifie
                    || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code == Statuts.Pointage.CodeSP30Commite
                    || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code == Statuts.Pointage.CodeSP40Accepte)
                {
                    // When a travel line exists, it starts now and the work entry is moved to its
                    // end. E.g. a 30-minute trip begun at 09:00 places the entry at about 09:30
                    // after rounding.
                    LigneDepense trajet = WorkflowIntervention.Instance.RecupererTrajet();
                    if (trajet != null)
                    {
                        trajet.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
                        WorkflowIntervention.Instance.Pointage.Realiser(EvrenixUtils.RoundDateTime(DateTime.Now.Add(trajet.DureeAchatVente)));
                    }

                    WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP50EnTrajet;
                    // SP50_Quand keeps the exact clock time, unlike the rounded times stored on
                    // the entry.
                    WorkflowIntervention.Instance.Pointage.SousLigneDepense.SP50_Quand = DateTime.Now;
                    if (WorkflowIntervention.Instance.InterventionSelectionnee != null)
                    {
                        // The selected intervention is marked in progress as soon as travel
                        // starts.
                        WorkflowIntervention.Instance.InterventionSelectionnee.Statut = Statuts.Intervention.ObjEnCours;
                    }

                    if (WorkflowIntervention.Instance.Pointage?.ImputationIntervention?.EtapeApres != null)
                    {
                        WorkflowIntervention.Instance.Pointage.ImputationIntervention.EtapeApres = null;
                        WorkflowIntervention.Instance.Pointage.ImputationIntervention.Save();
                    }

                    // PreparePull saves the travel line with the entry, or deletes it if it is
                    // realised with under one minute.
                    bool b = PreparePull((WorkflowIntervention.Instance.InterventionSelectionnee != null && WorkflowIntervention.Instance.InterventionSelectionnee.HaveChanged) ? WorkflowIntervention.Instance.InterventionSelectionnee : null, WorkflowIntervention.Instance.Pointage, trajet);
                    if (!b)
                    {
                        return false;
                    }
                }
            }

            return WorkflowIntervention.Instance.Pointage != null && WorkflowIntervention.Instance.Pointage.SousLigneDepense != null;
        }

        /// <summary>
        /// StatAutomate V4 - Intervenir
        /// </summary>
        public bool SP60SurSite()
        {
            // Absences have no on-site step and succeed without any change.
            if (WorkflowIntervention.Instance.ActiviteSelectionnee != null && WorkflowIntervention.Instance.ActiviteSelectionnee.Absence)
                return true;

            WorkflowIntervention.Instance.Pointage.ImputationPersonne = Resource;
            // Prepare runs before the status is read, even when the status test below leaves the
            // entry unchanged.
            WorkflowIntervention.Instance.Activite.Prepare();

            // Only entries not yet on site and not finished change here; for SP60 or SP70, the
            // method returns true after stamping the technician.
            if (string.IsNullOrEmpty(WorkflowIntervention.Instance.Activite.CodeStatut) || (
                WorkflowIntervention.Instance.Activite.CodeStatut != Statuts.Pointage.CodeSP70Termine
                && WorkflowIntervention.Instance.Activite.CodeStatut != Statuts.Pointage.CodeSP60SurSite))
            {
                // Calcul du poitnage en cours pour enregistremnet
                var debutTrajet = WorkflowIntervention.Instance.Activite.DebutTrajet;
                // If a different current activity is still travelling, its travel is taken back.
                // It drops to SP30Commite with a new SP30 time and its SP50 time reset to
                // MinValue, then it is saved and reloaded. Its travel start is reused for this
                // activity's travel line.
                if (WorkflowIntervention.Instance.ActiviteCourante != null &&
                    WorkflowIntervention.Instance.ActiviteCourante.Id !=
                    WorkflowIntervention.Instance.Activite.Id &&
                    WorkflowIntervention.Instance.ActiviteCourante.CodeStatut == Statuts.Pointage.CodeSP50EnTrajet)
                {
                    if (WorkflowIntervention.Instance.ActiviteCourante.Pointage != null &&
                        WorkflowIntervention.Instance.ActiviteCourante.Pointage.SousLigneDepense != null)
                    {
                        debutTrajet = WorkflowIntervention.Instance.ActiviteCourante.DebutTrajet;
                        WorkflowIntervention.Instance.ActiviteCourante.Pointage.SousLigneDepense.Statut =
                            Statuts.Pointage.ObjSP30Commite;
                        WorkflowIntervention.Instance.ActiviteCourante.Pointage.SousLigneDepense.SP30_Quand =
                            EvrenixUtils.RoundDateTime(DateTime.Now);
                        WorkflowIntervention.Instance.ActiviteCourante.Pointage.SousLigneDepense.SP50_Quand =
                            DateTime.MinValue;
                        WorkflowIntervention.Instance.ActiviteCourante.Pointage.SousLigneDepense.Save();
                        WorkflowIntervention.Instance.ActiviteCourante.Reload();
                    }
                }

                //calcul du trajet
                var trajet = WorkflowIntervention.Instance.InitialiserTrajet(force: false, debutTrajet: debutTrajet);

                // The entry is marked on site and realised at the rounded current time. SP60_Quand
                // keeps the exact time and is later passed to Activite.SurSite when the job is
                // closed.
                WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP60SurSite;
                WorkflowIntervention.Instance.Pointage.SousLigneDepense.SP60_Quand = DateTime.Now;
                WorkflowIntervention.Instance.Pointage.Realiser(EvrenixUtils.RoundDateTime(DateTime.Now));
                if (WorkflowIntervention.Instance.InterventionSelectionnee != null)
                {
                    // The intervention returns to plain in-progress, with its sub-status and
                    // pending next step cleared.
                    WorkflowIntervention.Instance.InterventionSelectionnee.Statut = Statuts.Intervention.ObjEnCours;
                    WorkflowIntervention.Instance.InterventionSelectionnee.SousStatut = null;
                    WorkflowIntervention.Instance.InterventionSelectionnee.EtapeApres = null;
                }

                bool b = PreparePull(
                    (WorkflowIntervention.Instance.InterventionSelectionnee != null &&
                     WorkflowIntervention.Instance.InterventionSelectionnee.HaveChanged)
                        ? WorkflowIntervention.Instance.InterventionSelectionnee
                        : null, WorkflowIntervention.Instance.Pointage, trajet);
                if (!b)
                {
                    // If PreparePull reports failure, the screen goes back to the day summary and
                    // false is returned.
                    State = EWorkFlowInterventionState.ConsultationJournee;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// StatAutomate V4 - Planifier
        /// Aucun pointage nécessaire
        /// </summary>
        public bool SP10Planification(EWorkflowAction action, decimal qtePtgSuivant, DateTime datePtgSuivant)
        {
            // Reuses the selected entry when one is loaded. Otherwise it builds a new, unrealised
            // hour entry for the object held by InterventionFactory.Factory.Persistent, cast to
            // Intervention, with that intervention's ChargeAPlanifier as the quantity.
            LigneDepense nouveauPointage = WorkflowIntervention.Instance.Pointage;
            // Création du nouveau pointage
            bool bCreation = false;
            if (nouveauPointage == null)
            {
                nouveauPointage = DomainObjectFactory.NewObject<LigneDepense>();
                nouveauPointage.ImputationIntervention = (Intervention)InterventionFactory.Factory.Persistent;
                nouveauPointage.ImputationAdresseItv = nouveauPointage.ImputationIntervention?.Adresse;
                nouveauPointage.Libelle = nouveauPointage.ImputationIntervention?.Libelle;
                nouveauPointage.ImputationParc = nouveauPointage.ImputationIntervention?.Parc;
                nouveauPointage.ImputationPersonne = Factory.Resource;

                nouveauPointage.TypeMouvement = CodeLibelles.TypeMouvement.ObjT40PointageHeures;
                nouveauPointage.Realise = false;
                nouveauPointage.QuantiteAchatVente = nouveauPointage.ImputationIntervention.ChargeAPlanifier;
                
                bCreation = true;
            }

            // Mise à jour du pointage
            nouveauPointage.DateAchatVente = datePtgSuivant;
            nouveauPointage.FigeeDate = true;
            nouveauPointage.FigeePersonne = true;

            // Calcul de la quantité restante
            if (qtePtgSuivant != decimal.Zero)
            {
                // A zero quantity keeps the existing one, such as ChargeAPlanifier on a new entry;
                // any other value replaces it.
                nouveauPointage.QuantiteAchatVente = qtePtgSuivant;
            }

            // Création de la sous-ligne
            if (nouveauPointage.SousLigneDepense == null)
            {
                nouveauPointage.SousLigneDepense = DomainObjectFactory.NewObject<SousLigneDepense>();
            }
            // The sub-line is always relinked to the entry's intervention and set to SP10Planifie,
            // whatever its earlier status.
            nouveauPointage.SousLigneDepense.ImputationIntervention = nouveauPointage.ImputationIntervention;
            nouveauPointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP10Planifie;

            if (nouveauPointage.ImputationIntervention?.EtapeApres != null)
            {
                nouveauPointage.ImputationIntervention.EtapeApres = null;
                nouveauPointage.ImputationIntervention.Save();
            }

            // Pour la prise en compte en direct de la création
            if (bCreation)
            {
                // A new entry becomes the selected activity through its unique id, and its
                // sub-line is saved before PreparePull runs.
                WorkflowIntervention.Instance.DefinirActivite(nouveauPointage.GetUniqueId());
                nouveauPointage.SousLigneDepense.Save();
            }

            // The intervention is passed even when unchanged, and PreparePull only batches it if
            // HaveChanged. The result is not checked, so this method returns true.
            PreparePull(nouveauPointage.ImputationIntervention, nouveauPointage, null);

            State = EWorkFlowInterventionState.ConsultationJournee;

            return true;
        }

        /// <summary>
        /// StatAutomate V4 - Annuler, Mettre en attente, Arreter
        /// </summary>
        public bool SP70Termine(EWorkflowAction action, string compteRendu = null, decimal qtePtgSuivant = 0,
            DateTime datePtgSuivant = default, Statut statutIntervention = null, SousStatut raisonAbandon = null, List<Tache> tachesAdministratives = null)
        {
            // Task links built below are collected here and handed to PreparePull, which saves
            // them before anything else.
            var tachesInterventions = new List<TacheIntervention>();

            LigneDepense trajet = null;

            // Absences are only marked realised. The status, travel and intervention handling
            // below is skipped, but the on-call flag and the save still apply.
            if (WorkflowIntervention.Instance.ActiviteSelectionnee != null && WorkflowIntervention.Instance.ActiviteSelectionnee.Absence)
            {
                WorkflowIntervention.Instance.Pointage.Realiser(realise: true);
            }
            else
            {
                //On ignore la cloture du pointage si le mode est diagnostic
                if (((action & EWorkflowAction.Diagnostique) == EWorkflowAction.Diagnostique)
                    && WorkflowIntervention.Instance.Activite != null
                    && WorkflowIntervention.Instance.Activite.Diagnostique)
                    return true;

                // qty holds the planned quantity from before Realiser runs, for the pause
                // remainder computed below.
                WorkflowIntervention.Instance.Activite.Prepare();
                decimal qty = WorkflowIntervention.Instance.Pointage.QuantiteAchatVente;

                // Travelling and on-site entries are closed with the real time spent; a travelling
                // one also gets its travel line built from its travel start.
                if (WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code ==
                   Statuts.Pointage.CodeSP50EnTrajet || WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code ==
                   Statuts.Pointage.CodeSP60SurSite)
                {
                    if (WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code ==
                        Statuts.Pointage.CodeSP50EnTrajet)
                    {
                        var t = WorkflowIntervention.Instance.Activite.DebutTrajet;
                        trajet = WorkflowIntervention.Instance.InitialiserTrajet(force: false, debutTrajet: t);
                    }

                    // The activity's diagnostic flag is cleared on close, while a Diagnostique
                    // action marks the entry's Etat instead.
                    if (WorkflowIntervention.Instance.Activite.Diagnostique)
                        WorkflowIntervention.Instance.Activite.Diagnostique = false;

                    if (((action & EWorkflowAction.Diagnostique) == EWorkflowAction.Diagnostique))
                    {
                        WorkflowIntervention.Instance.Pointage.Etat = EtatPointage.EtatDiagnostic;
                    }

                    WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP70Termine;
                    // SurSite receives the SP60_Quand stored on the sub-line before SP70_Quand is
                    // set.
                    WorkflowIntervention.Instance.Activite.SurSite(WorkflowIntervention.Instance.Pointage.SousLigneDepense.SP60_Quand);

                    WorkflowIntervention.Instance.Pointage.SousLigneDepense.SP70_Quand = DateTime.Now;
                    // Time spent runs from the entry's start to the rounded close time; e.g. a
                    // 09:00 start and 10:30 close give 1 h 30. Spans under one minute are raised
                    // to one minute, and PreparePull deletes realised activities whose
                    // DureeAchatVente is under one minute.
                    TimeSpan spent = EvrenixUtils.RoundDateTime(WorkflowIntervention.Instance.Pointage.SousLigneDepense.SP70_Quand)
                        .Subtract(WorkflowIntervention.Instance.Pointage.DateAchatVente);
                    if (spent.TotalMinutes < 1)
                    {
                        spent = new TimeSpan(0, 1, 0);
                    }
                    WorkflowIntervention.Instance.Pointage.Realiser(WorkflowIntervention.Instance.Pointage.DateAchatVente, spent, true);

                    // With Pause and no quantity given, the remaining work is the planned quantity
                    // minus the quantity left after Realiser, floored at 0.5. E.g. 4 and 1.5 give
                    // 2.5, while 4 and 4 give 0.5.
                    if (qtePtgSuivant == decimal.Zero)
                    {
                        if ((action & EWorkflowAction.Pause) == EWorkflowAction.Pause)
                            qtePtgSuivant = Math.Max(qty - WorkflowIntervention.Instance.Pointage.QuantiteAchatVente,
                                new decimal(0.5));
                    }
                }
                else if (WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut.Code != Statuts.Pointage.CodeSP70Termine)
                {
                    // Entries never started (not travelling, on site or finished) get a travel
                    // line. With acceptance management on, they are closed with one minute;
                    // otherwise they are realised with zero minutes and keep their status. Entries
                    // already at SP70 skip both branches.
                    var t = WorkflowIntervention.Instance.Activite.DebutTrajet;
                    trajet = WorkflowIntervention.Instance.InitialiserTrajet(force: false, debutTrajet: t);

                    if (engine.Sync.Engine.GestionAcceptationPointage)
                    {
                        if (((action & EWorkflowAction.Diagnostique) == EWorkflowAction.Diagnostique))
                        {
                            WorkflowIntervention.Instance.Pointage.Etat = EtatPointage.EtatDiagnostic;
                        }

                        WorkflowIntervention.Instance.Pointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP70Termine;
                        WorkflowIntervention.Instance.Pointage.SousLigneDepense.SP70_Quand = DateTime.Now;
                        WorkflowIntervention.Instance.Pointage.Realiser(null, new TimeSpan(0, 1, 0), true);
                    }
                    else
                    {
                        WorkflowIntervention.Instance.Pointage.Realiser(null, TimeSpan.FromMinutes(0), true);
                    }
                }

                // Changime t de statut sur l'intervention ?
                if (WorkflowIntervention.Instance.InterventionSelectionnee != null)
                {
                    // Administrative tasks already linked to the intervention are removed from the
                    // caller's list, which is changed in place. Each remaining task becomes a new
                    // administrative TacheIntervention with the AFaire status.
                    if (tachesAdministratives != null)
                    {
                        InterventionFactory.Factory.LoadTaches(string.Empty);
                        foreach (TacheIntervention tacheExist in InterventionFactory.Factory.TachesData)
                        {
                            if (tacheExist.Tache != null && tachesAdministratives.Contains(tacheExist.Tache))
                            {
                                tachesAdministratives.Remove(tacheExist.Tache);
                            }
                        }

                        foreach (var tacheAdmin in tachesAdministratives)
                        {
                            var tacheInterv = DomainObjectFactory.NewObject<TacheIntervention>();
                                tacheInterv.Libelle = tacheAdmin.Libelle;
                                tacheInterv.TypeTache = tacheAdmin.TypeTache;
                                tacheInterv.Tache = tacheAdmin;
                                tacheInterv.Note = tacheAdmin.Note;
                                tacheInterv.Administrative = true;
                                tacheInterv.Intervention = WorkflowIntervention.Instance.InterventionSelectionnee;
                                tacheInterv.Statut = Statuts.TacheIntervention.ObjAFaire;
                                tachesInterventions.Add(tacheInterv);
                        }
                    }

                    // A null or empty report leaves the existing report text unchanged.
                    if (!string.IsNullOrEmpty(compteRendu))
                    {
                        WorkflowIntervention.Instance.InterventionSelectionnee.DescriptifCompteRendu = compteRendu;
                    }

                    // A status other than Terminee is applied to the intervention, with the reason
                    // as its sub-status. Otherwise the reason goes to the entry's sub-line, but
                    // only if its principal status is the SP70 code.
                    if (statutIntervention != null &&
                        statutIntervention.Code != Statuts.Intervention.CodeTerminee)
                    {
                        WorkflowIntervention.Instance.InterventionSelectionnee.Statut = statutIntervention;
                        WorkflowIntervention.Instance.InterventionSelectionnee.SousStatut = raisonAbandon;
                    }
                    else
                    {
                        if (raisonAbandon != null && raisonAbandon.StatutPrincipalId == Statuts.Pointage.CodeSP70Termine)
                        {
                            WorkflowIntervention.Instance.Pointage.SousLigneDepense.SousStatut = raisonAbandon;
                        }
                    }

                    // A pause turns the intervention into a technical one and sets its next step
                    // to the current user's establishment. This is done on the selected
                    // intervention and on the ones linked from the entry and its sub-line. Without
                    // Pause, only the selected intervention's next step is cleared.
                    if ((action & EWorkflowAction.Pause) == EWorkflowAction.Pause)
                    {
                        WorkflowIntervention.Instance.InterventionSelectionnee.TypeIntervention = CodeLibelles
                            .TypeIntervention.ObjTechnique;
                        WorkflowIntervention.Instance.InterventionSelectionnee.EtapeApres = engine.Sync.Engine.CurrentUser?.Etablissement;
                        if (WorkflowIntervention.Instance.Pointage != null &&
                            WorkflowIntervention.Instance.Pointage.ImputationIntervention != null)
                            WorkflowIntervention.Instance.Pointage.ImputationIntervention.EtapeApres = engine.Sync.Engine.CurrentUser?.Etablissement;
                        if (WorkflowIntervention.Instance.Pointage.SousLigneDepense != null &&
                            WorkflowIntervention.Instance.Pointage.SousLigneDepense.ImputationIntervention != null)
                            WorkflowIntervention.Instance.Pointage.SousLigneDepense.ImputationIntervention.EtapeApres = engine.Sync.Engine.CurrentUser?.Etablissement;
                    }
                    else
                    {
                        WorkflowIntervention.Instance.InterventionSelectionnee.EtapeApres = null;
                    }
                }
            }

            // Runs for absences too: the sub-line is flagged on-call whenever the entry's
            // intervention has a non-empty on-call zone.
            if (!string.IsNullOrEmpty(WorkflowIntervention.Instance.Pointage.ImputationIntervention?.ZoneAstreinteId)
                && WorkflowIntervention.Instance.Pointage.SousLigneDepense != null)
            {
                WorkflowIntervention.Instance.Pointage.SousLigneDepense.Astreinte = true;
            }

            // The intervention, entry, travel line, reason and new tasks are saved or deleted
            // together.
            bool b = PreparePull(WorkflowIntervention.Instance.InterventionSelectionnee,
                    WorkflowIntervention.Instance.Pointage, trajet, raisonAbandon, tachesInterventions.ToArray());

            // With the AA82 licence valid, a pause or diagnostic close also books a follow-up
            // entry. A zero or negative quantity becomes 1, and a default date becomes the rounded
            // current time.
            if (b && EvrenixServices.IsValid("AA82"))
            {
                if ((action & EWorkflowAction.Pause) == EWorkflowAction.Pause ||
                    (action & EWorkflowAction.Diagnostique) == EWorkflowAction.Diagnostique)
                {
                    if (qtePtgSuivant <= decimal.Zero)
                        qtePtgSuivant = 1;

                    if(datePtgSuivant == default) 
                        datePtgSuivant = EvrenixUtils.RoundDateTime(DateTime.Now);
                
                    // The follow-up copies the intervention's address, label and equipment, uses
                    // the hour movement type, has FigeePersonne and FigeeDate set, and starts
                    // unrealised.
                    LigneDepense nouveauPointage = DomainObjectFactory.NewObject<LigneDepense>();
                    nouveauPointage.ImputationIntervention = WorkflowIntervention.Instance.InterventionSelectionnee;
                    nouveauPointage.ImputationAdresseItv = WorkflowIntervention.Instance.InterventionSelectionnee.Adresse;
                    nouveauPointage.Libelle = WorkflowIntervention.Instance.InterventionSelectionnee.Libelle;
                    nouveauPointage.ImputationParc = WorkflowIntervention.Instance.InterventionSelectionnee.Parc;
                    nouveauPointage.ImputationPersonne = Resource;
                    nouveauPointage.TypeMouvement = CodeLibelleHelper.GetObject(
                        SCodeClasse.CL_TYPE_MOUVEMENT, CodeLibelles.TypeMouvement.CodeT40PointageHeures);
                    nouveauPointage.QuantiteAchatVente = qtePtgSuivant;
                    nouveauPointage.DateAchatVente = datePtgSuivant;
                    nouveauPointage.FigeePersonne = true;
                    nouveauPointage.FigeeDate = true;
                    nouveauPointage.Realise = false;

                    nouveauPointage.SousLigneDepense = DomainObjectFactory.NewObject<SousLigneDepense>();
                    // Its sub-line is tied to the closed entry's intervention and copies that
                    // entry's on-call flag.
                    nouveauPointage.SousLigneDepense.ImputationIntervention = WorkflowIntervention.Instance.Pointage.ImputationIntervention;
                    nouveauPointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP10Planifie;
                    nouveauPointage.SousLigneDepense.SP10_Quand = EvrenixUtils.RoundDateTime(DateTime.Now);
                    if (WorkflowIntervention.Instance.Pointage.SousLigneDepense != null)
                        nouveauPointage.SousLigneDepense.Astreinte = WorkflowIntervention.Instance.Pointage.SousLigneDepense.Astreinte;
                    
                    // Saves happen in the order sub-line, intervention, entry. The sub-line is
                    // then moved from SP10Planifie to SP30Commite with its own time and saved a
                    // second time.
                    nouveauPointage.SousLigneDepense.ImputationIntervention.EtapeApres = null;
                    nouveauPointage.SousLigneDepense.Save();
                    nouveauPointage.ImputationIntervention.EtapeApres = null;
                    nouveauPointage.ImputationIntervention.Save();
                    nouveauPointage.Save();

                    nouveauPointage.SousLigneDepense.Statut = Statuts.Pointage.ObjSP30Commite;
                    nouveauPointage.SousLigneDepense.SP30_Quand = EvrenixUtils.RoundDateTime(DateTime.Now);
                    nouveauPointage.SousLigneDepense.Save();
                }

                // The day summary state is set only here, after a successful save with the licence
                // valid.
                State = EWorkFlowInterventionState.ConsultationJournee;
            }

            // The Stop synchro event is raised on every path that reaches the end, whatever the
            // value of b.
            engine.Sync.Engine.RaiseSynchroEvent(-1, string.Empty, string.Empty, SynchroEventArgs.EState.Stop);

            return b;
        }

        /// <summary>
        /// Persists one workflow step in order: new tasks first, then the intervention if its
        /// report fields changed, then the travel line, then the entry. It ends with one offline
        /// batch holding the entry, its changed sub-line and the changed intervention, and returns
        /// true.
        /// </summary>
        private bool PreparePull(Intervention itv, LigneDepense activite, LigneDepense trajet, SousStatut raisonAbandon = null,
            params TacheIntervention[] tachesInterventions)
        {
            bool bIsSave = false;
            var colObjs = new List<DomainObject>();

            // The entry is deleted when it is realised with under one minute, unless the abandon
            // reason's principal status is the SP70 code. E.g. a zero-minute realisation with no
            // reason is deleted.
            bool deleteActivite = activite != null && (raisonAbandon == null || raisonAbandon.StatutPrincipalId != Statuts.Pointage.CodeSP70Termine) && activite.Realise && activite.DureeAchatVente.TotalMinutes < 1;

            // A realised travel line of under one minute is deleted instead of saved.
            bool deleteTrajet = trajet is { Realise: true } && trajet.DureeAchatVente.TotalMinutes < 1;

            bool interventionChange = false;
            if (itv != null)
            {
                // A change to ALire, AjoutCompteRendu or DescriptifCompteRendu makes the
                // intervention be saved on its own right away, ahead of the batch.
                foreach (var prop in itv.ModifiedProperty.Keys)
                {
                    if (prop == "ALire" || prop == "AjoutCompteRendu" || prop == "DescriptifCompteRendu")
                    {
                        interventionChange = true;
                        break;
                    }
                }
            }
            if (tachesInterventions != null && tachesInterventions.Length > 0)
            {
                DataManager.Offline.SaveObjects(tachesInterventions.Cast<DomainObject>().ToList());
            }

            if (itv != null && interventionChange == true)
            {
                DataManager.Offline.Save(itv);

            }

            if (trajet != null)
            {
                if (deleteTrajet)
                {
                    bIsSave = trajet.Delete(string.Empty);
                }
                else
                {
                    // A kept travel line is assigned to the technician before saving, and its
                    // sub-line is saved only when it has changed.
                    if (Resource != null)
                    {
                        trajet.ImputationPersonne = Resource;
                    }
                    DataManager.Offline.Save(trajet);
                    if (trajet.SousLigneDepense != null && trajet.SousLigneDepense.HaveChanged)
                    {
                        DataManager.Offline.Save(trajet.SousLigneDepense);
                    }
                }
            }


            if (activite != null)
            {
                if (deleteActivite)
                {
                    // The selection is cleared before the entry is deleted, so the workflow no
                    // longer points at the removed line.
                    WorkflowIntervention.Instance.DefinirActivite(string.Empty);
                    bIsSave = activite.Delete(string.Empty);
                }
                else
                {
                    colObjs.Add(activite);
                    if (activite.SousLigneDepense != null && activite.SousLigneDepense.HaveChanged)
                    {
                        colObjs.Add(activite.SousLigneDepense);
                    }
                }
            }

            // An intervention already saved above is batched again if HaveChanged is still true.
            if (itv?.HaveChanged == true)
            {
                colObjs.Add(itv);
            }

            // The current activity is reloaded, and dropped if no longer EnCours, before the batch
            // below is written.
            if (WorkflowIntervention.Instance.ActiviteCourante != null)
            {
                WorkflowIntervention.Instance.ActiviteCourante.Reload();
                if (!WorkflowIntervention.Instance.ActiviteCourante.EnCours)
                {
                    WorkflowIntervention.Instance.DefinirActiviteCourante(null);
                }
            }

            DataManager.Offline.SaveObjects(colObjs);

            return true;

        }
    }
}
