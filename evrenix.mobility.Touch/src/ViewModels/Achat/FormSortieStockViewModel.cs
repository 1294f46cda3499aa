using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.ViewModels.Parc;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using core;
using dao;
using data;
using engine;
using static engine.Sync;
using tools;

namespace evrenix.mobility.Touch.ViewModels.Achat
{
    using Article = dao.Article;
    using LigneDepense = dao.LigneDepense;
    using Intervention = dao.Intervention;

    public class FormSortieStockViewModel : LigneDepenseViewModel
    {
        #region Fields
        private string _interventionId;
        private string _articleEmplacement;
        private bool _isInterventionReadOnly = false;
        private int _uniteAchatVenteIndex = -1;
        private ObservableCollection<core.ModelItem> _uniteAchatVenteDataSource = new ObservableCollection<core.ModelItem>();
        private bool _isFormulaireLoading = false;
        private bool _hasModificationFormulaire = false;
        #endregion

        #region Properties
        public int UniteAchatVenteIndex { get => _uniteAchatVenteIndex; set => SetProperty(ref _uniteAchatVenteIndex, value); }
        public ObservableCollection<core.ModelItem> UniteAchatVenteDataSource { get => _uniteAchatVenteDataSource; set => SetProperty(ref _uniteAchatVenteDataSource, value); }
        public string InterventionId { get => _interventionId; set => SetProperty(ref _interventionId, value); }
        public string ArticleEmplacement { get => _articleEmplacement; set => SetProperty(ref _articleEmplacement, value); }
        public bool IsFormulaireLoading { get => _isFormulaireLoading; set => SetProperty(ref _isFormulaireLoading, value); }
        public bool HasModificationFormulaire { get => _hasModificationFormulaire; set => SetProperty(ref _hasModificationFormulaire, value); }
        public DomainObject ParentObject { get; private set; }

        public ICommand DecrementQuantityCommand { get; set; }
        public ICommand IncrementQuantityCommand { get; set; }
        public ICommand LoadUnitesAchatVenteCommand { get; set; }
        public ICommand SelectMagasinCommand { get; set; }
        public ICommand SelectInterventionCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        #endregion

        #region Constructeur
        public FormSortieStockViewModel() : base()
        {
            IncrementQuantityCommand = new Command(IncrementQuantity);
            DecrementQuantityCommand = new Command(DecrementQuantity);
            LoadUnitesAchatVenteCommand = new Command(LoadUnitesAchatVente);
            SelectMagasinCommand = new Command(SelectMagasin);
            SelectInterventionCommand = new Command(SelectIntervention);
            SubmitCommand = new AsyncCommand(Submit);
        }
        #endregion


        #region Methods
        public virtual Task Init(LigneDepense ligneDepense, DomainObject parentObject = null)
        {
            // On effectue l'initialisation du models liées aux achats
            var retour = base.Init(ligneDepense);
            ParentObject = parentObject;

            // Chargement de la ligne des achats
            Load();

            // Chargement de la perso
            LoadPersonnalisation();

            BindToView();
            return retour;
        }
        public override void BindToView()
        {
            base.BindToView();
            if (this.Entity?.ImputationIntervention != null)
                InterventionId = this.Entity.ImputationIntervention.ToCreate || this.Entity.ImputationIntervention.GetUniqueId().Contains("-") ? Cultures.Trad.non_synchronise.UpperFirstChar() : this.Entity?.ImputationIntervention?.GetUniqueId();
        }
        private async Task<bool> Submit()
        {
            try
            {
                IsLoading = true;

                if (UniteAchatVenteIndex > -1)
                {
                    UniteAchatVente = UniteAchatVenteDataSource[UniteAchatVenteIndex].Id;
                }

                // On vérifie le check
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.Error, Cultures.Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }

                DateAchatVente = DateTime.Now;
                ImputationPersonne = engine.Sync.Engine.CurrentUserCode;
                Realise = true;

                this.BindToEntity();
                var success = this.Entity.Save();
                if (success)
                {
                    HasModificationFormulaire = false;
                    Toast.Show(Toast.EBadge.Success, Cultures.Trad.success_sortie_article.UpperFirstChar());
                }
                else
                {
                    Toast.Show(Toast.EBadge.Error, Cultures.Trad.error_sortie_article.UpperFirstChar());
                    return false;
                }
                AbstractAppManager.Instance.Back(true);
            }
            finally
            {
                IsLoading = false;
            }

