/*
 * Loads meter readings (HistoriqueCompteurMesure) and meters for the factory's current Persistent
 * object, which is either a CompteurMesure or a property matched as ProprieteDesc together with
 * the current parc element. The reading filters are built lazily from Persistent and cached until
 * ResetPersistent clears them, so they must be reset whenever Persistent changes. When online,
 * LoadReleve and LoadHistorique first append the online results to the offline store, then read
 * back from the offline store, so the lists reflect local data. Meter changes run as an offline
 * operation, and single meters are looked up locally with an online fallback.
 */
using core;
using data;
using engine;
using static engine.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using service;
using tools;

namespace dao
{
    public class ReleveCompteurFactory : BaseFactory
    {
        static readonly ReleveCompteurFactory instance = new ReleveCompteurFactory();
        /// <summary>
        /// Each list is null until its Load method runs and is replaced, not merged, on every load.
        /// </summary>
        List<DomainObject> releveData, compteurData;
        List<HistoriqueCompteurMesure> historiqueData;
        const String OP_CHANGER_COMPTEUR = "operation.historiqueCompteurMesure.changerCompteur";
        /// <summary>
        /// Cache for NatureRelevePose; while no Parametre is found it stays null, so every access
        /// queries the store again.
        /// </summary>
        NatureReleve _natureRelevePose;

        ReleveCompteurFactory()
        {
        }

        public static ReleveCompteurFactory Factory
        {
            get { return instance; }
        }

        /// <summary>
        /// Set by LoadCompteur and cleared by ResetPersistent.
        /// </summary>
        Filtre filtreCompteurs = null;
        Filtre filtreReleves = null;
        public Filtre FiltreReleves
        {
            get
            { 
                // Built once from Persistent and ParcFactory's Entity as they are at first access;
                // later changes to either are not seen until ResetPersistent nulls the field. For
                // a non-meter with id 42 and parc entity 7 the name is "historiqueCOMPTEUR_42_7";
                // with no entity the null id concatenates as empty, giving
                // "historiqueCOMPTEUR_42_".
                if (filtreReleves == null)
                {
                    if (Persistent is CompteurMesure)
                    {
                        filtreReleves = new Filtre("HistoriqueCompteurMesure", "historiqueCOMPTEUR_" + Persistent.Id);
                        filtreReleves.AddFiltreAttribute("CompteurMesure", null, Persistent.Id + "!");
                    }
                    else
                    {
                        filtreReleves = new Filtre("HistoriqueCompteurMesure", "historiqueCOMPTEUR_" + Persistent.Id + "_" + ParcFactory.Factory.Entity?.Id);
                        filtreReleves.AddFiltreAttribute("ProprieteDesc", null, Persistent.Id + "!");
                        filtreReleves.AddFiltreAttribute("ElementParc", null, ParcFactory.Factory.Entity?.Id + "!", null, false);
                    }
                    // The sort and the RowNum bound apply to both branches above.
                    Filtre f = filtreReleves;
                    f.AddFiltreAttribute("DateHeure", SortOrder.Down);
                    f.AddFiltreAttribute("RowNum", null, null, 100, false);
                }
                return filtreReleves;
            }
        }

        Filtre filtreHistorique = null;
        public Filtre FiltreHistorique
        {
            get
            {
                // Same lazy build and reset rule as FiltreReleves, but sorted by NumeroNum with a
                // RowNum bound of 10 instead of DateHeure and 100.
                if (filtreHistorique == null)
                {
                    filtreHistorique = new Filtre("HistoriqueCompteurMesure");
                    filtreHistorique.AddFiltreAttribute("NumeroNum", SortOrder.Down);
                    filtreHistorique.AddFiltreAttribute("RowNum", null, null, 10, false);
                    if (Persistent is CompteurMesure)
                    {
                        filtreHistorique.AddFiltreAttribute("CompteurMesure", null, Persistent.Id + "!");
                    }
                    else
                    {
                        filtreHistorique.AddFiltreAttribute("ProprieteDesc", null, Persistent.Id + "!");
                        filtreHistorique.AddFiltreAttribute("ElementParc", null, ParcFactory.Factory.Entity?.Id + "!", null, false);
                    }
                }
                return filtreHistorique;
            }
        }

