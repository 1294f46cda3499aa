/*
 * Builds and caches one dashboard model for the current user from the offline store, and answers
 * the dashboard's counting and listing queries. The singleton keeps a single DashBoardModel in a
 * field: Data fills it lazily through MAJNotifications, which replaces the model and then runs
 * MajEtatSynchro, MajDisponibilites and MajSiteCourant in that order. RecupererPointages reads
 * time entries and, when asked for today, passes them back into MajSiteCourant, so some read
 * methods also update the model. Methods such as NbAstreintesAFaire and the Load… methods query
 * the offline data and return lists or counts without touching the model.
 */
using core;
using data;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using tools;

namespace dao
{
    /// <summary>
    /// Factory du dashboard générique
    /// </summary>
    public class DashBoardFactory
    {
        #region Singleton
        // Constructeur vide, privé
        private DashBoardFactory() { }

        /// <summary>
        /// Instance du singleton
        /// </summary>
        private static readonly DashBoardFactory instance = new DashBoardFactory() { };

        /// <summary>
        /// Retourne l'instance (Singleton)
        /// </summary>
        public static DashBoardFactory Factory
        { get { return instance; } }
        #endregion

        public const String ITV_ASTREINTES = "itvAstreintes";

        /// <summary>
        /// Modèle du dashboard
        /// </summary>
        private DashBoardModel model;

        /// <summary>
        /// Retourne les données du DashBoard en créant son modèle s'il n'existe pas
        /// </summary>
        public DashBoardModel Data
        {
            get
            {
                // The model is null only until some method first creates it. MajEtatSynchro,
                // MajDisponibilites and MajSiteCourant also create an empty model when it is null.
                // If one of them runs first, Data returns that partly filled model and
                // MAJNotifications never runs.
                if (model == null)
                    MAJNotifications();

                return model;
            }
        }

        /// <summary>
        /// Returns today's realised entry, linked to an intervention, that ends latest. The end is
        /// the start plus the quantity converted by DecimalToTime. The threshold starts at today's
        /// midnight, so null comes back when nothing qualifies. Example: entries ending at 10:00
        /// and 11:30 give the 11:30 one. With equal end times the earlier entry in the list is
        /// kept, because the comparison is strict.
        /// </summary>
        public LigneDepense DernierPointageRealise()
        {


            // Passing today's date also makes RecupererPointages run MajSiteCourant on the result,
            // so this call refreshes the model's current entry as a side effect.
            List<LigneDepense> pointages = RecupererPointages(System.DateTime.Today);
            LigneDepense dernierPointage = null;

            DateTime dernierePointageFin = DateTime.Today;
            foreach (LigneDepense pointage in pointages)
            {
                // Travel entries are skipped only when the travel state exists in the referential.
                // Otherwise no entry is excluded on state.
                if (EtatPointage.EtatTrajet != null && pointage.EtatId == EtatPointage.EtatTrajet.Id)
                    continue;

                // The date is checked again here, so only entries dated today count, whatever the
                // query filter returned.
                if (pointage.DateAchatVente.Date != DateTime.Today)
                    continue;


                // An entry whose time is exactly midnight has no start time and cannot give a
                // meaningful end, so it is ignored along with unrealised entries and entries
                // without an intervention.
                if (pointage.Realise && pointage.DateAchatVente.TimeOfDay != TimeSpan.Zero  && pointage.ImputationIntervention != null)
                {

                    DateTime pointageFin = pointage.DateAchatVente.Add(EvrenixUtils.DecimalToTime(pointage.QuantiteAchatVente));
                    if (pointage.ImputationIntervention != null)
                    {
                        if (pointageFin > dernierePointageFin)
                        {
                            dernierPointage = pointage;
                            dernierePointageFin = pointageFin;
                        }
                    }
                }
            }
            return dernierPointage;
        }

