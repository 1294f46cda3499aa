/*
 * Pulls records from the online data source and appends them to the offline store: single or
 * filtered pointages, interventions, intervention requests, the agenda (on-call periods, on-call
 * pointages, planning, availabilities, activities, paid elements) and received messages. SyncAll
 * wraps a full run between the _pushing guard and SyncAllCompleted, which updates per-type trace
 * dates or restores the database backup. The _reset field set by SyncAll decides whether
 * deleted-history traces are purged after intervention and agenda syncs. The private SyncAgenda
 * sets the afficherPlanning and astreintesActif fields, which GetFiltresReferentiel reads later,
 * so the filters it builds depend on whether an agenda sync has already run. Progress is reported
 * through RaiseSynchroEvent, and durations are logged with Diagnostic.Monitoring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using core;
using dao;
using data;
using SQLite;
using System.Threading.Tasks;
using tools;
using Cultures = evrenix.mobility.Engine.Cultures;

namespace engine
{
    public partial class Sync
    {
        #region Public


        /// <summary>
        /// Synchronisation des relevés
        /// </summary>
        /// <param name="avecDonneesParentes">(DefaultValue = true)</param>
        /// <param name="avecDonneesAssociees">(DefaultValue = true)</param>
        public virtual void SyncPointages(Filtre filtre, bool avecDonneesParentes = true, bool avecDonneesAssociees = true)
        {
            // Fetches the records matching the filter online and mirrors them into the offline
            // store under the filter's shape type.
            var pointages = data.DataManager.Online.GetObjects(filtre);
            DataManager.Offline.Append(filtre.ShapeType, pointages);

            // The filter stores the ids it returned and is then persisted, so the saved filter
            // matches this fetch exactly.
            filtre.SetResults(pointages.Select(x => x.Id).ToList()); DataManager.AppData.SaveFiltre(filtre);

            // Every fetched record is cast to LigneDepense; the ids of linked interventions are
            // gathered without nulls or duplicates, e.g. links A, A, null, B give [A, B].
            List<string> itvsId = pointages.Where(p => ((LigneDepense)p).ImputationInterventionId != null)
                .Select(x => ((LigneDepense)x).ImputationInterventionId).Distinct().ToList();
            // The interventions are loaded by id into the offline store before the count check, so
            // this call also runs with an empty id list.
            DataManager.Offline.Append("Intervention", GetObjectsByIds("Intervention", itvsId));
            if (itvsId.Count > 0)
            {
                // Si c'est le panier on récupère toutes les fiches interventions, pas seulement celles de l'historique de l'utilisateur
                var panierHistorique = filtre.Recapitulatif || filtre.Name?.Contains("puits")==true || filtre.Name?.Contains("historique") == true ? new List<string>() : itvsId;
                SyncInterventionData(
                    idITVRecupComplete: itvsId,
                    idITVRecupPanier: panierHistorique, // Le panier historique n'est présenté que pour les interventions récentes
                    avecDonneesParentes: avecDonneesParentes,
                    avecDonneesAssociees: avecDonneesAssociees);
            }
            // Closes the progress display with a Stop event at 100.
            RaiseSynchroEvent(100, string.Empty, string.Empty, SynchroEventArgs.EState.Stop, true);
        }

        /// <summary>
        /// Synchronisation d'un relevé
        /// </summary>
        public virtual void SyncPointage(LigneDepense pointage, bool avecPanierHistorique = true)
        {
            // A null argument throws before anything is fetched.
            if (pointage == null)
                throw new ArgumentNullException("pointage");

            //Synchro des données modifiées de la saisie du pointage
            DomainObject obj = DomainObjectFactory.GetObject(pointage.ShapeType, pointage.GetUniqueId());
            if (obj != null)
            {
                // The argument is replaced by the online copy; if that copy is null, the
                // intervention step below is skipped through the null-conditional check.
                pointage = DataManager.Online.GetObject<LigneDepense>(obj.ShapeType, obj.Id);
                if (pointage != null)
                {
                    DataManager.Offline.Append(pointage.ShapeType, pointage);
                    // The linked SousLigneDepense is its own shape type, so it is fetched and
                    // stored separately.
                    if (pointage.SousLigneDepenseId != null)
                        DataManager.Offline.Append("SousLigneDepense", DataManager.Online.GetObject<DomainObject>("SousLigneDepense", pointage.SousLigneDepenseId));

                }
            }

            // Synchro de l'intervention liée si elle existe
            if (pointage?.ImputationIntervention != null)
            {
                // The flag decides whether basket data is fetched along with the linked
                // intervention.
                SyncIntervention(pointage.ImputationIntervention, avecPanierHistorique );
            }
            RaiseSynchroEvent(0, string.Empty, string.Empty, SynchroEventArgs.EState.Stop, true);
        }

        /// <summary>
        /// Refreshes one intervention, stores it offline, pulls its related data and, outside a
        /// reset, purges deleted-history traces for the intervention-related shape types.
        /// </summary>
        public virtual void SyncIntervention(Intervention intervention, bool avecPanierHistorique = true, bool allowNonExpiredItvSynchro = true)
        {
            // Start time, used at the end to log how long the intervention sync took.
            DateTime t1 = DateTime.Now;
            RaiseSynchroEvent(0, Cultures.Trad.synchro_mise_a_jour.UpperFirstChar() + " : " + Cultures.Trad.intervention.UpperFirstChar() + " " + intervention.GetUniqueId(), String.Empty, SynchroEventArgs.EState.OnGoing, true);
            DomainObject obj = DomainObjectFactory.GetObject(intervention.ShapeType, intervention.GetUniqueId());
            // When the intervention is known locally with an Id, its online copy replaces the
            // argument, and a missing online copy ends the method with nothing stored; otherwise
            // the argument is stored exactly as passed.
            if (obj != null && obj.Id != null)
            {
                intervention = DataManager.Online.GetObject<Intervention>(obj.ShapeType, obj.Id);
                if (intervention == null)
                    return;
            }

            DataManager.Offline.Append(intervention.ShapeType, intervention);
            // Both id lists hold only this intervention; the basket list is empty when
            // avecPanierHistorique is false.
            SyncInterventionData(new List<string> { intervention.Id }, avecPanierHistorique ? new List<string> { intervention.Id } : new List<string>());
            // _reset is true during a SyncAll(true) run, and then no trace purge happens here.
            if (!_reset)
            {
                // The arguments after the first three are the shape types whose deleted-record
                // traces are processed.
                SyncDeleteHistoryTrace(false, true, null, "Intervention", "LigneDepense", "TacheIntervention","RelDocumentFichier","ProprieteValeur", "RapportReleve", "ConsigneIntervention");
            }
            tools.Diagnostic.Monitoring(Cultures.Trad.synchro_mise_a_jour_itv.UpperFirstChar() + intervention.GetUniqueId(), "Timer", DateTime.Now.Subtract(t1));
        }

        public virtual void SyncDemandeIntervention(DemandeIntervention demandeIntervention)
        {
            RaiseSynchroEvent(0, Cultures.Trad.synchro_mise_a_jour.UpperFirstChar() + " : " + Cultures.Trad.DI_recuperees.UpperFirstChar() + " " + demandeIntervention.GetUniqueId(), String.Empty, SynchroEventArgs.EState.OnGoing, true);
            DomainObject obj = DomainObjectFactory.GetObject(demandeIntervention.ShapeType, demandeIntervention.GetUniqueId());
            // Same refresh pattern as SyncIntervention, but the null check comes after it and
            // covers both a null argument and a missing online copy.
            if (obj != null && obj.Id != null)
                demandeIntervention = DataManager.Online.GetObject<DemandeIntervention>(obj.ShapeType, obj.Id);
            if (demandeIntervention == null)
                return;

            DataManager.Offline.Append(demandeIntervention.ShapeType, demandeIntervention);
            // Parent data is fetched only for this one request id.
            RecupererDonneesParentesDemandeIntervention(new List<string> { demandeIntervention.Id});
        }

        /// <summary>
        /// Synchronisation de l'agenda
        /// </summary>
        public virtual Task SyncAgenda(DateTime debut, DateTime fin, Personne user, bool avecPanier = false, bool allowNonExpiredItvSynchro = true, bool forceRefreshAstreinte = false, bool notify = true)
        {
            DateTime t1 = DateTime.Now;

            // The date of the last successful sync is read from the saved context before any work
            // and passed to the private overload.
            DateTime lastSynchroOk = DataManager.AppData.LoadContext().DateSynchro;
            if (notify)
                RaiseSynchroEvent(0, Cultures.Trad.synchro_mise_a_jour.UpperFirstChar() + " : " + Cultures.Trad.agenda.UpperFirstChar(), String.Empty, SynchroEventArgs.EState.OnGoing, true);
            // The running flag is cleared in finally, so an exception in the overload still resets
            // it and still logs the elapsed time.
            running = true;
            try
            {
                // notify is inverted into hideLoader: when false, the overload raises no step
                // messages and sends one Stop event at the end; parent data is always requested.
                SyncAgenda(debut, fin, user, true, avecPanier, lastSynchroOk, !notify, allowNonExpiredItvSynchro, forceRefreshAstreinte);
            }
            finally
            {
                running = null;
                tools.Diagnostic.Monitoring("Synchronisation de l'agenda de " + debut.ToShortDateString() + " à " + fin.ToShortDateString(), "Timer", DateTime.Now.Subtract(t1));
            }
            // Only a sync starting today, or an unbounded one starting at DateTime.MinValue,
            // clears _lastRefresh and the sync infos.
            if (debut == DateTime.Today || debut == DateTime.MinValue)
            {
                _lastRefresh = null;
                SetSynchroInfos(null, null, null);
            }
            if (!_reset)
            {
                // La gestion du Until est complexe, le plus simple est de faire un SQL d'où le fait de supprimer directement plutot que de gérer un filtre qui devrait faire un mixte entre HO et SQL local
                SyncDeleteHistoryTrace(false, true, null, "LigneDepense", "PeriodeAstreinte", "Disponibilite", "Intervention");
            }
            // All work above runs synchronously; the returned task is already completed.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Synchronisation hors web de l'agenda selon un filtre saisi par l'utilisateur
        /// </summary>
        private List<string> SyncAgenda(DateTime debut, DateTime fin, Personne user, bool avecDonneesParentes = true, bool avecPanier = true, DateTime lastSynchroOk = default, bool hideLoader = false, bool allowNonExpiredItvSynchro = true, bool forceRefreshAstreinte = false)
        {
            // The planning is shown when either configured day offset is non-zero; this and the
            // next two flags are fields, and GetFiltresReferentiel reads two of them.
            afficherPlanning = ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneInf") != 0 || ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneSup") != 0;
            // The mode "AUCUN", which is also the default when the key is missing, turns off
            // on-call sync.
            astreintesActif = ConfigurationManagerAccess.Manager.GetValue("synchro.astreinte.modeRecuperation", "AUCUN") != "AUCUN";
            horodateUniquement = ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.horodateUniquement");

            // Construction de la chaine de recherche
            var interventionsIds = new List<string>();
            // Collects intervention ids from unrealised pointages; they are passed to
            // SyncInterventionData as the basket list when avecPanier is true.
            var libresPanierOnlineIds = new List<string>();
            var pointagesBrouillonIds = new List<string>();
            List<DomainObject> pointages;

            if (astreintesActif)
            {
                if (!hideLoader) RaiseSynchroEvent(0, Cultures.Trad.synchro_astreinte.UpperFirstChar(), String.Empty, SynchroEventArgs.EState.OnGoing, true);
                var filtreAstreintes = Filtres.GetPeriodeAstreintesFiltre(user);
                // A MinValue start uses the configured window around now, e.g. offsets -7 and 14
                // give seven days ago to fourteen days ahead; equal dates filter one day;
                // otherwise the filter covers debut to fin.
                if (debut == DateTime.MinValue)
                    filtreAstreintes.AddFiltreAttribute("Jour", DateTime.Now.AddDays(ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneInf")).Date, null, DateTime.Now.AddDays(ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneSup")).Date);
                else if (debut == fin)
                    filtreAstreintes.AddFiltreAttribute("Jour", debut);
                else
                    filtreAstreintes.AddFiltreAttribute("Jour", debut, null, fin);

                var onlineAstreintes = DataManager.Online.GetObjects(filtreAstreintes);
                DataManager.Offline.Append(filtreAstreintes.ShapeType, onlineAstreintes);
                // bInf and bSup are the configured window, counted from today's date.
                DateTime bInf = DateTime.Today.AddDays(ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneInf")), bSup = DateTime.Today.AddDays(ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneSup"));
                // On-call pointages are fetched only when the whole request lies inside the
                // window, or when forced; with window -7..+14, a request for today..+30 or a
                // MinValue start is skipped unless forceRefreshAstreinte is true.
                if (((debut >= bInf && debut <= bSup && fin >= bInf && fin <= bSup) | forceRefreshAstreinte))
                {
                    // On récupère les pointages d'astreinte à partir de la veille afin de récupérer les pointages d'astreinte de la veille, 
                    // car on applique la même règle à l'affichage de l'agenda. Cela permet de récupérer les astreintes d'hier qui ont été déclenchées aujourd'hui.
                    var strategie = ConfigurationManagerAccess.Manager.GetValue("synchro.astreinte.modeRecuperation", "");
                    // Set to false only under the ZONES strategy when the user has no zone
                    // relation, which skips the on-call pointage fetch.
                    bool synchroOk = true;
                    var filtreInterventionAstreinte = new Filtre("LigneDepense", "astreintePTG");
                    // Limits the query to one movement type code and to pointages dated the day
                    // before today.
                    filtreInterventionAstreinte.AddFiltreAttribute("TypeMouvement", null, Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures);
                    filtreInterventionAstreinte.AddFiltreAttribute("DateAchatVente", DateTime.Today.AddDays(-1));
                    // The strategy scopes the query by site, by the user's preferred zone or by
                    // the user's listed zones; any other value adds no scope attribute.
                    if (strategie == "SITE")
                    {
                        filtreInterventionAstreinte.AddFiltreAttribute("ImputationEtablissement", null, "${Site}");
                    }
                    else if (strategie == "ZONEPREFERENTIEL")
                    {
                        filtreInterventionAstreinte.AddFiltreAttribute("ZoneAstreinte", null, "${Utilisateur.ZoneAstreintePreferentiel}");
                    }
                    else if (strategie == "ZONES")
                    {
                        var filtreRelZoneAstreinte = new Filtre("RelZoneAstreinte");
                        filtreRelZoneAstreinte.AddFiltreAttribute("Personne", null, "${Utilisateur}");
                        var objetsRelZoneAstreinte = DataManager.Online.GetObjects<DomainObject>(filtreRelZoneAstreinte);
                        if (objetsRelZoneAstreinte.Any())
                        {
                            // The zone ids from the user's relations are joined with "!|" into a
                            // single filter value.
                            filtreInterventionAstreinte.AddFiltreAttribute("ZoneAstreinte", null, string.Join("!|", objetsRelZoneAstreinte.Select(x => ((RelZoneAstreinte)x).ZoneAstreinteId) ) );
                        }
                        else
                        {
                            synchroOk = false;
                        }
                    }
                    if (synchroOk)
                    {
                        filtreInterventionAstreinte.AddFiltreAttribute("Astreinte", null, true);
                        var astreintes = DataManager.Online.GetObjects(filtreInterventionAstreinte);
                        DataManager.Offline.Append(filtreInterventionAstreinte.ShapeType, astreintes);

                        // The interventions of these on-call pointages are queued for the
                        // intervention sync further down.
                        interventionsIds.AddRange(from LigneDepense l in astreintes select l.ImputationInterventionId);
                    }
                }
            }

            if (afficherPlanning)
            {
                if (!hideLoader) RaiseSynchroEvent(0, Cultures.Trad.synchro_planning.UpperFirstChar(), String.Empty, SynchroEventArgs.EState.OnGoing, true);
                // A MinValue start uses the default filter; otherwise the dates become whole-day
                // offsets from today, e.g. two days ago to five days ahead gives (-2, 5).
                var filtre = debut == DateTime.MinValue ? Filtres.GetPointagesFiltre() : Filtres.GetPointagesFiltre((int)debut.Subtract(DateTime.Today).TotalDays, (int)fin.Subtract(DateTime.Today).TotalDays);

                pointages = DataManager.Online.GetObjects(filtre);
                var pointagesOnlineIds = pointages.Select(p => p.Id);
                // Offline pointages that match the filter, are not waiting to be created and were
                // not returned online.
                var pointagesOfflineNonSynchro = DataManager.Offline.GetObjects<DomainObject>(filtre).Where(p => !p.ToCreate && !pointagesOnlineIds.Contains(p.Id));

                // Their ids go through GetObjectsByIds and the result is appended, so records that
                // fell out of the online result still get their state updated offline.
                var pointagesOffline = GetObjectsByIds("LigneDepense", pointagesOfflineNonSynchro.Select(p=>p.Id).ToList());
                DataManager.Offline.Append("LigneDepense", pointagesOffline);

                if (horodateUniquement)
                {
                    // Keeps only pointages with a time of day other than midnight or with a paid
                    // element; a midnight pointage without ElementPaye is neither stored nor used
                    // below.
                    pointages = pointages.Where(x => ((LigneDepense)x).DateAchatVente.TimeOfDay != TimeSpan.Zero || ((LigneDepense)x).ElementPaye != null).ToList();
                }

                DataManager.Offline.Append("LigneDepense", pointages);


                // OfType skips records that are not LigneDepense, whereas the casts elsewhere in
                // this block assume every record is one.
                var ids = pointages.OfType<LigneDepense>().Where(x => x.SousLigneDepenseId != null).Select(x => x.SousLigneDepenseId).Distinct().ToList();
                DataManager.Offline.Append("SousLigneDepense", GetObjectsByIds("SousLigneDepense", ids));

                var pointagesOnlineItvIds = pointages
                    .Where(x => ((LigneDepense)x).ImputationInterventionId != null)
                    .Select(x => ((LigneDepense)x).ImputationInterventionId).Distinct();
                interventionsIds.AddRange(pointagesOnlineItvIds);

                // Unrealised pointages that are linked to an intervention are the basket
                // candidates.
                var pointagesOnlineLibres = pointages.Where(x => ((LigneDepense)x).ImputationInterventionId != null && !((LigneDepense)x).Realise).ToList();
                // An unbounded sync keeps only today's candidates and a single-day sync keeps that
                // day's; a date range keeps them all.
                if (debut == DateTime.MinValue)
                {
                    pointagesOnlineLibres = pointagesOnlineLibres?.FindAll(x => ((LigneDepense)x).DateAchatVente.Date == DateTime.Today);
                }
                else if (debut == fin)
                {
                    pointagesOnlineLibres = pointagesOnlineLibres?.FindAll(x => ((LigneDepense)x).DateAchatVente.Date == debut);
                }
                if (pointagesOnlineLibres.Count > 0)
                {
                    libresPanierOnlineIds.AddRange(pointagesOnlineLibres?.Select(x => ((LigneDepense)x).ImputationInterventionId).Distinct());
                }
                // Availabilities use the same three-way date choice as the on-call periods.
                var filtreDispo = Filtres.GetDisponibilitesFiltre(user);
                if (debut == DateTime.MinValue)
                    filtreDispo.AddFiltreAttribute("Jour", DateTime.Now.AddDays(ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneInf")).Date, null, DateTime.Now.AddDays(ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneSup")).Date);
                else if (debut == fin)
                    filtreDispo.AddFiltreAttribute("Jour", debut);
                else
                    filtreDispo.AddFiltreAttribute("Jour", debut, null, fin);

                DataManager.Offline.Append(filtreDispo.ShapeType, DataManager.Online.GetObjects(filtreDispo));

                var idActivites = pointages.Select(x => ((LigneDepense)x).ImputationActiviteId).Where(x => !string.IsNullOrEmpty(x)).Distinct();
                // Only activities that are not already stored offline are downloaded.
                var activiteNotLoaded = DataManager.Offline.NotExists("Activite", idActivites);
                if (activiteNotLoaded.Count() > 0)
                {
                    DataManager.Offline.Append("Activite", GetObjectsByIds("Activite", activiteNotLoaded.ToList()));
                }

                var idElementPaye = pointages.Select(x => ((LigneDepense)x).ElementPayeId).Where(x => !string.IsNullOrEmpty(x)).Distinct();
                // Paid elements follow the same rule: only ids missing offline are downloaded.
                var elementPayeNotLoaded = DataManager.Offline.NotExists("ElementPaye", idElementPaye);
                if (elementPayeNotLoaded.Count() > 0) // On utilise NotLoaded pour éviter d'ajouter un élément restant
                {
                    DataManager.Offline.Append("ElementPaye", GetObjectsByIds("ElementPaye", elementPayeNotLoaded.ToList()));
                }
            }
            // The ids come from both the on-call step and the planning step.
            if (interventionsIds.Count > 0)
            {
                if (!hideLoader) RaiseSynchroEvent(0, Cultures.Trad.synchro_itvs_planifiees.UpperFirstChar(), String.Empty, SynchroEventArgs.EState.OnGoing, true);

                var filtreItv = new Filtre("Intervention");
                DataManager.Offline.Append(filtreItv.ShapeType, GetObjectsByIds(filtreItv, interventionsIds));

                // Duplicates are removed here, and this distinct list is what the method returns,
                // even when the processed list is narrowed below.
                interventionsIds = interventionsIds.Distinct().ToList();
                var interventionsATraiterIds = new List<string>(interventionsIds);
                if (!allowNonExpiredItvSynchro)
                {
                    // When non-expired syncs are not allowed, only ids that IsExpiredSyncTrail
                    // reports as expired, with the threshold 10080, are processed.
                    interventionsATraiterIds = interventionsIds.Where(id => SQLLocalManager.IsExpiredSyncTrail(10080, "Intervention", id, "")).ToList();
                }
                // Basket ids are passed only when avecPanier is true.
                SyncInterventionData(interventionsATraiterIds, avecPanier ? libresPanierOnlineIds : new List<string>(), avecDonneesParentes);
            }
            // When step messages were hidden, a single Stop event closes the progress display.
            if (hideLoader) RaiseSynchroEvent(0, string.Empty, string.Empty, SynchroEventArgs.EState.Stop, true);
            return interventionsIds;
        }

        /// <summary>
        /// Fetches received messages, limited to those modified at dateMaj when that date is given,
        /// then their messages, recipient relations and attachments.
        /// </summary>
        private void SyncMessage(DateTime? dateMaj = null)
        {
            RaiseSynchroEvent(0, Cultures.Trad.synchro_message_recu.UpperFirstChar(), String.Empty, SynchroEventArgs.EState.OnGoing, true);
            var filtre = Filtres.GetMessageRecuFiltre();
            if (dateMaj != null)
            {
                filtre.AddFiltreAttribute("DateModif", dateMaj.Value);
            }
            var messages = DataManager.Online.GetObjects(filtre);
            DataManager.Offline.Append("MessageRecu", messages);
            // The distinct message ids drive the three lookups below, each matched on a different
            // attribute name.
            var messageIds = messages.Select(d => ((MessageRecu)d).MessageId).Distinct();
            RecupererDonnees("Message", messageIds, "", "IdentifiantId");
            RecupererDonnees("RelDestinataireMessage", messageIds, "", "Message");
            RecupererDonnees("PieceJointe", messageIds, "", "IdentifiantId");
        }
        /// <summary>
        /// Méthode principale de synchro
        /// </summary>
        public virtual void SyncAll(bool reset = false) // Fonction chapeau par rapport à PushAll qui permet de savoir si on ne peut pas lancer une synchro donc on ne peut pas l'appeler directement
        {
            // _pushing blocks re-entry: a call while a sync is running returns without doing
            // anything, and SyncAllCompleted clears the flag.
            if (!_pushing)
            {
                // _reset stays set for the whole run and is read by SyncIntervention, SyncAgenda
                // and SyncAllCompleted.
                _reset = reset;
                _pushing = true;
                InternalSyncAll();
                if (reset)
                {
                    // After a reset, obsolete local data is cleared before completion handling.
                    SQLLocalManager.ClearObsoleteData();
                }
                SyncAllCompleted();
            }
        }

        protected void SyncAllCompleted()
        {
            _pushing = false;
            // The connection is checked only after the sync, and the result chooses between saving
            // the trace dates and restoring the backup.
            bool hasConnection = service.EvrenixServices.CanConnect;
            if (hasConnection)
            {
                var context = DataManager.AppData.LoadContext();
                if (context.DateTraces == null)
                {
                    context.DateTraces = new List<ModelContextState.UpdateTrace>();
                }
                // Each default shape type gets its trace date set to the context's sync date, by
                // updating an existing entry or adding a new one, so no duplicate entry is added
                // here.
                foreach (var shapeType in DEFAULT_SHAPETYPES_UPDATE)
                {
                    var existing = context.DateTraces.Find(x => x.ShapeType == shapeType);
                    if (existing != null)
                    {
                        existing.Date = context.DateSynchro;
                    }
                    else
                    {
                        context.DateTraces.Add(new ModelContextState.UpdateTrace() { ShapeType = shapeType, Date = context.DateSynchro });
                    }
                }
                DataManager.AppData.SaveContext(context);
                AbstractSQLOfflineDataManager.Instance.ToolBox.UpdateZenriVanInfos();
                // Lors d'une synchro tout va bien, on peut supprimer la sauvegarde
                SQLiteToolbox.Instance.DeleteDatabaseBackup();
            }
            else if (_reset && !hasConnection)
            {
                Running = true;
                AbstractSQLOfflineDataManager.Instance.ToolBox.RestoreBackup();
                Running = false;
            }
        }

        #endregion

        #region Utilities


        /// <summary>
        /// Builds the list of reference-data filters; its content depends on the application name
        /// and on the astreintesActif, afficherPlanning, articleActif and saisieInterventionLibre
        /// fields.
        /// </summary>
        private List<Filtre> GetFiltresReferentiel()
        {
            var res = new List<Filtre>();
            // One application name skips this whole block and gets only the filters added after
            // it.
            if (AppManagerAccess.Manager.ApplicationName != "EVRENIXTouchDI") // Dans EVRENIXTouchDI on ne veut pas recuperer certains référentiels 
            {
                res.Add(Filtres.GetRessourcesMateriellesFiltre());
                res.Add(Filtres.GetRelNatureRelevePersonneFiltre());
                res.Add(Filtres.GetTauxHoraireFiltre());
                res.Add(Filtres.GetEtatsPointagesFiltre());
                res.Add(Filtres.GetRelTermesReleveFiltre());
                res.Add(Filtres.GetRelTermesInterventionFiltre());
                res.Add(Filtres.GetElementsPayesFiltre()); // Attention: données indispensables aux synchros! Ne retirer que si obsolète.
                res.Add(Filtres.GetUniteGestionFiltre());
                res.Add(Filtres.GetJoursFeriesFiltre());
                res.Add(Filtres.GetConditionsPaiementsFiltre());
                if (astreintesActif)
                {
                    var strategie = ConfigurationManagerAccess.Manager.GetValue("synchro.astreinte.modeRecuperation", "");
                    var filtreZoneAstreinte = new Filtre("ZoneAstreinte", "zoneAstreinte");
                    // SITE scopes zones by site; ZONEPREFERENTIEL and ZONES both query the user's
                    // zone relations online while the list is built, and when there are none,
                    // neither filter is added.
                    if (strategie == "SITE")
                    {
                        filtreZoneAstreinte.AddFiltreAttribute("Site", null, "${Site}");
                        res.Add(filtreZoneAstreinte);
                    }
                    else if (strategie == "ZONEPREFERENTIEL" || strategie == "ZONES")
                    {
                        var filtreRelZoneAstreinte = new Filtre("RelZoneAstreinte");
                        filtreRelZoneAstreinte.AddFiltreAttribute("Personne", null, "${Utilisateur}");
                        var objetsRelZoneAstreinte = DataManager.Online.GetObjects<DomainObject>(filtreRelZoneAstreinte);
                        if (objetsRelZoneAstreinte.Any())
                        {
                            filtreZoneAstreinte.AddFiltreAttribute("Code", null, string.Join("!|", objetsRelZoneAstreinte.Select(x => ((RelZoneAstreinte)x).ZoneAstreinteId)));
                            // The relation filter is added too, so the relations are also synced
                            // along with the zones.
                            res.Add(filtreRelZoneAstreinte);
                            res.Add(filtreZoneAstreinte);
                        }
                    }
                }
                if (afficherPlanning)
                {
                    res.Add(Filtres.GetActivitesFiltre());
                }
                if (articleActif)
                {
                    res.Add(Filtres.GetFamilleArticleFiltre());
                    res.Add(Filtres.GetFournisseursFiltre());
                }
                if (saisieInterventionLibre)
                {
                    res.Add(Filtres.GetSectionsFiltre());
                }
                res.Add(Filtres.GetFamilleParcFiltre());
                res.Add(Filtres.GetLocalisationParcFiltre());
            }
            // The filters from here on are added for every application.
            res.Add(Filtres.GetEtablissementsUtilisateursFiltre());
            res.Add(Filtres.GetPersonnesDuSiteFiltre());
            res.Add(Filtres.GetServicesRessourcesFiltre());
            res.Add(Filtres.GetTermesFiltre());
            res.Add(Filtres.GetRelTermesDIFiltre());
            res.Add(Filtres.GetStatutsFiltre(true));
            res.Add(Filtres.GetSousStatutsFiltre(true));
            res.Add(Filtres.GetComplementsDeportesFiltre());
            // These filters name only a shape type and add no attribute restriction.
            res.Add(new Filtre("ProprieteDesc"));
            res.Add(new Filtre("CouleurPlanning"));
            res.Add(new Filtre("Tache"));
            res.Add(new Filtre("EtatPointage"));
            res.Add(new Filtre("RelAnomalieNature"));
            res.Add(new Filtre("AnomalieReleve"));
            res.Add(new Filtre("RelNatureReleve"));
            res.Add(new Filtre("NatureReleve"));
            res.Add(new Filtre("Devise"));
            res.Add(new Filtre("Parametre"));

            return res;
        }

        #endregion
    }
}
