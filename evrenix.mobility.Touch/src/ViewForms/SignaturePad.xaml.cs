/*
 * Shows a signature view as a page and enables it for drawing on creation; the capture delegate
 * and the signed flag are properties for callers to set and read.
 */
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using core;

namespace evrenix.mobility.Touch.ViewForms
{
    public partial class SignaturePad : ContentPage
    {
        public SignatureCapturedDelegate SignatureCaptured { get; set; }
        public bool UserSigned { get; set; }
        public SignaturePad()
        {
            InitializeComponent();
            signatureView.IsEnabled = true;
        }
    }
}
