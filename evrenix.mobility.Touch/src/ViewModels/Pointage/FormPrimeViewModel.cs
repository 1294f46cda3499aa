/*
 * Builds and saves a pay item line (LigneDepense) for an intervention. Create fills a new object
 * with defaults and passes it to Init, which also serves an existing line: it sets the read-only
 * flag, loads the pay items sorted by label and selects the one the line refers to. Submit turns
 * the selected index back into an id, validates, completes the entity and saves it, then goes
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using dao;
using data;
using engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using tools;
using Xamarin.Forms;
using static data.Referentiel;

namespace evrenix.mobility.Touch.ViewModels.Pointage
{
    /// <summary>
    /// Entry of a bonus or an expense (a pay item) of the current user on an intervention: the pay
    /// item, its date, its quantity or its amount.
    /// </summary>
    public class FormPrimeViewModel : LigneDepense.LigneDepenseViewModel
    {
        private List<ModelItem> _elementsPayeDataSource = new List<ModelItem>();
        public List<ModelItem> ElementsPayeDataSource
        {
            get => _elementsPayeDataSource;
            set => SetProperty(ref _elementsPayeDataSource, value);
        }

        private int _elementPayeIndex = -1;
        public int ElementPayeIndex
        {
            get => _elementPayeIndex;
            set => SetProperty(ref _elementPayeIndex, value);
        }

        private bool _readonly = false;
        public bool Readonly
        {
            get => _readonly;
            set => SetProperty(ref _readonly, value);
        }

        public ICommand SubmitCommand { get; private set; }

        public FormPrimeViewModel()
        {
            SubmitCommand = new Command(Submit);
        }

        public override Task Init(dao.LigneDepense prime)
        {
            Title = Trad.primes_frais.UpperFirstChar();
            var ret = base.Init(prime);
            // Read-only only when the line has an intervention and IsReadOnly returns anything but
            // Not; a null line or one with no intervention stays editable.
            Readonly = prime?.ImputationIntervention != null && InterventionFactory.Factory.IsReadOnly(prime.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not;

            ElementsPayeDataSource = DataManager.Offline.GetObjects<DomainObject>(Filtres.GetElementsPayesFiltre())
                .Select(e => new ModelItem(e) { Title = e.Libelle })
                .OrderBy(e => e.Title)
                .ToList();
            // FindIndex gives -1 when no item matches or the line has no pay item, leaving nothing
            // selected.
            ElementPayeIndex = ElementsPayeDataSource.FindIndex(e => e.Id == prime?.ElementPayeId);
            // The task from base.Init is returned after these steps, which run as soon as
            // base.Init returns, without waiting for that task.
            return ret;
        }

        /// <summary>
        /// A new pay item entry of the current user, today, quantity 1, on the intervention.
        /// </summary>
        public void Create(dao.Intervention intervention)
        {
            dao.LigneDepense prime = DomainObjectFactory.NewObject<dao.LigneDepense>();
            prime.TypeMouvement = CodeLibelles.TypeMouvement.ObjT41ElementPaye;
            prime.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
            prime.ImputationPersonne = Sync.Engine.CurrentUser;
            prime.ImputationIntervention = intervention;
            prime.QuantiteAchatVente = 1;
            prime.Realise = true;
            // The task returned by Init is not awaited here.
            Init(prime);
        }

        private void Submit()
        {
            // A read-only line is never saved; Submit only goes back.
            if (Readonly)
            {
                AbstractAppManager.Instance.Back(true);
                return;
            }

            // The bounds test turns -1 or a stale index into null, which the next check reports as
            // a validation error instead of an out-of-range exception.
            ElementPaye = ElementPayeIndex >= 0 && ElementPayeIndex < ElementsPayeDataSource.Count ? ElementsPayeDataSource[ElementPayeIndex].Id : null;
            if (string.IsNullOrEmpty(ElementPaye) || !CheckMandatory())
            {
                Toast.Show(Toast.EBadge.BADGE_INFO, Trad.erreur_validation_message.UpperFirstChar());
                return;
            }

            BindToEntity();
            // Set after BindToEntity, so these values are the ones saved, whatever BindToEntity
            // wrote.
            Entity.Libelle = Entity.ElementPaye?.Libelle;
            Entity.TypeMouvement = CodeLibelles.TypeMouvement.ObjT41ElementPaye;
            // MinValue marks a date never set; the workflow's current date takes its place.
            if (Entity.DateAchatVente == DateTime.MinValue)
            {
                Entity.DateAchatVente = WorkflowIntervention.Instance.DateCourante;
            }
            Entity.Save();
            Toast.Show(Toast.EBadge.BADGE_SUCCESS, Trad.modifications_enregistrees.UpperFirstChar());
            AbstractAppManager.Instance.Back(true);
        }
    }
}