            return true;
        }
        public async override Task<bool> Delete(DomainObject objToDeleted, bool notifyUser = true)
        {
            // Vérification si l'intervention n'est pas cloturée
            if (objToDeleted is LigneDepense && (objToDeleted as LigneDepense).ImputationIntervention != null)
            {
                var depense = (objToDeleted as LigneDepense);
                var readonlyValue = InterventionFactory.Factory.IsReadOnly(depense.ImputationIntervention);
                if (readonlyValue != 0)
                {
                    Toast.Show(Toast.EBadge.Warning, Cultures.Trad.intervention_readonly.UpperFirstChar());
                    return false;
                }

            }

            return await base.Delete(objToDeleted, notifyUser);
        }

        /// <summary>
        /// Méthode de création de ligne de sortie de stock
        /// </summary>
        /// <param name="parentObject">Intervention ou Parc</param>
        /// <param name="article">Article à sortir</param>
        public bool Create(DomainObject parentObject, Article article, string magasinCode = null, bool isInterventionReadOnly = false)
        {
            try
            {
                _isInterventionReadOnly = isInterventionReadOnly;
                if (article == null)
                {
                    Toast.Show(Toast.EBadge.Error, Cultures.Trad.error_article_non_renseigne.UpperFirstChar());
                    return false;
                }               
                if (engine.Sync.Engine.GestionModuleGaz && StockFactory.Factory.IsFamilleGaz(article))
                {
                    Toast.Show(Toast.EBadge.Warning, Cultures.Trad.warning_article_famille_gaz.UpperFirstChar());
                    return false;
                }                
                var modelRel = DataManager.Offline.GetObjects<RelQteArticleMagasin>(nameof(RelQteArticleMagasin)).Where(rel => rel.Id == article?.Id ||
                            (rel.ArticleId == article?.Id && StockFactory.Factory.RechercherMagasin(rel.Article).Count() >= 1)).ToList();
                RelQteArticleMagasin modelRelToUse = !string.IsNullOrEmpty(magasinCode) ? modelRel.Find(x => x.MagasinId == magasinCode) : modelRel.Find(x => x.MagasinId == engine.Sync.Engine.CurrentUser.MagasinDefautId);
                if (modelRelToUse == null) modelRelToUse = modelRel.FirstOrDefault();
                var modelMagasin = modelRelToUse?.Magasin;

                // Recherche de l'intervention à imputer
                var intervention = parentObject as Intervention;
                if (intervention == null && !isInterventionReadOnly)
                {
                    // Récupération de l'intervention en cours
                    intervention = WorkflowIntervention.Instance.ActiviteCourante?.Intervention;

                    // A déffaut on prend l'instance de l'intervention courante
                    if (intervention == null)
                    {
                        intervention = InterventionFactory.Factory.Entity;
                    }
                }

                // On créer le model de ligne de depense
                var ligneDepense = DomainObjectFactory.NewObject<LigneDepense>();
                ligneDepense.TypeMouvement = Referentiel.CodeLibelles.TypeMouvement.ObjT20SortieDeStock;
                ligneDepense.SensStock = Referentiel.CodeLibelles.SensStock.ObjSortie;
                ligneDepense.ImputationIntervention = intervention;
                if (parentObject is ElementParc)
                {
                    ligneDepense.ImputationParc = parentObject as ElementParc;
                }

                // Complétion des infos de parc
                if (ligneDepense.ImputationIntervention != null)
                {
                    ligneDepense.ImputationParc = ligneDepense.ImputationIntervention?.Parc;
                }

                ligneDepense.ImputationSectionBudgetaire = ligneDepense.ImputationIntervention?.SectionBudgetaire;
                ligneDepense.ImputationEtablissement = ligneDepense.ImputationParc?.CentreProfit;
                ligneDepense.Realise = true;
                ligneDepense.Article = article;
                ligneDepense.Magasin = modelMagasin;
                ligneDepense.Stock = modelRelToUse;
                ligneDepense.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
                ligneDepense.ImputationPersonne = engine.Sync.Engine.CurrentUser;
                ligneDepense.QuantiteAchatVente = 1;
                ligneDepense.UniteAchatVente = modelRelToUse != null ? modelRelToUse.UniteGestion : ligneDepense.Article?.UniteGestionProposee;
                ligneDepense.Libelle = ligneDepense.Article?.Libelle ?? string.Empty;

                ArticleEmplacement = string.IsNullOrEmpty(modelRelToUse?.Emplacement) ? Cultures.Trad.non_defini : modelRelToUse.Emplacement;

                HasModificationFormulaire = true;

                Init(ligneDepense, parentObject);
            }
            catch (Exception e)
            {
#if DEBUG
                Console.WriteLine(e);
#endif
                Dictionary<string, string> properties = new Dictionary<string, string>();
                properties.Add("Article", article?.Id ?? "");
                properties.Add("ParenObject", $"{parentObject?.ShapeType} {parentObject?.Id} {parentObject?.Libelle}");
                properties.Add("MagasinCode", magasinCode ?? "");
                properties.Add("ItvFactory", InterventionFactory.Factory?.Entity?.Id ?? "N/A" ?? "");
                properties.Add(nameof(ArticleEmplacement), ArticleEmplacement ?? "");
                Crashes.TrackError(e, properties);
                Diagnostic.Log(Diagnostic.ELevelLog.Error, $"{nameof(InterventionFactory)}/{nameof(Create)}", e.Message, e);
                // On renvoi l'erreur ...
                throw e;
            }
            return true;
        }

