/*
 * Shows the geopositions kept in the offline store as list rows, and offers map, itinerary, add
 * and delete actions on them. LoadData reads and filters the positions on a background task,
 * GetDisplayItems turns them into ModelItem rows, and the new DataSource and busy flags are set
 * back on the main thread. OpenMap and deletion both work from the current DataSource, so they
 * reflect the last load. RightsManagement runs at the start of every load and decides whether the
 * add menu is shown. CheckDeletePossible sets IsDeletePossible for the selected row, based on
 * where that position came from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.SfMaps.XForms;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using core;
using dao;
using System.Windows.Input;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Map;
using data;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
	public class ListeGeolocalisationViewModel : ViewModelBase
	{
		private bool _dataSourceEmpty = false;

        private string _screenLoaderMessage;

		/// <summary>
		/// Each load replaces this collection with a new one. Deletion is the only path that
		/// removes a single row from it.
		/// </summary>
		private ObservableCollectionFast<ModelItem> _dataSource = new ObservableCollectionFast<ModelItem>();
        public ObservableCollectionFast<ModelItem> DataSource
        {
            get => _dataSource;
            set => SetProperty(ref _dataSource, value);
        }

        /// <summary>
        /// Set by CheckDeletePossible. It is true only for positions whose Origine is
        /// "Intervention".
        /// </summary>
        private bool _isDeletePossible = false;
        public bool IsDeletePossible
        {
            get => _isDeletePossible;
            set => SetProperty(ref _isDeletePossible, value);
        }

        public bool DataSourceEmpty
        {
            get => _dataSourceEmpty;
            set => SetProperty(ref _dataSourceEmpty, value);
        }

        /// <summary>
        /// Recomputed by RightsManagement each time data loads.
        /// </summary>
        private bool _ContextualMenuButtonVisible = false;
        public bool ContextualMenuButtonVisible
        {
            get => _ContextualMenuButtonVisible;
            set => SetProperty(ref _ContextualMenuButtonVisible, value);
        }

		public String ScreenLoaderMessage{get => _screenLoaderMessage; set => SetProperty(ref _screenLoaderMessage, value);}

        private bool _screenLoader = false;
        public bool ScreenLoader
        {
            get => _screenLoader;
            set => SetProperty(ref _screenLoader, value);
        }

        public ICommand LoadCommand
        {
            get;
            private set;
        }
        public ICommand DeleteGeopositionnementCommand
        {
            get;
            private set;
        }
        public ICommand AddGeopositionnementCommand
        {
            get;
            private set;
        }
        public ICommand CheckDeletePossibleCommand
        {
            get;
            private set;
        }
        public ICommand ItineraryCommand
        {
            get;
            set;
        }
        public ICommand RefreshCommand
        {
            get;set;
        }
        public ICommand OpenMapCommand
        {
            get;
            set;
        }

        public ListeGeolocalisationViewModel()
        {
            // The bool argument chooses the indicator: true drives IsRefreshing for
            // pull-to-refresh, and false drives the full IsLoading indicator.
            LoadCommand = new Command<bool>(LoadData);
            DeleteGeopositionnementCommand = new Command<DomainObject>(DeleteGeopositionnement);
            AddGeopositionnementCommand = new Command(AddGeopositionnement);
            CheckDeletePossibleCommand = new Command<ModelItem>(CheckDeletePossible);

            RefreshCommand = new Xamarin.Forms.Command(()=>{
                LoadData(true);
            });
            OpenMapCommand = new Command(OpenMap);
            // A null argument does nothing. An object that is not a GeoPositionnement gets a toast
            // containing its Id. Otherwise the position is handed to MapService.
            ItineraryCommand = new Command<DomainObject>(modelGeo => {
                if (modelGeo != null)
                {
                    GeoPositionnement geoPos = modelGeo as GeoPositionnement;
                    string gpsNumero = modelGeo.Id;

                    if (geoPos == null)
                    {
                        Toast.Show(Toast.EBadge.Information, Trad.le_geopositionnement.UpperFirstChar() + gpsNumero + Trad.pas_disponible_local, Toast.EDurations.Short);
                        return;
                    }

                    if (geoPos  != null)                    
                        MapService.OpenMapAsync(geoPos);            
                }
            });
        }

        /// <summary>
        /// The intervention argument is not used here. The title is set after the base
        /// initialisation has started, and the caller gets the base task back.
        /// </summary>
        public virtual Task Init(dao.Intervention intervention = null)
        {
            Task task = base.Init();
            Title = Trad.positions_gps.UpperFirstChar();
            return task;
        }

        /// <summary>
        /// Rights are evaluated on the calling thread before the background work starts. The two
        /// busy flags are set on the main thread so that exactly one of them is raised.
        /// </summary>
        private async void LoadData(bool refresh = false)
        {
            RightsManagement();

            await Task.Run(() =>
           {
               MainThread.BeginInvokeOnMainThread(() =>
               {
                   IsLoading = !refresh;
                   IsRefreshing = refresh;
               });

               List<DomainObject> datasource = new List<DomainObject>();

               // The offline read runs inside Task.Run, which keeps it off the UI thread.
               datasource = DataManager.Offline.GetObjects<DomainObject>(InterventionFactory.Factory.FiltreGeoPositionnements);

               // OfType drops nulls and any non-position objects. Only the four listed origins or
               // an empty Origine pass the filter, and a null Origine is excluded because null
               // does not equal string.Empty. Rows are ordered oldest creation date first.
               datasource = (from g in datasource.OfType<GeoPositionnement>()
                             where (g.Origine == "Intervention" || g.Origine == "ElementParc" || g.Origine == "DemandeIntervention" || g.Origine == "OperationMaintenance" || g.Origine == string.Empty)
                             orderby g.DateCreation
                             select g).Cast<DomainObject>().ToList();

               List<ModelItem> temp = GetDisplayItems(datasource);

               // The collection is swapped and the flags cleared on the main thread so that bound
               // views update there.
               MainThread.BeginInvokeOnMainThread(() =>
               {
                   DataSource = new ObservableCollectionFast<ModelItem>(temp);
                   DataSourceEmpty = DataSource.Count == 0;
                   IsLoading = false;
                   IsRefreshing = false;
               });
           });
        }

        /// <summary>
        /// SortKey is the 1-based position of each non-null item, in input order. For Latitude
        /// 48.8566, Longitude 2.3522 and Note "Gate", the Title is "Gate", a newline, then "48.86 /
        /// 2.35". With an empty note the Title is just "48.86 / 2.35". The numbers are formatted
        /// with the current culture.
        /// </summary>
        private List<ModelItem> GetDisplayItems(List<DomainObject> datasource)
        {
            List<ModelItem> temp = new List<ModelItem>();
            int i = 1;

            foreach (DomainObject poubelle in datasource)
            {
                // Items come from LoadData, which has already kept only GeoPositionnement objects.
                if (poubelle != null)
                {
                    GeoPositionnement geo = poubelle as GeoPositionnement;

                    String pos = Math.Round(geo.Latitude,2).ToString() + " / " + Math.Round(geo.Longitude,2).ToString();
                    String tiret = string.IsNullOrEmpty(geo.Note) ? pos : geo.Note + Environment.NewLine + pos;

                    temp.Add(new ModelItem{
                                Title = tiret, 
                                SubTitle = geo.Note, 
                                Persistent = geo, 
                                Id = geo.Id, 
                                SortKey = i.ToString()});
                    i++;
                }
            }
            return temp;
        }

        /// <summary>
        /// Marshals the IsLoading change to the main thread so it can be called from background
        /// work.
        /// </summary>
        protected void ShowLoader(bool showLoader = true) => MainThread.BeginInvokeOnMainThread(() => IsLoading = showLoader);

        /// <summary>
        /// Markers are numbered by their row position in DataSource. Rows without a
        /// GeoPositionnement still advance the counter, so for rows position, empty, position the
        /// markers are numbered 1 and 3.
        /// </summary>
        public async void OpenMap()
        {
            GeoPositionnement geoPos = null;

            MainThread.BeginInvokeOnMainThread(() => {
				ScreenLoaderMessage = Trad.loader_message_ouverture_carte.UpperFirstChar();
				ScreenLoader = true;
			});

            var markers = new List<MapMarker>();

            int order = 1;
            foreach (ModelItem geoModel in DataSource)
            {
                if (geoModel?.Persistent != null && (geoPos = geoModel?.Persistent as GeoPositionnement) != null)
                    markers.Add(new MapMarker<GeoPositionnement>(geoPos, (double)geoPos.Latitude, (double)geoPos.Longitude) { NumeroOrdre = order });

                order++;
                // Reset so that a failed cast on the next row cannot reuse the previous position.
                geoPos = null;
            }

			MapViewModel mapVM = new MapViewModel
			{
                Title = Title.UpperFirstChar() ?? "",
                ShowContentPreview = false
			};

			// The map page is pushed only when the map view model initialises successfully. The
			// screen loader is hidden in both cases.
			if (await mapVM.Init(markers))
			{
				MainThread.BeginInvokeOnMainThread(() => {
					ViewForms.Map.MapView mapView = new ViewForms.Map.MapView { BindingContext = mapVM };
					App.CurrentPage.Navigation.PushAsync(mapView);
				});
            }
            MainThread.BeginInvokeOnMainThread(() => ScreenLoader = false);
		}

        /// <summary>
        /// Nothing happens until the user confirms with the yes button. A null argument shows no
        /// dialog.
        /// </summary>
        private void DeleteGeopositionnement(DomainObject geo)
        {
            if(geo != null)
            {
                Dialog.ShowQuestion(title: Trad.supprimer_geopositionnement.UpperFirstChar(), question: Trad.question_supprimer_geopositionnement.UpperFirstChar(), doOnYes: () =>
                {
                    GeoPositionnement posToDelete = null;
                    string persistentId = geo.Id;
                    if(!string.IsNullOrEmpty(persistentId))
                    {
                        // For composite ids, only the second dot-separated segment is used. For
                        // example, "Geo.42" becomes "42".
                        if (persistentId.Contains("."))
                        {
                            persistentId = persistentId.Split('.')[1];
                        }

                        posToDelete = DomainObjectFactory.GetObject<GeoPositionnement>(persistentId);
                        // The position is looked up again in local storage. If it is not there,
                        // the user gets a toast and nothing is deleted.
                        if (posToDelete == null) {
                            Toast.Show(Toast.EBadge.Information, Trad.le_geopositionnement.UpperFirstChar() + persistentId + Trad.pas_disponible_local, Toast.EDurations.Short);
                            return;
                        }
                    }

                    // A position attached to an intervention that is read-only in any way cannot
                    // be deleted.
                    if (posToDelete.Intervention != null && InterventionFactory.Factory.IsReadOnly(posToDelete.Intervention) != InterventionFactory.InterventionReadOnly.None)
                    {
                        Toast.Show(Toast.EBadge.Information, Trad.intervention_readonly.UpperFirstChar(), Toast.EDurations.Short);
                        return;
                    }
                    else
                    {
                        posToDelete.Delete();
                        Toast.Show(Toast.EBadge.Validation, Trad.geopositionnement_supprime.UpperFirstChar(), Toast.EDurations.Short);
                        // Rows are matched on the stripped id, and only the first matching row is
                        // removed.
                        List<ModelItem> temp = DataSource.Where(x => x.Id == persistentId).ToList();
                        if(temp != null && temp.Count > 0)
                        {
                            DataSource.Remove(temp[0]);
                        }
                    }
                }, doOnNo: null, Trad.oui, Trad.non);
            }
        }

        private void CheckDeletePossible(ModelItem modelGeo)
        {
            // If no row matches, IsDeletePossible keeps its previous value. The cast assumes the
            // row's Persistent object is a GeoPositionnement.
            List<ModelItem> temp = DataSource.Where(x => x.Id == modelGeo.Id).ToList();
            if(temp != null && temp.Count > 0)
            {
                if(((GeoPositionnement)temp[0].Persistent).Origine == "Intervention")
                {
                    IsDeletePossible = true;
                }
                else
                {
                    IsDeletePossible = false;
                }
            }
        }

        /// <summary>
        /// Builds the view model and view on a background task, initialises the view model, then
        /// pushes the view modally on the main thread. IsLoading is cleared once the push has been
        /// scheduled, not once the page is shown.
        /// </summary>
        private async void AddGeopositionnement()
        {
            await Task.Run(()=>{
                IsLoading = true;
                GeolocalisationViewModel geolocalisationViewModel = new GeolocalisationViewModel(null);
                ViewForms.Intervention.GeolocalisationView geolocalisationView = new ViewForms.Intervention.GeolocalisationView(geolocalisationViewModel);
                geolocalisationViewModel.Init();

                MainThread.BeginInvokeOnMainThread(() => Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(geolocalisationView));
                IsLoading = false;
            });
        }

        /// <summary>
        /// All three conditions must hold: the "geoPositionnement.nouveau" right in "intervention",
        /// a current intervention entity that is not read-only, and the
        /// "workflow.intervention.autoriserAjoutPointage" configuration flag.
        /// </summary>
        public void RightsManagement()
        {
            ContextualMenuButtonVisible = DroitManager.Authorized("geoPositionnement.nouveau", "intervention") && InterventionFactory.Factory.IsReadOnly(InterventionFactory.Factory.Entity) == InterventionFactory.InterventionReadOnly.None && ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.autoriserAjoutPointage");
        }
    }
}
