/*
 * Drives a map page that shows a capped set of caller markers plus one marker for the user's
 * position. Init keeps the caller's list and asks the geolocation service for a position. When
 * more than NB_MAX_MARKERS are given, it keeps either the nearest ones, sorted by distance from
 * that position, or the first ones. With no position, it uses the geographic average of the
 * markers as the position and flags the position marker as mock. Results are published on the main
 * thread into MarkersSource, with the position marker at index 0, and into FlyOverItemsSource
 * without it; SelectMarker later moves CurrentLocation to recentre, and the four button commands
 * forward to the delegates given to Init.
 */
using Syncfusion.SfMaps.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using evrenix.mobility.Touch.ViewModels.Common;
using Xamarin.Essentials;
using System.Windows.Input;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.Cultures;
using core;
using data;
using tools;

namespace evrenix.mobility.Touch.ViewModels.Map
{
    using Intervention = dao.Intervention;
    public class MapViewModel : ViewModelBase
    {
        #region PROPERTIES
        /// <summary>
        /// While these fields are null, the getters below fall back to application resources.
        /// </summary>
        private DataTemplate _markerTemplate;
        private DataTemplate _flyOverItemTemplate;
        /// <summary>
        /// Returns the assigned template, or the map_flyOverItemTemplate_default resource, looked
        /// up on every read while none is set; assigning null brings the default back, and the as
        /// cast yields null if the resource is not a DataTemplate.
        /// </summary>
        public DataTemplate FlyOverItemTemplate {
            get => _flyOverItemTemplate ?? App.GetResourceValue("map_flyOverItemTemplate_default") as DataTemplate; 
            set => SetProperty(ref _flyOverItemTemplate, value); }
        /// <summary>
        /// Same fallback rule as FlyOverItemTemplate, using the map_markerTemplate_default
        /// resource.
        /// </summary>
        public DataTemplate MarkerTemplate { get => _markerTemplate ?? App.GetResourceValue("map_markerTemplate_default") as DataTemplate; set => SetProperty(ref _markerTemplate, value); }

        private ContentView _flyOverContentView;
        public ContentView FlyOverContentView
        {
            // Falls back to the map_flyOverContentView_default resource while no view is assigned;
            // the as cast gives null when that resource is not a ContentView.
            get => _flyOverContentView ?? App.GetResourceValue("map_flyOverContentView_default") as ContentView; 
            set => SetProperty(ref _flyOverContentView, value);
        }


		/// <summary>
		/// SelectMarker sets it to ShowContentPreview each time, so the carousel opens only when
		/// previews are enabled.
		/// </summary>
		public bool IsFlyOverCarouselVisible { get => _showFlyOver; set => SetProperty(ref _showFlyOver, value); }
        public MapMarker MarkerSelected { get => _markerSelected; set => SetProperty(ref _markerSelected, value); }
        /// <summary>
        /// Init fills it with the position marker at index 0 followed by at most NB_MAX_MARKERS
        /// caller markers; SelectMarker walks it to update selection and visibility.
        /// </summary>
        public ObservableCollectionFast<MapMarker> MarkersSource { get => _markersSource; set => SetProperty(ref _markersSource, value); }
        /// <summary>
        /// Holds the same caller markers as MarkersSource minus any CurrentLocationMapMarker, so
        /// the flyover never shows an item for the user's position.
        /// </summary>
        public ObservableCollectionFast<MapMarker> FlyOverItemsSource { get => _flyOverItemsSource; set => SetProperty(ref _flyOverItemsSource, value); }
        /// <summary>
        /// X holds the latitude and Y the longitude; Init sets it to the device or computed
        /// position and SelectMarker moves it to the chosen marker.
        /// </summary>
        public Point CurrentLocation { get => _currentLocation; set => SetProperty(ref _currentLocation, value); }

