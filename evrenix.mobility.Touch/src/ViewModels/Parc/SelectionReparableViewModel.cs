/*
 * A view model for picking repairable items and then opening a move form whose destinations are
 * repair workshops. One Init overload fills the list with destinations and the other with
 * repairable items, and both hand that list to the base selection view model as its items. A tap,
 * a long press or Submit chooses the items, and each of these paths ends in
 * OpenSelectionDeplacementsReparables. That method reloads the destinations from offline data and
 * pushes the form. When the list shows destinations, SelectDestinationReparable fills the current
 * move, passes it to the callback and goes back.
 */
using Acr.UserDialogs;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Parc;
using evrenix.mobility.Touch.ViewModels.Common;
using data;
using dao;
using Device = Xamarin.Forms.Device;

using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Forms;

using static evrenix.mobility.Touch.ViewModels.Common.ViewModelBase;
using IList = System.Collections.IList;
using String = System.String;
using Xamarin.Essentials;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace evrenix.mobility.Touch.ViewModels.Parc
{
    public class SelectionReparableViewModel : SelectionViewModel
    {
        /// <summary>
        /// When this is false, a long press does nothing, so multi-select mode never turns on and a
        /// tap always opens the form for one item.
        /// </summary>
        private bool _selectionMultipleAllowed = true;
        public bool SelectionMultipleAllowed
        {
            get => _selectionMultipleAllowed;
            set => SetProperty(ref _selectionMultipleAllowed, value);
        }

        /// <summary>
        /// Once a long press sets this to true, nothing in this class sets it back to false. Every
        /// later tap then toggles an item.
        /// </summary>
        private bool _isSelectionMultiple = false;
        public bool IsSelectionMultiple
        {
            get => _isSelectionMultiple;
            set => SetProperty(ref _isSelectionMultiple, value);
        }

        /// <summary>
        /// This is only passed on to the move form when it opens.
        /// </summary>
        public dao.Intervention InterventionInitiale { get; private set; }

        public ModelDeplacement DeplacementCourantModelItem { get; private set; } = new ModelDeplacement();
        
        public List<ModelItem> ListReparablesModelItem { get; private set; } = new List<ModelItem>();
        public List<ElementParc> ListDestinationsReparable { get; private set; } = new List<ElementParc>();
        public List<ModelItem> ListDestinationsReparableModelItem { get; private set; } = new List<ModelItem>();

        public List<ModelItem> ListReparablesSelectionnesModelItem { get; private set; } = new List<ModelItem>();


        public ICommand SelectReparableCommand { get; private set; }
        public ICommand SelectDestinationReparableCommand { get; private set; }
        public ICommand SelectLongPressReparableCommand { get; private set; }
        public ICommand SubmitCommand { get; set; }

        /// <summary>
        /// Any toggle sets this to true, and nothing in this class clears it again.
        /// </summary>
        private bool _hasModificationFormulaire = false;
        public bool HasModificationFormulaire
        {
            get => _hasModificationFormulaire;
            set => SetProperty(ref _hasModificationFormulaire, value);
        }

        public SelectionReparableViewModel()
        {
            this.SelectReparableCommand = new Command<ModelItem>(this.SelectReparable);
            this.SelectLongPressReparableCommand = new Command<ModelItem>(this.SelectLongPressReparable);
            this.SelectDestinationReparableCommand = new Command<ModelItem>(this.SelectDestinationReparable);
            this.SubmitCommand = new Command(this.Submit);
        }

        /// <summary>
        /// The destination list is stored and is also the base items source. A later
        /// OpenSelectionDeplacementsReparables clears and refills this same list instance.
        /// </summary>
        public Task Init(String title, ActionCallBack<Object> callback, List<ModelItem> listDestinationsReparable, ModelDeplacement deplacementCourant = null, dao.Intervention interventionInitiale = null)
        {
            ListDestinationsReparableModelItem = listDestinationsReparable;
            // With no move given, a new empty one is used, so SelectDestinationReparable always
            // has an object to fill.
            DeplacementCourantModelItem = deplacementCourant ?? new ModelDeplacement();
            InterventionInitiale = interventionInitiale;

            Task base_init = base.Init(title, listDestinationsReparable, callback, false, false);
            return base_init;
        }

        /// <summary>
        /// The repairable list becomes the base items source. The selected list is kept so that the
        /// move form can be opened with it.
        /// </summary>
        public Task Init(String title, ActionCallBack<Object> callback, List<ModelItem> listReparablesModelItem, List<ModelItem> listReparablesSelectionnes, ModelDeplacement deplacementCourant = null, dao.Intervention interventionInitiale = null)
        {
            ListReparablesSelectionnesModelItem = listReparablesSelectionnes;
            ListReparablesModelItem = listReparablesModelItem;
            // Unlike the other overload, the given move is stored as it is, with no fallback to a
            // new one.
            DeplacementCourantModelItem = deplacementCourant;
            InterventionInitiale = interventionInitiale;

            Task base_init = base.Init(title, listReparablesModelItem, callback, false, false);
            return base_init;
        }

        /// <summary>
        /// The body contains no await, so it runs to the end before the caller goes on to read
        /// ListDestinationsReparable.
        /// </summary>
        private async void LoadDestinationsAteliersReparable()
        {
            ListDestinationsReparable = DataManager.Offline.GetObjects<ElementParc>(engine.Filtres.GetDestinationsAteliersReparables());
        }

        private void SelectReparable(ModelItem reparableModelItem)
        {
            // Once multi-select mode is on, a normal tap toggles the item instead of opening the
            // move form straight away.
            if(IsSelectionMultiple)
            {
                SelectLongPressReparable(reparableModelItem);
                return;
            }

            // A single tap replaces any earlier selection with just this item.
            ListReparablesSelectionnesModelItem = new List<ModelItem> 
            {
                reparableModelItem
            };

            OpenSelectionDeplacementsReparables();
        }

        private void SelectLongPressReparable(ModelItem reparableModelItem)
        {
            if (SelectionMultipleAllowed)
            {
                IsSelectionMultiple = true;

                // The list is rebuilt as a new collection after toggling Focused, so the bound
                // view refreshes.
                var tmp = ItemsSource.ToList();

                foreach (var item in tmp) 
                {
                    // Items are matched by Id, so every item that shares the tapped item's Id is
                    // toggled together.
                    if (item.Id == reparableModelItem.Id)
                    {
                        item.Focused = !item.Focused;
                        HasModificationFormulaire = true;
                    }
                }

                ItemsSource = new ObservableCollectionFast<ModelItem>(tmp);
            }
        }

        private void SelectDestinationReparable(ModelItem DestinationReparableModelItem)
        {
            // The title, Id and the item itself are all copied onto the move, so the callback does
            // not need to look up the destination again.
            DeplacementCourantModelItem.DestinationReparableTitle = DestinationReparableModelItem.Title;
            DeplacementCourantModelItem.DestinationReparableId = DestinationReparableModelItem.Id;
            DeplacementCourantModelItem.DestinationReparableItem = DestinationReparableModelItem;
            // The icon comes from ParcFactory.GetIconeParc, not from the ParcUtils method of the
            // same name.
            DeplacementCourantModelItem.DestinationReparableIcone = ParcFactory.GetIconeParc(DestinationReparableModelItem.Persistent as ElementParc);

            // The callback gets the updated move, and then the page goes back.
            Callback(DeplacementCourantModelItem);
            
            AbstractAppManager.Instance.Back(true);
        }

        private void OpenSelectionDeplacementsReparables()
        {
            LoadDestinationsAteliersReparable();

            // Destinations are reloaded from offline data and the shared list is refilled in
            // place, so an earlier list given to Init is emptied first.
            ListDestinationsReparableModelItem.Clear();
            foreach (var item in ListDestinationsReparable)
            {
                // Each entry keeps the element as Persistent and uses the element's unique id as
                // Tag. Every destination gets the same workshop icon file.
                ListDestinationsReparableModelItem.Add(new ModelItem
                {
                    Persistent = item,
                    Id = item.Id,
                    Tag = item.GetUniqueId(),
                    Title = item.Libelle,
                    Description = "typeElementParc_ATELIERREP.png",
                    Focused = false
                });
            }

            var model = new FormDeplacementReparableViewModel();
            // The form receives the full repairable list, the rebuilt destinations and the current
            // selection, so it can show which of all the items were chosen.
            model.Init(Trad.deplacements.UpperFirstChar(), ListReparablesModelItem, ListDestinationsReparableModelItem, ListReparablesSelectionnesModelItem, InterventionInitiale, false);

            var view = new FormDeplacementReparableView { BindingContext = model };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.CurrentPage.Navigation.PushAsync(view);
            });
        }

        private void Submit()
        {
            // The selection is read from the Focused flags on the current items source. These are
            // the flags that long presses toggle, and a single-tap selection plays no part here.
            var listReparablesSelectionnes = ItemsSource.Where(reparable => reparable.Focused).ToList();

            // At least one item must be marked before the move form opens.
            if (!listReparablesSelectionnes.Any())
            {
                Toast.Show(Toast.EBadge.Error, Trad.error_selection_un_reparable_minimum.UpperFirstChar(), 0);
            }
            else
            {
                // Submit replaces the stored selection with the marked items before the form
                // opens, so the form gets exactly what is marked.
                ListReparablesSelectionnesModelItem = listReparablesSelectionnes;

                OpenSelectionDeplacementsReparables();
            }
        }
    }
}
