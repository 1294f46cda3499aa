/*
 * Collects the current user's open interventions that have hour-pointage expense lines within a
 * configured date window, and returns them in FournituresData. It also looks up a material
 * resource by id, first in the local SQLite store and then online, keeping online hits locally. A
 * third query returns the ids of interventions that have store-exit requests for an article in any
 * of three statuses.
 */
using core;
using data;
using dao;
using static data.Referentiel;
using service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dao
{
    public class RessourceFactory : BaseFactory
    {
        static readonly RessourceFactory instance = new RessourceFactory();

        RessourceFactory() { }

        public static RessourceFactory Factory
        {
            get { return instance; }
        }

        public List<DomainObject> FournituresData { get; set; }

        /// <summary>
        /// FournituresData is rebuilt on every call and holds interventions, not the expense lines
        /// themselves.
        /// </summary>
        public void LoadFournituresJournees()
        {
            this.FournituresData = new List<DomainObject>();
            data.Filtre filtreLignesDepense = new Filtre("LigneDepense");
            filtreLignesDepense.AddFiltreAttribute("ImputationPersonne", EvrenixServices.Utilisateur + "!");
            filtreLignesDepense.AddFiltreAttribute("TypeMouvement", CodeLibelles.TypeMouvement.CodeT40PointageHeures);
            filtreLignesDepense.AddFiltreAttribute("Realise", false);
            filtreLignesDepense.AddFiltreAttribute("DateAchatVente", DateTime.Now.AddDays(Convert.ToDouble(ConfigurationManagerAccess.Manager.GetValue("synchro.calendrier.borneInf", ""))).Date, null, DateTime.Now.AddDays(Convert.ToDouble(ConfigurationManagerAccess.Manager.GetValue("synchro.calendrier.borneSup", ""))).Date);
            List<LigneDepense> fournitures = DataManager.Offline.GetObjects<LigneDepense>(filtreLignesDepense, 0);
            foreach (LigneDepense fourniture in fournitures)
            {
                // Skips lines with no intervention or whose intervention is finished, abandoned or
                // archived; the Contains test, using the objects' Equals, keeps an intervention
                // from being listed twice.
                if (fourniture.ImputationIntervention != null && fourniture.ImputationIntervention.StatutId != Statuts.Intervention.CodeTerminee && fourniture.ImputationIntervention.StatutId != Statuts.Intervention.CodeAbandonnee && fourniture.ImputationIntervention.StatutId != Statuts.Intervention.CodeHistorisee && !this.FournituresData.Contains(fourniture.ImputationIntervention))
                {
                    this.FournituresData.Add(fourniture.ImputationIntervention);
                }
            }
        }


        public Ressource RechercheRessourceMaterielle(String id, bool shouldRefresh = true)
        {
            String statement;

            // Single quotes are doubled so the id stays inside the SQL literal.
            statement = string.Format("SELECT c1.* FROM SQLiteModelRessource c1 WHERE c1.Id = '{0}'", id?.Replace("'", "''"));


            Ressource ressource = core.AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("Ressource", statement).FirstOrDefault() as Ressource;
            // Online lookup happens only on a local miss, with a connection and shouldRefresh set;
            // a hit is appended to the offline store.
            if (ressource == null && EvrenixServices.CanConnect && shouldRefresh)
            {
                ressource = EvrenixServices.ExecuteAndResult(() =>
                {
                    //filter
                    Filtre filter = new Filtre("Ressource");
                    filter.AddFiltreAttribute("IdentifiantId", id);
                    Ressource onlineEntity = DataManager.Online.GetObject<Ressource>(filter);
                    if (onlineEntity != null)
                    {
                        DataManager.Offline.Append(filter.ShapeType, onlineEntity);
                    }
                    return onlineEntity;
                });
            }
            return ressource;
        }

        /// <summary>
        /// Requires a non-null article. Returns each intervention id once, thanks to DISTINCT, when
        /// a store-exit request for the article is in progress, validated or requested.
        /// </summary>
        public List<String> RechercheITV_DSMEnCours(Article article)
        {
            String statement = "SELECT DISTINCT(Id) FROM SQLiteModelIntervention WHERE Id in (SELECT ImputationInterventionId FROM SQLiteModelDemandeSortieMagasin WHERE " +
                "ArticleId = '" + article.Id?.Replace("'", "''") + "' AND (StatutId = 'DSMENCOURS' OR StatutId = 'DSMVALIDEE' OR StatutId = 'DSMENDEMAN'))";
            List<DomainObject> donnees = core.AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("Intervention", statement);
            List<String> dsms = donnees.OfType<Intervention>().Select(x => x.Id).ToList<String>();
            return dsms;
        }

        /// <summary>
        /// Only the base state is reset; this factory caches nothing of its own.
        /// </summary>
        protected override void ResetPersistent()
        {
            base.ResetPersistent();
        }
    }
}
