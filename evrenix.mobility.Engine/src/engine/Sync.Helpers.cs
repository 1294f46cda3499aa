/*
 * Supplies the Sync engine with lookups from the offline store and with an incremental,
 * per-shape-type update routine. The lookups return lists of fault types, cause types, maintenance
 * subtypes, resource persons, subcontractors and parc elements, and they collect establishment ids
 * without duplicates. UpdateEntity loads the saved context and picks the last sync date for one
 * shape type. It then runs a caller-supplied download such as UpdateRelPropriete, syncs the
 * deletion history for the shape types that download returns, and stores the new date.
 * GetLastSynchroInfo and GetFailedSyncData read the same saved context and save states, so the
 * sync outcome can be reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using data;
using tools;
using dao;
using service;
using System.Threading;
using SQLite;
using evrenix.mobility.UIKit;
using evrenix.mobility.Engine.Cultures;
using core;
using System.Xml.Serialization;
using evrenix.mobility.Engine;

namespace engine
{
    public partial class Sync
    {
        #region Variables
        /// <summary>
        /// These are parsed once when the type initializes. Version compares component by
        /// component, so 4.50.10000.0 counts as above 4.50.8333.0 even though it is longer as text.
        /// </summary>
        public static readonly Version LOD_HISTORIQUE_BO_MIN_VERSION = Version.Parse("4.50.4850.0"); // version du BO au delà de laquelle l'historique LOD est synchronisé
        public static readonly Version LOD_BO_SYNC_PANIER_HISTO_RENAMED_VERSION = Version.Parse("4.50.8202.0"); // version du BO au delà de laquelle le nom de la ressource dans l'historique de panier est le nom du matériel utilisé.
        public static readonly Version BO_EDITION_ILLUSTRATION_PARC_VERSION = Version.Parse("4.50.8333.0"); // version du BO à partir de laquelle il est possible de modifier l'illustration d'un parc dans l'édition mécanique et d'importer des illustrations / fiches techniques directement vers le BO via l'application mobile.

        /// <summary>
        /// These process-wide flags are shared by every caller of Sync, and all of them start
        /// false.
        /// </summary>
        public static bool BackgroundCheckFichiers = false;
        public static bool BackgroundCheckParcs = false;
        public static bool BackgroundCheckCompteurs = false;
        public static bool BackgroundCheckStocks = false;
        public static bool BackgroundCheckReferentiels = false;
        public static bool BackgroundCheckRecapitulatif = false;
        public static bool BackgroundCheckComplements = false;
        public static bool BackgroundCheckCataloguePrix = false;
        public static bool BackgroundCheckFournisseurComptoir = false;
        public static bool BackgroundCheckOptions = false;

        // Liste des shapeTypes à resetter a chaque synchronisation. Permet de marquer tous les éléments comme Dirty dans RIO.
        public static List<string> DEFAULT_SHAPETYPES_RESET = new List<string>(new string[] { "DemandeIntervention", "Intervention", "PeriodeAstreinte", "Disponibilite", "RelDocumentFichier", "ConsigneIntervention", "ProprieteValeur", "RelPropriete", "ConsigneParc", "LigneDepense", "HistoriqueCompteurMesure", "SousLigneDepense", "TacheIntervention", "LigneLivraisonAchat", "LivraisonAchat", "Devis", "LigneDevis", "LigneCommandeAchat", "CommandeAchat", "DemandeAchat" });
        /// <summary>
        /// RelPropriete appears both in this list and in the reset list above.
        /// </summary>
        public static List<string> DEFAULT_SHAPETYPES_UPDATE = new List<string>(new string[] { "Fichier", "ElementParc", "RelQteArticleMagasin", "CodeLibelle", "RelPropriete", "CompteurMesure" });

        // Dictionnaire des dependances d'objets pour la mise a jour pour qu'ils soient au courant des modifs de mise a jour
        public static Dictionary<string, string> CollectionToUpdate = new Dictionary<string, string>();

        // Priorité de téléchargement des objets : à la base l'ordre alphabétique est utilisé (ce dico est donc vide). Il est possible de demander 
        // à la synchro de remonter en priorité certains ShapeType. Par exemple : Les Interventions doivent systématique être téléchargées au début 
        // pour des problématiques d'indisponibilités temporaires.
        public static Dictionary<string, int> DownloadPriority = new Dictionary<string, int>() {
                { "Intervention", 10 },
                { "OperationMaintenance", 20 },
                { "ElementParc", 30 }
        };

        #endregion 

        #region Constructeur
        /// <summary>
        /// A single static instance, created when the type initializes.
        /// </summary>
        protected static Sync _engine = new Sync();
        #endregion

	#region Methodes
        #region Get
        /// <summary>
        /// Merges the ids from the profit centre and then from the address, each expanded by
        /// GetEtablissementsId, and drops duplicates. For example, a centre C1 and an address A1
        /// that are both in group G give [C1, G, A1]. A null parc, or a parc with neither link,
        /// gives an empty list.
        /// </summary>
        public List<string> GetEtablissementsDemandeurs(ElementParc parc)
        {
            List<string> result = new List<string>();
            if (parc != null)
            {
                if (parc.CentreProfitId != null)
                {
                    DistinctAddRange(result, GetEtablissementsId(parc.CentreProfit));
                }
                if (parc.AdresseId != null)
                {
                    DistinctAddRange(result, GetEtablissementsId(parc.Adresse));
                }
            }
            return result;
        }
        
        public static List<CodeLibelle> GetTypesPanne()
        {
            // TypesPanne holds CodeLibelle ids separated by '|'. For example, "P1|P2" becomes two
            // ids that are looked up together. A missing Parametre or a null field gives an empty
            // array, so an empty list is returned without a query.
            Parametre parametre = data.DataManager.Offline.GetObject<Parametre>(new Filtre("Parametre"));
            string[] elements = parametre?.TypesPanne?.Split('|') ?? new string[0];
            
            if (elements.Length == 0) return new List<CodeLibelle>();

            return DataManager.Offline.GetObjectsById<CodeLibelle>("CodeLibelle", elements).ToList();
        }

        public static List<CodeLibelle> GetTypesCause() => data.DataManager.Offline.GetObjects<CodeLibelle>(Filtres.GetCodeLibelleFiltre(SCodeClasse.CL_DIAG_CAUSE));

        /// <summary>
        /// Builds the list in this order: the establishment's own id, then its group. In service
        /// mode it then adds the client establishment and that client's group. A null establishment
        /// gives an empty list.
        /// </summary>
        public static List<string> GetEtablissementsId(Etablissement etablissement)
        {
            List<string> result = new List<string>();
            if (etablissement != null)
            {
                result.Add(etablissement.Id);
                if (etablissement.EtablissementGroupeId != null)
                {
                    DistinctAdd(result, etablissement.EtablissementGroupeId);
                }
                if (EvrenixServices.ModeService)
                {
                    if (etablissement.EtablissementClientId != null)
                    {
                        DistinctAdd(result, etablissement.EtablissementClientId);
                        // EtablissementClient is dereferenced whenever its id is set.
                        if (etablissement.EtablissementClient.EtablissementGroupeId != null)
                        {
                            DistinctAdd(result, etablissement.EtablissementClient.EtablissementGroupeId);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Does nothing when either list is null. Otherwise it adds each element through
        /// DistinctAdd, so the rules on null, empty and duplicate values apply to every element.
        /// </summary>
        public static void DistinctAddRange<T>(List<T> liste, List<T> elements)
        {
            if (liste == null) return;
            if (elements == null) return;
            elements.ForEach(e => DistinctAdd(liste, e));
        }

        /// <summary>
        /// Skips null elements, empty strings and values already present, compared with the list's
        /// default equality. Adding "E1" to [E1] leaves the list unchanged.
        /// </summary>
        public static void DistinctAdd<T>(List<T> liste, T element)
        {
            if (liste == null) return;
            if (element == null) return;
            if (typeof(T) == typeof(string) && String.IsNullOrEmpty(element as string)) return;
            if (liste.Contains(element)) return;
            liste.Add(element);
        }

        /// <summary>
        /// With no maintenance type, every subtype is returned unfiltered. Otherwise a subtype is
        /// kept only if it is not hidden and its parent's code equals the type's code. A null
        /// visibility condition counts as visible.
        /// </summary>
        public static List<DomainObject> GetSousTypesMaintenance(ref Filtre filtre, CodeLibelle typeMaintenance)
        {
            List<DomainObject> objects = data.DataManager.Offline.GetObjects<DomainObject>(Filtres.GetCodeLibelleFiltre(SCodeClasse.CL_SUB_TYPE_MAINTENANCE));

            if (typeMaintenance == null) return objects;

            List<DomainObject> result = new List<DomainObject>();
            // Each item is cast to CodeLibelle as the loop iterates.
            foreach (CodeLibelle codeLibelle in objects)
            {
                if ((codeLibelle.EvrenixVisibilityCondition == null || !codeLibelle.EvrenixVisibilityCondition.Hidden) && (codeLibelle?.Parent?.Code == typeMaintenance.Code))
                {
                    result.Add(codeLibelle);
                }
            }
            return result;
        }

        public List<DomainObject> GetPersonnesRessources()
        {
            Filtre filtre = new Filtre("Personne");
            // The value is passed as the string form of true, and the ${Site} token is passed as
            // written. Inactive persons are removed in memory after the query.
            filtre.AddFiltreAttribute("Ressource", null, true.ToString());
            filtre.AddFiltreAttribute("Etablissement", null, "${Site}");
            List<DomainObject> personnes = data.DataManager.Offline.GetObjects<DomainObject>(filtre).Where(o => o.Actif).ToList();

            return personnes;
        }
        
        public static List<Personne> GetSousTraitant()
        {
            Filtre fournisseurFiltre = new Filtre("RelFournisseur");

            // Uses the current user's establishment, and falls back to the ${Site} token when
            // there is no user.
            fournisseurFiltre.AddFiltreAttribute("SiteImpute", Engine.CurrentUser?.EtablissementId ?? "${Site}");

            List<RelFournisseur> fournisseurs = data.DataManager.Offline.GetObjects<RelFournisseur>(fournisseurFiltre);
            IEnumerable<string> fournisseurIds = fournisseurs.Select(f => f.FournisseurId).Distinct();

            // This guard is needed because Aggregate throws on an empty sequence. Supplier ids F1,
            // F1 and F2 collapse through Distinct to "F1|F2", which is used as one Etablissement
            // filter value.
            if (fournisseurIds.Count() > 0)
            {
                Filtre personnefiltre = new Filtre("Personne");
                personnefiltre.AddFiltreAttribute("Ressource", true);
                personnefiltre.AddFiltreAttribute("Etablissement", fournisseurIds.Aggregate((a, b) => a + "|" + b));
                personnefiltre.AddFiltreAttribute("Actif", true);
                List<Personne> fournisseursPersonnes = data.DataManager.Offline.GetObjects<Personne>(personnefiltre);
                return fournisseursPersonnes;
            }
            else
            {
                return new List<Personne>();
            }
        }
        #endregion
        #region Update
        /// <summary>
        /// The update callback gets the last sync date for entityShapeType and returns the shape
        /// types whose deletion history must then be synced. The flag callback is invoked with
        /// false on a network or processing failure.
        /// </summary>
        public void UpdateEntity(string entityShapeType, Func<DateTime, IList<string>> update, Action<bool> flag)
        {
            // on suspend les notifications par le system
            // sinon on a la relance a chaque update offline
            // le but:le savestate relance une opération synchronisation qui vient reappeler le lastsync entity (mid life crisis)
            EvrenixServices.SuspendNotify();
            try
            {
                DateTime dbt = DateTime.Now;
                // If the ping fails, the method returns before the context is touched. The finally
                // block still resumes notifications and raises the Stop event.
                if (!EvrenixServices.Ping())
                {
                    flag(false); // reseau pas bon, on laisse le lastSync courant, et on drop l'appel
                    return;
                }
                ModelContextState context = DataManager.AppData.LoadContext();
                // The new date is taken before the download runs. Objects changed while it is in
                // progress therefore fall after the stored trace and are fetched again on the next
                // call.
                DateTime dateSynchro = DateTime.Now;
                DateTime lastSyncEntity = context.DateSynchro;

                //Si la date de trace n'existe pas dans le context, on va chercher la date de synchro la plus récente
                if (context.DateTraces != null)
                {
                    // A per-shape-type trace takes precedence over the global DateSynchro.
                    ModelContextState.UpdateTrace updateTrace = context.DateTraces.Find(x => x.ShapeType == entityShapeType);
                    if (updateTrace != null) { lastSyncEntity = updateTrace.Date; }
                }
                // A date of MinValue means no sync has happened yet. The method then returns
                // without downloading or saving, though the finally block still runs.
                if (lastSyncEntity == DateTime.MinValue) return;
                IList<string> shapeTypesDeletedHistory = update.Invoke(lastSyncEntity);
                if (shapeTypesDeletedHistory != null)
                    SyncDeleteHistoryTrace(false, true, null, shapeTypesDeletedHistory.ToArray());
                if (context.DateTraces == null) context.DateTraces = new List<ModelContextState.UpdateTrace>();
                ModelContextState.UpdateTrace trace = context.DateTraces.Find(x => x.ShapeType == entityShapeType);
                if (trace != null)
                { trace.Date = dateSynchro; }
                else { context.DateTraces.Add(new ModelContextState.UpdateTrace() { ShapeType = entityShapeType, Date = dateSynchro }); }
                // The context is saved only after the download and the deletion-history sync both
                // complete. An exception skips the save, so the next call reuses the previous
                // date.
                DataManager.AppData.SaveContext(context);
                tools.Diagnostic.Monitoring($"{Trad.synchro_mise_a_jour.UpperFirstChar()} {entityShapeType}", "Timer", DateTime.Now.Subtract(dbt), true);
            }
            catch (Exception ex)
            {
                // on plonge a la racine
                for (Exception innerEx = ex; innerEx.InnerException != null; innerEx = innerEx.InnerException) ;
                {
                }
                // Any exception from the ping, context, callback or save ends here and is reported
                // through flag(false).
                flag(false);
                return;
            }
            finally
            {
                EvrenixServices.ResumeNotify();
                // The Stop event at 100 is raised on every exit path, including both early
                // returns.
                RaiseSynchroEvent(100d, "", "", SynchroEventArgs.EState.Stop);
            }
            return;
        }

        /// <summary>
        /// Looks up the stored filter by Id when one is set, and by Name otherwise. Without a match
        /// it returns an empty list rather than querying.
        /// </summary>
        public List<DomainObject> GetParc()
        {
            Filtre filtre = new Filtre("ElementParc", "parc");
            List<Filtre> filtres = DataManager.AppData.GetFiltres();

            Filtre filtresAppData = null;
            if (!String.IsNullOrEmpty(filtre.Id))
            {
                filtresAppData = filtres.Find(x => x.Id == filtre.Id);
            }
            else
            {
                filtresAppData = filtres.Find(x => x.Name == filtre.Name);
            }
            if (filtresAppData == null) { return new List<DomainObject>(); }

            return DataManager.Offline.GetObjects<DomainObject>(filtresAppData);
        }
        #endregion
        #region Load
        /// <summary>
        /// Returns null when no context exists or when LastSynchroDate is still MinValue, that is,
        /// when no sync has been recorded.
        /// </summary>
        public static SynchroInfo GetLastSynchroInfo()
        {
            ModelContextState context = DataManager.AppData.LoadContext();
            if (context == null) { return null; }
            else { if (context.LastSynchroDate == DateTime.MinValue) { return null; } }

            SynchroInfo result = new SynchroInfo() { Date = context.LastSynchroDate, Resultat = context.LastSynchroResult, Message = context.LastSynchroMessage };

            return result;
        }

        public static IList<SaveState> GetFailedSyncData()
        {
            // Keeps the save states that have an error, except ModificationStates for
            // HistoryTrace, and orders them oldest first. The result is never null.
            var notsyncdatas = DataManager.AppData.GetSaveStates().Values.Where(args => args.Erreur && !(args is ModificationState mstate && mstate.ShapeType == "HistoryTrace"))?.OrderBy(args => args.DateCreation);
            List<SaveState> notsyncList = notsyncdatas?.ToList();
            if (notsyncList == null) { notsyncList = new List<SaveState>(); }

            return notsyncList;
        }


        /// <summary>
        /// Its signature matches the update callback of UpdateEntity, which supplies
        /// lastSyncEntity. It first appends the ProprieteDesc records modified since that date.
        /// </summary>
        public IList<String> UpdateRelPropriete(DateTime lastSyncEntity)
        {
            Filtre filtreProprieteDesc = new Filtre("ProprieteDesc");
            filtreProprieteDesc.AddFiltreAttribute("DateModif", lastSyncEntity);
            List<DomainObject> propriétésDesc = DataManager.Online.GetObjects(filtreProprieteDesc);
            if (propriétésDesc != null) DataManager.Offline.Append("ProprieteDesc", propriétésDesc);



            // On sync d'abord les RelPropriete deportées
            Filtre filtreDeporte = new Filtre("RelPropriete");
            filtreDeporte.AddFiltreAttribute("VuEvrenixDeporte", null, true);
            filtreDeporte.AddFiltreAttribute("DateModif", lastSyncEntity);
            List<DomainObject> chargedDeportePropriete = DataManager.Online.GetObjects(filtreDeporte);
            // A null result with no network throws, and UpdateEntity catches that exception and
            // reports false.
            if (chargedDeportePropriete == null && !EvrenixServices.Ping()) throw new ArgumentNullException("Online Get Objects", "The application couldn't communicate properly with the server (network was probably lost during the operation)");
            DataManager.Offline.Append("RelPropriete", chargedDeportePropriete);

            // Et ensuite le reste
            filtreDeporte.AddFiltreAttribute("VuEvrenixDeporte", null, false);
            // The same filter is reused with VuEvrenixDeporte switched to false. Matching records
            // are removed from the offline store by their Model instead of appended.
            List<DomainObject> chargedPropriete = DataManager.Online.GetObjects(filtreDeporte);
            if (chargedPropriete != null && chargedPropriete.Count > 0)
                DataManager.Offline.Remove("RelPropriete", chargedPropriete.Select(x => x.Model));

            // Returns the filter's shape type so that UpdateEntity syncs its deletion history.
            return new string[] { filtreDeporte.ShapeType };
        }

        public List<DomainObject> GetReleveSaisieLibre()
        {
            Filtre f = new Filtre("ProprieteDesc");
            f.AddFiltreAttribute("NatureReleve", null, "()", null, true);

            // The in-memory pass keeps only items whose NatureReleve is set, and it casts every
            // item to ProprieteDesc.
            return data.DataManager.Offline.GetObjects<DomainObject>(f).FindAll(x => ((ProprieteDesc)x).NatureReleve != null);
        }
        #endregion
        #endregion

        // Contient les configs de version pour la gestion générale des pre requis dans le lobby
        // Contient nb les niveaux alertes des bloages dans l'application
        class PrerequisVersion
        {
            /// <summary>
            /// The levels are held as plain strings with no parsing or validation.
            /// </summary>
            public string NiveauBlocageBusiness
            {
                get;
                set;
            }

            public string NiveauBlocageAPI { get; set; }

            public string NiveauAlerteBusiness
            {
                get;
                set;
            }

            public string NiveauAlerteAPI { get; set; }

        }
    }

}