        protected async virtual Task<bool> LoadPersonnalisation()
        {
            Personnalisation.ReadOnly = false;
            if (Entity.ImputationIntervention != null)
            {
                var readOnlyValue = InterventionFactory.Factory.IsReadOnly(Entity.ImputationIntervention);
                if (readOnlyValue != 0) Personnalisation.ReadOnly = true;
            }

            var result = await Task.Run(() =>
            {
                Dictionary<string, string> valeurs = new Dictionary<string, string>();

                foreach (var prop in typeof(ModelLigneDepense).GetRuntimeProperties())
                {
                    var modelName = prop.Name;
                    if (modelName.EndsWith("Id")) modelName = modelName.Substring(0, modelName.Length - 2);
                    valeurs[modelName] = Entity != null ? (prop.GetValue(Entity.Model)?.ToString() ?? string.Empty) : (string.Empty);
                }

                var personnalisationModel = this.LoadPersonnalisation("LigneDepense", valeurs);
                Personnalisation.Load(personnalisationModel);
                return true;
            });
            Personnalisation.Article.Required = true;
            Personnalisation.Magasin.Required = true;
            Personnalisation.QuantiteAchatVente.Required = true;
            Personnalisation.UniteAchatVente.Required = true;
            Personnalisation.ImputationIntervention.Required = true;
            Personnalisation.UniteAchatVente.ReadOnly = true;
            if (_isInterventionReadOnly)
            {
                Personnalisation.ImputationIntervention.ReadOnly = true;
                Personnalisation.ImputationIntervention.Required = false;
            }
            return result;
        }
        /// <summary>
        /// Méthodes appelés afin de récupérer les unitées d'achat/vente depuis le référentiel unité de gestion
        /// </summary>
        private void LoadUnitesAchatVente()
        {
            foreach (UniteGestion t in DataManager.Offline.GetObjects<UniteGestion>(nameof(UniteGestion)))
            {
                UniteAchatVenteDataSource.Add(new ModelItem()
                {
                    Id = t.Id,
                    Tag = t.Code,
                    Title = t.Libelle
                });

                // Recherche de l'index de l'unité de gestion
                if (t.Id == UniteAchatVente)
                {
                    UniteAchatVenteIndex = UniteAchatVenteDataSource.Count - 1;
                }
            }

            RaisePropertyChange("UniteAchatVenteDataSource");
            RaisePropertyChange("UniteAchatVenteIndex");
        }

