/*
 * Pulls intervention-related data from the online data source into the offline store during
 * synchronisation. SyncInterventionData drives the sequence. It may first fetch the basket and
 * history. It then widens the caller's intervention id list with sub-interventions and follow-ups,
 * and downloads each dependent entity type, writing each batch to DataManager.Offline and raising
 * a progress event before most steps. RecupererDonnees fetches only ids missing locally and
 * cascades to related shapes, the two RecupererDonneesEtablissement overloads load establishments
 * and, in one mode, their contacts, and RecupererDonneesFiltrePartiel runs incremental
 * filter-based fetches from the saved filter's last retrieval time.
 */
using ZenriVan;
using evrenix.mobility.Engine.Cultures;
using core;
using dao;
using data;
using static data.Enums;
using engine;
using service;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using tools;

namespace engine
{
    public partial class Sync
    {
        /// <summary>
        /// Synchronisation des interventions données à synchroniser
        /// </summary>
        /// <param name="idITVRecupComplete">Interventions pour lesquelles sont récupérés toutes les données (les données associées et les relations)</param>
        /// <param name="idITVRecupPanier">Interventions uniquement intégrées au panier</param>
        /// <param name="avecDonneesParentes">Charge les données parentes aux interventions</param>
        /// <param name="avecDonneesAssociees">Charge les données associées</param>
        /// <param name="lastSynchroOk">Date de dernière synnchronisation avec succès, utilisée pour compenser les montées d'heures côté serveur. Si non renseigné, il ne sera pas utilisé au niveau des filtres de GetObjects</param>
        public void SyncInterventionData(List<string> idITVRecupComplete, List<string> idITVRecupPanier, bool avecDonneesParentes = false,
                                         bool avecDonneesAssociees = true, DateTime lastSynchroOk = default(DateTime), bool donneesParcEtEtablissement = true)
        {
            // Start time of the whole run, used only for the duration logged at the end.
            DateTime dtTimer = DateTime.Now;

            // Stored in the articleActif field; it decides further down whether purchase, store
            // and delivery data and their articles are downloaded.
            articleActif = ConfigurationManagerAccess.Manager.GetBoolValue("synchro.article.actif");

            // Récupération du Panier et de l'historique d'interventions
            if (idITVRecupPanier?.Count > 0)
            {
                // The basket and history are fetched when either permission is granted, and before
                // the early return below, so a call with only basket ids still gets them.
                if (IsSyncPanierAllow() || IsSyncHistoriqueAllow())
                {
                    // Receives the full-recovery list before it is widened with sub-interventions
                    // and follow-ups.
                    RecupererPanierEtHistorique(idITVRecupComplete, idITVRecupPanier, new List<Filtre>());
                }
            }

            // With a null or empty full-recovery list nothing else is synchronised, not even the
            // context state recorded at the end.
            if ((idITVRecupComplete?.Count ?? 0) == 0)
                return;

            // Snapshot taken before sub-interventions and follow-ups are appended to
            // idITVRecupComplete; the expense lines and billing preparations below are queried
            // with this original set only.
            List<string> ids = idITVRecupComplete?.ToList() ?? new List<string>();
            //Récupère des interventions liées par rapport à celles déjà synchroniséees (les suites et les mères)
            if (avecDonneesAssociees)
            {
                // SousInterventions
                Filtre filtreSousInterventions = new Filtre("Intervention");
                // Ids are joined with '|' into one attribute value, e.g. ["A","B"] gives "A|B".
                filtreSousInterventions.AddFiltreAttribute("Mere", string.Join("|", idITVRecupComplete));
                // The id query runs before any DateModif criterion is added, so it lists every
                // sub-intervention, changed or not.
                string[] idsSousInterventions = DataManager.Online.GetObjectsIds(filtreSousInterventions);
                if (idsSousInterventions.Length > 0)
                {
                    // Mutates the caller's list: new sub-intervention ids are appended, skipping
                    // duplicates, so every later step and the caller see the widened set.
                    idsSousInterventions.ForEach(ss =>
                    {
                        if (!idITVRecupComplete.Contains(ss))
                        {
                            idITVRecupComplete.Add(ss);
                        }
                    });
                    // With a known last success, only records modified from one minute before it
                    // are downloaded; e.g. a last sync at 10:00 filters on DateModif from 09:59.
                    // DateTime.MinValue, the default, means no date filter.
                    if (lastSynchroOk != DateTime.MinValue)
                        filtreSousInterventions.AddFiltreAttribute("DateModif", lastSynchroOk.AddMinutes(-1), null, null);
                    // The boolean passed after 500 is true exactly when a date criterion was added
                    // just above; the notifier carries the progress message.
                    List<DomainObject> sousInterventions = GetObjectsByIds(filtreSousInterventions, idITVRecupComplete, "Mere", true, 500, lastSynchroOk != DateTime.MinValue, new NotifyCaller() { Message1 = Trad.synchro_sous_itv.UpperFirstChar() });
                    DataManager.Offline.Append("Intervention", sousInterventions);
                    // The date filter can leave out unchanged sub-interventions that are still
                    // absent locally; those ids are found here and fetched by identifier with no
                    // date criterion.
                    List<string> noExists = DataManager.Offline.NotExists("Intervention", idsSousInterventions);
                    if (noExists.Count > 0)
                    {
                        DataManager.Offline.Append("Intervention", GetObjectsByIds("Intervention", noExists, "IdentifiantId", true, 200));
                    }
                }
                //SuiteInterventions
                Filtre filtreSuiteInterventions = new Filtre("Intervention");
                // Uses the list already widened with sub-interventions, so follow-ups of those are
                // found too; the order of the two blocks matters.
                filtreSuiteInterventions.AddFiltreAttribute("InterventionPrecedente", string.Join("|", idITVRecupComplete));
                string[] idsSuiteInterventions = DataManager.Online.GetObjectsIds(filtreSuiteInterventions);
                if (idsSuiteInterventions.Length > 0)
                {
                    // Same duplicate-free append to the caller's list as for sub-interventions.
                    idsSuiteInterventions.ForEach(suite =>
                    {
                        if (!idITVRecupComplete.Contains(suite))
                        {
                            idITVRecupComplete.Add(suite);
                        }
                    });
                    if (lastSynchroOk != DateTime.MinValue)
                        filtreSuiteInterventions.AddFiltreAttribute("DateModif", lastSynchroOk.AddMinutes(-1), null, null);
                    // The progress message reuses the sub-intervention text.
                    List<DomainObject> suiteInterventions = GetObjectsByIds(filtreSuiteInterventions, idITVRecupComplete, "InterventionPrecedente", true, 500, lastSynchroOk != DateTime.MinValue, new NotifyCaller() { Message1 = Trad.synchro_sous_itv.UpperFirstChar() });
                    DataManager.Offline.Append("Intervention", suiteInterventions);
                    // Same gap filling as for sub-interventions: ids listed online but absent
                    // offline are fetched by identifier.
                    List<string> noExists = DataManager.Offline.NotExists("Intervention", idsSuiteInterventions);
                    if (noExists.Count > 0)
                        DataManager.Offline.Append("Intervention", GetObjectsByIds("Intervention", noExists, "IdentifiantId", true, 200));
                }

                RaiseSynchroEvent(0, $"{Trad.synchro_depense.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                // liste de lignes imputées à partir d el'itv
                Filtre fdepenseImput = new Filtre("LigneDepense");
                // Expense lines imputed to the original interventions; this result also seeds the
                // article ids collected further down when articles are enabled.
                List<DomainObject> detailsImputInterventions = GetObjectsByIds(fdepenseImput, ids, "ImputationIntervention", true, 200);
                DataManager.Offline.Append("LigneDepense", detailsImputInterventions);

                // Runs only when sub-interventions were found, but queries
                // ImputationInterventionMere with the original snapshot ids.
                if (idsSousInterventions.Length > 0)
                {
                    RaiseSynchroEvent(0, $"{Trad.synchro_depense.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                    // liste de lignes imputées à partir des sous itvs
                    Filtre fDepenseImputMere = new Filtre("LigneDepense");
                    List<DomainObject> detailsImputInterventionsMere = GetObjectsByIds(fDepenseImputMere, ids, "ImputationInterventionMere", true, 200);
                    DataManager.Offline.Append("LigneDepense", detailsImputInterventionsMere);
                }


                Filtre taches = new Filtre("TacheIntervention");
                taches.AddFiltreAttribute("Intervention", string.Join("|", idITVRecupComplete));
                // Tasks follow the same pattern: full id list first, date-filtered download, then
                // a by-identifier download of ids missing offline.
                string[] idsTaches = DataManager.Online.GetObjectsIds(taches);
                if (idsTaches.Length > 0)
                {
                    if (lastSynchroOk != DateTime.MinValue)
                    {
                        taches.AddFiltreAttribute("DateModif", lastSynchroOk.AddMinutes(-1), null, null);
                    }
                    List<DomainObject> tacheProject = GetObjectsByIds(taches, idITVRecupComplete, "Intervention", true, 500, lastSynchroOk != DateTime.MinValue, new NotifyCaller() { Message1 = Trad.synchro_taches.UpperFirstChar() });
                    DataManager.Offline.Append("TacheIntervention", tacheProject);
                    List<string> noExists = DataManager.Offline.NotExists("TacheIntervention", idsTaches);
                    if (noExists.Count > 0)
                    {
                        DataManager.Offline.Append("TacheIntervention", GetObjectsByIds("TacheIntervention", noExists, "IdentifiantId", true, 200));
                    }
                }
                //Récupération du positionnement
                RaiseSynchroEvent(0, $"{Trad.synchro_geolocalisation.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                // Geopositions, causal analyses and later instructions are downloaded for the
                // whole widened list with no date filter.
                List<DomainObject> positionnement = GetObjectsByIds("GeoPositionnement", idITVRecupComplete, "Intervention", true, 200);
                DataManager.Offline.Append("GeoPositionnement", positionnement);

                // analyse causales
                RaiseSynchroEvent(0, $"{Trad.synchro_analyse_causale.UpperFirstChar()}", string.Empty, SynchroEventArgs.EState.OnGoing);
                List<DomainObject> analyseCausales = GetObjectsByIds("RelAnalyseCausale", idITVRecupComplete, "Intervention", true, 200);
                DataManager.Offline.Append("RelAnalyseCausale", analyseCausales);

                // Purchase-side data is downloaded only when the synchro.article.actif setting
                // read at the start is true.
                if (articleActif)
                {
                    //Besoins achats associés aux interventions
                    List<string> idsArticlesTraites = detailsImputInterventions.Select(arg => ((LigneDepense)arg).ArticleId).ToList();
                    RaiseSynchroEvent(0, $"{Trad.synchro_demandes_achats.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                    List<DomainObject> besoinAchats = GetObjectsByIds("DemandeAchat", idITVRecupComplete, "ImputationIntervention", true, 200);
                    idsArticlesTraites.AddRange(besoinAchats.Select(x => ((DemandeAchat)x).ArticleId));
                    DataManager.Offline.Append("DemandeAchat", besoinAchats);

                    //Besoins charrois associés aux interventions
                    RaiseSynchroEvent(0, $"{Trad.synchro_DSM.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                    List<DomainObject> besoinCharrois = GetObjectsByIds("DemandeSortieMagasin", idITVRecupComplete, "ImputationIntervention", true, 200);
                    idsArticlesTraites.AddRange(besoinCharrois.Select(x => ((DemandeSortieMagasin)x).ArticleId));
                    DataManager.Offline.Append("DemandeSortieMagasin", besoinCharrois);

                    //Commandes d'articles associées aux interventions
                    RaiseSynchroEvent(0, $"{Trad.synchro_lignes_cmde_achat.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                    Filtre fCommande = new Filtre("LigneCommandeAchat");
                    List<DomainObject> lignesCommandeAchats = GetObjectsByIds(fCommande, idITVRecupComplete, "ImputationIntervention", true, 200);
                    idsArticlesTraites.AddRange(lignesCommandeAchats.Select(x => ((LigneCommandeAchat)x).ArticleId));
                    DataManager.Offline.Append("LigneCommandeAchat", lignesCommandeAchats);

                    // Order headers come from the lines' EnteteId, deduplicated, then fetched by
                    // identifier; delivery headers are handled the same way below.
                    List<string> idsCommande = lignesCommandeAchats.Select(x => ((LigneCommandeAchat)x).EnteteId).Distinct().ToList();
                    RaiseSynchroEvent(0, $"{Trad.synchro_cmde_achat.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                    List<DomainObject> commAchat = GetObjectsByIds("CommandeAchat", idsCommande, "IdentifiantId", true, 200);
                    DataManager.Offline.Append("CommandeAchat", commAchat);

                    //Récupération des lignes livraisons achats
                    RaiseSynchroEvent(0, $"{Trad.synchro_livraisons_achats.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                    Filtre fLivraison = new Filtre("LigneLivraisonAchat");
                    List<DomainObject> livraisonAchats = GetObjectsByIds(fLivraison, idITVRecupComplete, "ImputationIntervention", true, 200);
                    idsArticlesTraites.AddRange(livraisonAchats.Select(x => ((LigneLivraisonAchat)x).ArticleId));
                    DataManager.Offline.Append("LigneLivraisonAchat", livraisonAchats);

                    //Récupération des livraisons achats
                    List<string> idsLivraison = livraisonAchats.Select(x => ((LigneLivraisonAchat)x).EnteteId).Distinct().ToList();
                    List<DomainObject> livrAchat = GetObjectsByIds("LivraisonAchat", idsLivraison, "IdentifiantId", true, 200);
                    DataManager.Offline.Append("LivraisonAchat", livrAchat);

                    // Récupération des informations articles
                    if (idsArticlesTraites.Count() > 0)
                    {
                        // Duplicates and nulls are removed, e.g. [a, null, a, b] becomes [a, b];
                        // RecupererDonnees then fetches only the articles not already stored.
                        idsArticlesTraites = idsArticlesTraites.Distinct().Where(x => x != null).ToList();
                        if (idsArticlesTraites.Count() > 0)
                            RecupererDonnees("Article", idsArticlesTraites, "", "IdentifiantId");
                    }
                }


                //Qualifications associées aux interventions
                if (EvrenixServices.ProductVersionEvrenix > 440)
                {
                    // Competence relations are requested only when
                    // EvrenixServices.ProductVersionEvrenix is above 440.
                    RecupererDonnees("RelCompetence", idITVRecupComplete, "", attribute: "Intervention");
                }
                //Documents associés aux interventions
                RecupererDocumentFichier("Intervention", idITVRecupComplete);

                // Consignes associées aux interventions
                RaiseSynchroEvent(0, $"{Trad.synchro_consignes.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                DataManager.Offline.Append("ConsigneIntervention", GetObjectsByIds("ConsigneIntervention", idITVRecupComplete, "Intervention", true, 200));

                // Complements associées aux interventions
                RaiseSynchroEvent(0, $"{Trad.synchro_complements.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                Filtre fCompl = new Filtre("ProprieteValeur");
                // Complement values are restricted to the Intervention shape type and matched on
                // Identifiant against the widened intervention ids.
                fCompl.AddFiltreAttribute("Shapetype", "Intervention");
                List<DomainObject> complements = GetObjectsByIds(fCompl, idITVRecupComplete, "Identifiant", true, 200);

                DataManager.Offline.Append("ProprieteValeur", complements);

                // Records a sync trail per intervention for sub-interventions, tasks, complements
                // and pointage; the readings trail is added separately only when the readings tab
                // is enabled.
                foreach (string idIVT in idITVRecupComplete)
                {
                    // On sauvegarde la date de synchro pour ces interventions a la date serveur
                    SQLLocalManager.AppendSyncTrail("Intervention", idIVT, ESyncTrailName.SousIntervention.ToString());
                    SQLLocalManager.AppendSyncTrail("Intervention", idIVT, ESyncTrailName.Tache.ToString());
                    SQLLocalManager.AppendSyncTrail("Intervention", idIVT, ESyncTrailName.Complement.ToString());
                    SQLLocalManager.AppendSyncTrail("Intervention", idIVT, ESyncTrailName.Pointage.ToString());
                }

                // Releve
                if (ConfigurationManagerAccess.Manager.GetBoolValue("affichage.onglet.releves"))
                {
                    RaiseSynchroEvent(0, $"{Trad.synchro_releves.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                    List<DomainObject> historiques = GetObjectsByIds("HistoriqueCompteurMesure", idITVRecupComplete, "Intervention", true, 500);
                    DataManager.Offline.Append("HistoriqueCompteurMesure", historiques);
                    if (historiques.Count() > 0)
                    {
                        // Counter ids from the reading history, with empty values removed and
                        // duplicates dropped, drive the counter download.
                        List<string> compteursIds = historiques.Select(x => ((HistoriqueCompteurMesure)x).CompteurMesureId).Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
                        if (compteursIds.Count() > 0)
                        {
                            Filtre f = new Filtre("CompteurMesure");
                            // The counter filter also carries an ElementParc attribute with a null
                            // value.
                            f.AddFiltreAttribute("ElementParc", null);
                            DataManager.Offline.Append("CompteurMesure", GetObjectsByIds(f, compteursIds, "IdentifiantId", true, 200));
                        }
                    }

                    // Reading reports additionally depend on the GestionRapportReleve property.
                    if (GestionRapportReleve)
                    {
                        RaiseSynchroEvent(0, $"{Trad.synchro_rapport_releves.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                        DataManager.Offline.Append("RapportReleve", GetObjectsByIds("RapportReleve", idITVRecupComplete, "Intervention", true, 200));
                    }

                    foreach (var idItv in idITVRecupComplete)
                    {
                        SQLLocalManager.AppendSyncTrail("Intervention", idItv, ESyncTrailName.Releve.ToString());
                    }
                }

                // Facturation
                if (ConfigurationManagerAccess.Manager.GetBoolValue("affichage.onglet.facturation"))
                {
                    RaiseSynchroEvent(0, $"{Trad.synchro_facturation.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                    Filtre fPread = new Filtre("PropositionPreparation");
                    // Billing preparations use the original snapshot ids, not the widened list.
                    List<DomainObject> prevued = GetObjectsByIds(fPread, ids, "ImputationIntervention", true, 200);
                    DataManager.Offline.Append("PropositionPreparation", prevued);
                }
            }

            if (avecDonneesParentes)
            {
                // Runs even when associated data is skipped; the list passed is the widened one
                // when associated data was loaded.
                RecupererDonneesParentesIntervention(idITVRecupComplete, donneesParcEtEtablissement);
            }

            // The context is loaded, updated for each intervention and saved back in one pass;
            // each entry records WithChildsOrParents or Simple depending on avecDonneesAssociees,
            // with the current time.
            ModelContextState context = DataManager.AppData.LoadContext();
            idITVRecupComplete.ForEach(x => context.AddElementSyncState("Intervention", x, avecDonneesAssociees ? ModelContextState.ElementSyncState.ESyncState.WithChildsOrParents : ModelContextState.ElementSyncState.ESyncState.Simple, DateTime.Now));
            DataManager.AppData.SaveContext(context);

            // Logs elapsed seconds with two decimals, e.g. 12.345 seconds is written 12.35.
            Diagnostic.Monitoring($"Synchronisations des données associées aux interventions d'une durée de " + string.Format("{0:0.00}",DateTime.Now.Subtract(dtTimer).TotalSeconds) + " secondes", "Timer", DateTime.Now.Subtract(dtTimer), true);
        }

        private List<ModelBase> RecupererDonneesFiltrePartiel(Filtre filtre, string step = "", bool multithreading = false, bool withResult = false)
        {
            // An empty step raises no progress event.
            if (!string.IsNullOrEmpty(step))
            {
                RaiseSynchroEvent(0, step.UpperFirstChar(), "", SynchroEventArgs.EState.OnGoing);
            }

            // Pour les synchros partielle ne conserver que le dernier temps de rafraîchissement
            Filtre lastFiltre = DomainObjectFactory.GetLocalFiltre(filtre.Name);
            // Incremental fetch only when not resetting and the saved filter has both a retrieval
            // time and stored result ids; a run saved with withResult false clears the results, so
            // the next run fetches everything again.
            if (!_reset && lastFiltre != null && lastFiltre.DateRecuperation != DateTime.MinValue && lastFiltre.Results?.Count > 0)
            {
                // Only records modified since the previous retrieval are requested; this criterion
                // is removed again before the filter is saved.
                filtre.AddFiltreAttribute("DateModif", lastFiltre.DateRecuperation, null, null);
            }

            // Captured before the fetch, so a record changed while the download runs is requested
            // again next time.
            DateTime dateRecuperation = DateTime.Now;
            // multithreading selects this class's GetObjects with a step notifier instead of a
            // single DataManager.Online.GetObjects call; both paths yield models.
            List<ModelBase> results = !multithreading ? DataManager.Online.GetObjects(filtre, 0).Select(x => x.Model).ToList() :
                this.GetObjects(filtre, false, null, new NotifyCaller(step), false, true);
            // Results are appended under the filter's shape type.
            DataManager.Offline.Append(filtre.ShapeType, results);

            if (withResult)
            {
                // Merges the new ids with those saved last time, deduplicated; e.g. new [3,4] and
                // saved [1,3] give [3,4,1].
                List<string> allIds = results.Select(x => x.Id).ToList();
                allIds.AddRange(lastFiltre?.Results ?? new List<string>());
                filtre.SetResults(allIds.Distinct().ToList());
            }
            else
            {
                filtre.SetResults(null);
            }

            filtre.DateRecuperation = dateRecuperation;
            // The DateModif criterion is dropped so the saved filter does not carry it into the
            // next run.
            filtre.Attributes.Remove("DateModif");
            DataManager.AppData.SaveFiltre(filtre);

            return results;
        }

        private void RecupererDonnees(string shapeType, IEnumerable<string> ids, string step = "", string attribute = "IdentifiantId")
        {
            // A null or empty id list fetches nothing and raises no event.
            if (ids == null)
                return;
            if (ids.Count() == 0)
                return;

            // The default step is the lower-case shape type, e.g. "Article" becomes "article".
            if (step == "")
                step = shapeType.ToLower();

            // Only ids absent from the offline store are downloaded; if all exist, nothing else
            // happens, including the cascades below.
            List<string> noExists = DataManager.Offline.NotExists(shapeType, ids);
            if (noExists.Count > 0)
            {
                // Label lookup: the "synchro_{step}" translation if it exists, otherwise the
                // generic synchro text followed on a new line by the step's own translation,
                // otherwise the generic text alone.
                string libelle = string.IsNullOrEmpty(Trad.Localization($"synchro_{step}")) ? (string.IsNullOrEmpty(Trad.Localization(step)) ? Trad.synchro : Trad.synchro + "\n" + Trad.Localization(step)) : Trad.Localization($"synchro_{step}");
                RaiseSynchroEvent(0, libelle.UpperFirstChar(), "", SynchroEventArgs.EState.OnGoing);
                List<DomainObject> objs = GetObjectsByIds(shapeType, noExists, attribute, true, 200);
                DataManager.Offline.Append(shapeType, objs);
                // The cascades below load related records of the newly fetched objects only,
                // chosen by shape type.
                if (objs.Count() > 0)
                {
                    if (shapeType == "Personne")
                    {
                        IEnumerable<string> etabIds = objs.Select(x => ((Personne)x).EtablissementId).Distinct();
                        // Resolves to the id-list overload, which fetches only establishments
                        // missing locally.
                        RecupererDonneesEtablissement(etabIds);
                    }
                    else if (shapeType == "RelDestinataireMessage")
                    {
                        IEnumerable<string> persIds = objs.OfType<RelDestinataireMessage>().Select(x => x.PersonneId).Distinct();
                        // Recursive call; the Personne records fetched there cascade in turn to
                        // their establishments.
                        RecupererDonnees("Personne", persIds, "", "IdentifiantId");
                    }
                    else if (shapeType == "Message")
                    {
                        IEnumerable<string> persIds = objs.OfType<Message>().Select(x => x.EmetteurId).Distinct();
                        RecupererDonnees("Personne", persIds, "", "IdentifiantId");
                    }
                    else if (shapeType == "ConsigneOperation")
                    {
                        IEnumerable<string> persIds = objs.OfType<ConsigneOperation>().Select(c=>c.ContexteActivationId).Distinct();
                        RecupererDonnees("ContexteActivation", persIds, "", "IdentifiantId");
                    }
                    else if (shapeType == "RelReleveCompteur")
                    {
                        // Counters referenced by the reading relations go through the same
                        // missing-only fetch.
                        IEnumerable<string> compteurIds = objs.OfType<RelReleveCompteur>().Select(x => x.CompteurId).Distinct();
                        RecupererDonnees("CompteurMesure", compteurIds, "", "IdentifiantId");
                    }
                }
            }
        }

        /// <summary>
        /// Loads the address, supplier and maker establishments of the given assets; contacts and
        /// client establishments are handled only in service mode on the EVRENIXTouch application.
        /// </summary>
        private void RecupererDonneesEtablissement(List<ElementParc> parcs, DateTime? dateDerniereRecuperation = null)
        {
            // Address, supplier and maker ids are gathered, nulls dropped and duplicates removed;
            // e.g. addresses [A, null], suppliers [F], makers [A] give [A, F].
            IEnumerable<string> ids = parcs.Select(x => x.AdresseId).Where(x => x != null)
                .Distinct();
            List<string> allIds = new List<string>();
            allIds.AddRange(ids);
            allIds.AddRange(parcs.Select(x => x.FournisseurId));
            allIds.AddRange(parcs.Select(x => x.FabricantId));
            allIds = allIds.Where(x => x != null).Distinct().ToList();

            // Holds only establishments fetched now; ones already stored are not returned, so the
            // client and contact steps below see only the new ones.
            List<DomainObject> etablissements = RecupererDonneesEtablissement(allIds);

            if (EvrenixServices.ModeService && AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch")
            {
                // Client establishments referenced by the newly fetched ones are fetched only when
                // missing locally, then added to the list for the contact step.
                List<string> ids2 = etablissements.Select(p => ((Etablissement)p).EtablissementClientId).Where(i => i != null)
                    .Distinct().ToList();
                List<string> noExists = DataManager.Offline.NotExists("Etablissement", ids2);
                if (noExists.Count > 0)
                {
                    RaiseSynchroEvent(0, $"{Trad.synchro_client.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                    List<DomainObject> objs = GetObjectsByIds("Etablissement", noExists, "IdentifiantId", true, 200);
                    DataManager.Offline.Append("Etablissement", objs);
                    etablissements = etablissements.Concat(objs).ToList();

                    // ids is the address-id sequence; the newly fetched client ids are
                    // concatenated to it so their contacts are requested too.
                    ids = ids.Concat(noExists);
                }

                // Both contact requests below share this Personne filter and match on
                // Etablissement.
                Filtre filtre = new Filtre("Personne", "personnesDemandeurs");
                if (etablissements.Count > 0)
                {
                    List<DomainObject> details = GetObjectsByIds(filtre, etablissements.Select(x => x.Id).Distinct().ToList(),
                        "Etablissement", true, 200, false, new NotifyCaller() { Message1 = Trad.synchro_interlocuteur.UpperFirstChar() });
                    DataManager.Offline.Append(filtre.ShapeType, details);
                }
                // This second request covers the address and client ids whether or not they were
                // fetched now, so contacts are requested even when every establishment was already
                // stored.
                if (ids.Count() > 0)
                {
                    List<DomainObject> details = GetObjectsByIds(filtre, ids.ToList(),
                        "Etablissement", true, 200, false, new NotifyCaller() { Message1 = Trad.synchro_interlocuteur.UpperFirstChar() });
                    DataManager.Offline.Append(filtre.ShapeType, details);
                }
            }
        }

        private List<DomainObject> RecupererDonneesEtablissement(IEnumerable<string> idAdresses)
        {
            // Returns only the establishments downloaded now; when every id is already stored, no
            // event is raised and the list is empty.
            List<string> noExists = DataManager.Offline.NotExists("Etablissement", idAdresses);
            if (noExists.Count > 0)
            {
                RaiseSynchroEvent(0, $"{Trad.synchro_adresse.UpperFirstChar()}", "", SynchroEventArgs.EState.OnGoing);
                List<DomainObject> objs = GetObjectsByIds("Etablissement", noExists, "IdentifiantId", true, 200);
                DataManager.Offline.Append("Etablissement", objs);
                return objs;
            }

            return new List<DomainObject>();
        }
    }
    
}
