/*
 * Shows a modal list of budget sections. When one is picked, it loads that section from the
 * offline store, hands it to the caller's callback and navigates back. Init forwards to the base
 * with a null choice allowed, and LoadCommand is rebound to the base LoadItems.
 */
using evrenix.mobility.Touch.ViewModels.Common;
using core;
using dao;
using data;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.SectionBudgetaire
{
    [SelectionModal]
    public class SelectionSectionBudgetaireViewModel : SelectionViewModel
    {
        #region Commands

        public ICommand SelectSectionBudgetaireCommand { get; private set; }

        public new ICommand LoadCommand { get; private set; }
        #endregion

        #region Constructors

        public SelectionSectionBudgetaireViewModel() : base()
        {
            ItemsSource = new ObservableCollectionFast<ModelItem>();
            SelectSectionBudgetaireCommand = new Command<ModelItem>(OnSelectedSectionBudgetaire);
            LoadCommand = new Command(LoadItems);
        }



        public virtual Task Init(string title, List<ModelItem> dataSource, ActionCallBack<object> callback, bool isEmpty = false)
        {

            return base.Init(title, dataSource, callback, isEmpty, true);
        }

        private void OnSelectedSectionBudgetaire(ModelItem model)
        {
            // When the item has no persistent dao.SectionBudgetaire, such as the leading
            // null-choice entry whose Persistent is unset, the lookup is made with an empty id.
            Callback(DataManager.Offline.GetObject<DomainObject>("SectionBudgetaire", (model?.Persistent as dao.SectionBudgetaire)?.Id ?? ""));
            // The callback runs before navigation, so the caller receives the value while this
            // page is still on the stack.
            AbstractAppManager.Instance.Back(true);
        }
        #endregion
    }
}