        public List<DomainObject> ReleveData => releveData;

        public List<DomainObject> CompteurData => compteurData;

        public List<HistoriqueCompteurMesure> HistoriqueData => historiqueData;

        public NatureReleve NatureRelevePose
        {
            get
            {
                if (_natureRelevePose != null)
                    return _natureRelevePose;

                // Reads only the first Parametre from the offline store; the cached value is set
                // only when one is found.
                if (DataManager.Offline.GetObjects<DomainObject>("Parametre", 1)?.FirstOrDefault() is Parametre parametre && parametre != null)
                    _natureRelevePose = parametre.NatureRelevePose;
                return _natureRelevePose;
            }
        }

        /// <summary>
        /// When online, the fetched rows are stored offline and their ids saved as the filter's
        /// results through AppData.SaveFiltre, so the local copy of the filter lists them. The
        /// returned flag is what HaveLocalData reports for the local filter of the same name.
        /// </summary>
        public bool LoadReleve()
        {
            if (OnLine)
            {
                List<DomainObject> online = DataManager.Online.GetObjects(FiltreReleves, 0);
                DataManager.Offline.Append(FiltreReleves.ShapeType, online);
                FiltreReleves.SetResults(online.Select(x => x.Id).ToList<string>());
                DataManager.AppData.SaveFiltre(FiltreReleves);
            }
            // Read from the offline store whether or not the online fetch ran.
            releveData = DataManager.Offline.GetObjects<DomainObject>(FiltreReleves, 0);
            // Comparing y to x gives newest DateHeure first. Every row must be a
            // HistoriqueCompteurMesure or the cast throws; for any other Persistent type the store
            // order is kept.
            if (Persistent is CompteurMesure)
                releveData.Sort((x, y) => ((HistoriqueCompteurMesure)y).DateHeure.CompareTo(((HistoriqueCompteurMesure)x).DateHeure));
            else if (Persistent is ProprieteDesc)
                releveData.Sort((x, y) => ((HistoriqueCompteurMesure)y).DateHeure.CompareTo(((HistoriqueCompteurMesure)x).DateHeure));
            bool shouldRefresh = DomainObjectFactory.HaveLocalData(DomainObjectFactory.GetLocalFiltre(FiltreReleves.Name), 5);
            return shouldRefresh;
        }

        /// <summary>
        /// Unlike LoadReleve, this does not save the filter results; it only appends online rows
        /// and reports whether any history exists locally.
        /// </summary>
        public bool LoadHistorique()
        {
            if (OnLine)
                DataManager.Offline.Append(FiltreHistorique.ShapeType, DataManager.Online.GetObjects(FiltreHistorique, 0));
            // A null result becomes an empty list so the Count below cannot throw.
            List<HistoriqueCompteurMesure> data = DataManager.Offline.GetObjects<HistoriqueCompteurMesure>(FiltreHistorique, 0) ?? new List<HistoriqueCompteurMesure>();
            // historiqueData is replaced on every call, newest first, for a CompteurMesure as for
            // any other type.
            historiqueData = data.OrderByDescending(x => x.DateHeure).ToList();
            return historiqueData.Count > 0;
        }

