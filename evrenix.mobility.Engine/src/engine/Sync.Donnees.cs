/*
 * Pulls records from the online store into the offline store, starting from what is already held
 * locally. The passes here cascade: interventions and requests lead to people, budget sections and
 * parc elements, and parc elements lead to establishments, contracts and positions. Id lists go
 * through GetObjectsByIds, which splits them into pages of 200 pulled by four parallel tasks and,
 * for plain identifier lookups, fetches any missing id one at a time. Results are written with
 * DataManager.Offline.Append, and several passes report progress through RaiseSynchroEvent.
 */
using ZenriVan;
using evrenix.mobility.Engine.Cultures;
using dao;
using core;
using data;
using service;
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using tools;

namespace engine
{
    public partial class Sync
    {
        /// <summary>
        /// Makes sure the offline store holds each given parc element and all its ancestors in the
        /// code hierarchy, then pulls their establishments and, for the EVRENIXTouch application,
        /// contracts and geo positions. With depuisAvecArbo set, nothing is fetched. An empty list
        /// returns at once.
        /// </summary>
        private void RecupererDonneesParc(IEnumerable<string> codeParcs, bool depuisAvecArbo = false)
        {
            if (codeParcs.Count() == 0)
            {
                return;
            }
            // Stays at MinValue on a reset or when the local "parc" filter has no retrieval date;
            // the value is passed to the establishment pull below.
            DateTime lastSynchroOk = DateTime.MinValue;
            Filtre filtrelocal = DomainObjectFactory.GetLocalFiltre("parc");
            if (filtrelocal != null && filtrelocal.DateRecuperation != DateTime.MinValue && !_reset)
            {
                lastSynchroOk = filtrelocal.DateRecuperation;
            }
            if (!depuisAvecArbo)
            {
                List<string> parcsARecupererAvecArbo = new List<string>();
                // Expands each distinct non-null code into itself and its prefixes, dropping four
                // characters at a time, with one entry per full block of four. For "00010002"
                // (length 8) this gives "00010002" and "0001". A code shorter than four characters
                // adds nothing, so a list made only of such codes ends the method at the check
                // below.
                ExtensionClass.ForEach(codeParcs.Where(c => c != null).Distinct(), code => parcsARecupererAvecArbo.AddRange(Enumerable.Range(0, code.Length / 4).Select(i => code.Substring(0, code.Length - (i * 4)))));
                if (parcsARecupererAvecArbo.Count == 0)
                {
                    return;
                }
                Filtre filtreExistant = new Filtre("ElementParc");
                // Each code gets a trailing "!" and the codes are joined with "|" into one
                // CodeParc value. The list is non-empty here, so Aggregate has at least one
                // element.
                filtreExistant.AddFiltreAttribute("CodeParc", null, parcsARecupererAvecArbo.Distinct().Select((i) => (i + "!")).ToArray().Aggregate((a, b) => (a + "|" + b)), null, false);
                List<dao.ElementParc> parcsEnBase = DataManager.Offline.GetObjects<dao.ElementParc>(filtreExistant);
                // Only codes with no matching local element are requested online, so elements
                // already stored are not downloaded again.
                List<string> parcAVoir = parcsARecupererAvecArbo.Where(x => (parcsEnBase.Exists((p) => p.CodeParc == x) == false)).Distinct().ToList();
                Filtre filtreElementParc = new Filtre("ElementParc");
                if (parcAVoir.Count > 0)
                {
                    RaiseSynchroEvent(0, StringExtensions.UpperFirstChar(Trad.synchro_parc), "", SynchroEventArgs.EState.OnGoing, true);

                    string _paramparc = parcAVoir.Select((i) => (i + "!")).ToArray().Aggregate((a, b) => (a + "|" + b));
                    filtreElementParc.AddFiltreAttribute("CodeParc", _paramparc);
                    filtreElementParc.AddFiltreAttribute("Actif", null);
                    List<DomainObject> listPar2 = DataManager.Online.GetObjects(filtreElementParc);
                    DataManager.Offline.Append("ElementParc", listPar2);
                    // Local and downloaded elements are merged so the establishment, contract and
                    // position pulls below cover both.
                    parcsEnBase = parcsEnBase.Concat(listPar2.Cast<dao.ElementParc>().ToList()).ToList();
                    codeParcs = parcsEnBase.Select((x) => x.Id).ToList();
                }

                // Runs even when nothing new was downloaded, passing the last parc retrieval date.
                RecupererDonneesEtablissement(parcsEnBase, lastSynchroOk);

                if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch")
                {
                    // Contract ids are the distinct maintenance contracts the elements reference.
                    // Positions are fetched by element id only when
                    // EvrenixServices.ProductVersionEvrenix is at least 450.
                    RecupererDonnees("Contrat", parcsEnBase.Select(e => e.ContratMaintenanceId).Distinct().ToList(), "", "IdentifiantId");
                    if (EvrenixServices.ProductVersionEvrenix >= 450)
                    {
                        RecupererDonnees("GeoPositionnement", parcsEnBase.Select((e) => e.Id), "", "Parc");
                    }
                }
            }
            else
            {
                codeParcs = DataManager.Offline.GetObjectsIds(new Filtre("ElementParc")).ToList();
            }
        }

