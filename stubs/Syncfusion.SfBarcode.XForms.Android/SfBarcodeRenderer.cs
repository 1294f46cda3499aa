// Stands in for Syncfusion.SfBarcode.XForms.Android.SfBarcodeRenderer (package
// Syncfusion.Xamarin.SfBarcode, Android build): the renderer of SfBarcode, made with no argument
// as the package's is, on the activity Forms.Init was given. Its native view keeps the text the
// barcode encodes; drawing the code itself is the package's work, which this stand-in leaves out.
using System.ComponentModel;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Syncfusion.SfBarcode.XForms.Android
{
    public class SfBarcodeRenderer : ViewRenderer<SfBarcode, TextView>
    {
        public SfBarcodeRenderer() : base(Forms.Context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SfBarcode> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control == null)
                    SetNativeControl(new TextView(Context));
                Control.Text = e.NewElement.Text;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == SfBarcode.TextProperty.PropertyName)
                Control.Text = Element.Text;
        }
    }
}
