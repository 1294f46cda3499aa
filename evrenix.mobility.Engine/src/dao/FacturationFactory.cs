using comparer;
using ZenriVan;
using data;
using engine;
using service;
using System.Collections.Generic;
using System.Linq;

namespace dao
{
    /// <summary>
    /// Class used to manage features concerning the preparation of the facturation
    /// </summary>
    public class FacturationFactory
    {
        FacturationFactory()
        {
        }

        /// <summary>
        /// The instance of the object, created on class load. 
        /// This member is the read-only object that ensures that code that accesses it is thread safe.
        /// </summary>
        private static readonly FacturationFactory instance = new FacturationFactory();

        /// <summary>
        /// Gets the instance of this class.
        /// </summary>
        /// <returns>Returns an instance of the class (singleton)</returns>
        public static FacturationFactory Factory
        {
            get
            {
                return instance;
            }
        }

        Filtre filtreFacturation = null;
        public Filtre FiltreFacturation
        {
            get
            {
                // The filter is built lazily from the current job entity. After that it is cached,
                // so it does not follow later job changes unless it is reset through the setter.
                if (filtreFacturation == null)
                    filtreFacturation = Filtres.GetFacturationFiltre(InterventionFactory.Factory.Entity);
                return filtreFacturation;
            }
            set
            {
                filtreFacturation = value;
            }
        }

        public List<DomainObject> FacturationData { get; set; }

        /// <summary>
        /// Replaces FacturationData with the stored proposals matching the filter, sorted by label.
        /// Returns false when there are none. GeneratePropositionPreparation and the save and
        /// delete methods depend on this list having been loaded first.
        /// </summary>
        public bool LoadFacturation()
        {
            FacturationData = DataManager.Offline.GetObjects<DomainObject>(FiltreFacturation, 0);
            FacturationData.Sort(new DefaultObjectComparer<DomainObject>(true, new string[] { "Libelle" }));
            return FacturationData.Count > 0;
        }