        /// <summary>
        /// Meters are listed only when the configuration flag is set and an intervention is
        /// current; otherwise compteurData becomes an empty list. Any exception is logged and
        /// swallowed, leaving compteurData as it was. Factory is the only instance, so the fields
        /// set here are this object's own.
        /// </summary>
        public void LoadCompteur()
        {
            try
            {
                if (ConfigurationManagerAccess.Manager.GetBoolValue("synchro.compteur.releveParc") && InterventionFactory.Factory.Persistent != null)
                {
                    Intervention intervention = (Intervention)InterventionFactory.Factory.Persistent;
                    String codeparc = intervention.CodeParc;
                    // In service mode, the parc code of the element found from the intervention's
                    // address replaces the intervention's own code, but only when such an element
                    // exists.
                    if (EvrenixServices.ModeService)
                    {
                        ElementParc elementParc = ParcFactory.Factory.RechercheParcAdresse(intervention.Parc);
                        if (elementParc != null)
                        {
                            codeparc = elementParc.CodeParc;
                        }
                    }
                    ReleveCompteurFactory.Factory.filtreCompteurs = new Filtre("CompteurMesure");
                    ReleveCompteurFactory.Factory.filtreCompteurs.AddFiltreAttribute("CodeParc", null, codeparc);
                    ReleveCompteurFactory.Factory.filtreCompteurs.AddFiltreAttribute("SousTypeCompteur", "()");
                }
                else
                    ReleveCompteurFactory.Factory.filtreCompteurs = null;

                // Meters are read from the offline store only and sorted by Libelle.
                compteurData = ReleveCompteurFactory.Factory.filtreCompteurs == null ? new List<DomainObject>() : DataManager.Offline.GetObjects<DomainObject>(ReleveCompteurFactory.Factory.filtreCompteurs, 0).OrderBy(x=>x.Libelle).ToList();
            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "LoadReleve", "", ex);
            }
            finally { }
        }

        public bool DataDisponible()
        {
            // Without a Persistent there is no meter to test, so no data.
            if (Persistent == null)
                return false;

            Filtre f = new Filtre("HistoriqueCompteurMesure");
            f.AddFiltreAttribute("CompteurMesure", null, Factory.PersistentId);
            // True when the store holds at least one reading for the current meter id.
            return DataManager.Offline.Has(f, 1);
        }

        /// <summary>
        /// Packs the meter, its old final value, the new meter's initial value and the fitting date
        /// into one operation run through the offline manager, and returns the operation's
        /// Resultat. The cached reading lists are not refreshed here.
        /// </summary>
        public bool ChangementDeCompteur(CompteurMesure compteur, Decimal ancienneValeur, Decimal valeurInitiale, DateTime dateMiseEnPlace)
        {
            OperationState operation = new OperationState(OP_CHANGER_COMPTEUR);
            EvrenixUtils.AddPersistentParametre(operation, "compteur", compteur);
            EvrenixUtils.AddParametre(operation, "ancienneValeur", ancienneValeur);
            EvrenixUtils.AddParametre(operation, "valeurInitiale", valeurInitiale);
            EvrenixUtils.AddParametre(operation, "dateMiseEnPlace", dateMiseEnPlace);
            EvrenixServiceResult result = DataManager.Offline.RunOperation(OP_CHANGER_COMPTEUR, operation);
            return result.Resultat;
        }

        public CompteurMesure RechercheCompteurMesure(String id, bool shouldRefresh = true)
        {
            String statement;

            // Single quotes in the id are doubled so it stays inside the SQL string literal.
            statement = string.Format("SELECT c1.* FROM SQLiteModelCompteurMesure c1 WHERE c1.Id = '{0}'", id?.Replace("'", "''"));


            CompteurMesure compteurMesure = core.AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("CompteurMesure", statement).FirstOrDefault() as CompteurMesure;
            // Goes online only when nothing was found locally, a connection is possible and the
            // caller allows it; a hit is appended offline, so the next lookup is served locally.
            if (compteurMesure == null && EvrenixServices.CanConnect && shouldRefresh)
            {
                compteurMesure = EvrenixServices.ExecuteAndResult(() =>
                {
                    //filter
                    Filtre filter = new Filtre("CompteurMesure");
                    filter.AddFiltreAttribute("IdentifiantId", id);
                    CompteurMesure onlineEntity = DataManager.Online.GetObject<CompteurMesure>(filter);
                    if (onlineEntity != null)
                    {
                        DataManager.Offline.Append(filter.ShapeType, onlineEntity);
                    }
                    return onlineEntity;
                });
            }
            return compteurMesure;
        }

        /// <summary>
        /// Clears all three filters so they are rebuilt for the new Persistent; the loaded data
        /// lists are kept.
        /// </summary>
        protected override void ResetPersistent()
        {
            base.ResetPersistent();
            filtreReleves = null;
            filtreHistorique = null;
            filtreCompteurs = null;
        }
    }
}