        /// <summary>
        /// Pulls the records that demand-intervention rows point to: budget sections, requesters
        /// and recipients, parc elements with their ancestors, and, for the two Touch applications,
        /// the property values of each request. A null list means every request held locally.
        /// Otherwise only local requests whose id is in the list are used, so ids not yet stored
        /// offline are ignored. Ends by sending a Stop event.
        /// </summary>
        private void RecupererDonneesParentesDemandeIntervention(List<string> idDIRecupComplete)
        {

            List<dao.DemandeIntervention> diBase = DataManager.Offline.GetObjects<dao.DemandeIntervention>(new Filtre("DemandeIntervention"));
            if (idDIRecupComplete != null)
            {
                diBase = diBase.Where(x => idDIRecupComplete.Contains(x.Id)).ToList();
            }
            RaiseSynchroEvent(0, StringExtensions.UpperFirstChar(Trad.DI_recuperees), "", SynchroEventArgs.EState.OnGoing);
            IEnumerable<string> arraySectionBudgetaireId = diBase.Select(m => m.SectionBudgetaireId);
            RecupererDonnees("SectionBudgetaire", arraySectionBudgetaireId, Trad.section_affaire, "IdentifiantId");


            var arrayDemandeurId = new List<string>();
            IEnumerable<string> arrayDemandeurId1 = diBase.Select(m => m.DemandeurId);
            IEnumerable<string> arrayDestinataireId = diBase.Select(m => m.DestinataireId);
            // The empty arrayDemandeurId list contributes nothing. Requester and recipient ids are
            // merged, duplicates included, into one Personne pull.
            IEnumerable<string> arrayIds = arrayDemandeurId.Concat(arrayDemandeurId1).Concat(arrayDestinataireId);
            RecupererDonnees("Personne", arrayIds, "", "IdentifiantId");
            IEnumerable<string> parcId = diBase.Select(m => m.CodeParc).ToList().Distinct();
            // Uses the default depuisAvecArbo of false, so the ancestor codes of each request's
            // parc are fetched as well.
            RecupererDonneesParc(parcId.ToList());

            if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch" || AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI")  // 2 : On recupere les propriétes des DIs
            {
                Filtre _filtreProp = new Filtre("ProprieteValeur");
                // Property values are looked up through their Identifiant attribute rather than
                // IdentifiantId. Because of this, GetObjectsByIds does not fetch missing ids one
                // by one, and any paging exception propagates.
                _filtreProp.AddFiltreAttribute("Shapetype", "DemandeIntervention");

                // A null idDIRecupComplete means every local request, so their ids are used here.
                List<DomainObject> diProp = GetObjectsByIds(_filtreProp, idDIRecupComplete ?? diBase.Select(x => x.Id).ToList(), "Identifiant", true, 200);
                DataManager.Offline.Append("ProprieteValeur", diProp);
            }
            RaiseSynchroEvent(0, string.Empty, "", SynchroEventArgs.EState.Stop);
        }