        /// <summary>
        /// Preparation des articles 
        /// </summary>
        /// <returns></returns>
        public bool GeneratePropositionPreparation()
        {
            DomainObject currentIntervention = InterventionFactory.Factory.Persistent;
            // Sub-jobs are loaded for the current job before the loop. The loop then changes
            // Persistent, so this must run while the main job is still current.
            InterventionFactory.Factory.LoadSousInterventions("");

            // The main job comes first and its sub-jobs follow, so proposals are generated for the
            // whole tree in one pass.
            List<DomainObject> InterventionCollection = new List<DomainObject>();
            InterventionCollection.Add(currentIntervention);
            InterventionCollection.AddRange(InterventionFactory.Factory.SousInterventionsData);

            Article articleSousTraitant;

            foreach (Intervention intervention in InterventionCollection)
            {
                // LoadPointages and LoadRessources take no job argument, so the job to load is
                // selected by setting Persistent first.
                InterventionFactory.Factory.Persistent = intervention;

                if (InterventionFactory.Factory.LoadPointages())
                {
                    articleSousTraitant = null;
                    foreach (LigneDepense ligneDepense in InterventionFactory.Factory.PointagesData)
                    {
                        // Only completed labour records are billed. Each record is handled on its
                        // own, so there is one proposal per record rather than one per person.
                        if (!ligneDepense.Realise)
                            continue;

                        //Si la main d'oeuvre est facturée on recherche l'article permettant la facturation
                        articleSousTraitant = RechercherArticleDepense(ligneDepense);

                        //Si un article dans le paramétrage est trouvé on crée une proposition de préparation pour facturation
                        if (articleSousTraitant != null)
                        {
                            var propositionPreparation = DomainObjectFactory.NewObject<PropositionPreparation>();
                            propositionPreparation = DomainObjectFactory.NewObject<PropositionPreparation>();
                            propositionPreparation.Libelle = articleSousTraitant.Libelle ?? ligneDepense.Libelle;
                            propositionPreparation.QuantiteAchatVente = ligneDepense.QuantiteAchatVente;
                            propositionPreparation.DateProposition = ligneDepense.DateAchatVente;
                            propositionPreparation.TypeAchatVente = ligneDepense.TypeAchatVente;
                            propositionPreparation.TypeProposition = Referentiel.CodeLibelles.TypeProposition.ObjAFacturer;
                            propositionPreparation.ImputationIntervention = ligneDepense.ImputationIntervention;
                            // The client is the record's imputed client if it has one. Otherwise
                            // it is the client establishment at the job's address, and it stays
                            // null if any link in that chain is missing.
                            propositionPreparation.Client = ligneDepense.ImputationClient ?? ligneDepense.ImputationIntervention?.Adresse?.EtablissementClient;
                            propositionPreparation.Article = articleSousTraitant;
                            propositionPreparation.UniteAchatVente = articleSousTraitant.UniteGestionProposee;
                            FacturationData.Add(propositionPreparation);
                        }
                    }
                }

                if (InterventionFactory.Factory.LoadRessources())
                {
                    foreach (DomainObject domainObject in InterventionFactory.Factory.RessourcesData)
                    {
                        //Si c'est une DSM
                        if (domainObject is DemandeSortieMagasin dsm)
                        {
                            //Si les la DSM sont livrés et c'est une ligne principale (qui n'est pas une reintégration)
                            if (dsm.QuantiteServieTotale > 0 && !(InterventionFactory.Factory.RessourcesData.OfType<LigneDepense>().Any(x => x.DSMId == dsm.Id)))
                            {
                                //Creation proposition de facturation
                                var propositionPreparation = DomainObjectFactory.NewObject<PropositionPreparation>();
                                propositionPreparation.Libelle = dsm.Article?.Libelle ?? dsm.Libelle;
                                propositionPreparation.QuantiteAchatVente = dsm.QuantiteServieTotale;
                                propositionPreparation.TypeAchatVente = Referentiel.CodeLibelles.TypeAchatVente.ObjInterneMagasin;
                                propositionPreparation.TypeProposition = Referentiel.CodeLibelles.TypeProposition.ObjAFacturer;
                                propositionPreparation.ImputationIntervention = dsm.ImputationIntervention;
                                propositionPreparation.Client = dsm.ImputationEtablissement;
                                propositionPreparation.Article = dsm.Article;
                                propositionPreparation.UniteAchatVente = dsm.UniteAchatVente;
                                FacturationData.Add(propositionPreparation);
                            }
                        }

                        //Si c'est un mouvement
                        if (domainObject is LigneDepense ligneDepense)
                        {
                            //Si l'article associé peut être vendu (typologie <> Utilisé en interne)
                            if (ligneDepense.Article != null && ligneDepense.Article.Vendu)
                            {
                                //Si c'est un mouvement de sortie de Stock
                                if (ligneDepense.QuantiteAchatVente - ligneDepense.QuantiteReintegree > 0
                                  && ligneDepense.TypeMouvement.Code == Referentiel.CodeLibelles.TypeMouvement.CodeT20SortieDeStock)
                                {
                                    //Creation proposition de facturation
                                    var propositionPreparation = DomainObjectFactory.NewObject<PropositionPreparation>();
                                    propositionPreparation.Libelle = ligneDepense.Article?.Libelle ?? ligneDepense.Libelle;
                                    propositionPreparation.QuantiteAchatVente = ligneDepense.QuantiteAchatVente - ligneDepense.QuantiteReintegree;
                                    propositionPreparation.TypeAchatVente = ligneDepense.TypeAchatVente;
                                    propositionPreparation.TypeProposition = Referentiel.CodeLibelles.TypeProposition.ObjAFacturer;
                                    propositionPreparation.ImputationIntervention = ligneDepense.ImputationIntervention;
                                    propositionPreparation.Client = ligneDepense.ImputationClient ?? ligneDepense.ImputationIntervention?.Adresse?.EtablissementClient;
                                    propositionPreparation.Article = ligneDepense.Article;
                                    propositionPreparation.UniteAchatVente = ligneDepense.UniteAchatVente;
                                    FacturationData.Add(propositionPreparation);
                                }
                            }
                            //Si le mouvement n'a pas d'article mais qu'il peut être valorisé 
                            //On vérifie d'abord que ce n'est pas une ressource
                            else if (string.IsNullOrEmpty(ligneDepense.ArticleId) && ligneDepense.Ressource == null)
                            {
                                //Creation proposition de facturation 
                                var propositionPreparation = DomainObjectFactory.NewObject<PropositionPreparation>();
                                propositionPreparation.Libelle = ligneDepense.Libelle;
                                propositionPreparation.QuantiteAchatVente = ligneDepense.QuantiteAchatVente - ligneDepense.QuantiteReintegree;
                                propositionPreparation.PrixUnitaire = ligneDepense.PrixUnitaire;
                                propositionPreparation.TypeAchatVente = ligneDepense.TypeAchatVente;
                                propositionPreparation.TypeProposition = Referentiel.CodeLibelles.TypeProposition.ObjAFacturer;
                                propositionPreparation.ImputationIntervention = ligneDepense.ImputationIntervention;
                                propositionPreparation.Client = ligneDepense.ImputationClient ?? ligneDepense.ImputationIntervention?.Adresse?.EtablissementClient;
                                propositionPreparation.UniteAchatVente = ligneDepense.UniteAchatVente;
                                FacturationData.Add(propositionPreparation);
                            }
                            //Si le mouvement n'a pas d'article mais qu'il a une RESSOURCE associé
                            //Ressources & Suivi temporel activé
                            else if (ligneDepense.Ressource != null)
                            {
                                //On génère les propositions de préparation que si on est en EVRENIX v4.4 ou supérieur,
                                //car c'est de cet version que date les fonctionnalités Suivi Temporel et Ressources
                                if (EvrenixServices.VersionEvrenix > new System.Version("4.4.0.0"))
                                {
                                    //On crée la proposition de préparation associée au mouvement passé
                                    var propositionPreparation = DomainObjectFactory.NewObject<PropositionPreparation>();
                                    propositionPreparation.Libelle = ligneDepense.Libelle;
                                    propositionPreparation.QuantiteAchatVente = ligneDepense.QuantiteAchatVente - ligneDepense.QuantiteReintegree;
                                    propositionPreparation.PrixUnitaire = ligneDepense.PrixUnitaire;
                                    propositionPreparation.TypeAchatVente = ligneDepense.TypeAchatVente;
                                    propositionPreparation.TypeProposition = Referentiel.CodeLibelles.TypeProposition.ObjAFacturer;
                                    propositionPreparation.ImputationIntervention = ligneDepense.ImputationIntervention;
                                    propositionPreparation.Client = ligneDepense.ImputationClient ?? ligneDepense.ImputationIntervention?.Adresse?.EtablissementClient;
                                    propositionPreparation.UniteAchatVente = ligneDepense.UniteAchatVente;
                                    propositionPreparation.Ressource = ligneDepense.Ressource;
                                    FacturationData.Add(propositionPreparation);
                                }
                            }
                        }

                        //Si c'est un article livrée par le magasin ou un achat
                        if (domainObject is LigneLivraisonAchat ligneLivraisonAchat)
                        {
                            //Si le mouvement est sur un article on prend la ligne de commande de l'article
                            if (ligneLivraisonAchat.LigneCommande?.Article != null)
                            {
                                //Creation proposition de facturation (via un CommandeRQ)
                                //l'article étant dans la commande on exclu le CommandeId et CommandeVenteId pour eviter que cela interfere
                                var propositionPreparation = DomainObjectFactory.NewObject<PropositionPreparation>();
                                propositionPreparation.Libelle = ligneLivraisonAchat.Article?.Libelle ?? ligneLivraisonAchat.Libelle;
                                propositionPreparation.QuantiteAchatVente = ligneLivraisonAchat.QuantiteAchatVente;
                                propositionPreparation.TypeAchatVente = ligneLivraisonAchat.TypeAchatVente;
                                propositionPreparation.TypeProposition = Referentiel.CodeLibelles.TypeProposition.ObjAFacturer;
                                propositionPreparation.ImputationIntervention = ligneLivraisonAchat.ImputationIntervention;
                                propositionPreparation.Client = ligneLivraisonAchat.ImputationEtablissement ?? ligneLivraisonAchat.ImputationIntervention?.Adresse?.EtablissementClient;
                                propositionPreparation.Article = ligneLivraisonAchat.Article;
                                propositionPreparation.UniteAchatVente = ligneLivraisonAchat.UniteAchatVente;
                                FacturationData.Add(propositionPreparation);
                            }
                            //Si le mouvement c'est pas un article (même logique que ligneDepense) on créé une propostion de préparation avec les valeurs par defaut
                            else
                            {
                                //Creation proposition de facturation
                                var propositionPreparation = DomainObjectFactory.NewObject<PropositionPreparation>();
                                propositionPreparation.Libelle = ligneLivraisonAchat.Libelle;
                                propositionPreparation.QuantiteAchatVente = ligneLivraisonAchat.QuantiteAchatVente;
                                propositionPreparation.TypeAchatVente = ligneLivraisonAchat.TypeAchatVente;
                                propositionPreparation.TypeProposition = Referentiel.CodeLibelles.TypeProposition.ObjAFacturer;
                                propositionPreparation.ImputationIntervention = ligneLivraisonAchat.ImputationIntervention;
                                propositionPreparation.Client = ligneLivraisonAchat.ImputationEtablissement ?? ligneLivraisonAchat.ImputationIntervention?.Adresse?.EtablissementClient;
                                propositionPreparation.UniteAchatVente = ligneLivraisonAchat.UniteAchatVente;
                                FacturationData.Add(propositionPreparation);
                            }
                        }
                    }
                }
            }
            // Restores the job that was current on entry. The loop overwrites Persistent for each
            // job and sub-job, and the Load* calls read it, so skipping this would leave the last
            // sub-job selected.
            InterventionFactory.Factory.Persistent = currentIntervention;
            // Sorted after all jobs are processed so proposals from the main job and its sub-jobs
            // interleave by label. The comparer is given the "Libelle" property and the flag true,
            // the same as in LoadFacturation, so both paths leave the list in the same order.
            FacturationData.Sort(new DefaultObjectComparer<DomainObject>(true, new string[] { "Libelle" }));
            return true;
        }

