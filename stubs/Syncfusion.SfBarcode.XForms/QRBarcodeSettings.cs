// Stands in for the symbology settings of Syncfusion.SfBarcode.XForms (package
// Syncfusion.Xamarin.SfBarcode): QRBarcodeSettings with the values QRCodePopupView.xaml sets.
namespace Syncfusion.SfBarcode.XForms
{
    public abstract class SfBarcodeSettings
    {
    }

    /// <summary>QR version; the value is the version number.</summary>
    public enum QRCodeVersion { Version07 = 7 }

    public enum ErrorCorrectionLevel { Medium }

    public enum QRInputMode { AlphaNumericMode }

    public class QRBarcodeSettings : SfBarcodeSettings
    {
        public QRCodeVersion Version { get; set; }
        public ErrorCorrectionLevel ErrorCorrectionLevel { get; set; }
        public QRInputMode InputMode { get; set; }
    }
}