        /// <summary>
        /// Pulls the records that interventions depend on: on-call zones, maintenance operations,
        /// budget sections not yet stored, and people from expense lines and interventions. Unless
        /// donneesParcEtEtablissement is false, it also pulls parc elements and establishments. A
        /// null list means every local intervention with every local expense line; a list narrows
        /// interventions to those ids and expense lines to those imputed to them. An empty list, or
        /// no local intervention, returns without fetching.
        /// </summary>
        private void RecupererDonneesParentesIntervention(List<string> idITVRecupComplete, bool donneesParcEtEtablissement = true)
        {
            List<dao.Intervention> interventions = null;
            // Loaded before the branch because both paths use expense lines: filtered in one,
            // whole in the other.
            List<dao.LigneDepense> depensesBase = DataManager.Offline.GetObjects<dao.LigneDepense>(new Filtre("LigneDepense"));
            if (idITVRecupComplete != null)
            {
                if (idITVRecupComplete.Count() == 0)
                    return;
                interventions = DataManager.Offline.GetObjectsById<dao.Intervention>("Intervention", idITVRecupComplete);
                depensesBase = depensesBase.Where(x => idITVRecupComplete.Contains(x.ImputationInterventionId)).ToList();
            }
            else
            {
                interventions = DataManager.Offline.GetObjects<dao.Intervention>(new Filtre("Intervention"));
                if (interventions.Count() == 0)
                    return;
            }

            IEnumerable<string> zoneAstreinteIds = interventions.Select(m => m.ZoneAstreinteId);
            RecupererDonnees("ZoneAstreinte", zoneAstreinteIds, Trad.zone_astreinte, "IdentifiantId");

            IEnumerable<string> operMaintIds = interventions.Select(m => m.OperationMaintenanceId);
            RecupererDonnees("OperationMaintenance", operMaintIds, "gamme", "IdentifiantId");

            // Unlike the other pulls here, budget-section ids are first reduced with NotExists to
            // those missing offline.
            IEnumerable<string> imputationId = DataManager.Offline.NotExists("SectionBudgetaire", interventions.Select(m => m.SectionBudgetaireId));
            RecupererDonnees("SectionBudgetaire", imputationId, Trad.section_affaire, "IdentifiantId");

            IEnumerable<string> arrayDepensesPersonneId = depensesBase.Select(x => x.ImputationPersonneId).Distinct();
            IEnumerable<string> arrayInterventionPersonneDemandeurId = interventions.Select(m => m.DemandeurId);
            IEnumerable<string> arrayInterventionPersonneResponsableId = interventions.Select(m => m.ResponsableId);
            // Expense-line person ids are deduplicated but the combined sequence is not, so one
            // person may appear several times in the list passed on.
            IEnumerable<string> arrayDepensesInterventionsPersonneId = arrayDepensesPersonneId.Concat(arrayInterventionPersonneDemandeurId).Concat(arrayInterventionPersonneResponsableId);
            RecupererDonnees("Personne", arrayDepensesInterventionsPersonneId, "", "IdentifiantId");
            if (donneesParcEtEtablissement)
            {
                // Codes are passed with depuisAvecArbo false, so ancestors are fetched.
                // Establishments are keyed by the distinct address ids.
                RecupererDonneesParc(interventions.Select(m => m.CodeParc), false);
                RecupererDonneesEtablissement(interventions.Select(m => m.AdresseId).Distinct().ToList());
            }
        }
        /// <summary>
        /// Mirrors online documents of the given types into the offline store. Online results are
        /// appended, local documents of those types no longer returned online are deleted, and then
        /// the files of the returned documents are fetched. type is a "|"-separated list that
        /// defaults to the three signature-model types.
        /// </summary>
        private void SyncModeleSignature(string type = "MODSIGNITV|MODSIGNDEVIS|MODSIGNRELEVE")
        {
            Filtre filtreDoc = new Filtre("Document");
            filtreDoc.AddFiltreAttribute("TypeDocument", type); // Pour l'instant on sync que les modeles de signature car c'est les seuls utilisés sur tablettes pour l'instant

            // Local ids are read before Append, so the comparison below reflects what was stored
            // before this pass.
            string[] idsInBase = DataManager.Offline.GetObjectsIds(filtreDoc);
            List<DomainObject> docSignature = DataManager.Online.GetObjects(filtreDoc);
            DataManager.Offline.Append("Document", docSignature);
            List<string> identifiants;
            if (idsInBase.Length > 0)
            {
                List<string> tobeDeleted;
                if (docSignature.Count > 0)
                {
                    tobeDeleted = idsInBase.Except(docSignature.Select(x => x.Id)).ToList();
                }
                else
                {
                    // An empty online result deletes every local document of these types.
                    tobeDeleted = idsInBase.ToList();
                }
                
                SQLiteToolbox.Instance.DeleteRows(tobeDeleted, "Document"); // on efface les modeles de signature se trouvant en base ET PAS recuperer à nouveau
            }
            identifiants = docSignature.Select(doc => doc.Id).ToList<string>();// cela peut servir si on synchronise plusieurs entites
            RecupererDocumentFichier("Document", identifiants, null, -1);  // ex: signatures si on les prend en compte
        }


