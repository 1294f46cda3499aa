// Stands in for ZXing.Net.Mobile.Forms.ZXingScannerPage (package ZXing.Net.Mobile.Forms): the
// members AbstractAppManager.Scanner uses. The page shows the overlay it is given. While it is on
// screen and analysing, each code the host sends (MessagingCenter message "AndroidHost.Scan",
// sender typed object, the code's text as argument) is read by HostCamera as a camera would film it
// and reported through OnScanResult.
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public const string HostMessage = "AndroidHost.Scan";

        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        readonly MobileBarcodeScanningOptions options;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null, View customOverlay = null)
        {
            this.options = options ?? new MobileBarcodeScanningOptions();
            Content = customOverlay;
        }

        /// <summary>True while the page is on screen and the camera runs.</summary>
        public bool IsScanning { get; set; }

        /// <summary>False stops codes being read without stopping the camera.</summary>
        public bool IsAnalyzing { get; set; }

        public bool IsTorchOn { get; private set; }

        public void ToggleTorch()
        {
            IsTorchOn = !IsTorchOn;
        }

        /// <summary>Focusing is the camera's business; a code from the host is always sharp.</summary>
        public void AutoFocus(int x, int y)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
            IsAnalyzing = true;
            MessagingCenter.Subscribe<object, string>(this, HostMessage, (sender, code) =>
            {
                if (!IsScanning || !IsAnalyzing)
                    return;
                var result = HostCamera.Read(code, options);
                if (result != null)
                    OnScanResult?.Invoke(result);
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, HostMessage);
            IsScanning = false;
            base.OnDisappearing();
        }
    }
}
