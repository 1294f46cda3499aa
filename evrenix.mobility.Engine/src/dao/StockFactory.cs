/*
 * Answers stock questions about articles from the local store and builds draft store-exit and
 * purchase requests from resource lines. Gas family ids are read once and cached for the factory's
 * lifetime. IsStored and RechercherMagasin decide which stores hold an article; RechercherMagasin
 * puts the user's default store first. RechercheArticle matches an id or a manufacturer reference
 * and, on an online fallback, also pulls that article's stock rows.
 */
using core;
using data;
using static data.Referentiel;
using engine;
using static engine.Sync;
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using tools;

namespace dao
{
    public class StockFactory : BaseAvecDocumentsFactory<Article>
    {
        static readonly StockFactory instance = new StockFactory();

        StockFactory() { }

        public static StockFactory Factory => instance;

        /// <summary>
        /// Filled on first access and never cleared here, so configuration changes made later are
        /// not picked up.
        /// </summary>
        List<String> _listFamilleGaz = null;
        public List<String> ListeFamilleGaz
        {
            get
            {
                // Matches perspective elements named after any of the three configured gas
                // families, with quotes doubled in each name.
                if (_listFamilleGaz == null)
                {
                    //define query
                    String statement = "SELECT Id FROM SQLiteModelElementPerspective WHERE Appellation ='" + ConfigurationManagerAccess.Manager.GetPersonnalisation("option.gaz.famille.gazNeuf")?.Replace("'", "''") + "' OR Appellation ='" + ConfigurationManagerAccess.Manager.GetPersonnalisation("option.gaz.famille.gazUsage")?.Replace("'", "''") + "' OR Appellation ='" + ConfigurationManagerAccess.Manager.GetPersonnalisation("option.gaz.famille.parcFroid")?.Replace("'", "''") + "'";
                    //execute query
                    List<DomainObject> listFamille = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("ElementPerspective", statement);
                    this._listFamilleGaz = listFamille.Select(o => o.Id).ToList();
                }
                return _listFamilleGaz;
            }
        }

        public bool IsFamilleGaz(Article article)
        {
            bool estArticleGaz = false;
            // A null article is never a gas article.
            if (article != null)
                estArticleGaz = this.ListeFamilleGaz.Contains(article.FamilleArticleId);
            return estArticleGaz;
        }

        //Check if one magasin_id match StockFilter
        public bool IsStored(Article article)
        {
            bool Stored = false;
            if (article != null) //Check if it's a real Article
            {
                // First check: a stock row whose own Id equals the article id.
                data.Filtre filtreStockParId = new Filtre("RelQteArticleMagasin");
                filtreStockParId.AddFiltreAttribute("Id", article.Id);
                if (DataManager.Offline.Has(filtreStockParId, 1))
                    return true;

                Filtre filtreStocksArticle = new Filtre("RelQteArticleMagasin");
                filtreStocksArticle.AddFiltreAttribute("ArticleId", article.Id);
                // Otherwise any stock row for the article whose store search finds at least one
                // store counts. When the store filter yields exactly one store, RechercherMagasin
                // returns it for any article, so any stock row then marks the article as stored.
                RelQteArticleMagasin stocks = DataManager.Offline.GetObjects<RelQteArticleMagasin>(filtreStocksArticle, 0).Where(rel => Factory.RechercherMagasin(rel.Article).Count >= 1).FirstOrDefault();
                Stored = stocks != null;
            }

            return Stored;
        }

        public List<RelQteArticleMagasin> GetStocks(Article article)
        {
            data.Filtre f = new Filtre("RelQteArticleMagasin");
            // The article must be non-null, or reading its Id throws.
            f.AddFiltreAttribute("Article", article.Id);
            List<RelQteArticleMagasin> stocks = DataManager.Offline.GetObjects<RelQteArticleMagasin>(f, 0);
            return stocks;
        }
        public DomainObject RechercheArticle(String id, bool shouldRefresh = true)
        {
            String statement;

            // The same value fills both placeholders, so it matches either Id or RefFabricant; the
            // first row returned wins.
            statement = string.Format("SELECT p1.* FROM SQLiteModelArticle p1 WHERE p1.Id = '{0}' OR p1.RefFabricant = '{0}'", id?.Replace("'", "''"));


            DomainObject article = core.AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("Article", statement).FirstOrDefault();
            if (article == null && EvrenixServices.CanConnect && shouldRefresh)
            {
                article = EvrenixServices.ExecuteAndResult(() =>
                {
                    //filter
                    Filtre filter = new Filtre("Article");
                    filter.AddFiltreAttribute("IdentifiantId", id);
                    Article onlineEntity = DataManager.Online.GetObject<Article>(filter);
                    if (onlineEntity != null)
                    {
                        // The article's stock rows are fetched too, so local stock queries work
                        // after an online fallback.
                        DataManager.Offline.Append(filter.ShapeType, onlineEntity);
                        Filtre filtreStocks = new Filtre("RelQteArticleMagasin");
                        filtreStocks.AddFiltreAttribute("Article", onlineEntity.Id);
                        DataManager.Offline.Append(filtreStocks.ShapeType, DataManager.Online.GetObjects(filtreStocks, 0));
                    }
                    return onlineEntity;
                });
            }
            return article;
        }