        /// <summary>
        /// Mise à jour de l'activité et du pointage courants
        /// </summary>
        public void MajSiteCourant(List<LigneDepense> pointages = null)
        {
            // Works out whether the user is on a site or in an ongoing activity. An entry whose
            // sub-line is Going marks an activity, and the latest-dated Going entry becomes the
            // current one. Going entries with an intervention, and entries realised today on an
            // intervention, mark the site as present.
            if (model == null)
            {
                model = new DashBoardModel();
            }

            if (pointages == null)
            {
                // With no list given, this asks RecupererPointages for the range that starts seven
                // days back. That call does not come back here, since only a request for today
                // does.
                pointages = RecupererPointages(DateTime.MinValue);
            }

            bool sitePresent = false;
            bool activitePresent = false;
            LigneDepense pointageCourant = null;
            DateTime dateCalcul = DateTime.Now;

            foreach (LigneDepense pointage in pointages)
            {

                if (pointage.SousLigneDepense?.Going ?? false)
                {
                    activitePresent = true;
                    // The comparison is >=, so among entries with the same date the last one in
                    // the sorted list wins.
                    if (pointageCourant == null || pointage.DateAchatVente >= pointageCourant.DateAchatVente)
                    {
                        pointageCourant = pointage;
                        if (pointage.ImputationIntervention != null)
                        {
                            sitePresent = true;
                            if (pointage.SousLigneDepense?.Statut.Code == Referentiel.Statuts.Pointage.CodeSP50EnTrajet)
                            {
                                dateCalcul = pointage.SousLigneDepense.SP50_Quand;
                            }
                            else if (pointage.SousLigneDepense?.Statut.Code == Referentiel.Statuts.Pointage.CodeSP60SurSite)
                            {
                                dateCalcul = pointage.SousLigneDepense.SP60_Quand;
                            }
                        }
                    }
                }
                else if (pointage.Realise)
                {

                    if (pointage.ImputationIntervention != null)
                    {
                        // The default list spans several days, so this check keeps older realised
                        // entries from marking a site as present.
                        if (pointage.DateAchatVente.Date == DateTime.Today)
                        {
                            sitePresent = true;
                            if (pointage.SousLigneDepense?.Statut.Code == Referentiel.Statuts.Pointage.CodeSP70Termine)
                            {
                                dateCalcul = pointage.SousLigneDepense.SP70_Quand;
                            }
                        }
                    }
                }
            }

            // MAJ Site présent
            if (sitePresent)
            {
                // The current entry and the workflow's current activity are replaced only when the
                // activity flag changes. While the flag stays the same, a newer Going entry does
                // not replace PointageCourant.
                if (model.ActiviteCourante != activitePresent)
                {
                    if (activitePresent && pointageCourant != null)
                    {
                        // The workflow is told about the new current entry only when an activity
                        // starts, not when it stops.
                        WorkflowIntervention.Instance.DefinirActiviteCourante(pointageCourant);
                    }
                    model.ActiviteCourante = activitePresent;
                    model.PointageCourant = pointageCourant;
                }
            }
            else
            {
                // With no site present, both flags are cleared but PointageCourant keeps its
                // previous value.
                model.PuitsPresent = false;
                model.ActiviteCourante = false;
            }
        }


        public void MajEtatSynchro()
        {
            if (model == null)
            {
                model = new DashBoardModel();
            }

            // The list keeps every save state, null values included. The count only counts
            // distinct creation dates of non-null states. Example: three states, two sharing a
            // DateCreation, give a list of 3 and a count of 2.
            Dictionary<string, SaveState> saveStates = DataManager.AppData.GetSaveStates();
            model.FichiersASynchroniser = new List<SaveState>();
            foreach (KeyValuePair<string, SaveState> entry in saveStates)
            {
                model.FichiersASynchroniser.Add(entry.Value);
            }
            model.NbFichiersASynchroniser = saveStates.Values.Where(v => v != null).GroupBy(arg => arg.DateCreation).Count();
        }