        /// <summary>
        /// Refreshes the recap filters defined online. For each filter on a supported shape type,
        /// it stores the matching ids and downloads the records when there are at most 200,
        /// collecting intervention and request ids along the way. When the online list is
        /// non-empty, it replaces the stored filters. Collected interventions, minus
        /// interventionsDejaRecuperes, then go to SyncInterventionData with lastSynchroOk and the
        /// two flags, and collected requests go to the request parent pull.
        /// </summary>
        private void RecupererDonneesRecap(DateTime lastSynchroOk = default, bool avecDonneesParentes = false, bool avecDonneesAssociees = true, List<string> interventionsDejaRecuperes = null)
        {
            RaiseSynchroEvent(0, StringExtensions.UpperFirstChar(Trad.synchro_recapitulatif), "");

            var interventionRecap = new List<string>();
            var demandeInterventionRecap = new List<string>();
            // Read before the loop so each online filter can find its previous retrieval date
            // through GetUniqueId.
            List<Filtre> recapFiltersOffline = DataManager.AppData.GetFiltres().FindAll((x) => x.Recapitulatif); // on recupere les filtres recap en base

            List<Filtre> recapFiltersOnline = DataManager.Online.GetFiltresRecapitulatif();

            foreach (var filtre in recapFiltersOnline)
            {
                filtre.Recapitulatif = true;
                if (FiltreIsRecuperable(filtre.ShapeType))
                {
                    RaiseSynchroEvent(0,                                  // on notifie l'utilisateur à chaque itération
                        StringExtensions.UpperFirstChar(Trad.synchro_recapitulatif),
                      filtre.Libelle);

                    // Results and DateRecuperation are set on every supported filter, including
                    // those whose records are skipped below for exceeding 200 ids.
                    filtre.SetResults(DataManager.Online.GetObjectsIds(filtre).ToList()); // on recupere les ids correspondant au filtre
                    filtre.DateRecuperation = DateTime.Now;

                    Filtre filtreEntity = new Filtre(filtre.ShapeType);
                    DateTime dateRecup = DateTime.MinValue;
                    if (!_reset)
                    {
                        Filtre filtr = recapFiltersOffline.Find(x => x.GetUniqueId() == filtre.GetUniqueId()); // en principe on devrait le retrouver, par sécurité
                        if (filtr != null)
                        {
                            dateRecup = filtr.DateRecuperation;
                        }
                    }
                    if (dateRecup != DateTime.MinValue)
                    {
                        // Overlaps the previous retrieval by five minutes, so a retrieval at 10:00
                        // gives a DateModif bound of 09:55. On a reset or a first retrieval no
                        // bound is set, and all matching records are pulled.
                        filtreEntity.AddFiltreAttribute("DateModif", dateRecup.AddMinutes(-5), null, null);
                    }
                    // A null Results also skips this block, since a lifted comparison with null is
                    // false. Filters with 201 or more ids keep their id list, but their records
                    // are not pulled here.
                    if (filtre.Results?.Count <= 200)
                    {
                        // Partial mode, so ids excluded by the DateModif bound are not fetched one
                        // by one and a paging exception propagates.
                        List<DomainObject> items = GetObjectsByIds(filtreEntity, filtre.Results, "IdentifiantId", true, 200, true);
                        DataManager.Offline.Append(filtreEntity.ShapeType, items);
                        if (filtre.ShapeType == "LigneDepense")  // Pour les filtres sur les lignes de depenses 
                        {                                                              // on recupere les interventions associees, les personnes etc
                            // Intervention ids come only from the downloaded lines. With a
                            // DateModif bound, only lines changed since then lead to intervention
                            // pulls, and those pulls carry the same bound.
                            List<string> interventionsIds = items.Select(m => ((dao.LigneDepense)m).ImputationInterventionId).Distinct().ToList();
                            Filtre filtreItv = new Filtre("Intervention");
                            if (dateRecup != DateTime.MinValue)
                            {
                                filtreItv.AddFiltreAttribute("DateModif", dateRecup.AddMinutes(-5), null, null);
                            }
                            List<DomainObject> donneesITV = GetObjectsByIds(filtreItv, interventionsIds, "IdentifiantId", true, 200, true);
                            DataManager.Offline.Append("Intervention", donneesITV);

                            interventionRecap.AddRange(interventionsIds);
                        }
                        else if (filtre.ShapeType == "Intervention")   // Pour les filtres sur les interventions
                        {                                                       // on recupere eb plus les personnes assoc sur l'intervention
                            // For interventions and requests, every id of the filter is collected,
                            // not only changed ones. ElementParc filters only store their records.
                            interventionRecap.AddRange(filtre.Results);
                        }
                        else if (filtre.ShapeType == "DemandeIntervention")   // Pour les filtres sur les demandes d'intervention
                        {
                            demandeInterventionRecap.AddRange(filtre.Results);
                        }
                        else if (filtre.ShapeType == "Devis")
                        {
                            RecupererDonnees("Personne", items.Select((d) => ((dao.Devis)d).VendeurId).Distinct(), "", "IdentifiantId");
                        }
                    }
                }
            }
            // An empty online answer keeps the previously stored recap filters.
            if (recapFiltersOnline?.Count > 0)
            {
                DataManager.AppData.RemoveFiltresRecap(recapFiltersOffline);
                DataManager.AppData.SaveFiltresRecap(recapFiltersOnline);
            }
            if (interventionRecap.Count > 0)
            {
                Diagnostic.Monitoring("intervention(s) dans le récapitulatif", "NB", interventionRecap.Count);
                if (interventionsDejaRecuperes != null && interventionsDejaRecuperes.Count > 0)
                {
                    // Example: recap ids A, B and C with A already fetched leaves B and C. The two
                    // Monitoring entries log the count before and after.
                    interventionRecap = interventionRecap.Except(interventionsDejaRecuperes).ToList();
                    Diagnostic.Monitoring("intervention(s) à récupérer", "NB", interventionRecap.Count);
                }
                // Distinct removes ids gathered by several filters, such as an intervention
                // reached through both a LigneDepense filter and an Intervention filter.
                SyncInterventionData(interventionRecap.Distinct().ToList(), new List<string>(), avecDonneesParentes, avecDonneesAssociees, lastSynchroOk);
            }
            if (demandeInterventionRecap.Count > 0)
            {
                RecupererDonneesParentesDemandeIntervention(demandeInterventionRecap.Distinct().ToList());
            }

        }