        /// <summary>
        /// The intervention and rounded current time are always set; article, store, requester,
        /// quantity and requested status are copied only when o is a RelRessourceOM.
        /// </summary>
        public DemandeSortieMagasin AjouterDSM(DomainObject o, Intervention intervention)
        {
            DemandeSortieMagasin dsm = DomainObjectFactory.NewObject<DemandeSortieMagasin>();
            dsm.ImputationIntervention = intervention;
            dsm.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
            RelRessourceOM rRef = o as RelRessourceOM;
            if (rRef != null)
            {
                dsm.Article = rRef.Article;
                dsm.Magasin = rRef.Magasin;
                dsm.ImputationPersonne = rRef.Intervenant;
                dsm.QuantiteDemande = rRef.QuantiteUniteGestion;
                dsm.Statut = Statuts.DSM.ObjEnDemande;
            }


            return dsm;
        }

        /// <summary>
        /// Like AjouterDSM, but builds a direct-purchase request with created status, copying
        /// label, requester, quantity and unit only from a RelRessourceOM.
        /// </summary>
        public DemandeAchat AjouterDA(DomainObject o, Intervention intervention)
        {
            DemandeAchat da = DomainObjectFactory.NewObject<DemandeAchat>();
            da.ImputationIntervention = intervention;
            da.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
            RelRessourceOM rRef = o as RelRessourceOM;
            if (rRef != null)
            {
                da.Libelle = rRef.Libelle;
                da.ImputationPersonne = rRef.Intervenant;
                da.QuantiteAchatVente = rRef.QuantiteUniteGestion;
                da.UniteAchatVente = rRef.UniteGestion;
                da.TypeAchatVente = CodeLibelles.TypeAchatVente.ObjAchatDirect;
                da.Statut = Statuts.DemandeAchat.ObjCreee;
            }
            return da;
        }

        /// <summary>
        /// When the store filter yields exactly one store it is returned without looking at the
        /// article. Otherwise the stores come from the article's stock rows, deduplicated by Id
        /// keeping the first. Any exception is logged and an empty list is returned.
        /// </summary>
        public List<Magasin> RechercherMagasin(Article article)
        {
            try
            {
                List<Magasin> magasins = DataManager.Offline.GetObjects<Magasin>(Filtres.GetMagasinsFiltre(), 0);
                if (magasins.Count == 1)
                    return magasins;

                Filtre f = new Filtre("RelQteArticleMagasin");
                f.AddFiltreAttribute("ArticleId", article.Id);
                List<Magasin> listmagasin = (from RelQteArticleMagasin rel in DataManager.Offline.GetObjects<RelQteArticleMagasin>(f, 0)
                                             select rel.Magasin).OfType<Magasin>().GroupBy(arg => arg.Id).Select(x => x.First()).ToList<Magasin>();
                // With several stores, the user's default is moved to the front: [A, B, C] with
                // default C becomes [C, A, B].
                if (listmagasin.Count>1 && Engine.CurrentUser?.MagasinDefautId != null &&  listmagasin.Exists(x => x.Id == Engine.CurrentUser.MagasinDefautId))
                {
                    Magasin magasin = listmagasin.Find(x => x.Id == Engine.CurrentUser.MagasinDefautId);
                    listmagasin.Remove(magasin);
                    listmagasin.Insert(0, magasin);
                }
                return listmagasin;

            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "RechercherArticle", ex.Message, ex);
                return new List<Magasin>();
            }
        }
    }
}
