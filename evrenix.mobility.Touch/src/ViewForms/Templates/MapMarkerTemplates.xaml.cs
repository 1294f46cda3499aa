/*
 * Defines map marker templates whose click handler ignores the current-location marker and passes
 * any other marker to the map view model's select command.
 */
using evrenix.mobility.Touch.ViewModels.Map;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapMarkerTemplates : ResourceDictionary
    {
        public MapMarkerTemplates()
        {
            InitializeComponent();
        }

        private async void Marker_Clicked(object sender, EventArgs e)
        {
            var marker = (sender as BindableObject).BindingContext as BaseMapMarker;

            if (marker is CurrentLocationMapMarker) return;

            var originator = sender as Element;
            // The view model is read from the clicked element's grandparent, so the marker must
            // sit two levels below a MapViewModel-bound element, or nothing runs.
            var viewModel = ((sender as Element).Parent.Parent as BindableObject).BindingContext as MapViewModel;

            if (viewModel != null)
            {
                // The command runs on a background task, not awaited.
                Task.Factory.StartNew(() => viewModel.SelectMarkerCommand.Execute(marker));
            }
        }
    }
}
