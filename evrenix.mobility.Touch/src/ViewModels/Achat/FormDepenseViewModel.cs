/*
 * Drives the form for adding or editing an expense line (LigneDepense) on an intervention. Create
 * builds a new line whose imputations come from the intervention, then calls Init. Init binds the
 * entity to the form, loads the field rules and decides read-only status from the creation flag
 * and the intervention's lock state. The view fills the purchase-type and unit pickers through
 * commands and edits quantity and amount. Submit copies the picker choices back, validates, saves
 * and navigates back. The discount is shown as a percentage but stored on the entity as a
 * fraction.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using engine;
using static engine.Sync;
using tools;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Achat
{
    using Intervention = dao.Intervention;
    using LigneDepense = dao.LigneDepense;
    public class FormDepenseViewModel : LigneDepenseViewModel
    {
        /// <summary>
        /// Set by Init and read by LoadPersonnalisation, which makes the whole form read-only when
        /// it is false, so a line not started through Create cannot be edited.
        /// </summary>
        private bool _creationMode = false;

        /// <summary>
        /// Position of the chosen type in TypeAchatVenteDataSource; -1 means nothing selected, and
        /// Submit then leaves TypeAchatVente as it was.
        /// </summary>
        private int _typeAchatVenteIndex = -1;
        public int TypeAchatVenteIndex
        {
            get { return _typeAchatVenteIndex; }
            set { SetProperty(ref _typeAchatVenteIndex, value); }
        }

        private ObservableCollection<ModelItem> _typeAchatVenteDataSource = new ObservableCollection<ModelItem>();
        public ObservableCollection<ModelItem> TypeAchatVenteDataSource
        {
            get { return _typeAchatVenteDataSource; }
            set { SetProperty(ref _typeAchatVenteDataSource, value); }
        }

        private int _uniteAchatVenteIndex = -1;
        public int UniteAchatVenteIndex
        {
            get { return _uniteAchatVenteIndex; }
            set { SetProperty(ref _uniteAchatVenteIndex, value); }
        }

        private ObservableCollection<ModelItem> _uniteAchatVenteDataSource = new ObservableCollection<ModelItem>();
        public ObservableCollection<ModelItem> UniteAchatVenteDataSource
        {
            get { return _uniteAchatVenteDataSource; }
            set { SetProperty(ref _uniteAchatVenteDataSource, value); }
        }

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

        // Commands
        public ICommand DecrementQuantityCommand { get; set; }

        public ICommand IncrementQuantityCommand { get; set; }

        public ICommand CalculateMontantCommand { get; set; }

        public ICommand LoadTypeAchatVenteCommand { get; set; }

        public ICommand LoadUnitesAchatVenteCommand { get; set; }

        public ICommand SubmitCommand { get; set; }

        public FormDepenseViewModel() : base()
        {
            SubmitCommand = new AsyncCommand(Submit);
            LoadTypeAchatVenteCommand = new Command(LoadTypeAchatVente);
            LoadUnitesAchatVenteCommand = new Command(LoadUnitesAchatVente);
            IncrementQuantityCommand = new Command(IncrementQuantity);
            DecrementQuantityCommand = new Command(DecrementQuantity);
            CalculateMontantCommand = new Command(CalculateMontant);
        }

        /// <summary>
        /// Returns the Task from base.Init without awaiting it. _creationMode must be assigned
        /// before LoadPersonnalisation runs, because that method reads it to decide read-only
        /// status.
        /// </summary>
        public virtual Task Init(LigneDepense ligneDepense, bool creationMode = false)
        {
            var result = base.Init(ligneDepense);

            _creationMode = creationMode;

            RessourceFactory.Factory.Persistent = ligneDepense;
            Load(false);
            LoadPersonnalisation();
            BindToView();
            return result;
        }

        /// <summary>
        /// The entity stores the discount as a fraction and the form edits a percentage, so Remise
        /// is scaled by 100 after the base copy: 0.15 becomes 15. Submit divides it back.
        /// </summary>
        public override void BindToView()
        {
            base.BindToView();
            Remise = Entity.Remise * 100;
        }

        /// <summary>
        /// The form is read-only outside creation mode, or when the line's intervention reports any
        /// InterventionReadOnly state other than Not. The field values are then gathered by
        /// reflection on a worker thread for the "LigneDepense" personalisation lookup.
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

                    // Keys drop a trailing "Id", so a property named "MagasinId" is stored under
                    // "Magasin".
                    if (propertyName.EndsWith("Id"))
                        propertyName = propertyName.Substring(0, propertyName.Length - 2);

                    // Each value is the ToString of the property read from Entity.Model, or an
                    // empty string when that value is null.
                    tradDataSource[propertyName] = Entity == null ? string.Empty : propertyInfo.GetValue(Entity.Model)?.ToString() ?? string.Empty;
                }

                var personnalisations = LoadPersonnalisation("LigneDepense", tradDataSource);
                Personnalisation.Load(personnalisations);
                return true;
            });

            // These are set after the loaded personalisation, so the required flags hold whatever
            // it specified.
            Personnalisation.TypeAchatVente.Required = true;
            Personnalisation.Libelle.Required = true;
            Personnalisation.QuantiteAchatVente.Required = true;
            Personnalisation.UniteAchatVente.Required = true;
            Personnalisation.PrixUnitaire.Required = true;

            // Montant is produced by CalculateMontant from price, quantity and discount, so it is
            // not edited directly.
            Personnalisation.Montant.ReadOnly = true;

            return result;
        }

        private async void LoadTypeAchatVente()
        {
            TypeAchatVenteDataSource.Add(new ModelItem { Title = Trad.achat_direct.UpperFirstChar(), Id = data.Referentiel.CodeLibelles.TypeAchatVente.ObjAchatDirect.Id, Tag = data.Referentiel.CodeLibelles.TypeAchatVente.CodeAchatDirect });
            TypeAchatVenteDataSource.Add(new ModelItem { Title = Trad.achat_service.UpperFirstChar(), Id = data.Referentiel.CodeLibelles.TypeAchatVente.ObjAchatMO.Id, Tag = data.Referentiel.CodeLibelles.TypeAchatVente.CodeAchatMO });

            // If no entry's Id equals the current TypeAchatVente, FirstOrDefault yields null,
            // IndexOf returns -1 and the picker shows no selection.
            TypeAchatVenteIndex = TypeAchatVenteDataSource.IndexOf(TypeAchatVenteDataSource.FirstOrDefault(x => x.Id == TypeAchatVente));
        }

        public void LoadUnitesAchatVente()
        {
            // The foreach casts each offline result to UniteGestion, so any other type returned by
            // the filter throws InvalidCastException.
            var uuFiltre = Filtres.GetUniteGestionFiltre();
            var uuData = DataManager.Offline.GetObjects<DomainObject>(uuFiltre);

            foreach (UniteGestion uniteGestion in uuData)
            {
                UniteAchatVenteDataSource.Add(new ModelItem { Id = uniteGestion.Id, Tag = uniteGestion.Code, Title = uniteGestion.Libelle });
                // The index is the position of the item just added, so it selects the unit
                // matching the line's UniteAchatVente. With no match it keeps its prior value.
                if (uniteGestion.Id == UniteAchatVente)
                {
                    UniteAchatVenteIndex = (UniteAchatVenteDataSource.Count - 1);
                }
            }

            RaisePropertyChange("UniteAchatVenteDataSource");
            RaisePropertyChange("UniteAchatVenteIndex");
        }

        private void CalculateMontant()
        {
            // Remise is a percentage, so the factor is 1 - Remise/100. For example, price 12.50,
            // quantity 3 and discount 10 give 12.50 × 3 × 0.9 = 33.75, rounded to two decimals.
            Montant = Math.Round(PrixUnitaire * QuantiteAchatVente * (1 - (Remise / 100)), 2);
        }

        private async Task<bool> Submit()
        {
            IsLoading = true;
            try
            {
                // Picker selections are copied into the Id properties before CheckMandatory, so
                // the required type and unit checks see the user's choice.
                if (TypeAchatVenteIndex > -1)
                {
                    TypeAchatVente = TypeAchatVenteDataSource[TypeAchatVenteIndex].Id;
                }

                if (UniteAchatVenteIndex > -1)
                {
                    UniteAchatVente = UniteAchatVenteDataSource[UniteAchatVenteIndex].Id;
                }

                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.Error, Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }

                // Date and user are stamped only once validation passes. BindToEntity then pushes
                // every form value to the entity.
                DateAchatVente = DateTime.Now;
                ImputationPersonne = engine.Sync.Engine.CurrentUserCode;
                BindToEntity();
                // Set after BindToEntity so the entity ends with the fraction rather than the
                // form's percentage: 15 becomes 0.15.
                Entity.Remise = Remise / 100;

                // On failure the form stays open with its edits and returns false. On success the
                // modified flag is cleared and navigation goes back.
                if (Entity.Save())
                {
                    HasModificationFormulaire = false;

                    Toast.Show(Toast.EBadge.Success, Trad.modifications_enregistrees.UpperFirstChar());
                }
                else
                {
                    Toast.Show(Toast.EBadge.Error, Trad.error_devis_non_enregistre.UpperFirstChar());
                    return false;
                }

                AbstractAppManager.Instance.Back();
            }
            finally
            {
                // Runs on every exit, including the validation and save-failure returns, so the
                // busy indicator is cleared each time.
                IsLoading = false;
            }

            return true;
        }

        /// <summary>
        /// Refuses to delete an expense line whose intervention is in any read-only state, and
        /// warns the user. Other objects, and lines without an intervention, go to the base
        /// deletion.
        /// </summary>
        public override async Task<bool> Delete(DomainObject objToDeleted, bool notifyUser = true)
        {
            if (objToDeleted is LigneDepense)
            {
                var depense = objToDeleted as LigneDepense;
                if ((depense?.ImputationIntervention != null) && (InterventionFactory.Factory.IsReadOnly(depense.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not))
                {
                    Toast.Show(Toast.EBadge.Warning, Trad.intervention_readonly.UpperFirstChar());
                    return false;
                }
            }

            return await base.Delete(objToDeleted, notifyUser);
        }

        /// <summary>
        /// Without an argument the line is attached to InterventionFactory's current Entity. The
        /// park and budget section come from the intervention, and the establishment comes from the
        /// park's CentreProfit. The null-conditionals leave these null when a link is missing.
        /// </summary>
        public void Create(Intervention intervention = null)
        {
            HasModificationFormulaire = true;

            if (intervention == null)
            {
                intervention = InterventionFactory.Factory.Entity;
            }

            var currentDepense = DomainObjectFactory.NewObject<LigneDepense>();
            currentDepense.TypeMouvement = data.Referentiel.CodeLibelles.TypeMouvement.ObjT50OperationDiverse;
            currentDepense.ImputationIntervention = intervention;
            currentDepense.ImputationParc = currentDepense.ImputationIntervention?.Parc;
            currentDepense.ImputationSectionBudgetaire = currentDepense.ImputationIntervention?.SectionBudgetaire;
            currentDepense.ImputationEtablissement = currentDepense.ImputationParc?.CentreProfit;
            currentDepense.Realise = true;
            currentDepense.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
            currentDepense.ImputationPersonne = engine.Sync.Engine.CurrentUser;
            currentDepense.QuantiteAchatVente = decimal.One;
            currentDepense.Libelle = string.Empty;

            Init(currentDepense, true);
        }

        private void IncrementQuantity()
        {
            QuantiteAchatVente = QuantiteAchatVente + 1;
            HasModificationFormulaire = true;
        }

        private void DecrementQuantity()
        {
            // Clamps at zero: 2 becomes 1, while 0.5 becomes 0 rather than -0.5.
            QuantiteAchatVente = QuantiteAchatVente - 1 >= 0 ? QuantiteAchatVente - 1 : 0;
            HasModificationFormulaire = true;
        }
    }
}