        /// <summary>
        /// Méthode d'incrémentation de la quantité d'achat/vente
        /// </summary>
        private void IncrementQuantity()
        {
            QuantiteAchatVente++;
            HasModificationFormulaire = true;
        }

        /// <summary>
        /// Méthode de décrémentation de la quantité d'achat/vente
        /// </summary>
        private void DecrementQuantity()
        {
            QuantiteAchatVente = QuantiteAchatVente - 1 >= 0 ? QuantiteAchatVente - 1 : 0;
            HasModificationFormulaire = true;
        }
        /// <summary>
        /// Méthode de sélection d'une intervention
        /// </summary>
        private void SelectIntervention()
        {
            List<Intervention> interventions = new List<Intervention>();
            
            // Ajout des interventions du parc courant
            if (ParcFactory.Factory.Entity != null)
            {
                Filtre f = new Filtre(nameof(Intervention));
                f.AddFiltreAttribute("Statut", $"{Referentiel.Statuts.Intervention.CodeAFaire}|{Referentiel.Statuts.Intervention.CodeEnCours}|{Referentiel.Statuts.Intervention.CodePreparee}");
                f.AddFiltreAttribute("CodeParc", ParcFactory.Factory.CodeParc);
                interventions.AddRange(DataManager.Offline.GetObjects<Intervention>(f));
            }
            else
            {
                var pointages = DataManager.Offline.GetObjects<LigneDepense>(Filtres.GetPointagesFiltre()).Where(ptg => ptg.ImputationInterventionId != null && ptg.ImputationPersonneId == Sync.Engine.CurrentUserCode).ToList();
                interventions.AddRange(pointages.Select(ptg => ptg.ImputationIntervention));
                interventions = interventions.FindAll(x => x.StatutId == Referentiel.Statuts.Intervention.CodeAFaire || x.StatutId == Referentiel.Statuts.Intervention.CodePreparee || x.StatutId == Referentiel.Statuts.Intervention.CodeEnCours);
                interventions = interventions.GroupBy(x => x.GetUniqueId()).Select(x => x.First()).ToList();
            }
            interventions = interventions.OrderByDescending(x => x.DebutPrevu).ThenByDescending(x => x.GetUniqueId()).ToList();
            List<core.ModelItem> selectableInterventionItems = new List<ModelItem>();
            foreach (Intervention intervention in interventions)
            {
                string nomClient = !string.IsNullOrEmpty(intervention.Adresse?.Nom) ? intervention.Adresse.Nom : ParcFactory.Factory.AdresseParc(intervention.ParcChemin, intervention.ParcCheminCourt);
                selectableInterventionItems.Add(new ModelIntervention()
                {
                    Persistent = intervention,
                    Tag = intervention.GetUniqueId(),
                    Title = intervention.Libelle,
                    Description = intervention.DescriptifDemande,
                    ClientLibelle = nomClient,
                    ParcLibelle = ParcUtils.LibelleParc(intervention.ParcCheminCourt),
                    Date = intervention.DebutPrevu,
                    Focused = intervention.GetUniqueId() == ImputationIntervention
                });
            }

            evrenix.mobility.Touch.ViewModels.Intervention.SelectionInterventionViewModel selection = new evrenix.mobility.Touch.ViewModels.Intervention.SelectionInterventionViewModel();
            selection.Init(Cultures.Trad.interventions.UpperFirstChar(), selectableInterventionItems, SelectIntervention_CallBack, false, false);
            var view = new evrenix.mobility.Touch.ViewForms.Intervention.SelectionInterventionView { BindingContext = selection };
            Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
        }

