// Stands in for Syncfusion.SfMaps.XForms.ImageryLayer (package Syncfusion.Xamarin.SfMaps): the
// properties MapView.xaml sets and binds, the MarkerSelected event, Radius, MarkerItemsSource and
// GetLatLonFromPoint as MapView uses them. GeoCoordinates is the centre (X latitude, Y longitude).
// Setting Radius sets the map's zoom so that a circle of that radius (in DistanceType units) round
// the centre fits the map, and GetLatLonFromPoint turns a point of the map (its units, origin top
// left) into (X longitude, Y latitude) on the Web Mercator tile pyramid of the map's zoom.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfMaps.XForms
{
    public enum LayerType { OSM }

    public enum DistanceType { KiloMeter }

    /// <summary>
    /// Nothing is drawn here: the layer type, markers, marker template and tile caching are only
    /// stored as bindable values, whereas the library's layer loads map tiles and draws the
    /// markers.
    /// </summary>
    public class ImageryLayer : Element
    {
        const double TileSize = 256;
        const double EarthRadiusKm = 6378.137;

        public static readonly BindableProperty LayerTypeProperty = BindableProperty.Create(nameof(LayerType), typeof(LayerType), typeof(ImageryLayer), LayerType.OSM);
        public static readonly BindableProperty ResetOldSelectedViewProperty = BindableProperty.Create(nameof(ResetOldSelectedView), typeof(bool), typeof(ImageryLayer), false);
        public static readonly BindableProperty ResetOnDoubleTapProperty = BindableProperty.Create(nameof(ResetOnDoubleTap), typeof(bool), typeof(ImageryLayer), true);
        public static readonly BindableProperty DistanceTypeProperty = BindableProperty.Create(nameof(DistanceType), typeof(DistanceType), typeof(ImageryLayer), DistanceType.KiloMeter);
        public static readonly BindableProperty GeoCoordinatesProperty = BindableProperty.Create(nameof(GeoCoordinates), typeof(Point), typeof(ImageryLayer), default(Point));
        public static readonly BindableProperty RadiusProperty = BindableProperty.Create(nameof(Radius), typeof(double), typeof(ImageryLayer), 0d, propertyChanged: (b, o, n) => ((ImageryLayer)b).FitRadius());
        public static readonly BindableProperty MarkersProperty = BindableProperty.Create(nameof(Markers), typeof(ObservableCollection<MapMarker>), typeof(ImageryLayer), null);
        public static readonly BindableProperty MarkerItemsSourceProperty = BindableProperty.Create(nameof(MarkerItemsSource), typeof(IEnumerable), typeof(ImageryLayer), null);
        public static readonly BindableProperty MarkerTemplateProperty = BindableProperty.Create(nameof(MarkerTemplate), typeof(DataTemplate), typeof(ImageryLayer), null);
        public static readonly BindableProperty CanCacheTilesProperty = BindableProperty.Create(nameof(CanCacheTiles), typeof(bool), typeof(ImageryLayer), false);

        public LayerType LayerType { get => (LayerType)GetValue(LayerTypeProperty); set => SetValue(LayerTypeProperty, value); }
        public bool ResetOldSelectedView { get => (bool)GetValue(ResetOldSelectedViewProperty); set => SetValue(ResetOldSelectedViewProperty, value); }
        public bool ResetOnDoubleTap { get => (bool)GetValue(ResetOnDoubleTapProperty); set => SetValue(ResetOnDoubleTapProperty, value); }
        public DistanceType DistanceType { get => (DistanceType)GetValue(DistanceTypeProperty); set => SetValue(DistanceTypeProperty, value); }
        public Point GeoCoordinates { get => (Point)GetValue(GeoCoordinatesProperty); set => SetValue(GeoCoordinatesProperty, value); }
        public double Radius { get => (double)GetValue(RadiusProperty); set => SetValue(RadiusProperty, value); }
        public ObservableCollection<MapMarker> Markers { get => (ObservableCollection<MapMarker>)GetValue(MarkersProperty); set => SetValue(MarkersProperty, value); }
        public IEnumerable MarkerItemsSource { get => (IEnumerable)GetValue(MarkerItemsSourceProperty); set => SetValue(MarkerItemsSourceProperty, value); }
        public DataTemplate MarkerTemplate { get => (DataTemplate)GetValue(MarkerTemplateProperty); set => SetValue(MarkerTemplateProperty, value); }
        public bool CanCacheTiles { get => (bool)GetValue(CanCacheTilesProperty); set => SetValue(CanCacheTilesProperty, value); }

        public event EventHandler<MarkerSelectedEventArgs> MarkerSelected;

        /// <summary>A tap on one of the layer's markers.</summary>
        public void SelectMarker(MapMarker marker) => MarkerSelected?.Invoke(this, new MarkerSelectedEventArgs(marker));

        SfMaps Map => Parent as SfMaps;

        public Point GetLatLonFromPoint(Point point)
        {
            var map = Map;
            double zoom = map?.ZoomLevel ?? 1;
            double world = TileSize * Math.Pow(2, zoom);
            var centre = ToWorld(GeoCoordinates.X, GeoCoordinates.Y, world);
            double x = centre.X + point.X - Math.Max(0, map?.Width ?? 0) / 2;
            double y = centre.Y + point.Y - Math.Max(0, map?.Height ?? 0) / 2;

            double longitude = x / world * 360 - 180;
            double latitude = Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / world))) * 180 / Math.PI;
            return new Point(longitude, latitude);
        }

        static Point ToWorld(double latitude, double longitude, double world)
        {
            double sin = Math.Sin(latitude * Math.PI / 180);
            double x = (longitude + 180) / 360 * world;
            double y = (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * world;
            return new Point(x, y);
        }

        /// <summary>
        /// The zoom at which the radius round the centre spans half the map's smaller side.
        /// </summary>
        void FitRadius()
        {
            var map = Map;
            if (map == null || Radius <= 0 || map.Width <= 0 || map.Height <= 0)
                return;
            double kmPerUnitAtZoom0 = 2 * Math.PI * EarthRadiusKm * Math.Cos(GeoCoordinates.X * Math.PI / 180) / TileSize;
            double zoom = Math.Log(kmPerUnitAtZoom0 * Math.Min(map.Width, map.Height) / 2 / Radius, 2);
            map.ZoomLevel = Math.Max(1, Math.Min(19, zoom));
        }
    }

    public class MarkerSelectedEventArgs : EventArgs
    {
        public MarkerSelectedEventArgs(MapMarker marker)
        {
            MapMarker = marker;
        }

        public MapMarker MapMarker { get; }
    }
}
