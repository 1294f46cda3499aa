/*
 * Shows a modal list of code/label records and hands the chosen record back through a callback.
 * The list-based Init turns each record into a ModelItem before passing it to the base Init.
 * Picking an item reloads the matching domain object from offline data, gives it to the callback
 * and then navigates back.
 */
using System.Collections.Generic;
using System.Windows.Input;
using dao;
using core;

using System.Linq;
using data;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.CodeLibelle
{
    [SelectionModal]
    public class SelectionCodeLibelleViewModel : SelectionViewModel
    {
        public ICommand SelectCodeLibelleCommand { get; private set; }
        public ICommand LoadCommand { get; private set; }
        public SelectionCodeLibelleViewModel()
        {
            SelectCodeLibelleCommand = new Command<ModelItem>( SelectCodeLibelle);
            LoadCommand = new Command(LoadItems);
        }

        public virtual System.Threading.Tasks.Task Init(string title, List<ModelItem> dataSource, 
            ActionCallBack<object> callback, bool isNullValueSelected = false, bool canReturnNull = true) 
        {
            return base.Init(title, dataSource, callback, isNullValueSelected, canReturnNull);
        }

        public void Init(string title, List<dao.CodeLibelle> dataSource, ActionCallBack<object> callback,
            string idSelected = "", bool isNullValueSelected = false, bool canReturnNull = true)
        {
            // A null source gives an empty list. A record is dropped only when it is hidden and is
            // not the selected one, so a hidden record that is already selected still shows. For
            // example, with idSelected "A", a hidden "A" is kept and a hidden "B" is dropped.
            List<ModelItem> items = (dataSource ?? new List<dao.CodeLibelle>())
                .Where(x => !(x.Id != idSelected && x.EvrenixVisibilityCondition?.Hidden == true))
                .Select(x => new ModelItem()
                {
                    Tag = x.Code,
                    Title = x.Libelle,
                    Id = x.Id,
                    SortKey = string.Empty,
                    Focused = x.Id == idSelected
                })
                .ToList();
            base.Init(title, items, callback, isNullValueSelected, canReturnNull);
        }
        /// <summary>
        /// Retourne l'objet codelibelle
        /// </summary>
        /// <param name="model"></param>
        void SelectCodeLibelle(ModelItem model)
        {
            // The persistent object's id is used before the item's own id. A null model looks up a
            // null id.
            Callback(DataManager.Offline.GetObject<DomainObject>("CodeLibelle", model?.Persistent?.Id ?? model?.Id));
            AbstractAppManager.Instance.Back(true);
        }

    }
}