        /// <summary>
        /// Supprime les articles préparés de l'utilisateur de la tablette (ou sans créateur)
        /// </summary>
        public bool DeleteAllPropositionPreparation()
        {
            var returnedValue = true;
            foreach (PropositionPreparation propositionPreparation in FacturationData)
            {
                // Only proposals created by the current user, or with no creator id, are deleted.
                // Proposals from other users are left in place.
                if (propositionPreparation.UserCreationId == EvrenixServices.Utilisateur || string.IsNullOrEmpty(propositionPreparation.UserCreationId))
                {
                    // The return value is set to false when a Delete call returns true. This
                    // method's result therefore follows the inverse of Delete's result.
                    if (propositionPreparation.Delete(""))
                        returnedValue = false;
                }
            }
            return returnedValue;
        }

        public void SaveAllPropositionPreparation()
        {
            foreach (PropositionPreparation propositionPreparation in FacturationData)
            {
                // Inactive proposals are still saved, but they are saved as not-to-bill instead of
                // being dropped. This means the choice to exclude them is kept.
                if (!propositionPreparation.Actif)
                    propositionPreparation.TypeProposition = Referentiel.CodeLibelles.TypeProposition.ObjNonFacturer;
                propositionPreparation.Save();
            }
        }

        /// <summary>
        /// Méthode permettant de rechercher l'article associé  en fonction de la ligne de dépense passée en paramètre
        /// </summary>
        /// <param name="depense">Ligne Dépense</param>
        /// <returns>Article Trouver</returns>
        private Article RechercherArticleDepense(LigneDepense depense)
        {
            // The billing article is taken from the first source that has one, in this order: the
            // record's hourly rate, the person, the person's hourly rate, the person's
            // establishment, then that establishment's company. Changing the order changes which
            // article wins when several are set. Returns null if none is set.
            Article articleTrouve = depense?.TauxHoraire?.ArticlePrestation;
            if (articleTrouve == null)
                articleTrouve = depense?.ImputationPersonne?.ArticlePrestation;
            if (articleTrouve == null)
                articleTrouve = depense?.ImputationPersonne?.TauxHoraire?.ArticlePrestation;
            if (articleTrouve == null)
                articleTrouve = depense?.ImputationPersonne?.Etablissement?.ArticleMainOeuvre;
            if (articleTrouve == null)
                articleTrouve = depense?.ImputationPersonne?.Etablissement?.EtablissementSociete?.ArticleMainOeuvre;

            return articleTrouve;
        }
    }
}
