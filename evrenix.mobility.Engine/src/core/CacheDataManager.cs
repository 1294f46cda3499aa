/*
 * Keeps an in-memory cache of model dictionaries, one per shape type, filled from the offline file
 * manager. LoadCache reads the fixed shape type list on three concurrent tasks and merges their
 * results. It publishes the merged dictionary as the cache, then loads the low-priority shape
 * types in background work that fills that same dictionary afterwards. ResetCache drops everything
 * by replacing the cache with an empty dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using core;
using data;
using service;
using tools;

namespace core
{
    public class CacheDataManager : AbstractCacheDataManager
    {
        /// <summary>
        /// contient l'ensemble des shapetypes gerable par le cacheManager
        /// plusieurs shapetype doivent être rajouter afin de permettre d'initialiser ce cache
        /// </summary>
        private string[] shapeType = new string[]{
            "ListePersistent",
            "CodeLibelle",
            "Chrono",
            "Intervention",
            "Activite",
            "LigneDepense",
            "Personne",
            "Statut",
            "SousStatut",
            "TacheIntervention",
            "Tache",
            "CouleurPlanning",
            "ConsigneIntervention",
            "ConsigneParc",
            "EtatPointage",
            "SousLigneDepense",
            "Disponibilite",
            "ElementPaye",
            "SectionBudgetaire",
            "Document",
            "Fichier",
            "RelDocumentFichier",
            "RelArticleEtablissement",
            "Magasin",
            "DemandeAchat",
            "DemandeSortieMagasin",
            "UniteGestion",
            "ProprieteDesc",
            "ProprieteValeur",
            "ZoneAstreinte",
            "RelZoneAstreinte",
            "PeriodeAstreinte",
            "RelUsager",
            "NatureReleve",
            "Specialite",
            "AnomalieReleve",
            "RelNatureReleve",
            "RelAnomalieNature",
            "Terme",
            "RelNatureRelevePersonne",
            "RapportReleve",
            "Contrat",
            "RelPropriete",
            "RelFournisseur",
            "DemandeIntervention",
            "PropositionPreparation",
            "ElementPerspective",
            "TauxHoraire",
            "CommandeAchat",
            "LigneCommandeAchat",
            "LigneLivraisonAchat",
            "JourFerie",
            "GeoPositionnement",
            "Devis",
            "Devise",
            "LigneDevis",
            "Ressource",
            "MessageRecu",
            "Message",
            "PieceJointe",
            "RelDestinataireMessage",
            "Parametre"};

        public CacheDataManager(AbstractFileOfflineDataManager _offligneManager) : base(_offligneManager, false)
        {

        }

        public override void ResetCache(bool allowResetOnCurrentUser = true)
        {
            // allowResetOnCurrentUser is ignored; every shape type stays absent until LoadCache
            // runs again.
            this.cache = new Dictionary<string, Dictionary<string, data.ModelBase>>();
        }

        public override void LoadCache()
        {
            // The list is split by index into three ranges that are read concurrently; each Wait
            // blocks until its task ends, and an exception inside a task surfaces from Wait.
            var t1 = new Task<Dictionary<string, Dictionary<string, data.ModelBase>>>(() => getDataFromFiles(shapeType, 0, 20));
            var t2 = new Task<Dictionary<string, Dictionary<string, data.ModelBase>>>(() => getDataFromFiles(shapeType, 21, 40));
            var t3 = new Task<Dictionary<string, Dictionary<string, data.ModelBase>>>(() => getDataFromFiles(shapeType, 41, shapeType.Length - 1));
            t1.Start();
            t2.Start();
            t3.Start();

            t1.Wait();
            t2.Wait();
            t3.Wait();

            // ToDictionary throws if two ranges return the same shape type key.
            var modelsDic = t1.Result.Concat(t2.Result).Concat(t3.Result).ToDictionary(x => x.Key, x => x.Value);

            foreach (var x in shapeTypeLowPriority)
            {
                modelsDic[x] = new Dictionary<string, data.ModelBase>();
            }

            // The cache is published before the low-priority data arrives, so those shape types
            // read as empty until the background work reaches them.
            this.cache = modelsDic;

            foreach (var type in shapeTypeLowPriority)
            {
                modelsDic[type] = new Dictionary<string, data.ModelBase>();
            }

            // Because modelsDic is the very object now held as the cache, each low-priority
            // dictionary replaces its empty entry in the live cache as soon as it is read; the
            // flag stays true for the whole loop.
            AppManagerAccess.Manager.BackgroundWork(() =>
            {
                loadingShapeTypeLowPriority = true;
                foreach (var type in shapeTypeLowPriority)
                {
                    modelsDic[type] = this.offligneManager.modelsFromFiles(type);
                }
                loadingShapeTypeLowPriority = false;
            });
        }
    }
}