        /// <summary>
        /// Retourne le nombre d'astreintes
        /// </summary>
        public int NbAstreintesAFaire()
        {
            // On initialise le nb d'interventions à zéro pour les zones de l'utilisateurs
            Dictionary<string, int> nbPaZones = new Dictionary<string, int>();

            // The mode defaults to an empty string. Any value other than SITE, ZONES or
            // ZONEPREFERENTIEL leaves the zone dictionary empty, so every row is skipped and the
            // method returns 0.
            string recupAstreinte = ConfigurationManagerAccess.Manager.GetValue("synchro.astreinte.modeRecuperation", "");

            // En fonction du mode de recupération des astreintes : SITE, ZONES, ZONEPREFERENTIEL
            if (recupAstreinte == "SITE")
            {
                // In SITE mode the zones come straight from the zone filter. In the other two
                // modes they come through the user's zone relations.
                List<DomainObject> zonesUser = ((IDataManager)DataManager.Offline).GetObjects<DomainObject>(engine.Filtres.GetZoneAstreintesFiltre(), 0);
                zonesUser.ForEach(o => nbPaZones[o.Id] = 0);
            }
            else if (recupAstreinte == "ZONEPREFERENTIEL" || recupAstreinte == "ZONES")
            {
                IEnumerable<ZoneAstreinte> zonesUser = ((IDataManager)DataManager.Offline).GetObjects<RelZoneAstreinte>(engine.Filtres.GetRelZoneAstreintesFiltre(), 0).Select(x => x.ZoneAstreinte);
                foreach (ZoneAstreinte zaDao in zonesUser)
                {
                    nbPaZones[zaDao.Id] = 0;
                }
            }


            // On recupère les lignes de pointage d'astreinte
            List<DomainObject> astreintes = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("LigneDepense", evrenix.mobility.Engine.SQLite.Queries.GetAstreintes());
            // This set holds distinct intervention ids, and its size is the result. Several rows
            // for one intervention count once, and the per-zone tallies do not change what is
            // returned.
            HashSet<String> itvIndexes = new HashSet<string>();
            // On compte le nb d'intervention à faire pour les zones de l'utilisateur
            foreach (DomainObject o in astreintes)
            {
                Intervention itv = null;
                if (o is LigneDepense)
                {
                    LigneDepense lAstreinte = (LigneDepense)o;
                    itv = lAstreinte.ImputationIntervention;
                    if (itv == null)
                        continue;

                    // Si la zone n'ets pas rattachée à l'utilisateur
                    if (itv.ZoneAstreinte == null || !nbPaZones.ContainsKey(itv.ZoneAstreinteId))
                        continue;
                    // Rows are dropped when realised, or when the sub-line status Id equals the
                    // SP70 code.
                    if (lAstreinte.Realise || (lAstreinte.SousLigneDepense != null && lAstreinte.SousLigneDepense.Statut.Id == Referentiel.Statuts.Pointage.CodeSP70Termine))
                        continue;
                    // A fixed-date row planned after today is not yet due, so it is not counted.
                    if (lAstreinte.FigeeDate && lAstreinte.DateAchatVente.Date > DateTime.Today)
                        continue;
                    // On compte l'itv une seule fois
                    if (!itvIndexes.Contains(itv.Id))
                    { itvIndexes.Add(itv.Id); }

                    nbPaZones[itv.ZoneAstreinte.Id]++;
                }
                else if (o is Intervention)
                {
                    itv = (Intervention)o;
                    if (itv.ZoneAstreinte == null || !nbPaZones.ContainsKey(itv.ZoneAstreinteId))
                        continue;
                    // Skips when the status is historised, abandoned or finished.
                    if (itv.Statut.Id == Referentiel.Statuts.Intervention.CodeHistorisee || itv.Statut.Id == Referentiel.Statuts.Intervention.CodeAbandonnee || itv.Statut.Id == Referentiel.Statuts.Intervention.CodeTerminee)
                        continue;
                    nbPaZones[itv.ZoneAstreinte.Id]++;
                    // An intervention row adds to the count only when its status code is the to-do
                    // code. Other open statuses still raise the zone tally above.
                    if (itv.Statut.Code != Referentiel.Statuts.Intervention.CodeAFaire)
                        continue;
                    if (!itvIndexes.Contains(itv.Id))
                    { itvIndexes.Add(itv.Id); }
                }
            }

            int retour = itvIndexes.Count;

            return retour;
        }