        /// <summary>
        /// Méthode appelée en retour d'une sélection d'intervention
        /// </summary>
        private bool SelectIntervention_CallBack(object o)
        {
            var retour = false;
            if (o != null && o is Intervention)
            {
                var intervention = o as Intervention;
                Entity.ImputationIntervention = intervention;
                InterventionId = intervention.ToCreate || intervention.GetUniqueId().Contains("-") ? Cultures.Trad.non_synchronise.UpperFirstChar() : intervention.GetUniqueId();
                ImputationIntervention = intervention.GetUniqueId();
                ImputationInterventionLibelle = intervention.Libelle;
                HasModificationFormulaire = true;
                retour = true;
            }
            else
            {
                retour = false;
            }

            Back();

            return retour;
        }

        /// <summary>
        /// Méthode de sélection des magasins disponibles
        /// </summary>
        private void SelectMagasin()
        {
            List<core.ModelItem> magasins = new List<ModelItem>();
            //On récupère les magasinsId dispo pour l'article via la liste des objets articlesMagasins et on les complétera au fur et à mesure dans la fonction
            if (Entity.Article != null)
            {
                var modelMagasins = StockFactory.Factory.RechercherMagasin(Entity?.Article);
                foreach (var magasin in modelMagasins)
                {
                    // On ajout notre item au modelView
                    magasins.Add(new ModelItem()
                    {
                        Id = magasin.Id,
                        Focused = magasin.Id == Magasin,
                        Title = magasin.Libelle
                    });
                }
            }
            
            if(magasins.Count == 1)
            {
                Toast.Show(Toast.EBadge.Warning, Cultures.Trad.aucune_autre_proposition_dispo.UpperFirstChar());
            }
            else
            {
                SelectionViewModel magasin = new SelectionViewModel();
                magasin.Init(Cultures.Trad.magasin.UpperFirstChar(), magasins, SelectMagasin_CallBack);
                var view = new ViewForms.Achat.SelectionMagasinView { BindingContext = magasin };
                Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
            }
        }

        /// <summary>
        /// Méthode de retour de sélection de magasin
        /// </summary>
        private bool SelectMagasin_CallBack(object o)
        {
            var retour = false;
            if (o != null && o is core.ModelItem)
            {
                // On set le magasin en cours
                var itemModel = o as core.ModelItem;
                var modelMagasin = DataManager.Offline.GetObject<Magasin>(nameof(Magasin), itemModel.Id);
                if (modelMagasin != null)
                {
                    // On met à jour les infos de l'entitité
                    Entity.Magasin = modelMagasin;
                    Magasin = Entity?.Magasin?.Id ?? string.Empty;
                    MagasinLibelle = Entity?.Magasin?.Libelle ?? string.Empty;
                    if(!string.IsNullOrEmpty(Entity?.Magasin?.Code))
                    {
                        var modelRel = DataManager.Offline.GetObjects<RelQteArticleMagasin>(nameof(RelQteArticleMagasin)).Where(rel => rel.Id == Entity?.Article?.Id ||
                            (rel.ArticleId == Entity?.Article?.Id && StockFactory.Factory.RechercherMagasin(rel.Article).Count() >= 1)).ToList();

                        RelQteArticleMagasin modelRelToUse = modelRel.Find(x => x.MagasinId == Entity?.Magasin?.Code);
                        ArticleEmplacement = modelRelToUse?.Emplacement;
                    }
                    else
                    {
                        ArticleEmplacement = Cultures.Trad.non_defini;
                    }

                    HasModificationFormulaire = true;
                    retour = true;
                }
            }
            else
            {
                retour = false;
            }

            Back();

            return retour;
        }
        #endregion
    }
}
