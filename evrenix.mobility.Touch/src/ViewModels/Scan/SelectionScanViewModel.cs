/*
 * Lists the objects one scanned code matched and hands back the one the user picks. Init stores
 * the callback and up to two objects: the article first, then the equipment, skipping nulls.
 * LoadItems must run after Init to build a titled ModelItem for each object; it builds them on a
 * worker thread and publishes them on the main thread. SelectItemCommand closes the page and
 * passes the chosen item's Persistent to the callback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using dao;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Scan
{
    /// <summary>
    /// A scanned code matches several objects (an article and an equipment): the user picks the
    /// one to open, and the callback given to Init receives it.
    /// </summary>
    public class SelectionScanViewModel : ViewModelBase
    {
        private ActionCallBack callback = null;
        /// <summary>
        /// Reused across Init calls, and read by LoadItems' worker thread, so LoadItems must not
        /// overlap a later Init.
        /// </summary>
        private readonly List<DomainObject> objets = new List<DomainObject>();

        private string _pageName;
        public string PageName
        {
            get => _pageName;
            set => SetProperty(ref _pageName, value);
        }

        private ObservableCollectionFast<ModelItem> _itemsSource = new ObservableCollectionFast<ModelItem>();
        public ObservableCollectionFast<ModelItem> ItemsSource
        {
            get => _itemsSource;
            set => SetProperty(ref _itemsSource, value);
        }

        public ICommand SelectItemCommand { get; private set; }

        public SelectionScanViewModel() : base()
        {
            SelectItemCommand = new Command<ModelItem>(SelectItem);
        }

        public Task Init(string pageName, ActionCallBack callback, DomainObject article, ElementParc equipement)
        {
            PageName = pageName;
            this.callback = callback;
            // Cleared so that a reused instance does not list objects from an earlier scan.
            objets.Clear();
            if (article != null) objets.Add(article);
            if (equipement != null) objets.Add(equipement);
            return base.Init();
        }

        public Task LoadItems()
        {
            return Task.Run(() =>
            {
                // An ElementParc is labelled with Trad.equipement; any other DomainObject is
                // labelled with Trad.article. With both arguments given, the list has two rows:
                // article, then equipment.
                var items = objets.Select(o => new ModelItem(o)
                {
                    Title = (o is ElementParc ? Trad.equipement : Trad.article).UpperFirstChar() + " : " + o.Libelle
                }).ToList();

                // The whole collection is replaced in one assignment on the main thread, because
                // ItemsSource is bound to the view.
                MainThread.BeginInvokeOnMainThread(() => ItemsSource = new ObservableCollectionFast<ModelItem>(items));
            });
        }

        private void SelectItem(ModelItem item)
        {
            if (item == null) return;

            // The selection page leaves first, then the caller opens the chosen object.
            AbstractAppManager.Instance.Back(true);
            // Back runs first, so the callback opens the chosen object from the page beneath the
            // selection page. A null callback only closes the page.
            callback?.Invoke(item.Persistent);
        }
    }
}