        /// <summary>
        /// Returns interventions from the unplanned filter that were created in the last 24 hours
        /// (from DateTime.Now, not midnight), have ChargePrevu of 0 and have no T40 time entry
        /// pointing at them. They come back newest first.
        /// </summary>
        public List<Intervention> LoadInterventionsNonPlanifiees()
        {
            // Filtre de tri par date pour les itvs
            DateTime minDate = DateTime.Now.AddDays(-1);

            //Query les intervention non réalisées et on les trie par ordre decroissant
            List<Intervention> ItvsNonRealisees = ((IDataManager)DataManager.Offline).GetObjects<Intervention>(engine.Filtres.GetInterventionsNonPlanifieesFiltre(), 0).Where(x => x.DateCreation >= minDate).OrderByDescending(x => x.DateCreation).ToList();

            // Filtre de sélection par charge prévu d'intervention
            ItvsNonRealisees = ItvsNonRealisees.Count > 0 ? ItvsNonRealisees.Where(x => x.ChargePrevu == 0).ToList() : ItvsNonRealisees;

            //Query pour trier les id d'intervention dont il n'y a pas de LIGNEDEPENSE associé
            string sql = "SELECT Id FROM SQLiteModelIntervention WHERE Id NOT IN (SELECT DISTINCT ImputationInterventionId FROM SQLiteModelLigneDepense WHERE TypeMouvementId = 'TYPE-MOUVEMENT#T40'AND ImputationInterventionId IS NOT NULL)";
            // The SQL selects only the Id column. The intersection below uses List.Contains, which
            // relies on Intervention's equality between objects loaded by the two separate
            // queries.
            List<Intervention> AffectionsNonConnues = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryDataGeneric<Intervention>(sql).ToList();

            // Liste retour des interventions non planifiées
            List<Intervention> interventionsNonPlanifiees = ItvsNonRealisees.Where(intervention => AffectionsNonConnues.Contains(intervention)).ToList();

            return interventionsNonPlanifiees;
        }

