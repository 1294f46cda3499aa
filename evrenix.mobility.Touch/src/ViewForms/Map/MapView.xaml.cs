/*
 * Code-behind for a map page that keeps an SfMaps layer centred and zoomed around the view model's
 * current location while sliding a flyover carousel in and out over part of the map.
 * OnBindingContextChanged subscribes to the MapViewModel's PropertyChanged. From then on,
 * IsFlyOverCarouselVisible changes animate the carousel, and CurrentLocation changes recentre the
 * layer. The new centre is shifted so the target lands in the area the carousel leaves uncovered.
 * OnSizeAllocated re-docks the carousel for the current orientation and safe areas, and recentres
 * after an orientation change. _isCarouselDismissed is the shared state that ShowCarousel and
 * DismissCarousel check and flip.
 */
using evrenix.mobility.Touch.ViewModels.Map;
using Syncfusion.SfMaps.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Map {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapView : ContentPage {

        #region Constantes

        /// <summary>
        /// Upper bound for double-tap zoom: at level 18, adding 2 gives 20, which is capped to 19.
        /// </summary>
        public const int MAX_ZOOM = 19;
        public const int MIN_ZOOM = 1;

        #endregion

        #region Attributs

        /// <summary>
        /// Only the first CurrentLocation change recomputes the radius from the markers; later
        /// changes keep whatever radius the layer already has.
        /// </summary>
        private bool _isFirstLocationChanged = true;
        private bool _isFirstAppearing = true;
        /// <summary>
        /// Zero means no size has been allocated yet, so the first allocation never counts as an
        /// orientation change.
        /// </summary>
        private double _previousWidth = 0;
        private double _previousHeight = 0;
        /// <summary>
        /// True while the carousel is translated off-screen; Show and Dismiss return early when the
        /// carousel is already in the requested state.
        /// </summary>
        private bool _isCarouselDismissed = false;
        private MapViewModel _currentViewModel;
        /// <summary>
        /// Counts taps inside the 500 ms window used to tell a single tap from a double tap.
        /// </summary>
        private int _nbTaps = 0;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public MapView() {
            InitializeComponent();
        }

        #endregion

        #region Xamarin methods

        /// <summary>
        /// The Tapped subscription is paired with the unsubscription in OnDisappearing, so repeated
        /// appearances do not stack handlers. Raising CurrentLocation reruns the view model
        /// handler, which recentres the map with the carousel offset.
        /// </summary>
        protected override void OnAppearing() {
            //En cas d'appel de plusieurs fois de la méme page
            sfMaps.Tapped += Map_ZoomToPointedCoordinates;

            //Calculer la position decentré pour la premiere fois, la suite peut étre faite par le methode OnSizeAllocate
            if (_isFirstAppearing && _currentViewModel != null)
                _currentViewModel.RaisePropertyChange("CurrentLocation");

            base.OnAppearing();
        }

        protected override void OnDisappearing() {
            //En cas d'appel de plusieurs fois de la méme page
            if (sfMaps != null)
                sfMaps.Tapped -= Map_ZoomToPointedCoordinates;

            base.OnDisappearing();
        }

        /// <summary>
        /// Reads _currentViewModel without a null check, so it relies on the binding context
        /// already being a MapViewModel. When ShowContentPreview is false, the layout is left
        /// untouched.
        /// </summary>
        protected override async void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);
            if (!_currentViewModel.ShowContentPreview)
                return;
            // For example, a previous height of 800 and a new height of 400 gives true; a previous
            // height of 0 gives false.
            var orientationChanged = (_previousHeight != 0 && _previousHeight != height) || (_previousWidth != 0 && _previousWidth != width);
            _previousHeight = height;
            _previousWidth = width;
            //Adapter l'affichge des widgets en fct de l'orientation.
            if (App.IsLandscape) {
                if (App.SafeAreas.IsDeviceWithSafeAreas) {
                    flyOverCarousel.Padding = new Thickness(0, 0, App.SafeAreas.SafeInsets.Right, 0);
                    flyOverCarousel.Margin = new Thickness(0, 0, 0, App.SafeAreas.SafeInsets.Bottom);
                    indicatorView.Margin = new Thickness(0);
                    // With AbsoluteLayoutFlags.All these values are proportional: docked to the
                    // right edge, 60% of the width and full height.
                    AbsoluteLayout.SetLayoutBounds(flyOverCarousel, new Rectangle(1, 0, 0.6, 1));
                }
                else {
                    AbsoluteLayout.SetLayoutBounds(flyOverCarousel, new Rectangle(1, 0, 0.5, 1));
                    flyOverCarousel.Padding = new Thickness(0);
                    flyOverCarousel.Margin = new Thickness(0, 0, 0, 5);
                    indicatorView.Margin = new Thickness(0, 0, 0, 5);
                }
                AbsoluteLayout.SetLayoutFlags(flyOverCarousel, AbsoluteLayoutFlags.All);
            }
            else {
                // Portrait docks the carousel at the bottom with full width and 55% or 45% of the
                // height.
                AbsoluteLayout.SetLayoutBounds(flyOverCarousel, new Rectangle(0, 1, 1, App.SafeAreas.IsDeviceWithSafeAreas ? 0.55 : 0.45));
                AbsoluteLayout.SetLayoutFlags(flyOverCarousel, AbsoluteLayoutFlags.All);
                flyOverCarousel.Padding = new Thickness(0);
                flyOverCarousel.Margin = App.SafeAreas.IsDeviceWithSafeAreas ? new Thickness(0, 0, 0, App.SafeAreas.SafeInsets.Bottom) : new Thickness(0);
                indicatorView.Margin = App.SafeAreas.IsDeviceWithSafeAreas ? new Thickness(0) : new Thickness(0, 0, 0, 5);
            }

            // Re-applies the translation state after the layout bounds change. Show is guarded by
            // _isCarouselDismissed; a dismissed carousel is translated again so its offset follows
            // the new size and orientation.
            if (_currentViewModel.IsFlyOverCarouselVisible) ShowCarousel();
            else {
                // Clearing the flag first is what lets DismissCarousel get past its guard and
                // recompute the offset from the new size.
                _isCarouselDismissed = false;
                DismissCarousel();
            }

            //On recalcule l'affichage uniquement en cas de changement d'orientation
            if (orientationChanged) {
                //Attention à la zone visible de la map , il faut gérer le decallage.
                var center = await CalculateOffsetToCenter(_currentViewModel.CurrentLocation);
                // Radius is the distance from the current location to the farthest marker.
                var radius = await CalculateRadius(new Location(_currentViewModel.CurrentLocation.X, _currentViewModel.CurrentLocation.Y), _currentViewModel.MarkersSource.OfType<BaseMapMarker>());
                //On attend la répercution des changements sur la vue carousel. Le delay est un peu empirique, 
                await Task.Delay(500);
                // Layer properties are set on the main thread because this runs after awaited
                // delays.
                MainThread.BeginInvokeOnMainThread(() => {
                    sfMapsLayer.GeoCoordinates = center;
                    sfMapsLayer.Radius = radius;
                });
            }
        }

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            // Only a MapViewModel binding context is tracked; any other type leaves
            // _currentViewModel unchanged.
            if (BindingContext is MapViewModel) {
                _currentViewModel = BindingContext as MapViewModel;
                _currentViewModel.PropertyChanged += _currentViewModel_PropertyChanged;
            }
        }

        private async void _currentViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {

            // Visibility changes animate; the calls from OnSizeAllocated do not.
            if (e.PropertyName == "IsFlyOverCarouselVisible" && _currentViewModel.ShowContentPreview) {
                if (_currentViewModel.IsFlyOverCarouselVisible) ShowCarousel(true);
                else DismissCarousel(true);
            }
            else if (e.PropertyName == "CurrentLocation") {
                var center = await CalculateOffsetToCenter(_currentViewModel.CurrentLocation);
                // Keeps the user's current zoom radius unless this is the first location update.
                var radius = sfMapsLayer.Radius;
                if(_isFirstLocationChanged) {
                    radius = await CalculateRadius(new Location(_currentViewModel.CurrentLocation.X, _currentViewModel.CurrentLocation.Y), _currentViewModel.MarkersSource.OfType<BaseMapMarker>());
                    _isFirstLocationChanged = false;
                }
                //Attention dans ce cas il faut attendre que la méthode OnSizeAllocate soit réeffectuée en cas de changement d'orientation
                await Task.Delay(400);
                MainThread.BeginInvokeOnMainThread(() => {
                    try {
                        sfMapsLayer.GeoCoordinates = center;
                        // Rounded to two decimals, for example 3.14159 becomes 3.14.
                        sfMapsLayer.Radius = Math.Round(radius,2);
                    }
                    catch (Exception ex) {
                        tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.ERROR, "_currentViewModel_PropertyChanged", ex.Message, ex, true);
                        // Sends the failure to App Center Crashes with the rounded radius, the
                        // layer and the marker count attached as properties.
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string>() { { "Radius", $"{Math.Round(radius, 2)}" }, { "SfMapLayer", $"{sfMapsLayer}" }, { "MarkersCount", $"{sfMapsLayer?.MarkerItemsSource?.Cast<object>().Count() ?? 0}" } });
                    }
                });
            }
        }

        /// <summary>
        /// A first tap hides the carousel and opens a 500 ms window. A second tap arriving while
        /// that delay is pending sees _nbTaps at 2, zooms in and resets the count.
        /// </summary>
        private async void Map_ZoomToPointedCoordinates(object sender, MapTappedEventArgs e) {
            try {

                _nbTaps++;
                if (_nbTaps < 2) {
                    if (_currentViewModel != null)
                        _currentViewModel.IsFlyOverCarouselVisible = false;
                    await Task.Delay(500);
                    _nbTaps = 0;
                }

                else {
                    var pointedCoordinates = sfMapsLayer.GetLatLonFromPoint(e.Position);
                    // The Y and X of the lat/lon result are swapped, because GeoCoordinates is
                    // given latitude first, as in flyOverCarousel_CurrentItemChanged.
                    sfMapsLayer.GeoCoordinates = new Point(pointedCoordinates.Y, pointedCoordinates.X);
                    ((SfMaps)sender).ZoomLevel = Math.Min(sfMaps.ZoomLevel + 2, MAX_ZOOM); //On incrémente le zoom
                    _nbTaps = 0;
                }
            }
            catch (Exception ex) {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.ERROR, "Map_ZoomToPointedCoordinates", "Error on double tap position", ex, true);
            }
        }

        #endregion

        #region Events handlers

        private void Back_Tapped(object sender, EventArgs e) {
            // On iOS only, the map's bindings and markers are cleared before BackCommand runs.
            if (Device.RuntimePlatform.Equals("iOS")) {
                sfMaps.BindingContext = null;
                sfMapsLayer.BindingContext = null;
                sfMapsLayer.MarkerItemsSource = new List<MapMarker>();
            }
            _currentViewModel.BackCommand.Execute(null);
        }

        private async void sfMapsLayer_MarkerSelected(object sender, MarkerSelectedEventArgs e) {

            // Marker selection is handled here on iOS only; the current-location marker is
            // ignored.
            if (Device.RuntimePlatform != "iOS")
                return;
            if (_currentViewModel != null && e.MapMarker != null && !(e.MapMarker is CurrentLocationMapMarker)) {

                var markerSelected = e.MapMarker;

                // Started with Task.Factory.StartNew and not awaited, so the handler returns
                // immediately.
                System.Threading.Tasks.Task.Factory.StartNew(() => _currentViewModel.SelectMarkerCommand.Execute(markerSelected));

            }
        }


        private async void flyOverCarousel_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e) {
            if (_currentViewModel == null || !_currentViewModel.ShowContentPreview)
                return;
            var marker = e.CurrentItem as BaseMapMarker;
            // Swiping the carousel recentres the map on the shown marker, with the offset applied,
            // and selects that marker.
            if (_currentViewModel.IsFlyOverCarouselVisible && marker != null) {
                sfMapsLayer.GeoCoordinates = await CalculateOffsetToCenter(new Point(marker.DLatitude, marker.DLongitude));
                _currentViewModel.SelectMarkerCommand.Execute(e.CurrentItem);
            }
        }

        #endregion

        #region Methodes

        /// <summary>
        /// When the carousel is shown, returns a centre that places the desired point at 25% of the
        /// page height in portrait, or 25% of the width in landscape. For example, with an 800-high
        /// page, latitudeOffset is the latitude at y=600 minus the latitude at y=400. Centring on
        /// desired plus that offset puts the desired point at y=200, above the bottom carousel. The
        /// offsets are measured at the layer's current zoom.
        /// </summary>
        private async Task<Point> CalculateOffsetToCenter(Point desiredCenterPoint) {
            //Reglage effectué seulement dans le cas d'apparition du carrousel
            if (!_currentViewModel.ShowContentPreview || !_currentViewModel.IsFlyOverCarouselVisible)
                return desiredCenterPoint;
            // Outside iOS the page size is multiplied by display density; on iOS it is used as-is.
            var mapBounds = new Rectangle() {
                X = 0,
                Y = 0,
                Height = Device.RuntimePlatform.Equals("iOS") ? App.CurrentPage.Height : App.CurrentPage.Height*DeviceDisplay.MainDisplayInfo.Density,
                Width = Device.RuntimePlatform.Equals("iOS") ? App.CurrentPage.Width :  App.CurrentPage.Width*DeviceDisplay.MainDisplayInfo.Density
            };

            //Calculer l'offset en fonction de l'affichage du carrousel.
            var px_mapCenter = mapBounds.Center;
            var px_portraitTargetCenter = new Point(px_mapCenter.X, Math.Round(mapBounds.Height * 0.75));
            var px_landscapeTargetCenter = new Point(Math.Round(mapBounds.Width * 0.75), px_mapCenter.Y);
            var geo_screenCenter = sfMapsLayer.GetLatLonFromPoint(px_mapCenter);
            var geo_portraitTargetCenter = sfMapsLayer.GetLatLonFromPoint(px_portraitTargetCenter);
            var geo_landscapeTargetCenter = sfMapsLayer.GetLatLonFromPoint(px_landscapeTargetCenter);

            var longitudeOffset = geo_landscapeTargetCenter.X - geo_screenCenter.X;
            var latitudeOffset = geo_portraitTargetCenter.Y - geo_screenCenter.Y;

            // GeoCoordinates holds latitude in X and longitude in Y, so landscape shifts Y and
            // portrait shifts X.
            var returnedPoint = App.IsLandscape 
                ? new Point(desiredCenterPoint.X, desiredCenterPoint.Y + longitudeOffset) 
                : new Point(desiredCenterPoint.X + latitudeOffset, desiredCenterPoint.Y);

            return returnedPoint;
        }

        private void DismissCarousel(bool animate = false) {
            if (!_currentViewModel.ShowContentPreview || _isCarouselDismissed) return;
            var margin = 10d;
            // The carousel leaves by the edge it is docked to: right in landscape, bottom in
            // portrait.
            var offsetBottom = App.IsLandscape ? App.SafeAreas.SafeInsets.Right : App.SafeAreas.SafeInsets.Bottom;
            // For example, in portrait with a height of 360, a margin of 10 and a bottom inset of
            // 34, the carousel moves down by 404.
            var tansX = App.IsLandscape ? flyOverCarousel.Width + margin + offsetBottom : 0d;
            var tansY = App.IsLandscape ? 0d : flyOverCarousel.Height + margin + offsetBottom;

            if (animate) {
                // TranslateTo is not awaited, so the flag is set before the animation finishes.
                flyOverCarousel.TranslateTo(tansX, tansY, 350, Easing.CubicInOut);
            }
            else {
                flyOverCarousel.TranslationX = tansX;
                flyOverCarousel.TranslationY = tansY;
            }

            _isCarouselDismissed = true;
        }

        private void ShowCarousel(bool animate = false) {
            // Returning the translation to zero restores the position set by the layout bounds.
            if (!_currentViewModel.ShowContentPreview || !_isCarouselDismissed) return;

            if (animate) {
                flyOverCarousel.TranslateTo(0, 0, 350, Easing.CubicInOut);
            }
            else {
                flyOverCarousel.TranslationX = 0;
                flyOverCarousel.TranslationY = 0;
            }

            _isCarouselDismissed = false;
        }

        //Pour la radius coté iOS il faut maintenant divisé par 2.32 :) 
        private async Task<double> CalculateRadius(Location center, IEnumerable<BaseMapMarker> coordinatesSet) {
            // Returns the kilometre distance from center to the farthest marker, divided by 2.32
            // on iOS. Markers at 1.2 and 3.5 km give 3.5 elsewhere and about 1.51 on iOS.
            var maxDistance = 0d;

            // A null center, a null set or an empty set gives a radius of 0.
            if (center is null || (coordinatesSet?.Count() ?? 0) == 0)
                return 0;

            // The single-marker branch returns the same value the loop would.
            if (coordinatesSet.Count() == 1)
                return Location.CalculateDistance(center, new Location(coordinatesSet.First().DLatitude, coordinatesSet.First().DLongitude), DistanceUnits.Kilometers) / (Device.RuntimePlatform.Equals("iOS") ? 2.32d : 1d);
            else {
                foreach (BaseMapMarker marker in coordinatesSet)
                    maxDistance = Math.Max(maxDistance, Location.CalculateDistance(center, new Location(marker.DLatitude, marker.DLongitude), DistanceUnits.Kilometers));
                return Device.RuntimePlatform.Equals("iOS") ? maxDistance / 2.32d : maxDistance ;
            }
        }

        #endregion

    }
}
