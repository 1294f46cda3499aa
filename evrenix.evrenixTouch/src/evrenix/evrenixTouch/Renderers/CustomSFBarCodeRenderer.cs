/*
 * Renderer for Syncfusion's SfBarcode that passes property changes to the base renderer but
 * swallows any exception thrown there. A failed update therefore does not propagate out of the
 * property change.
 */
using System.ComponentModel;
using evrenix.evrenixTouch.Renderers;
using Syncfusion.SfBarcode.XForms;
using Syncfusion.SfBarcode.XForms.Android;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(SfBarcode), typeof(CustomSFBarCodeRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomSFBarCodeRenderer : SfBarcodeRenderer
    {
        public CustomSFBarCodeRenderer() : base()
        {


        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);
            }
            catch
            {
            }
        }
    }
}
