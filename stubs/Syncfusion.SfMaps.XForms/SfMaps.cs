// Stands in for Syncfusion.SfMaps.XForms.SfMaps (package Syncfusion.Xamarin.SfMaps): the map view
// MapView.xaml sets (EnablePanning, EnableZooming, Layers) and its code uses (ZoomLevel, Tapped).
// It keeps what it is given; its layers are its children for bindings. No tiles are drawn.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfMaps.XForms
{
    [ContentProperty(nameof(Layers))]
    public class SfMaps : View
    {
        public static readonly BindableProperty EnablePanningProperty = BindableProperty.Create(nameof(EnablePanning), typeof(bool), typeof(SfMaps), true);
        public static readonly BindableProperty EnableZoomingProperty = BindableProperty.Create(nameof(EnableZooming), typeof(bool), typeof(SfMaps), true);
        public static readonly BindableProperty ZoomLevelProperty = BindableProperty.Create(nameof(ZoomLevel), typeof(double), typeof(SfMaps), 1d);

        public SfMaps()
        {
            Layers = new ObservableCollection<ImageryLayer>();
            Layers.CollectionChanged += Layers_CollectionChanged;
        }

        public bool EnablePanning { get => (bool)GetValue(EnablePanningProperty); set => SetValue(EnablePanningProperty, value); }
        public bool EnableZooming { get => (bool)GetValue(EnableZoomingProperty); set => SetValue(EnableZoomingProperty, value); }

        /// <summary>Zoom of the tile pyramid: the world is 256 × 2^ZoomLevel units wide.</summary>
        public double ZoomLevel { get => (double)GetValue(ZoomLevelProperty); set => SetValue(ZoomLevelProperty, value); }

        public ObservableCollection<ImageryLayer> Layers { get; }

        /// <summary>Raised when the map is tapped, with the position tapped in the map's units.</summary>
        public event EventHandler<MapTappedEventArgs> Tapped;

        /// <summary>A tap on the map at the given position.</summary>
        public void SendTapped(Point position) => Tapped?.Invoke(this, new MapTappedEventArgs(position));

        void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (ImageryLayer layer in e.OldItems)
                    layer.Parent = null;
            if (e.NewItems != null)
                foreach (ImageryLayer layer in e.NewItems)
                    layer.Parent = this;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var layer in Layers)
                SetInheritedBindingContext(layer, BindingContext);
        }
    }

    public class MapTappedEventArgs : EventArgs
    {
        public MapTappedEventArgs(Point position)
        {
            Position = position;
        }

        public Point Position { get; }
    }
}
