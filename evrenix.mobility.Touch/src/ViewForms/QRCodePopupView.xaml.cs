/*
 * Shows a QR code in a popup and sizes the popup to fit it. The constructor stores the code string
 * and its caption in properties that raise change notifications, then builds the XAML. It then
 * subscribes to the qrCode view's size changes. The first valid size change enlarges the popup,
 * and the new size is logged.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZXing.Net.Mobile.Forms;
using core;
using evrenix.mobility.Touch.CustomControls;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.UI.Views;

namespace evrenix.mobility.Touch.ViewForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRCodePopupView : Xamarin.CommunityToolkit.UI.Views.Popup
    {
        private const float DESIRED_WIDTH = 330;
        private const float DESIRED_HEIGHT = 330;

        public string StringQRCode { 
            get => _stringQRCode;
            set {
                _stringQRCode = value;
                OnPropertyChanged("StringQRCode");
            }
        }

        public string StringTextQRCode
        {
            get => _stringTextQRCode;
            set
            {
                _stringTextQRCode = value;
                OnPropertyChanged("StringTextQRCode");
            }
        }

        private string _stringQRCode = "", _stringTextQRCode = "";

        // Flag to know if size has been updated
        bool sizeUpdated = false;

        public QRCodePopupView(string stringQRCode, string textQRCode)
        {
            StringQRCode = stringQRCode;
            StringTextQRCode = textQRCode;

            // The two properties are assigned first so that their values already exist when
            // InitializeComponent builds the view and its bindings.
            InitializeComponent();

            if (qrCode != null)
            {
                qrCode.SizeChanged += QrCode_SizeChanged;
            }
        }

        private void QrCode_SizeChanged(object sender, EventArgs e)
        {
            // Xamarin.Forms reports -1 for Width and Height until layout, so this waits for real
            // measurements. Both popup dimensions are taken from qrCode.Height plus 50, with a
            // floor of 330. For example, a height of 400 gives 450 x 450, and a height of 200
            // gives 330 x 330.
            if (sizeUpdated == false && qrCode.Width > -1 && qrCode.Height > -1)
            {
                // Update popup size to fit image
                Size = new Size(Math.Max(qrCode.Height + 50, DESIRED_WIDTH), Math.Max(qrCode.Height + 50, DESIRED_HEIGHT));
                sizeUpdated = true; // Set sizeUpdate to true in order to prevent loop
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.INFO, "QRCode PopUp View", $"PopUp size updated = {Size}");
            }
        }

    }

}
