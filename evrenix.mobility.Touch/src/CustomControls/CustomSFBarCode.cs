/*
 * Subclass of Syncfusion SfBarcode with no added members; its constructor only calls the base one.
 */
using Syncfusion.SfBarcode.XForms;

namespace evrenix.mobility.Touch.CustomControls
{
    public class CustomSFBarCode : SfBarcode
    {
        public CustomSFBarCode() : base()
        {
        }
    }
}
