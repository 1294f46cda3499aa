/*
 * Pulls purchasing, fleet and intervention records from the online data source into the offline
 * store, with one entity family per method. Most methods follow the same path: query Online with a
 * Filtre, Append the result offline under a shape name, then fetch dependent records either by ids
 * joined with '|' or through RecupererDonnees and GetObjectsByIds. The shared _reset flag controls
 * whether SyncDeleteHistoryTrace runs to remove offline rows that are no longer online; that pass
 * is skipped during a reset. Several methods also store the filter's result id list through
 * DataManager.AppData.SaveFiltre, and SyncParc calls WaitPendingTransaction between its stages.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using tools;
using core;
using dao;
using System.Diagnostics.CodeAnalysis;
using data;
using Xamarin.Forms;
using System.Threading;
using System.ServiceModel;
using SQLite;
using evrenix.mobility.Engine.Cultures;

namespace engine
{
    public partial class Sync
    {
        /// <summary>
        /// Fetches the establishment's purchase order lines, then their order headers, and appends
        /// both offline. Only lines whose Entete is loaded and whose status is CodeAttenteAR or
        /// CodeEnCours are returned, but every fetched line has already been appended by then.
        /// </summary>
        public List<LigneCommandeAchat> SyncCommandeAchatAdresseReception(Etablissement etablissement)
        {
            // Récupération des fiches LigneCommandeAchat en ligne
            this.RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(Trad.synchro_lignes_cmde_achat), "", SynchroEventArgs.EState.OnGoing, true);
            var objects = DataManager.Online.GetObjects(Filtres.GetLignesCommandesEtablissementFiltre(etablissement.GetUniqueId()));
            DataManager.Offline.Append("LigneCommandeAchat", objects);
            // Header ids are deduplicated so each order is requested once; lines with EnteteId A,
            // A, B give ["A","B"].
            var commandeAchatIds = objects.Select(x => ((LigneCommandeAchat)x).EnteteId).Distinct().ToList();
            // Récupération des CommandeAchat en ligne
            this.RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(Trad.synchro_cmde_achat), "", SynchroEventArgs.EState.OnGoing, true);
            // Aggregate throws on an empty sequence, so this guard is required; when there are no
            // lines, no header query is made.
            if (commandeAchatIds != null && commandeAchatIds.Any())
            {
                var data = new List<DomainObject>();
                // The ids are joined into one filter value, so ["A","B"] becomes "A|B". The list
                // created on the previous line is replaced here.
                data = DataManager.Online.GetObjects(Filtres.GetCommandesAchatsFiltre(commandeAchatIds.Aggregate((a, b) => a + '|' + b)));
                DataManager.Offline.Append("CommandeAchat", data);
            }

            // During a reset the deletion pass is skipped for both the line and header shapes.
            if (!_reset)
            {
                // Suppression des fiches LigneCommandeAchat non présentes en ligne
                this.SyncDeleteHistoryTrace(false, false, null, "LigneCommandeAchat", "CommandeAchat");
            }

            // A line with a null Entete is dropped rather than causing an error.
            return objects.OfType<LigneCommandeAchat>()
                        .Where(x => x.Entete != null && (x.Entete.StatutId == Referentiel.Statuts.CommandeAchat.CodeAttenteAR || x.Entete.StatutId == Referentiel.Statuts.CommandeAchat.CodeEnCours)).ToList();
        }

        /// <summary>
        /// Fetches the supplier's purchase requests, excluding idsExclus, then the delivery lines
        /// of those requests. It then sets QuantiteReceptionnee on each returned request to the sum
        /// of QuantiteAchatVente over the lines that reference it.
        /// </summary>
        public List<DemandeAchat> SyncDemandeAchatFournisseur(Etablissement fournisseur, string idsExclus)
        {
            // Récupération des fiches DemandeAchat en ligne
            this.RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(Trad.synchro_demandes_achats), "", SynchroEventArgs.EState.OnGoing, true);
            var objects = DataManager.Online.GetObjects(Filtres.GetDemandesAchatFournisseurFiltre(fournisseur.GetUniqueId(), idsExclus));
            DataManager.Offline.Append("DemandeAchat", objects);

            var liste = new  List<DomainObject>();
            // Aggregate would throw on an empty list. When there are no requests, liste stays
            // empty and no line query is made.
            if (objects != null && objects.Any())
            {
                // Request ids are joined with '|', e.g. "R1|R2", so all delivery lines come back
                // in one call.
                var ids = objects.Select(x => x.GetUniqueId()).Aggregate((a, b) => a + '|' + b);
                liste = DataManager.Online.GetObjects(Filtres.GetLignesLivraisonAchatFiltre(ids));
                DataManager.Offline.Append("LigneLivraisonAchat", liste);
            }
            
            if (!_reset)
            {
                // Suppression des fiches DemandeAchat non présentes en ligne
                this.SyncDeleteHistoryTrace(false, false, null, "DemandeAchat");
            }

            // The received quantity is computed on the returned instances after they have already
            // been appended offline.
            var demandeAchats = objects.OfType<DemandeAchat>().ToList();
            foreach (var demande in demandeAchats)
            {
                // The quantity is reset before summing, so it reflects only lines fetched in this
                // call. For example, two lines of 3 and 5 for one request give 8; a request with
                // no lines gives 0.
                demande.QuantiteReceptionnee = decimal.Zero;
                // Lines are matched when their DemandeAchatId equals the request's Id.
                var ligneDa = liste.Where(x => ((LigneLivraisonAchat)x).DemandeAchatId == demande.Id).ToList();
                if (ligneDa != null)
                {
                    foreach (LigneLivraisonAchat ligne in ligneDa)
                    {
                        demande.QuantiteReceptionnee += ligne.QuantiteAchatVente;
                    }
                }
            }
           
            return demandeAchats;
        }
        /// <summary>
        /// Works like SyncDemandeAchatFournisseur but filters by receiving establishment. It
        /// fetches no delivery lines and computes no received quantity.
        /// </summary>
        public List<DemandeAchat> SyncDemandeAchatAdresseReception(Etablissement etablissement, string idsExclus)
        {
            // Récupération des fiches DemandeAchat en ligne
            this.RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(Trad.synchro_demandes_achats), "", SynchroEventArgs.EState.OnGoing, true);
            var objects = DataManager.Online.GetObjects(Filtres.GetDemandesAchatEtablissementFiltre(etablissement.GetUniqueId(), idsExclus));
            DataManager.Offline.Append("DemandeAchat", objects);

            if (!_reset)
            {
                // Suppression des fiches DemandeAchat non présentes en ligne
                this.SyncDeleteHistoryTrace(false, false, null, "DemandeAchat");
            }

            return objects.OfType<DemandeAchat>().ToList();
        }
        /// <summary>
        /// Fetches delivery receipts with a fixed filter, then their lines by receipt id through
        /// GetObjectsByIds on the "Entete" attribute. Callers can pass syncHistoryTrace as false to
        /// skip the deletion pass.
        /// </summary>
        public void SyncLivraisonAchat(bool syncHistoryTrace = true)
        {
            // Récupération des fiches LivraisonAchat en ligne
            this.RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(Trad.synchro_livraison_achat), "", SynchroEventArgs.EState.OnGoing, true);
            var objects = DataManager.Online.GetObjects(Filtres.GetLivraisonAchatFiltre());
            DataManager.Offline.Append("LivraisonAchat", objects);
            var ids = objects.Select(l => l.Id).Distinct().ToList();
            // Récupération des LigneLivraisonAchat des LivraisonAchat en ligne
            this.RaiseSynchroEvent(0, core.StringExtensions.UpperFirstChar(Trad.synchro_lignes_livraison_achat), "", SynchroEventArgs.EState.OnGoing, true);
            var lignesDa = GetObjectsByIds("LigneLivraisonAchat", ids, "Entete");
            DataManager.Offline.Append("LigneLivraisonAchat", lignesDa);

            // The non-short-circuit & on two bools gives the same result as &&: deletion runs only
            // when not resetting and syncHistoryTrace is true.
            if (!_reset&syncHistoryTrace)
            {
                // Suppression des fiches LigneLivraisonAchat non présentes en ligne
                this.SyncDeleteHistoryTrace(false, false, null, "LigneLivraisonAchat", "LivraisonAchat");
            }
            
        }

        /// <summary>
        /// Works only when ProductVersionEvrenix is at least 440. It fetches OperationMaintenance
        /// rows matching the CodeParc pattern, then their related resources, tasks, instructions,
        /// counter readings and documents. Below that version it returns an empty array and fetches
        /// nothing.
        /// </summary>
        public IList<string> SyncGammesModeles(DateTime? lastSyncEntity = null)
        {
            if (EvrenixServices.ProductVersionEvrenix >= 440)
            {
                // récupération des gammes et modèles de la fiche mére

                var filtreOM = new Filtre("OperationMaintenance");
                filtreOM.AddFiltreAttribute("CodeParc", null, "0002%");
                var opFiltre = DataManager.Online.GetObjects (filtreOM);
                DataManager.Offline.Append("OperationMaintenance", opFiltre);
                if (opFiltre.Count > 0)
                {
                    // ids is a lazy sequence, so each RecupererDonnees call enumerates opFiltre
                    // again. It is materialised only for the document call.
                    var ids = opFiltre.Select(p => p.Id);

                    RecupererDonnees("RelRessourceOM", ids, attribute: "Operation");
                    RecupererDonnees("TacheOperation", ids, attribute: "Operation");
                    RecupererDonnees("ConsigneOperation", ids, attribute: "Operation");
                    RecupererDonnees("RelReleveCompteur", ids, attribute: "Operation");
                    // The comparison is strict, so at exactly 440 RelCompetence is not fetched. It
                    // is also absent from the returned shape list.
                    if (EvrenixServices.ProductVersionEvrenix >440)
                    {
                        RecupererDonnees("RelCompetence", ids, attribute: "OperationMaintenance");
                    }

                    RecupererDocumentFichier("OperationMaintenance", ids.ToList());
                }

                // The same five shape names are returned whether or not any operation was found.
                return new string[] {"OperationMaintenance", "RelRessourceOM", "TacheOperation", "ConsigneOperation", "RelReleveCompteur"};
            }

            return new string [] {};
        }
        /// <summary>
        /// Fetches counters whose SousTypeCompteur matches "()" through the incremental GetObjects,
        /// which is given lastSyncEntity. It returns the filter's ShapeType as the synced shape.
        /// </summary>
        public IList<string> SyncCompteurs(DateTime? lastSyncEntity = null)
        {
            var filtreCompteurs = new Filtre("CompteurMesure");
            filtreCompteurs.AddFiltreAttribute("SousTypeCompteur", "()");
            this.GetObjects(filtreCompteurs, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_compteurs) }, useFieldForNotify: true, bDateAsTimeStamp: true);

            return new string[] { filtreCompteurs.ShapeType };
        }

        /// <summary>
        /// Does nothing when affiche.modePresentationParc is "AUCUN", but it returns the same three
        /// shape names either way. Otherwise it refreshes fleet elements, rebuilds the saved "parc"
        /// filter result, and pulls related addresses, contracts, users, properties and documents.
        /// </summary>
        public IList<string> SyncParc(DateTime? lastSyncEntity = null)
        {
            if (ConfigurationManagerAccess.Manager.GetValue("affiche.modePresentationParc", "") != "AUCUN")
            {
                // The first fetch takes the elements with CodeParc "0002" and appends them
                // directly. It is limited to changes since lastSyncEntity when a real date is
                // given.
                var l = new Filtre("ElementParc");
                l.AddFiltreAttribute("CodeParc", "0002");
                if (lastSyncEntity != null && lastSyncEntity != DateTime.MinValue)
                {
                    l.AddFiltreAttribute("DateModif", lastSyncEntity);
                }
                var elemPere = DataManager.Online.GetObjects(l);
                DataManager.Offline.Append("ElementParc", elemPere);


                // Start time used only by the Timer monitoring entry on a full sync.
                System.DateTime dateParc = System.DateTime.Now;

                var filtreParc = new Filtre("ElementParc", "parc");
                filtreParc.AddFiltreAttribute("Actif", true);
                filtreParc.AddFiltreAttribute("TypeElementParc", null, "()", null, true);
                // The second fetch takes the active elements through the named "parc" filter. Each
                // result is cast to ModelElementParc.
                List<ModelElementParc> listeElementParc = this.GetObjects(filtreParc, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_parc) }, true, false).Cast<ModelElementParc>().ToList();
                // Null and DateTime.MinValue both mean a full sync. Monitoring is recorded only in
                // that case.
                if (lastSyncEntity == null || lastSyncEntity == DateTime.MinValue)
                {
                    Diagnostic.Monitoring(core.StringExtensions.UpperFirstChar(Trad.nb_parc_agenda), "NB", listeElementParc.Count);
                    Diagnostic.Monitoring(core.StringExtensions.UpperFirstChar(Trad.synchro_parc), "Timer", System.DateTime.Now.Subtract(dateParc), true);
                }
                // Type ids are built as class code + '#' + type code to match the
                // TypeElementParcId format. Spare-part and repairable types are excluded from the
                // filter results below.
                var pieceRechangeId = data.SCodeClasse.CL_TYPE_ELEMENT_PARC.Code + '#' + Referentiel.CodeLibelles.TypeElementParc.CodePieceRechange;
                var reparabableId = data.SCodeClasse.CL_TYPE_ELEMENT_PARC.Code + '#' + Referentiel.CodeLibelles.TypeElementParc.CodeReparable;
                // Incremental branch: new elements are merged into the previously saved "parc"
                // result. An element is added only when no kept element's CodeParc is a prefix of
                // its own.
                if (lastSyncEntity != null && lastSyncEntity != DateTime.MinValue)
                {
                    if (listeElementParc.Count > 0)
                    {
                        var lstFiltres = DataManager.AppData.GetFiltres();
                        // If no filter named like filtreParc was saved before, this branch updates
                        // nothing.
                        var filtreParcOld = lstFiltres.FirstOrDefault(x => x.Name == filtreParc.Name);
                        if (filtreParcOld != null)
                        {
                            var lstOldResults = filtreParcOld.Results;
                            var elems = DataManager.Offline.GetObjectsById<ElementParc>("ElementParc", lstOldResults);

                            // lstCodeParcs holds the sorted codes of the elements already in the
                            // saved result. Candidates are then limited to active elements with a
                            // code that does not start with "000" and a type other than spare part
                            // or repairable, ordered by CodeParc.
                            var lstCodeParcs = elems.Select(x => x.CodeParc).ToList();
                            lstCodeParcs.Sort();
                            // filtrage éléments moissonnés au-dessus des élements parcs nouveaux
                            listeElementParc = listeElementParc.Where(x => x.Actif && x.CodeParc != null && !x.CodeParc.StartsWith("000") && x.TypeElementParcId != pieceRechangeId && x.TypeElementParcId != reparabableId).OrderBy(x => x.CodeParc).ToList();

                            // For each candidate the sorted codes are scanned. A prefix match
                            // marks it as covered, and the scan stops at the first kept code that
                            // sorts after it. Example: kept ["A01","B02"]; "A0105" starts with
                            // "A01" and is skipped; "A02" passes "A01", sorts before "B02", stops,
                            // and is added.
                            foreach (var ep in listeElementParc)
                            {
                                bool bContinue = false;
                                foreach (string cp in lstCodeParcs)
                                {
                                    if (ep.CodeParc.StartsWith(cp))
                                    {
                                        bContinue = true;
                                        break;
                                    }
                                    else
                                    {
                                        if (ep.CodeParc.CompareTo(cp) == -1)
                                            break;
                                    }
                                }
                                if (!bContinue)
                                {
                                    // The added code joins the list, which is re-sorted. Because
                                    // candidates arrive in CodeParc order, a later candidate that
                                    // starts with this code is then skipped.
                                    lstOldResults.Add(ep.Id);

                                    lstCodeParcs.Add(ep.CodeParc);
                                    lstCodeParcs.Sort();
                                }
                            }

                            // lstOldResults is the old filter's own Results list, modified in
                            // place and saved with a new DateRecuperation.
                            filtreParc.SetResults(lstOldResults);
                            filtreParc.DateRecuperation = DateTime.Now;
                            DataManager.AppData.SaveFiltre(filtreParc);
                        }
                    }
                }
                else
                {
                    // Full-sync branch: only root candidates are kept. A root is either at the
                    // lowest Niveau or has a PereId that is not among the fetched ids.
                    if (listeElementParc.Count > 0)
                    {
                        // The id set is built before the type and status filter. A child whose
                        // parent was fetched but filtered out still counts as having a parent and
                        // is kept only at the minimum level.
                        var hash = new HashSet<string>();
                        foreach (var ep in listeElementParc)
                        {
                            hash.Add(ep.Id);
                        }
                        listeElementParc = listeElementParc.Where(x => x.Actif && x.CodeParc != null && !x.CodeParc.StartsWith("000") && x.TypeElementParcId != pieceRechangeId && x.TypeElementParcId != reparabableId).ToList();
                        // niveauMin falls back to 0 when the filter leaves nothing. Levels 2, 3, 3
                        // give 2.
                        var niveauMin = ((listeElementParc != null && listeElementParc.Count > 0) ? listeElementParc.Min(x => x.Niveau) : 0);
                        // filtrages nouveaux éléments parcs au-dessous des élements parcs existants
                        var listeFiltrage = listeElementParc.FindAll(x => x.Niveau == niveauMin || hash.Contains(x.PereId) == false);
                        var techId = data.SCodeClasse.CL_TYPE_ELEMENT_PARC.Code + '#' + Referentiel.CodeLibelles.TypeElementParc.CodeTechMachine;
                        var adresseId = data.SCodeClasse.CL_TYPE_ELEMENT_PARC.Code + '#' + Referentiel.CodeLibelles.TypeElementParc.CodeAdresse;
                        var surTechId = data.SCodeClasse.CL_TYPE_ELEMENT_PARC.Code + '#' + Referentiel.CodeLibelles.TypeElementParc.CodeSurTech;
                        var surAdresseId = data.SCodeClasse.CL_TYPE_ELEMENT_PARC.Code + '#' + Referentiel.CodeLibelles.TypeElementParc.CodeSurAdresse;
                        // If any root is an address, over-tech or over-address element, roots of
                        // the technical-machine type are removed.
                        bool bSurAdresse = listeFiltrage.Exists(x => x.TypeElementParcId == adresseId || x.TypeElementParcId == surTechId || x.TypeElementParcId == surAdresseId);
                        if (bSurAdresse)
                        {
                            listeFiltrage = listeFiltrage.FindAll(x => x.TypeElementParcId != techId);
                        }
                        // Ids are deduplicated, and an empty list is stored when nothing remains.
                        filtreParc.SetResults(listeFiltrage.Count > 0 ? listeFiltrage.Select(x => x.Id).Distinct().ToList() : new System.Collections.Generic.List<string>());
                        filtreParc.DateRecuperation = DateTime.Now;
                        DataManager.AppData.SaveFiltre(filtreParc);
                    }
                    else
                    {
                        // listeElementParc is empty here, so the saved result is an empty list.
                        // DateRecuperation is not set in this case.
                        filtreParc.SetResults(listeElementParc.Select(x => x.Id).ToList());
                        DataManager.AppData.SaveFiltre(filtreParc);
                    }
                }
                // The element list is cleared before the later stages run.
                listeElementParc.Clear();
                SQLiteToolbox.Instance.WaitPendingTransaction();

                // Unk registre points de mesures sur synchronisation structure uniquement
                if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch")
                {
                    // Inside the branch for one specific application name, meter reading history
                    // is pulled only when GestionReleveLibre is set. It covers readings from one
                    // month before today onwards.
                    if (GestionReleveLibre)
                    {
                        var filtreHistoriqueCompteurMesure = new Filtre("HistoriqueCompteurMesure");
                        filtreHistoriqueCompteurMesure.AddFiltreAttribute("ProprieteDesc", null, "()", null, true);
                        filtreHistoriqueCompteurMesure.AddFiltreAttribute("DateHeure", System.DateTime.Today.AddMonths(-1));
                        this.GetObjects(filtreHistoriqueCompteurMesure, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_releves) }, useFieldForNotify: true, bDateAsTimeStamp: true);
                    }
                    // Addresses, contracts, fleet instructions and their activation contexts are
                    // each pulled incrementally with lastSyncEntity.
                    var filtreAdresse = new Filtre("Etablissement");
                    this.GetObjects(filtreAdresse, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_adresse) }, useFieldForNotify: true, bDateAsTimeStamp: true);

                    var filtreContrat = new Filtre("Contrat");
                    this.GetObjects(filtreContrat, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_contrat) }, useFieldForNotify: true, bDateAsTimeStamp: true);

                    var filtreConsigneParc = new Filtre("ConsigneParc");
                    this.GetObjects(filtreConsigneParc, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_consigne_parc) }, useFieldForNotify: true, bDateAsTimeStamp: true);

                    var filtreContexteActivation = new Filtre("ContexteActivation");
                    filtreContexteActivation.AddFiltreAttribute("ConsigneParc", null, "()", null, true);
                    this.GetObjects(filtreContexteActivation, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_consigne_parc) }, useFieldForNotify: true, bDateAsTimeStamp: true);


                    // An empty value or "*" means no role restriction. Any other value is passed
                    // as the RoleUsager filter.
                    string rolesUsager = ConfigurationManagerAccess.Manager.GetValue("synchro.parc.roleUSAGER", "");

                    var filtreRU = new Filtre("RelUsager");

                    if (!string.IsNullOrEmpty(rolesUsager) && !rolesUsager.Equals("*")) filtreRU.AddFiltreAttribute("RoleUsager", rolesUsager);

                    // recuperationFiltres is false, so the result is appended explicitly. Each
                    // item is cast to ModelRelUsager, and the distinct UsagerId values are used to
                    // fetch Personne by IdentifiantId.
                    var lstru = this.GetObjects(filtreRU, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_usagers) }, recuperationFiltres: false, useFieldForNotify: true, bDateAsTimeStamp: true);
                    DataManager.Offline.Append(filtreRU.ShapeType, lstru);
                    var ids = lstru.Select(ru => ((ModelRelUsager)ru).UsagerId).Distinct().ToList();
                    RecupererDonnees("Personne", ids, attribute: "IdentifiantId");

                    SQLiteToolbox.Instance.WaitPendingTransaction();
                    // SyncComplementsParc reads RelPropriete rows from the local SQLite store, so
                    // pending writes are awaited before it runs and again afterwards.
                    this.SyncComplementsParc(lastSyncEntity);
                    SQLiteToolbox.Instance.WaitPendingTransaction();


                    // Element documents are fetched on a reset or an incremental sync. A first
                    // full sync without reset instead raises a Stop event at 100.
                    if ((_reset) || (lastSyncEntity != null && lastSyncEntity != DateTime.MinValue))
                    {
                        RecupererDocumentFichier("ElementParc", null, lastSyncEntity);
                        SQLiteToolbox.Instance.WaitPendingTransaction();
                    }
                    else
                    {
                        this.RaiseSynchroEvent(100d, "", "", SynchroEventArgs.EState.Stop, true);
                    }
                }
                else
                {
                    // structure sans enfant pour mobilité autres applis
                    var filtreAdresse = new Filtre("Etablissement");
                    // Other applications receive only the establishments flagged
                    // AdresseLivraisonIntervention.
                    filtreAdresse.AddFiltreAttribute("AdresseLivraisonIntervention", true);
                    this.GetObjects(filtreAdresse, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_adresse) }, useFieldForNotify: true, bDateAsTimeStamp: true);
                    SQLiteToolbox.Instance.WaitPendingTransaction();
                }

                // In both branches, the current user's own establishment is fetched by
                // EtablissementId and appended.
                var etabProprietaire = DataManager.Online.GetObject<DomainObject>("Etablissement", this.CurrentUser.EtablissementId);
                DataManager.Offline.Append("Etablissement", etabProprietaire);
            }


            // SectionBudgetaire is listed in the returned names but is not fetched by this method.
            return new string[] { "ElementParc", "Etablissement", "SectionBudgetaire" };
        }

        /// <summary>
        /// Runs only when the local RelPropriete table holds rows linked to an element type or
        /// perspective. It then builds a ProprieteValeur filter for current, non-history
        /// ElementParc values, narrowed by property ids when online RelPropriete rows exist.
        /// </summary>
        public void SyncComplementsParc(DateTime? lastSyncEntity = null)
        {
            string query = "SELECT * FROM SQLiteModelRelPropriete Where (TypeElementParcId is not NULL OR ElementPerspectiveId is not NULL)";
            var relProps = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("RelPropriete", query).OfType<RelPropriete>().ToList();
            if (relProps.Count > 0)
            {
                var filtreRel = new Filtre("RelPropriete");
                filtreRel.AddFiltreAttribute("VuEvrenixDeporte", null, false);
                var objectsFiltre = DataManager.Online.GetObjects<RelPropriete>(filtreRel).Where(p => p.TypeElementParcId != null || p.ElementPerspectiveId != null).ToList();
                var filtreProp = new Filtre("ProprieteValeur");
                filtreProp.AddFiltreAttribute("Shapetype", "ElementParc");
                filtreProp.AddFiltreAttribute("Historique", false);
                if (objectsFiltre.Count > 0)
                {
                    var current = relProps.Select(x => x.ProprieteId).Distinct().ToList();
                    var filtered = objectsFiltre.Select(x => x.ProprieteId).Distinct().ToList();
                    // When online has fewer distinct property ids than local, for example 3
                    // against 5, the online ids "p1|p2|p3" are used with the fifth argument set to
                    // true. Otherwise the local ids are used. If no online rows match, no
                    // Description condition is added.
                    if (filtered.Count < current.Count)
                    {
                        filtreProp.AddFiltreAttribute("Description", null, filtered.Aggregate((a, b) => a + '|' + b), null, true);
                    }
                    else
                    {
                        filtreProp.AddFiltreAttribute("Description", current.Aggregate((a, b) => a + '|' + b));
                    }
                }

                // A page size of 24000 is set only for VeryGood or Excellent signal. Otherwise
                // null is passed through.
                int? numberOfRecordsPerRequest = null;
                if (AppManagerAccess.Manager.SignalStrenght() == ESignalStrength.VeryGood || AppManagerAccess.Manager.SignalStrenght() == ESignalStrength.Excellent)
                {
                    numberOfRecordsPerRequest = 24000;
                }

                this.GetObjects(filtreProp, true, lastSyncEntity, new NotifyCaller { Message1 = core.StringExtensions.UpperFirstChar(Trad.synchro_complement_parc) }, useFieldForNotify: true, bDateAsTimeStamp: true, taillePage: numberOfRecordsPerRequest);

            }
        }

        /// <summary>
        /// Fetches the requested interventions, appends them and saves the filter's id list. It
        /// then hands all ids to SyncInterventionData, with a result list that is emptied for recap
        /// filters or names containing "puits" or "historique".
        /// </summary>
        public virtual void SyncInterventions(Filtre filtre, bool avecDonneesParentes = true, bool avecDonneesAssociees = true, bool avecPanier =true)
        {
            var lastSync = DataManager.AppData.LoadContext().DateSynchro;
            // Récupération de l'InterventionId voulu
            var prestationObjects = DataManager.Online.GetObjects(filtre);
            DataManager.Offline.Append(filtre.ShapeType, prestationObjects);
            filtre.SetResults(prestationObjects.Select(x => x.Id).ToList());
            DataManager.AppData.SaveFiltre(filtre);

            // Filtrage
            var pairsFiltered = prestationObjects.Select(p => p.Id).ToList();
            var resultList = pairsFiltered;
            // The ?. with == true treats a null Name as not matching.
            if (filtre.Recapitulatif || filtre.Name?.Contains("puits") == true || filtre.Name?.Contains("historique") == true)
            {
                resultList = new List<string>();
            }

            // default(DateTime) is passed as the date argument, together with the fixed trailing
            // true.
            SyncInterventionData(pairsFiltered, resultList, avecDonneesParentes, avecDonneesAssociees, default(DateTime),true);
        }


        /// <summary>
        /// Runs the filter, appends the results and saves their ids without setting
        /// DateRecuperation.
        /// </summary>
        public virtual void SyncFiltre(Filtre filtre)
        {
            var objects = DataManager.Online.GetObjects(filtre);
            DataManager.Offline.Append(filtre.ShapeType, objects);
            filtre.SetResults(objects.Select(x => x.Id).ToList());
            DataManager.AppData.SaveFiltre(filtre);
        }

        /// <summary>
        /// Like SyncFiltre but also stamps DateRecuperation. It then optionally pulls
        /// RelCompetence, only above version 440, and parent data for the fetched request ids.
        /// </summary>
        public virtual void SyncDemandesInterventions(Filtre filtre, bool avecDonneesParentes = true, bool avecDonneesAssociees = true)
        {
            // Récupération de la filtre voulue
            var objects = DataManager.Online.GetObjects(filtre);
            DataManager.Offline.Append(filtre.ShapeType, objects);
            filtre.SetResults(objects.Select(x => x.Id).ToList());
            filtre.DateRecuperation = DateTime.Now;
            DataManager.AppData.SaveFiltre(filtre);

            if (avecDonneesAssociees)
            {
                // Récupération des RelCompetence des demandes d'intervention
                if (service.EvrenixServices.ProductVersionEvrenix > 440)
                {
                    RecupererDonnees("RelCompetence", objects.Select(p => p.Id).ToList(), attribute: "DemandeIntervention");
                }
            }
            if (avecDonneesParentes)
            {
                // Récupération des données parentes des prestations pour l'affichage étendu des détails
                RecupererDonneesParentesDemandeIntervention(objects.Select(p => p.Id).ToList());
            }
        }
    }
}