        private bool _showFlyOver = false;
        private MapMarker _markerSelected = null;
        private ObservableCollectionFast<MapMarker> _markersSource = new ObservableCollectionFast<MapMarker>();
        private ObservableCollectionFast<MapMarker> _flyOverItemsSource = new ObservableCollectionFast<MapMarker>();
        // Properties
        public bool ShowCurrentLocation { get => _showCurrentLocation; set => SetProperty(ref _showCurrentLocation, value); }
        /// <summary>
        /// When false, selecting a marker hides the flyover carousel instead of showing it.
        /// </summary>
        public bool ShowContentPreview { get => _showContentPreview; set => SetProperty(ref _showContentPreview, value); }
        private bool _showCurrentLocation = true;
        private bool _showContentPreview = true;
        #endregion

        #region COMMANDS
        public ICommand SelectMarkerCommand { get; private set; }
        public ICommand CallBackButton1Command { get; private set; }
        public ICommand CallBackButton2Command { get; private set; }
        public ICommand CallBackButton3Command { get; private set; }
        public ICommand CallBackButton4Command { get; private set; }
        #endregion

        /// <summary>
        /// Cap on caller markers shown at once; with 120 markers given, 50 are kept, so
        /// MarkersSource ends up with 51 items once the position marker is added.
        /// </summary>
        public static readonly int NB_MAX_MARKERS = 50;
        public static readonly string DEFAULT_PAGE_TITLE = Trad.carte.UpperFirstChar();
        private Point _currentLocation;
        private ActionCallBack _callBack1;
        private ActionCallBack _callBack2;
        private ActionCallBack _callBack3;
        private ActionCallBack _callBack4;
        /// <summary>
        /// The list exactly as passed to Init, kept untrimmed so the distance sort ranks every
        /// marker and not only the first NB_MAX_MARKERS.
        /// </summary>
        private List<MapMarker> _officialMarkersSource;

        #region CONSTRUCTORS
        public MapViewModel()
        {
            Title = DEFAULT_PAGE_TITLE.UpperFirstChar();
            // Selection expects a BaseMapMarker as command parameter; the four button commands
            // expect a DomainObject.
            SelectMarkerCommand = new Command<BaseMapMarker>(SelectMarker);
            CallBackButton1Command = new Command<DomainObject>(CallBackButton1);
            CallBackButton2Command = new Command<DomainObject>(CallBackButton2);
            CallBackButton3Command = new Command<DomainObject>(CallBackButton3);
            CallBackButton4Command = new Command<DomainObject>(CallBackButton4);
        }
        #endregion

        #region METHODS