        /// <summary>
        /// Charge la liste des jours de travail de l'utilisateur
        /// </summary>
        public List<DateTime> LoadJourneesNonValidees()
        {
            // When horodateUniquement is set, midnight-time entries carry no time stamp and do not
            // make a day count as worked.
            bool horodateUniquement = ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.horodateUniquement");
            List<DateTime> retour = new List<DateTime>();
            // Walks back from the configured lower bound to yesterday. Today and future days are
            // excluded. Example: a bound of -3 checks today-3, today-2 and today-1. A bound of 0
            // or more returns an empty list.
            for (int i = ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneInf"); i < 0; i++)
            {
                DateTime date = DateTime.Today.AddDays(i);
                if (!engine.Sync.Engine.DayIsValidated(date))
                {
                    bool add = false;
                    // The entries are fetched again for each unvalidated day, from the seven-day
                    // range of RecupererPointages.
                    foreach (LigneDepense pointage in RecupererPointages(DateTime.MinValue))
                    {
                        if ((pointage.DateAchatVente.TimeOfDay == TimeSpan.Zero) && horodateUniquement)
                            continue;
                        // A day is added as soon as one entry dated that day is not marked for
                        // deletion and is not on an absence activity.
                        if (!pointage.ToDelete && pointage.DateAchatVente.Date == date && ((pointage.ImputationActivite == null || !pointage.ImputationActivite.Absence)))
                        {
                            add = true;
                            break;
                        }
                    }
                    if (add)
                    {
                        retour.Add(date);
                    }
                }
            }
            // Newest day first.
            return retour.OrderByDescending(x => x).ToList();
        }

        /// <summary>
        /// Charge la liste des absences passées non validées de l'utilisateur
        /// </summary>
        public List<LigneDepense> LoadAbsencesNonValidees()
        {
            // Keeps the current user's absence entries dated before today that are not realised,
            // not marked for deletion and not yet given their first validation. A missing sub-line
            // counts as not validated.
            List<LigneDepense> retour = new List<LigneDepense>();

            foreach (LigneDepense pointage in ((IDataManager)DataManager.Offline).GetObjects<LigneDepense>(engine.Filtres.GetPointagesFiltre(), 0))
            {
                // Il s'agit d'un pointage d'absence et pas de trajet ni de journée
                if (!pointage.ToDelete && pointage.DateAchatVente.Date < DateTime.Today && !pointage.Realise && pointage.ImputationActivite != null && pointage.ImputationActivite.Absence && (pointage.SousLigneDepense == null || !pointage.SousLigneDepense.Validation1) && pointage.ImputationPersonne == engine.Sync.Engine.CurrentUser)
                {
                    retour.Add(pointage);
                }
            }
            return retour;
        }

        /// <summary>
        /// Charge la liste de pointages qui ne sont pas validés
        /// </summary>
        public List<LigneDepense> LoadAstreintesNonValidees()
        {
            // Keeps the current user's realised on-call entries whose sub-line lacks the first
            // validation. Travel entries are excluded only when both the entry's state and the
            // travel state exist.
            List<LigneDepense> retour = new List<LigneDepense>();

            foreach (LigneDepense pointage in ((IDataManager)DataManager.Offline).GetObjects<LigneDepense>(engine.Filtres.GetPointagesFiltre(), 0))
            {
                // Il s'agit d'un pointage d'astreinte et pas de trajet ni de journée
                if (!pointage.ToDelete && pointage.Realise && (pointage.Etat == null || EtatPointage.EtatTrajet == null || pointage.Etat != EtatPointage.EtatTrajet) &&
                    pointage.SousLigneDepense != null && pointage.SousLigneDepense.Astreinte && !pointage.SousLigneDepense.Validation1 && pointage.ImputationPersonne == engine.Sync.Engine.CurrentUser)
                {
                    retour.Add(pointage);
                }
            }
            return retour;
        }

        public void MAJNotifications()
        {
            // The model is replaced before anything else, so Data never shows values from an
            // earlier refresh. The empty catch swallows any failure, which leaves a partly filled,
            // non-null model that Data will not rebuild.
            model = new DashBoardModel();

            try
            {
                bool astreinte = ConfigurationManagerAccess.Manager.GetValue("synchro.astreinte.modeRecuperation", "AUCUN") != "AUCUN";
                bool horodateUniquement = ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.horodateUniquement");
                engine.SynchroInfo info = engine.Sync.GetLastSynchroInfo();

                // With no recorded sync the date stays DateTime.MinValue, which callers can treat
                // as never synchronised.
                model.DateDerniereSyncho = info != null ? info.Date : DateTime.MinValue;
                // The agenda counts as enabled when either calendar bound is non-zero.
                model.AvecAgenda = ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneInf") != 0 || ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneSup") != 0;

                // Mise à jour des notifications de synchro
                MajEtatSynchro();
                // Falls back to the service's user name when there is no current user or it has no
                // full name.
                model.Utilisateur = engine.Sync.Engine.CurrentUser?.NomComplet ?? service.EvrenixServices.Utilisateur;
                // This must run before the lunch-break test below, which reads FinCreneau1 and
                // DebutCreneau2. Example: slots 08:00–12:00 and 13:30–17:00 allow a break from
                // 11:30 to 13:30. With a single slot DebutCreneau2 is MinValue, so no break is
                // offered.
                MajDisponibilites(DateTime.Today, engine.Sync.Engine.CurrentUser);
                model.EnPauseDejeuner = engine.Sync.Engine.InBreak;
                model.PauseDejeunerPrise = engine.Sync.Engine.HaveBreak && !engine.Sync.Engine.InBreak;

                // On informe de la pause dejeuner possible, à partir de 30 mins avant la fin du premier créneau et jusqu'au début du second, si une pause n'a pas été déjà prise et si on n'est pas en pause

                if (!model.EnPauseDejeuner && !model.PauseDejeunerPrise)
                    model.PauseDejeunerPossible = model.FinCreneau1 != DateTime.MinValue && DateTime.Now >= model.FinCreneau1.AddMinutes(-30) && DateTime.Now <= model.DebutCreneau2;
                else
                    model.PauseDejeunerPossible = false;

                // On affiche une notification s'il y a un site courant
                MajSiteCourant();

            }
            catch
            {
            }
        }

