/*
 * Lays out a scan overlay whose centre row is resized on every size allocation, and forwards its
 * three button taps as public events for its owner to handle. Whether the device is virtual is
 * read once per instance and decides whether the torch or the simulate button is shown.
 */
using System;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Models;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Scan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanView : ContentView
    {
        public event EventHandler Cancel_Clicked;
        public event EventHandler Torch_Clicked;
        public event EventHandler Simulate_Clicked;
        /// <summary>
        /// Set by the field initializer before the constructor body runs, so the visibility
        /// settings below can rely on it.
        /// </summary>
        bool _isEmulator = DeviceInfo.DeviceType.Equals(DeviceType.Virtual);

        public ScanView()
        {
            InitializeComponent();

            // Pads the footer by the bottom safe inset so the buttons stay clear of it.
            safeAreaFooter.HeightRequest = App.SafeAreas.SafeInsets.Bottom;

            torchButton.IsVisible = !_isEmulator;
            simulateButton.IsVisible = _isEmulator;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (!App.IsLandscape)
            {
                // The middle row holds the scan area, and the two star rows split the leftover
                // height evenly above and below it.
                RowDefinitionCollection a = new RowDefinitionCollection
                {
                    new RowDefinition {Height=GridLength.Star},
                    new RowDefinition {Height=300},
                    new RowDefinition {Height=GridLength.Star}
                };
                this.gridScanContainer.RowDefinitions = a;
            }
            else
            {
                // Landscape makes the middle row 60% of Height, capped at 300: Height 400 gives
                // 240, and Height 600 gives 360, clamped to 300.
                RowDefinitionCollection a = new RowDefinitionCollection
                {
                    new RowDefinition {Height=GridLength.Star},
                    new RowDefinition {Height=Math.Clamp(Height * 0.6, 0, 300)},
                    new RowDefinition {Height=GridLength.Star}
                };
                this.gridScanContainer.RowDefinitions = a;
            }
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Re-raises the tap with this view as sender, and does nothing when no handler is
            // attached.
            Cancel_Clicked?.Invoke(this, e);
        }

        void TorchButton_Clicked(object sender, EventArgs e)
        {
            Torch_Clicked?.Invoke(this, e);
        }

        void SimulateButton_Clicked(object sender, EventArgs e)
        {
            Simulate_Clicked?.Invoke(this, e);
        }

    }
}
