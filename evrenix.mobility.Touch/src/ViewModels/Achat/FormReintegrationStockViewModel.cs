/*
 * Builds a stock-return line against an earlier issue line, LigneDepenseSortie. Create copies the
 * issue line's label, imputations, unit and optional stock. Init caps the returnable quantity at
 * what was issued minus what was already returned, and resets the entered quantity to zero. The
 * user raises the quantity within that cap and may pick another magasin holding the article
 * through a selection page, whose callback writes the choice back. Submit adds the returned
 * quantity to the issue line, saves the new line and reverses the addition if the save fails.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewForms.Achat;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using engine;
using static engine.Sync;
using tools;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Achat
{
    using LigneDepense = dao.LigneDepense;
    public class FormReintegrationStockViewModel : LigneDepenseViewModel
    {
        /// <summary>
        /// Read by LoadPersonnalisation; when false the form is read-only.
        /// </summary>
        private bool _creationMode = false;

        private bool _isFormulaireLoading = false;
        public bool IsFormulaireLoading
        {
            get { return _isFormulaireLoading; }
            set { SetProperty(ref _isFormulaireLoading, value); }
        }

        private bool _hasModificationFormulaire = false;
        public bool HasModificationFormulaire
        {
            get { return _hasModificationFormulaire; }
            set { SetProperty(ref _hasModificationFormulaire, value); }
        }

        /// <summary>
        /// Ceiling enforced by IncrementQuantity; it is set once, in Init.
        /// </summary>
        private decimal _quantiteMaxAReintegrer = decimal.Zero;
        public decimal QuantiteMaxAReintegrer
        {
            get { return _quantiteMaxAReintegrer; }
            set { SetProperty(ref _quantiteMaxAReintegrer, value); }
        }

        // Commands
        public ICommand DecrementQuantityCommand { get; set; }

        public ICommand IncrementQuantityCommand { get; set; }

        public ICommand SelectMagasinCommand { get; set; }

        public ICommand SubmitCommand { get; set; }

        public FormReintegrationStockViewModel() : base()
        {
            IncrementQuantityCommand = new Command(IncrementQuantity);
            DecrementQuantityCommand = new Command(DecrementQuantity);
            SelectMagasinCommand = new Command(SelectMagasin);
            SubmitCommand = new AsyncCommand(Submit);
        }

        /// <summary>
        /// _creationMode is assigned before LoadPersonnalisation reads it. Creation mode also marks
        /// the form as modified from the start.
        /// </summary>
        public virtual Task Init(LigneDepense ligneDepense, bool creationMode = false)
        {
            var result = base.Init(ligneDepense);

            _creationMode = creationMode;

            if (_creationMode)
            {
                HasModificationFormulaire = true;
            }

            RessourceFactory.Factory.Persistent = ligneDepense;
            Load(false);
            LoadPersonnalisation();
            // BindToView fills QuantiteAchatVente and QuantiteReintegree from the entity, so it
            // must run before the cap is computed. For example, 7 copied by Create with 0 already
            // returned on this line gives a cap of 7, and a negative difference gives 0.
            BindToView();

            // Calcul de la quantité réintégrable
            QuantiteMaxAReintegrer = QuantiteAchatVente - QuantiteReintegree > decimal.Zero ? QuantiteAchatVente - QuantiteReintegree : decimal.Zero;

            // On remet la qte a zero
            QuantiteAchatVente = decimal.Zero;

            return result;
        }

        /// <summary>
        /// Uses the same read-only rule and reflection-based loading as the expense form, keyed on
        /// "LigneDepense".
        /// </summary>
        protected virtual async Task<bool> LoadPersonnalisation()
        {
            Personnalisation.ReadOnly = !_creationMode;

            if ((Entity.ImputationIntervention != null) && (InterventionFactory.Factory.IsReadOnly(Entity.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not))
            {
                Personnalisation.ReadOnly = true;
            }

            var result = await Task.Run(() =>
            {
                var tradDataSource = new System.Collections.Generic.Dictionary<string, string>();
                foreach (var propertyInfo in typeof(ModelLigneDepense).GetRuntimeProperties())
                {
                    var propertyName = propertyInfo.Name;

                    if (propertyName.EndsWith("Id"))
                        propertyName = propertyName.Substring(0, propertyName.Length - 2);

                    tradDataSource[propertyName] = Entity == null ? string.Empty : propertyInfo.GetValue(Entity.Model)?.ToString() ?? string.Empty;
                }

                var personnalisations = LoadPersonnalisation("LigneDepense", tradDataSource);
                Personnalisation.Load(personnalisations);
                return true;
            });

            // Magasin is read-only as a field because it changes only through SelectMagasinCommand
            // and its callback.
            Personnalisation.Libelle.Required = true;
            Personnalisation.QuantiteAchatVente.Required = true;
            Personnalisation.UniteAchatVente.Required = true;
            Personnalisation.Montant.ReadOnly = true;
            Personnalisation.Magasin.ReadOnly = true;

            return result;
        }

        private void IncrementQuantity()
        {
            // Clamps to the cap: with a cap of 7, 6 becomes 7 and 6.5 becomes 7 rather than 7.5.
            QuantiteAchatVente = (QuantiteAchatVente + 1) > QuantiteMaxAReintegrer ? QuantiteMaxAReintegrer : QuantiteAchatVente + 1;
            HasModificationFormulaire = true;
        }

        private void DecrementQuantity()
        {
            // Never goes below zero; 0.5 becomes 0.
            QuantiteAchatVente = QuantiteAchatVente - 1 >= 0 ? QuantiteAchatVente - 1 : 0;
            HasModificationFormulaire = true;
        }

        /// <summary>
        /// Without an issue line nothing is created and an error toast is shown. A stock, when
        /// given, also sets Stock, Article and Magasin on the new line.
        /// </summary>
        public void Create(LigneDepense ligneDepenseSortie = null, RelQteArticleMagasin stock = null)
        {
            if (ligneDepenseSortie != null)
            {
                var currentDepense = DomainObjectFactory.NewObject<LigneDepense>();
                currentDepense.Libelle = ligneDepenseSortie.Libelle;
                currentDepense.ImputationPersonne = engine.Sync.Engine.CurrentUser;
                currentDepense.ImputationIntervention = ligneDepenseSortie.ImputationIntervention;
                currentDepense.ImputationParc = ligneDepenseSortie.ImputationParc;
                currentDepense.ImputationSectionBudgetaire = ligneDepenseSortie.ImputationSectionBudgetaire;
                currentDepense.ImputationEtablissement = ligneDepenseSortie.ImputationEtablissement;
                currentDepense.LigneDepenseSortie = ligneDepenseSortie;
                // Marks the movement as a stock return, unlike the operation-diverse type used by
                // the expense form.
                currentDepense.TypeMouvement = Referentiel.CodeLibelles.TypeMouvement.ObjT21ReintegrationEnStock;
                // Copied only so Init can compute the returnable maximum (what was issued and not
                // yet returned); Init then resets the quantity to 0.
                currentDepense.QuantiteAchatVente = ligneDepenseSortie.QuantiteAchatVente - ligneDepenseSortie.QuantiteReintegree;
                currentDepense.UniteAchatVente = ligneDepenseSortie.UniteAchatVente;
                currentDepense.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);

                if (stock != null)
                {
                    currentDepense.Stock = stock;
                    currentDepense.Article = stock.Article;
                    currentDepense.Magasin = stock.Magasin;
                }

                Init(currentDepense, true);
            }
            else
            {
                Toast.Show(Toast.EBadge.Error, Trad.error_reintegration_stock.UpperFirstChar());
            }
        }

        private void SelectMagasin()
        {
            var listSelection = new List<ModelItem>();

            // Without an article the list stays empty. The stores come from StockFactory for that
            // article, and the current one is flagged Focused.
            if (Entity.Article != null)
            {
                var magasinForStocks = StockFactory.Factory.RechercherMagasin(Entity?.Article);

                foreach (var magasin in magasinForStocks)
                {
                    listSelection.Add(new ModelItem { Id = magasin.Id, Focused = magasin.Id == Magasin, Title = magasin.Libelle });
                }
            }

            // A single candidate leaves nothing to switch to, so only a warning is shown. An empty
            // or longer list still opens the selection page.
            if (listSelection.Count == 1)
            {
                Toast.Show(Toast.EBadge.Warning, Trad.aucune_autre_proposition_dispo.UpperFirstChar());
            }
            else
            {
                var ViewModelSelection = new SelectionViewModel();
                ViewModelSelection.Init(Trad.magasin.UpperFirstChar(), listSelection, SelectMagasin_CallBack);

                var view = new SelectionMagasinView()
                {
                    BindingContext = ViewModelSelection
                };

                // The page push is marshalled onto the UI thread.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await App.CurrentPage.Navigation.PushAsync(view, true);
                });
            }
        }

        /// <summary>
        /// Called by SelectionViewModel with the chosen item. The Id is resolved against the
        /// offline Magasin table, and the entity and form fields are updated only when a store is
        /// found. Back() runs in every case and closes the selection page. The result is true only
        /// after a successful update.
        /// </summary>
        private bool SelectMagasin_CallBack(object o)
        {
            var result = false;

            if (o != null && o is ModelItem)
            {
                var selectedItem = o as ModelItem;
                var magasin = DataManager.Offline.GetObject<Magasin>("Magasin", selectedItem.Id);

                if (magasin != null)
                {
                    Entity.Magasin = magasin;
                    Magasin = Entity?.Magasin?.Id ?? string.Empty;
                    MagasinLibelle = Entity?.Magasin?.Libelle ?? string.Empty;
                    HasModificationFormulaire = true;
                    result = true;
                }
            }
            else
            {
                result = false;
            }

            Back();

            return result;
        }

        private async Task<bool> Submit()
        {
            IsLoading = true;
            try
            {
                // Validation comes before any change, so a rejected form leaves the issue line
                // untouched.
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.Error, Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }

                // Mise à jour de la ligne de sortie
                DateAchatVente = DateTime.Now;
                ImputationPersonne = engine.Sync.Engine.CurrentUserCode;
                // The return is recorded as realised. BindToEntity then copies all form values,
                // including the stamped date and user, to the entity.
                Realise = true;
                BindToEntity();

                // The issue line's returned quantity is increased and appended offline before this
                // line is saved. If Save then fails, the increase is undone and appended again.
                var mdlSortie = (ModelLigneDepense)Entity.LigneDepenseSortie.Model;
                // For example, an issue line with 3 already returned and a return of 2 reaches 5
                // here; a failed save brings it back to 3.
                mdlSortie.QuantiteReintegree += QuantiteAchatVente;
                DataManager.Offline.Append(Entity.LigneDepenseSortie.ShapeType, mdlSortie);

                if (Entity.Save())
                {
                    HasModificationFormulaire = false;

                    Toast.Show(Toast.EBadge.Success, Trad.success_reintegration_stock.UpperFirstChar());
                }
                else
                {
                    mdlSortie.QuantiteReintegree -= QuantiteAchatVente;
                    DataManager.Offline.Append(Entity.LigneDepenseSortie.ShapeType, mdlSortie);
                    Toast.Show(Toast.EBadge.Error, Trad.error_reintegration_stock.UpperFirstChar());
                    return false;
                }

                // Reached only after a successful save; the failure branch returns false and stays
                // on the form.
                AbstractAppManager.Instance.Back();
            }
            finally
            {
                // Clears the busy flag on every exit, including both early returns.
                IsLoading = false;
            }

            return true;
        }
    }
}