        public void MajDisponibilites(DateTime date, Personne user)
        {
            if (model == null)
            {
                model = new DashBoardModel();
            }

            // MAJ Astreinte en cours
            if (ConfigurationManagerAccess.Manager.GetValue("synchro.astreinte.modeRecuperation", "AUCUN") != "AUCUN")
            {
                model.AstreintesEnCours = RecupererAstreintes(user, true).Select(x => x.ZoneAstreinte).Distinct().ToList();
            }

            // The slots are reset before the loop so values from another day cannot survive.
            model.DebutCreneau1 = DateTime.MinValue;
            model.DebutCreneau2 = DateTime.MinValue;
            model.FinCreneau1 = DateTime.MinValue;
            model.FinCreneau2 = DateTime.MinValue;
            model.DureeDispo = 0;
            // Slot 1 becomes the availability that ends earliest. Slot 2 starts at the latest
            // start and ends at the latest end. DureeDispo is the sum of all quantities. Example:
            // 08:00–12:00 and 13:30–17:00 give slot 1 as 08:00–12:00 and slot 2 as 13:30–17:00.
            foreach (Disponibilite disponibilite in RecupererDisponibilites(date, user))
            {
                model.DureeDispo = model.DureeDispo + disponibilite.Quantite;
                if (model.FinCreneau1 == DateTime.MinValue || (disponibilite.Debut.Add(EvrenixUtils.DecimalToTime(disponibilite.Quantite))) < model.FinCreneau1)
                {
                    model.DebutCreneau1 = disponibilite.Debut;
                    model.FinCreneau1 = disponibilite.Debut.Add(EvrenixUtils.DecimalToTime(disponibilite.Quantite));
                    model.BackColorCreneau1 = disponibilite?.Couleur?.Couleur ?? "";
                }
                if (model.DebutCreneau2 == DateTime.MinValue || disponibilite.Debut > model.DebutCreneau2)
                {
                    model.DebutCreneau2 = disponibilite.Debut;
                    // Unlike slot 1, this colour is not defaulted to an empty string, so it can
                    // become null.
                    model.BackColorCreneau2 = disponibilite?.Couleur?.Couleur;
                }
                if (model.FinCreneau2 == DateTime.MinValue || disponibilite.Debut.Add(EvrenixUtils.DecimalToTime(disponibilite.Quantite)) > model.FinCreneau2)
                {
                    model.FinCreneau2 = disponibilite.Debut.Add(EvrenixUtils.DecimalToTime(disponibilite.Quantite));
                }
            }

            // Correction si un seul creneau
            if (model.DebutCreneau1 == model.DebutCreneau2)
            {
                model.DebutCreneau2 = DateTime.MinValue;
                model.FinCreneau2 = DateTime.MinValue;
            }
        }

        public List<LigneDepense> RecupererPointages(DateTime date, Personne utilisateur = null)
        {
            // Without a given user the current user is used. If both are null, reading personne.Id
            // throws NullReferenceException.
            Personne personne = utilisateur ?? engine.Sync.Engine.CurrentUser;

            // Gestion du filtre
            Filtre filtre = new Filtre("LigneDepense", "planning");
            filtre.AddFiltreAttribute("ImputationPersonne", null, personne.Id + "!");

            // DateTime.MinValue means no specific day. It then filters from seven days before
            // today instead of on one date.
            if (date != DateTime.MinValue)
            {
                filtre.AddFiltreAttribute("DateAchatVente", date.Date);
            }
            else
            {
                filtre.AddFiltreAttribute("DateAchatVente", DateTime.Today.AddDays(-7), null);
            }

            // Only time entries of the T40 movement type are returned.
            filtre.AddFiltreAttribute("TypeMouvement", null, data.Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures);

            List<LigneDepense> retour = ((IDataManager)DataManager.Offline).GetObjects<LigneDepense>(filtre);

            // Sort uses LigneDepense's own comparison, and MajSiteCourant relies on that order to
            // break ties.
            retour.Sort();

            // Only a request for exactly today refreshes the site state. Today plus a time of day
            // does not match.
            if (date == System.DateTime.Today && retour != null)
            {
                MajSiteCourant(retour);
            }

            return retour;
        }
        public List<Disponibilite> RecupererDisponibilites(Personne user)
        {
            // Uses the workflow's current date, which may differ from today.
            DateTime date = WorkflowIntervention.Instance.DateCourante;
            return RecupererDisponibilites(date, user);
        }