        /// <summary>
        ///  Source des marqueurs de la carte
        /// </summary>
        /// <returns></returns>
        private ObservableCollectionFast<MapMarker> GetMockData()
        {
            Intervention intervention = DataManager.Offline.GetObject<Intervention>("Intervention", "230312");
            ObservableCollectionFast<MapMarker> MarkersSource = new ObservableCollectionFast<MapMarker>
            {
                new MapMarker<Intervention>(intervention, 46.7173587317, 1.9958696311) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 43.5302000559, -1.6193362728) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 48.6405039472, 5.2991829) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 50.9030743018, 5.3565039963) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 44.3983975926, 4.1382032578) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 44.1002085437, 4.9627406663) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 48.2086873482, 1.2113846343) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 47.0124046731, -4.6260969978) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 49.6733746642, -2.9098435164) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 43.2544513958, -1.64931491) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 48.8168999919, 6.4655721931) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 46.8714760841, 0.8405192178) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 48.3466048698, 0.9636786245) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 43.39491034, 5.0399688525) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 43.5287922229, -3.5707465656) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 43.5263774063, 7.2092561697) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 44.3337623073, 6.2228368035) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 42.9708838000, -2.993445548) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 50.533238967, -.5424283219) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 48.779205849, 5.5426705235) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 47.7380274532, .7146426654) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 44.4654773421, -3.8188576982) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 43.1355780000, 5.0214594761) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 47.8234172233, 3.3376523831) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 43.6726019382, 5.9785854713) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 48.6208610733, -.6153306308) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 44.9723948325, 3.4818562195) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 50.7622166349, 4.5408770394) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 49.5059408399, 4.5555745517) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 45.7311688451, -2.9727102567) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 46.4997001026, 2.6111529391) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 47.4345664769, 3.4642985748) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 44.6657589168, -1.0073539922) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 50.5831181488, 2.4365207669) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 44.0876931574, 2.3319778309) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 47.98279500060, -4.5806950354) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 48.6706993360, .5906089718) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 44.3389698560, 6.9517068275) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 47.8346661764, 4.888109) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 45.8057632929,-2.9101241801) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 50.0112461118, -.166118951) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 45.18142616, -3.6301628006) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 44.7624457215, -2.0736822225) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 47.7119536731, 2.1291332628) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 46.5998047645, .2522939064) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 50.2659896071, 4.0420577409) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 48.9612632175,-3.7234325097) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 48.9918859643,-2.1432837295) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 46.5599086839, 1.9543191014) {Model = new InterventionModel(intervention)},
                new MapMarker<Intervention>(intervention, 50.8317680845,7.1011227724) {Model = new InterventionModel(intervention)},
        };
            return MarkersSource;
        }

		/// <summary>
		/// Initialiser la page avec les données nécessaires
		/// </summary>
		/// <param name="markersSource">Source des marqueurs de la carte</param>
		/// <returns></returns>
		public async Task<bool> Init(List<MapMarker> markersSource,
            ActionCallBack callBack1 = null,
            ActionCallBack callBack2 = null,
            ActionCallBack callBack3 = null,
            ActionCallBack callBack4 = null)
        {
            Task res = base.Init();

            // On vérifie si le marqueur de position courante de l'utilisateur est un
            // mock
            bool isMockLocation = false;
            // Saved before any trimming, since markersSource is reassigned below.
            _officialMarkersSource = markersSource;
            // A null result means no position could be obtained, whether from an error or a
            // refused permission.
            Location currentLocation = await GetLocationAsync();
            if (currentLocation is null)
            {
                bool answer = await evrenix.mobility.UIKit.Dialogs.Dialog.ShowQuestionAsync(Trad.error_geolocation_impossible.UpperFirstChar(),
                                                                                          Trad.error_geolocation_not_enabled_or_authorized.UpperFirstChar(),
                                                                                          Trad.parametres.UpperFirstChar(),
                                                                                          Trad.continuer.UpperFirstChar());

                // A true answer opens the app settings page and ends Init with false, leaving the
                // markers untouched; the other answer falls through with currentLocation still
                // null.
                if (answer)
                {
                    AppInfo.ShowSettingsUI();
                    return false;
                }
            }

            // Only a count above the cap triggers trimming; exactly 50 markers go through
            // unchanged.
            if (markersSource.Count > NB_MAX_MARKERS)
            {

                // The message variant follows the branch below, nearest markers when a position
                // exists, first markers otherwise, both formatted with the cap.
                string messageAlert = currentLocation != null ? string.Format(Trad.warn_map_marker_itv_count_nearest, NB_MAX_MARKERS).UpperFirstChar() :
                                                                   string.Format(Trad.warn_map_marker_itv_count_first, NB_MAX_MARKERS).UpperFirstChar();

                if (currentLocation != null)
                {
                    // Distances are measured from the real position, then the 50 closest are kept.
                    markersSource = SortByDistance(_officialMarkersSource, currentLocation).ToList();
                    markersSource = markersSource.Take(NB_MAX_MARKERS).ToList();
                    isMockLocation = false;
                }
                else
                {
                    //  Prendre les x premiers marqueurs,
                    //  Calculer leur emplacement centrale pour s'en servir de
                    //  Marqueur de position courante factice
                    //  afin d'éviter un crash de la carte.
                    markersSource = markersSource.Take(NB_MAX_MARKERS).ToList();
                    // Only the kept markers are averaged, so the computed position sits among what
                    // is actually drawn.
                    currentLocation = await GetCentralGeoCoordinate(markersSource.Cast<BaseMapMarker>());
                    isMockLocation = true;
                }
                // The alert is awaited, so the map is only populated after the user dismisses it.
                await evrenix.mobility.UIKit.Dialogs.Dialog.ShowAlertAsync(Trad.information.UpperFirstChar(), messageAlert, Trad.ok.UpperFirstChar());
            }
            else
            {
                if(currentLocation is null)
                {
                    // All markers are averaged here; with an empty list the count is zero and the
                    // divisions in GetCentralGeoCoordinate give NaN coordinates.
                    currentLocation = await GetCentralGeoCoordinate(markersSource.Cast<BaseMapMarker>());
                    isMockLocation = true;
                }
            }

            // IsMockLocation records whether the coordinates came from the marker average rather
            // than from the device.
            var clMarker = new CurrentLocationMapMarker(currentLocation.Latitude, currentLocation.Longitude)
            {
                IsMockLocation = isMockLocation
            };

            // Init les éléments visuels de la page
            Device.BeginInvokeOnMainThread(() =>
            {
                // The collections are bound to the map, so they are rebuilt on the main thread;
                // this block may run after Init has returned, so MarkersSource is not guaranteed
                // filled when the task completes.
                MarkersSource = new ObservableCollectionFast<MapMarker>(markersSource);
                // The position marker always goes first, ahead of the caller markers.
                MarkersSource.Insert(0, clMarker);
                CurrentLocation = new Point(clMarker.DLatitude, clMarker.DLongitude);
                // Built from the trimmed list rather than MarkersSource; the type filter also
                // drops any position marker the caller passed in.
                FlyOverItemsSource = new ObservableCollectionFast<MapMarker>(markersSource.Where(x => !(x is CurrentLocationMapMarker)));
            });

            // Stored last; a null callback makes its button command do nothing.
            _callBack1 = callBack1;
            _callBack2 = callBack2;
            _callBack3 = callBack3;
            _callBack4 = callBack4;
            return true;
        }

        /// <summary>
        /// Trie en fonction de la distance les marqueurs récupérer depuis la source
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        private IEnumerable<MapMarker> SortByDistance(List<MapMarker> collection, Location location)
        {
            // The foreach casts each element to BaseMapMarker, so every marker must be one or the
            // loop throws InvalidCastException; the distance, in kilometres, is written onto the
            // marker itself.
            foreach (BaseMapMarker item in collection)
            {
                item.DistanceFromCurrentLocation =  Location.CalculateDistance(item.DLatitude, item.DLongitude, location, DistanceUnits.Kilometers);
				
			}

            // OrderBy is stable, so markers at equal distance keep the caller's order.
            var res = new List<MapMarker>(collection.OfType<BaseMapMarker>().OrderBy(x => x.DistanceFromCurrentLocation));
            
            return res;
        }

        /// <summary>
        /// Permet d'obtenir la position courante de l'utilisateur
        /// </summary>
        /// <returns></returns>
        public async Task<Location> GetLocationAsync()
        {
            var currentLocationMapMarker = MarkersSource.OfType<CurrentLocationMapMarker>().FirstOrDefault();
            Location lastKnownLocation;
            Location currentLocation;
            // -> Essayer d'obtenir la dernière position connue.
            try
            {
                // The last known position is read first so there is a fallback if the fresh
                // request, limited to 5 seconds at high accuracy, returns nothing.
                lastKnownLocation = await GeolocationService.GetLastKnownLocationAsync();

                // -> Essayer d'obtenir la position actuelle
                currentLocation = await GeolocationService.GetLocationAsync(new GeolocationRequest()
                {
                    DesiredAccuracy = GeolocationAccuracy.High,
                    Timeout = TimeSpan.FromSeconds(5)
                });
            }
            catch (Exception ex)
                {
                // A failure in either call returns null, which Init treats as no position; only a
                // PermissionException is logged, as a warning.
                if (ex is PermissionException pex)
                {
                    Diagnostic.Log(Diagnostic.ELevelLog.WARN, "MapViewModel/GetLocationAsync", "Tentative d'accès la localisation sans la permission", ex);
                }
                return null;   
            }
            // Prefers the fresh fix and returns null only when both reads were null.
            return currentLocation ?? lastKnownLocation;
        }

        /// <summary>
        /// Mise en évidence du marqueur
        /// </summary>
        /// <param name="marker"></param>
        public void SelectMarker(BaseMapMarker marker)
        {
            // The position marker cannot be selected; tapping it changes nothing.
            if (marker is CurrentLocationMapMarker) return;

            // The flags and properties below drive bound UI, so the update runs on the main
            // thread.
            MainThread.BeginInvokeOnMainThread(() => {
                var found = false;

                foreach (BaseMapMarker currentMarker in MarkersSource)
                {
                    // Until the match is found every marker gets IsSelected recomputed; after that
                    // only markers still flagged are revisited and cleared. With A, B, C where C
                    // was selected, choosing A selects A, skips B and clears C, so only the first
                    // marker with the matching Identifier ends up selected.
                    if (!found || currentMarker.IsSelected)
                    {
                        currentMarker.IsSelected = currentMarker.Identifier.Equals(marker.Identifier);
                        if (currentMarker.IsSelected)
                            found = true;
                    }
                    // A marker stays visible if it is the target or lies at other coordinates, so
                    // with two markers at the exact same latitude and longitude, selecting one
                    // hides the other.
                    currentMarker.IsVisible = currentMarker.Identifier.Equals(marker.Identifier) 
                            || (currentMarker.DLatitude != marker.DLatitude || currentMarker.DLongitude != marker.DLongitude);
                }
                MarkerSelected = marker;
                IsFlyOverCarouselVisible = ShowContentPreview;
                // CurrentLocation doubles as the map centre, so this recentres on the chosen
                // marker.
                CurrentLocation = new Point(marker.DLatitude, marker.DLongitude);
            });
        }

        /// <summary>
        /// Bouton d'appel retour 1
        /// </summary>
        /// <param name="entity"></param>
        private void CallBackButton1(DomainObject entity)
        {
            // Each button command forwards the tapped entity to the matching callback from Init,
            // or does nothing when that callback is null.
            _callBack1?.Invoke(entity);
        }

        /// <summary>
        /// Bouton d'appel retour 2
        /// </summary>
        /// <param name="entity"></param>
        private void CallBackButton2(DomainObject entity)
        {
            _callBack2?.Invoke(entity);
        }

        /// <summary>
        /// Bouton d'appel retour 3
        /// </summary>
        /// <param name="entity"></param>
        private void CallBackButton3(DomainObject entity)
        {
            _callBack3?.Invoke(entity);
        }

        /// <summary>
        /// Bouton d'appel retour 4
        /// </summary>
        /// <param name="entity"></param>
        private void CallBackButton4(DomainObject entity)
        {
            _callBack4?.Invoke(entity);
        }

        /// <summary>
        /// Obtenir les coordonnées geo centrale de toutes les positions importantes dans une collection
        /// </summary>
        /// <param name="coordinates"></param>
        /// <returns></returns>
        private async Task<Location> GetCentralGeoCoordinate(IEnumerable<BaseMapMarker> coordinates)
        {
            // A single marker is returned directly; the averaging below would yield the same
            // point.
            if (coordinates.Count() == 1)
                return new Location(coordinates.Single().DLatitude, coordinates.Single().DLongitude);


            double x = 0;
            double y = 0;
            double z = 0;

            foreach (var geoCoordinate in coordinates)
            {
                // Each point is converted from degrees to radians and then to a unit vector on the
                // sphere; averaging vectors instead of raw degrees keeps points on both sides of
                // the 180° meridian from averaging to 0°.
                var latitude = geoCoordinate.DLatitude * Math.PI / 180;
                var longitude = geoCoordinate.DLongitude * Math.PI / 180;

                x += Math.Cos(latitude) * Math.Cos(longitude);
                y += Math.Cos(latitude) * Math.Sin(longitude);
                z += Math.Sin(latitude);
            }

            // Count enumerates the sequence again, giving the divisor for the mean vector.
            var total = coordinates.Count();

            x = x / total;
            y = y / total;
            z = z / total;

            // Example: (0°, 0°) and (0°, 90°) give vectors (1,0,0) and (0,1,0), whose mean
            // (0.5,0.5,0) yields longitude atan2(0.5, 0.5) = 45° and latitude atan2(0, 0.707) =
            // 0°.
            var centralLongitude = Math.Atan2(y, x);
            var centralSquareRoot = Math.Sqrt(x * x + y * y);
            var centralLatitude = Math.Atan2(z, centralSquareRoot);

            // Converts the radians back to degrees for the Location.
            return new Location(centralLatitude * 180 / Math.PI, centralLongitude * 180 / Math.PI);
        }

        #endregion
    }
}
