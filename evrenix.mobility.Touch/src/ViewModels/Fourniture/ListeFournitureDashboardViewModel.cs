/*
 * Builds the day's supply list as sections grouped by storehouse, for display. LoadData starts a
 * background load. RessourceFactory first fills FournituresData. FournitureJourneeItems then
 * resolves an Intervention for each entry, loads its resources and its sub-interventions'
 * resources, and RessourcesItems turns each resource into a FournitureModel according to its
 * concrete type. InterventionFactory.Factory.Persistent is shared state: it is set before each
 * LoadRessources call and read again inside RessourcesItems to fill the intervention number and
 * label, so resources must be converted before Persistent moves to the next intervention. The
 * models are finally grouped by Categorie into FournitureListe sections and published through
 * FournituresDataSource.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using core;
using dao;
using data;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace evrenix.mobility.Touch.ViewModels.Fourniture
{
    using Intervention = dao.Intervention;
    using LigneDepense = dao.LigneDepense;
    public class ListeFournitureDashboardViewModel : ViewModelBase
    {
        /// <summary>
        /// Sections shown by the view; a load replaces the whole list rather than editing it, so
        /// SetProperty raises a change notification on each reload.
        /// </summary>
        List<FournitureListe> _fournituresDataSource;
        public List<FournitureListe> FournituresDataSource
        {
            get { return _fournituresDataSource; }
            set { SetProperty(ref _fournituresDataSource, value); }
        }
        /// <summary>
        /// True when a load produced no section, so the view can show an empty state; it is updated
        /// right after FournituresDataSource.
        /// </summary>
        bool _dataSourceEmpty = false;
        public bool DataSourceEmpty { get => _dataSourceEmpty; set => SetProperty(ref _dataSourceEmpty, value); }
        
        public ListeFournitureDashboardViewModel() {}

        /// <summary>
        /// Delegates to the base initialisation and exposes its task so callers can await it.
        /// </summary>
        public Task Init() => base.Init();

        /// <summary>
        /// Fire-and-forget: the call returns before any data is loaded, and completion is only
        /// visible through IsLoading and the property change notifications.
        /// </summary>
        public void LoadData() {
            LoadFournitures();
        }

        /// <summary>
        /// async void, so callers cannot observe failure; any exception thrown inside Task.Run
        /// reaches this try through the await and is logged here instead of escaping.
        /// </summary>
        async void LoadFournitures() {
            try
            {
            await Task.Run(() =>
            {
                // ShowLoader posts to the main thread, so it can be called from this worker
                // thread.
                ShowLoader();
                // Must run first, because FournitureJourneeItems reads the FournituresData it
                // fills.
                RessourceFactory.Factory.LoadFournituresJournees();

                var dataSource = FournitureJourneeItems();

                var result = new List<FournitureListe>();
                
                // Categorie is the storehouse id, or "NONE" when that id is null, so items without
                // a storehouse gather in one section; groups keep the order in which each key
                // first appears.
                var query = dataSource.GroupBy(r => r.Categorie);

                foreach (var group in query)
                {
                    // An empty-string Categorie is not turned into "NONE" by the ?? fallback, so
                    // items with an empty storehouse id are dropped here.
                    if (group.Key != "")
                    {
                        // The heading comes from the first item of the group; all items in it
                        // share the same storehouse id.
                        var t = new FournitureListe { Heading = group.FirstOrDefault().LibelleCategorie };
                        t.AddRange(group.ToList());
                        result.Add(t);
                    }
                }

                // Assigned from the worker thread, so the change notification is raised on that
                // thread.
                FournituresDataSource = result;
                if (FournituresDataSource.Count > 0)
                    DataSourceEmpty = false;
                else
                    DataSourceEmpty = true;

                ShowLoader(false);
            });
            }
            catch (Exception ex)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, "LoadFournitures", ex.Message, ex, true);
            }
            finally
            {
                // Runs on both paths, so the loader is hidden even when loading throws.
                ShowLoader(false);
            }
        }

        public List<FournitureModel> FournitureJourneeItems()
        {
            // Nothing loaded for the day yields an empty list and no factory calls.
            if (RessourceFactory.Factory.FournituresData == null || RessourceFactory.Factory.FournituresData.Count == 0)
                return new List<FournitureModel>();

            var result = new List<FournitureModel>();
            try
            {
                foreach (var o in RessourceFactory.Factory.FournituresData)
                {
                    Intervention interv = null;

                    // A LigneDepense contributes the intervention it is charged to, and an
                    // Intervention is used directly; entries of any other type, or an issue line
                    // with no intervention, are skipped.
                    if (o is LigneDepense && (o as LigneDepense) != null && (o as LigneDepense).ImputationIntervention != null)
                        interv = (o as LigneDepense).ImputationIntervention;
                    else if (o != null && o is Intervention)
                        interv = (Intervention)o;

                    if (interv != null)
                    {
                        // LoadRessources works on Persistent, and RessourcesItems reads it for
                        // ImputationInterventionId and ImputationInterventionLibelle, so this
                        // assignment must come before both.
                        InterventionFactory.Factory.Persistent = interv;
                        InterventionFactory.Factory.LoadRessources();

                        if (InterventionFactory.Factory.RessourcesData.Count > 0)
                            result.AddRange(RessourcesItems(InterventionFactory.Factory.RessourcesData));

                        // Loaded while Persistent is still the parent, before the loop below
                        // reassigns it to each child.
                        InterventionFactory.Factory.LoadSousInterventions();
                        if (InterventionFactory.Factory.SousInterventionsData.Count > 0)
                        {
                            foreach (Intervention sousInt in InterventionFactory.Factory.SousInterventionsData)
                            {
                                // A sub-intervention that is itself in the day's list is handled
                                // by the outer loop, so skipping it here avoids listing its
                                // resources twice.
                                if (RessourceFactory.Factory.FournituresData.Contains(sousInt))
                                    continue;

                                InterventionFactory.Factory.Persistent = sousInt;
                                InterventionFactory.Factory.LoadRessources();
                                // Pointages decide inclusion: a sub-intervention with time
                                // entries, none of them by the current user, is skipped; one with
                                // no entries is kept. For example, three entries all by other
                                // people means skipped, and zero entries means its resources are
                                // added.
                                InterventionFactory.Factory.LoadPointages();
                                if (InterventionFactory.Factory.PointagesData.Count > 0 && !InterventionFactory.Factory.PointagesData.Exists(x => x.ImputationPersonneId == service.EvrenixServices.Utilisateur))
                                    continue;
                                else if (InterventionFactory.Factory.RessourcesData.Count > 0)
                                    result.AddRange(RessourcesItems(InterventionFactory.Factory.RessourcesData));
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Items gathered before the failure are still returned; the error is sent to App
                // Center with its message, stack trace and the number of day entries, then logged.
                Crashes.TrackError(ex, new Dictionary<string, string> {
                    { "Message", ex?.Message ?? "N/A" },
                    { "StackTrace", ex?.StackTrace ?? "N/A" },
                    { "FournitureDataCount", RessourceFactory.Factory.FournituresData?.Count.ToString() ?? "N/A" }
                });
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, "FournitureJourneeItems", ex.Message, ex, true);
            }

            return result;
        }

        public List<FournitureModel> RessourcesItems(List<DomainObject> ressourcesData)
        {
            // Null or empty input yields an empty list.
            if (ressourcesData == null || ressourcesData.Count == 0)
                return new List<FournitureModel>();

            var t = new List<FournitureModel>();
            foreach (var o in ressourcesData)
            {
                // Ressource Sortie Magasin
                if (o is LigneDepense sortie)
                {
                    // Direct purchase and labour purchase lines are not shown as supplies.
                    if (sortie.TypeAchatVente == Referentiel.CodeLibelles.TypeAchatVente.ObjAchatDirect || sortie.TypeAchatVente == Referentiel.CodeLibelles.TypeAchatVente.ObjAchatMO)
                        continue;

                    // Fully returned issues are hidden; for example 5 issued and 5 reintegrated
                    // gives equal quantities, and reintegration movements themselves are hidden
                    // too.
                    if (sortie.QuantiteAchatVente == sortie.QuantiteReintegree || sortie.TypeMouvement.Code == Referentiel.CodeLibelles.TypeMouvement.CodeT21ReintegrationEnStock)
                        continue;

                    // An issue line made for a storehouse request that is in the same list is
                    // hidden, because that request's row already shows the quantity served.
                    if (!string.IsNullOrEmpty(sortie.DSMId) && ressourcesData.Any(x => x.Id == sortie.DSMId))
                        continue;

                    string stockEmplacement = string.Empty;
                    string stockDesignation = string.Empty;
                    // The location comes from the attached stock when it has one; the stock
                    // designation is kept only when it differs from the article label, so the
                    // title does not repeat it.
                    if (sortie.Stock != null && !string.IsNullOrEmpty(sortie.Stock.Emplacement))
                    {
                        stockEmplacement = sortie.Stock.Emplacement;
                        if (sortie.Article?.Libelle != sortie.Stock.Designation)
                            stockDesignation = sortie.Stock.Designation;
                    }
                    else if (sortie.Magasin != null && sortie.Article != null)
                    {
                        // Without attached stock, the article-per-storehouse record is read from
                        // the offline store by storehouse id and article id.
                        Filtre filtre = new Filtre("RelQteArticleMagasin");
                        filtre.AddFiltreAttribute("MagasinId", sortie.MagasinId);
                        filtre.AddFiltreAttribute("ArticleId", sortie.ArticleId);
                        var stock = DataManager.Offline.GetObject<RelQteArticleMagasin>(filtre);
                        if (stock != null)
                        {
                            stockEmplacement = stock.Emplacement;
                            if (sortie.Article.Libelle != stock.Designation)
                                stockDesignation = stock.Designation;
                        }
                    }

                    string mag;
                    // Section label: for movements other than material resources it falls back to
                    // the storehouse id and then to the "other" label; for material resources it
                    // goes straight from the storehouse label to "other".
                    if (sortie.TypeMouvement != Referentiel.CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle)
                        mag = sortie?.Magasin?.Libelle ?? sortie?.MagasinId ?? Trad.autres.UpperFirstChar();
                    else
                        mag = sortie?.Magasin?.Libelle ?? Trad.autres.UpperFirstChar();

                    // Quantity shown is what is still out: 10 issued with 4 reintegrated gives 6
                    // formatted with N2, and with nothing reintegrated the issued quantity is
                    // shown as is.
                    t.Add(new FournitureModel
                    {
                        Title = !string.IsNullOrEmpty(sortie.Article?.Libelle) ? $"{sortie.Article.Libelle}\r\n{stockDesignation}" : sortie.Libelle,
                        Designation = sortie.TypeMouvement == Referentiel.CodeLibelles.TypeMouvement.ObjT50OperationDiverse ? sortie.TypeAchatVente?.Libelle : string.Empty,
                        Quantite = sortie.QuantiteReintegree > 0m ? (sortie.QuantiteAchatVente - sortie.QuantiteReintegree).ToString("N2") : sortie.QuantiteAchatVente.ToString("N2"),
                        Description = sortie.Article?.Id ?? "",
                        Statut = sortie.Realise.ToString(),
                        Persistent = o,
                        ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}{InterventionFactory.Factory.Persistent?.GetUniqueId()}" : "",
                        ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                        Categorie = sortie?.MagasinId ?? "NONE",
                        LibelleCategorie = mag,
                        ShapetypeLabel = sortie.TypeMouvement == Referentiel.CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle ? Trad.materiel.ToUpper() : Trad.sortie.ToUpper(),
                        ShapetypePicto = sortie.TypeMouvement == Referentiel.CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle ? "ressources_materielles.png" : "picto_sortie.png",
                        QuantiteLabel = sortie.TypeMouvement == Referentiel.CodeLibelles.TypeMouvement.ObjT50OperationDiverse || sortie.TypeMouvement == Referentiel.CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle ? Trad.qte.UpperFirstChar() : Trad.qte.UpperFirstChar(),
                        Emplacement = stockEmplacement,
                        Ghost = 1d
                    });
                }

                // Ressource Demande Sortie Magasin
                else if (o is DemandeSortieMagasin dsm)
                {
                    // Sum of the issue lines in this list that point at this request, used to
                    // check what was actually issued.
                    var totalSortie = ressourcesData.OfType<LigneDepense>().Where(x => x.DSMId == o.Id).Select(y => y.QuantiteAchatVente).Sum();
                    // Shown while the request is not fully served, or while the served total is
                    // larger than the issue lines present. With 10 asked, 10 served and lines
                    // summing 6, it shows because 10 > 6; with lines summing 10 it is hidden.
                    if (dsm.QuantiteDemande > dsm.QuantiteServieTotale || dsm.QuantiteServieTotale > totalSortie)
                    {
                        if (dsm.Stock == null)
                        {
                            // When no stock is attached, the first offline article-per-storehouse
                            // record whose Id equals the article id is taken, or one whose article
                            // matches for which a storehouse search returns at least one result;
                            // it is stored on the request object itself.
                            var rel = DataManager.Offline.GetObjects<RelQteArticleMagasin>("RelQteArticleMagasin", 0).Where(rel => (rel.Id == dsm.ArticleId || ((rel.ArticleId == dsm.ArticleId || rel.ArticleId == dsm.Article?.Id) && StockFactory.Factory.RechercherMagasin(dsm.Article).Count() >= 1))).FirstOrDefault();
                            if (rel != null)
                                dsm.Stock = rel;
                        }

                        // Quantity reads served over asked, for example 4 served of 10 gives
                        // "4.00/10.00".
                        t.Add(new FournitureModel
                        {
                            Title = dsm.Article != null ? dsm.Article.Libelle : string.Empty,
                            Designation = !string.IsNullOrEmpty(dsm.Article?.Designation) ? dsm.Stock?.Designation : string.Empty,
                            Quantite = dsm.QuantiteServieTotale.ToString("N2") + "/" + dsm.QuantiteDemande.ToString("N2"),
                            Emplacement = !string.IsNullOrEmpty(dsm.Stock?.Emplacement) ? dsm.Stock.Emplacement : string.Empty,
                            Casier = dsm.Casier,
                            Description = dsm.Article?.Id ?? "",
                            StatutLibelle = dsm.Statut?.Libelle ?? "",
                            Persistent = o,
                            ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}{InterventionFactory.Factory.Persistent?.GetUniqueId()}" : "",
                            ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                            Categorie = dsm?.MagasinId ?? "NONE",
                            LibelleCategorie = dsm?.Magasin?.Libelle ?? dsm?.MagasinId ?? "NONE",
                            ShapetypeLabel = Trad.dsm.ToUpper(),
                            ShapetypePicto = "picto_dsm.png",
                            QuantiteLabel = Trad.qteLivree.UpperFirstChar(),
                            Ghost = 1
                        });
                    }
                }

                // Ressource Demande Achat
                else if (o is DemandeAchat da)
                {
                    // Once reception has started, the received quantity is appended: 10 ordered
                    // and 3 received gives "10.00/3.00".
                    var qte = da.QuantiteAchatVente.ToString("N2");
                    if (da.QuantiteReceptionnee > 0m)
                        qte += "/" + da.QuantiteReceptionnee.ToString("N2");

                    // Ghost is 0.5 while the request is sent, created, on order or taken into
                    // account, and 1 otherwise.
                    t.Add(new FournitureModel
                    {
                        Title = da.Article != null ? da.Article.Id + " - " + da.Libelle : da.Libelle,
                        Quantite = qte,
                        Designation = !string.IsNullOrEmpty(da.Designation) ? da.Designation : string.Empty,
                        StatutLibelle = da.Statut?.Libelle ?? string.Empty,
                        Description = da.Article?.Id ?? "",
                        Persistent = o,
                        ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}{InterventionFactory.Factory.Persistent?.GetUniqueId()}" : "",
                        ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                        Categorie = "NONE",
                        LibelleCategorie = Trad.autres.UpperFirstChar(),
                        ShapetypeLabel = Trad.da.ToUpper(),
                        ShapetypePicto = "picto_da.png",
                        QuantiteLabel = Trad.qte.UpperFirstChar(),
                        Ghost = da?.Statut == Referentiel.Statuts.DemandeAchat.ObjEnvoyee || da?.Statut == Referentiel.Statuts.DemandeAchat.ObjCreee || da?.Statut == Referentiel.Statuts.DemandeAchat.ObjEnCommande || da?.Statut == Referentiel.Statuts.DemandeAchat.ObjPriseEnCompte ? 0.5 : 1d
                    });
                }

                // Ressource Commande Achat
                else if (o is LigneCommandeAchat ligneCmde)
                {
                    var qte = ligneCmde.QuantiteAchatVente.ToString("N2");
                    if (ligneCmde.QuantiteReceptionnee > 0m)
                        qte += "/" + ligneCmde.QuantiteReceptionnee.ToString("N2");

                    // The order line's own status is replaced by the partly received label as soon
                    // as any delivery line in the same list refers to it.
                    var statutLibelle = !ressourcesData.OfType<LigneLivraisonAchat>().Any(x => x.LigneCommandeId == ligneCmde.Id) ? ligneCmde?.Statut?.Libelle ?? string.Empty : Trad.partiellement_receptionnee.UpperFirstChar();

                    // Ghost is 0.5 while the order line is not delivered or not received, and 1
                    // otherwise.
                    t.Add(new FournitureModel
                    {
                        Title = ligneCmde.Article?.Libelle ?? ligneCmde.Libelle,
                        Description = ligneCmde.Article?.Id ?? "",
                        Quantite = qte,
                        StatutLibelle = statutLibelle,
                        Persistent = o,
                        ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}{InterventionFactory.Factory.Persistent?.GetUniqueId()}" : "",
                        ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                        Categorie = "NONE",
                        LibelleCategorie = Trad.autres.UpperFirstChar(),
                        ShapetypeLabel = Trad.commande.ToUpper(),
                        ShapetypePicto = "picto_da.png",
                        QuantiteLabel = Trad.qte.UpperFirstChar(),
                        Ghost = ligneCmde?.Statut == Referentiel.Statuts.LigneCommandeAchat.ObjNonLivree || ligneCmde?.Statut == Referentiel.Statuts.LigneCommandeAchat.ObjNonReceptionnee ? 0.5 : 1d
                    });
                }

                // Ressource Livraison Achat
                else if (o is LigneLivraisonAchat ligneLivraison)
                {
                    // Delivery lines always show their quantity unchanged and use full opacity.
                    t.Add(new FournitureModel
                    {
                        Title = ligneLivraison.Article?.Libelle ?? ligneLivraison.Libelle,
                        Description = ligneLivraison.Article?.Id ?? "",
                        Quantite = ligneLivraison.QuantiteAchatVente.ToString("N2"),
                        StatutLibelle = ligneLivraison.Statut?.Libelle ?? "",
                        Persistent = o,
                        ImputationInterventionId = InterventionFactory.Factory.Persistent != null ? $"{Trad.num}{InterventionFactory.Factory.Persistent?.GetUniqueId()}" : "",
                        ImputationInterventionLibelle = InterventionFactory.Factory.Persistent?.Libelle ?? "",
                        Categorie = "NONE",
                        LibelleCategorie = Trad.autres.UpperFirstChar(),
                        ShapetypeLabel = Trad.reception.ToUpper(),
                        ShapetypePicto = "picto_da.png",
                        QuantiteLabel = Trad.qte.UpperFirstChar(),
                        Ghost = 1d
                    });
                }
            }
            return t;
        }
        /// <summary>
        /// IsLoading is changed on the main thread without waiting, so the caller goes on at once
        /// and the change happens after the caller's current step.
        /// </summary>
        void ShowLoader(bool showLoader = true) => MainThread.BeginInvokeOnMainThread(() => IsLoading = showLoader);

        /// <summary>
        /// A section that is itself the list of its items, with a heading; FournituresModelItem
        /// returns this same instance, so it shows the section's own items under a named property
        /// rather than a copy.
        /// </summary>
        public class FournitureListe : List<ModelItem>
        {
            public string Heading { get; set; }
            public List<ModelItem> FournituresModelItem { get => this; }
        }
    }
}