        /// <summary>
        /// Only filters on these five shape types are queried and downloaded. Filters on other
        /// types are still saved with the rest.
        /// </summary>
        private bool FiltreIsRecuperable(string shapeType)
        {
            return (shapeType == "LigneDepense" || shapeType == "Intervention" || shapeType == "DemandeIntervention" || shapeType == "ElementParc" || shapeType == "Devis");
        }
        /// <summary>
        /// Synchronise les données Stocks
        /// </summary>
        /// <param name="lastSyncEntity">Date de derniere synchronsiation</param>
        protected void RecupererDonneesStock(DateTime? lastSyncEntity = null)
        {
            // A null or MinValue date means a full pull, and every local article row is set to
            // Actif = 0 before articles are fetched.
            if (!lastSyncEntity.HasValue || lastSyncEntity.Value == DateTime.MinValue)
            {
                SQLiteToolbox.Instance.GetDatabaseGenericValue<int>("UPDATE SQLiteModelArticle SET Actif = 0");
            }
            Filtre filtreArticle = new Filtre("Article");
            // The progress caller is created only when lastSyncEntity is null, not when it is
            // MinValue, so a MinValue pull runs without these messages.
            List<ModelBase> articles = GetObjects(filtreArticle, true, lastSyncEntity, lastSyncEntity == null ? new NotifyCaller() { Message1 = StringExtensions.UpperFirstChar(Trad.synchro_article) } : null);
            DataManager.Offline.Append(filtreArticle.ShapeType, articles);
            Filtre filtreStock = Filtres.GetRelQteArticleMagasinFiltre();
            List<ModelBase> stocks = GetObjects(filtreStock, true, lastSyncEntity, lastSyncEntity == null ? new NotifyCaller() { Message1 = StringExtensions.UpperFirstChar(Trad.synchro_stock) } : null);
            DataManager.Offline.Append(filtreStock.ShapeType, stocks);
            // On a full pull, the context's store list is rebuilt from the distinct MagasinId
            // values of the fetched stock rows, each cast to ModelRelQteArticleMagasin.
            if (lastSyncEntity == null || lastSyncEntity.Value == DateTime.MinValue)
            {
                ModelContextState ctxt = DataManager.AppData.LoadContext();
                ctxt.MesMagasins = stocks.Select(x => (x as ModelRelQteArticleMagasin).MagasinId).Distinct().ToArray();
                DataManager.AppData.SaveContext(ctxt);
            }

            // Pas d'update sur Stock car pas de vrai date de modif(il peut ne pas y en avoir)
            int nb = SQLiteToolbox.Instance.GetDatabaseGenericValue<int>("UPDATE SQLiteModelRelQteArticleMagasin SET Actif = 0 WHERE ArticleId NOT IN (SELECT Id FROM SQLiteModelArticle WHERE Actif = 1)");

            // The label is empty whenever a date was passed, MinValue included. Stores returned
            // here are excluded from the id pull below, which only fetches stores referenced by
            // stock rows and not returned by this filter.
            List<ModelBase> magasins = RecupererDonneesFiltrePartiel(Filtres.GetMagasinsFiltre(), lastSyncEntity.HasValue ? "" : StringExtensions.UpperFirstChar(Trad.synchro_magasin), false, false);
            IEnumerable<string> arrayUnionId = stocks.Select(x => (x as ModelRelQteArticleMagasin).MagasinId).Distinct().Except(magasins.Select(x => x.Id));
            RecupererDonnees("Magasin", arrayUnionId, "", "IdentifiantId");
            // Document files are requested for every article returned by this pass.
            RecupererDocumentFichier("Article", articles.Select(a => a.Id).ToList());
        }
        /// <summary>
        /// Fetches the records whose attribut matches the given ids, in pages of nb, through four
        /// parallel ranges. Null and empty ids are dropped first, and an empty list returns an
        /// empty result with no online call. For an IdentifiantId lookup that is not partial, any
        /// id the paged pull did not return is fetched alone with GetObject, and ids still not
        /// found are left out. notify, when given, is initialised with the total page count.
        /// </summary>
        private List<DomainObject> GetObjectsByIds(Filtre filtre, List<string> ids, string attribut = "IdentifiantId", bool strict = true, int nb = 200, bool partiel = false, NotifyCaller notify = null)
        {
            List<DomainObject> items = new List<DomainObject>();
            ids = ids.Where(x => !string.IsNullOrEmpty(x)).ToList();
            int count = ids.Count();
            if (count == 0)
            {
                return items;
            }
            // Ceiling division: 950 ids with nb 200 give 950 / 200 = 4 plus one for the remainder
            // 150, so 5 pages. nbPage is then 5 / 4 = 1, and the fourth range takes the remaining
            // 2 pages.
            int nbPageTotal = count % nb > 0 ? count / nb + 1 : count / nb;
            int nbPage = nbPageTotal / 4;
            // All four tasks share this read-only view of the id list.
            var readOnlyids = new ReadOnlyCollection<string>(ids);
      
            if (notify != null)
            {
                notify.Init(nbPageTotal);
            }
            // Result blocks the calling thread until all four tasks end, and a fault surfaces as
            // an AggregateException.
            try
            {
                // The count passed on is five times the number of ids. An exception from the
                // paged pull is swallowed only for an IdentifiantId lookup that is not partial,
                // where items stays empty and every id falls through to the one-by-one fetch below.
                items = PullServerDataAsync(filtre, readOnlyids, attribut, strict, nb, nbPage, nbPageTotal, count * 5, notify).Result;
            }
            catch (Exception)
            {
                if (partiel || attribut != "IdentifiantId")
                {
                    throw;
                }
            }
            if (attribut == "IdentifiantId")
            {
                if (!partiel)
                {
                    // Missing ids are found by comparing Id values. With 950 ids and 30 not
                    // returned, 30 single online fetches follow.
                    List<string> missing = ids.Except(items.Select(x => x.Id)).ToList();
                    if (missing.Count > 0)
                    {
                        foreach (string id in missing)
                        {
                            DomainObject o1 = DataManager.Online.GetObject<DomainObject>(filtre.ShapeType, id);
                            if (o1 != null)
                            {
                                items.Add(o1);
                            }
                        }
                    }
                }
            }
            return items;
        }
        /// <summary>
        /// Splits the pages into four consecutive ranges, each read by getObjectsByIdPages on its
        /// own task, and concatenates the results in range order. With fewer than four pages nbPage
        /// is 0, so the first three tasks get a page count of 0 and the fourth, starting at page 0,
        /// covers them all. All tasks share the same filtre, id collection and notify instances.
        /// </summary>
        private async Task<List<DomainObject>> PullServerDataAsync(Filtre filtre, System.Collections.ObjectModel.ReadOnlyCollection<string> readOnlyids, string attribut, 
            bool strict, int nb, int nbPage, int nbPageTotal, int count, NotifyCaller notify)
        {

            var t1 = new Task<List<DomainObject>>(() => getObjectsByIdPages(filtre, readOnlyids, attribut, strict, nb, 0, nbPage, count, notify));
            var t2 = new Task<List<DomainObject>>(() => getObjectsByIdPages(filtre, readOnlyids, attribut, strict, nb, nbPage, nbPage, count, notify));
            var t3 = new Task<List<DomainObject>>(() => getObjectsByIdPages(filtre, readOnlyids, attribut, strict, nb, nbPage * 2, nbPage, count, notify));
            var t4 = new Task<List<DomainObject>>(() => getObjectsByIdPages(filtre, readOnlyids, attribut, strict, nb, nbPage * 3, nbPageTotal - (3 * nbPage), count, notify));

            // The tasks are created cold and started here one after another, without waiting
            // between starts.
            t1.Start();
            t2.Start();
            t3.Start();
            t4.Start();

            // Awaiting in order means a fault in t1 is raised before the other results are read,
            // while the other tasks keep running.
            List<DomainObject> r1 = await t1;
            List<DomainObject> r2 = await t2;
            List<DomainObject> r3 = await t3;
            List<DomainObject> r4 = await t4;
            return r1.Concat(r2).Concat(r3).Concat(r4).ToList();
        }
    }
}