        public List<Disponibilite> RecupererDisponibilites(DateTime date, Personne user)
        {
            // Gestion du filtre
            Filtre filtre = engine.Filtres.GetDisponibilitesFiltre(user);
            // After the query, the list keeps only entries whose Jour equals date exactly, time
            // part included, so callers pass a midnight date such as DateTime.Today.
            if (date != DateTime.MinValue)
            {
                filtre.AddFiltreAttribute("Jour", null, date);
            }
            else
            {
                filtre.AddFiltreAttribute("Jour", DateTime.Today.AddDays(-7), null);
            }

            // On query les disponibilités
            List<Disponibilite> retour = ((IDataManager)DataManager.Offline).GetObjects<Disponibilite>(filtre, 0).Where(x => x.Jour == date).ToList();
            return retour;
        }

        public List<PeriodeAstreinte> RecupererAstreintes(Personne user, bool enCours = false)
        {
            // Uses the workflow's current date rather than today.
            DateTime date = WorkflowIntervention.Instance.DateCourante;
            return RecupererAstreintes(date, user, enCours);
        }

        public List<PeriodeAstreinte> RecupererAstreintes(DateTime date, Personne user, bool enCours = false)
        {
            // On ne garde que les astreintes du jour ou non terminées, et seulement celles en cours si demandé
            List<PeriodeAstreinte> retour = new List<PeriodeAstreinte>();
            foreach (PeriodeAstreinte astreinte in ((IDataManager)DataManager.Offline).GetObjects<DomainObject>(engine.Filtres.GetPeriodeAstreintesFiltre(user), 0))
            {
                // A period is kept when its Jour is the given date or its end (start plus
                // quantity) is still ahead. Ids already in the result are skipped, so duplicates
                // from the query appear once.
                if ((astreinte.Jour == date || (astreinte.Debut.Add(EvrenixUtils.DecimalToTime(astreinte.Quantite)) > DateTime.Now)) && !retour.Exists(o => o.Id == astreinte.Id))
                {
                    // With enCours, only periods running now are kept, meaning the start has
                    // passed and the end is still ahead. Example: a period from 18:00 to 08:00 the
                    // next morning is in progress at 22:00.
                    if (!enCours || (astreinte.Debut.Add(EvrenixUtils.DecimalToTime(astreinte.Quantite)) > DateTime.Now && astreinte.Debut <= DateTime.Now))
                    {
                        retour.Add(astreinte);
                    }
                }
            }
            return retour;
        }
    }

    /// <summary>
    /// Plain data holder that the factory fills and the dashboard reads. It has no logic, so its
    /// values are only as fresh as the last factory call that set them.
    /// </summary>
    public class DashBoardModel
    {
        public string Title { get; set; }
        public DateTime DateDerniereSyncho { get; set; }
        public string Utilisateur { get; set; }
        public int NbFichiersASynchroniser { get; set; }
        public List<SaveState> FichiersASynchroniser { get; set; }
        public bool EnPauseDejeuner { get; set; }
        public bool PauseDejeunerPrise { get; set; }
        public bool PauseDejeunerPossible { get; set; }
        public bool AvecAgenda { get; set; }
        public bool DeclarerPauseDejeuner { get; set; }
        public bool ActiviteCourante { get; set; }
        public bool SiteCourant { get; set; }
        public bool PuitsPresent { get; set; }
        /// <summary>
        /// Unset slot times stay DateTime.MinValue. Consumers test against that value, not null.
        /// </summary>
        public DateTime DebutCreneau1 { get; set; }
        public DateTime DebutCreneau2 { get; set; }
        public DateTime FinCreneau1 { get; set; }
        public DateTime FinCreneau2 { get; set; }
        /// <summary>
        /// Sum of the raw availability quantities, in the same unit as Quantite.
        /// </summary>
        public decimal DureeDispo { get; set; }
        public string BackColorCreneau1 { get; set; } = "";
        public string BackColorCreneau2 { get; set; } = "";
        /// <summary>
        /// Holds the distinct zones of the on-call periods running now. It stays null when no
        /// on-call retrieval mode is configured.
        /// </summary>
        public List<ZoneAstreinte> AstreintesEnCours { get; set; }
        /// <summary>
        /// The entry chosen by MajSiteCourant. It is replaced only when the activity flag changes.
        /// </summary>
        public LigneDepense PointageCourant { get; set; }
    }

}
