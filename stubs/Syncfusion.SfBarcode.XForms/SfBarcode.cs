// Stands in for Syncfusion.SfBarcode.XForms.SfBarcode (package Syncfusion.Xamarin.SfBarcode): the
// properties QRCodePopupView.xaml sets (Text, Symbology, ShowText, SymbologySettings), kept as
// given; the code is drawn by the platform renderer, which this stand-in does not rebuild.
using Xamarin.Forms;

namespace Syncfusion.SfBarcode.XForms
{
    public enum BarcodeSymbolType { QRCode }

    public class SfBarcode : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfBarcode), string.Empty);
        public static readonly BindableProperty SymbologyProperty = BindableProperty.Create(nameof(Symbology), typeof(BarcodeSymbolType), typeof(SfBarcode), BarcodeSymbolType.QRCode);
        public static readonly BindableProperty ShowTextProperty = BindableProperty.Create(nameof(ShowText), typeof(bool), typeof(SfBarcode), true);
        public static readonly BindableProperty SymbologySettingsProperty = BindableProperty.Create(nameof(SymbologySettings), typeof(SfBarcodeSettings), typeof(SfBarcode), null);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public BarcodeSymbolType Symbology { get => (BarcodeSymbolType)GetValue(SymbologyProperty); set => SetValue(SymbologyProperty, value); }
        public bool ShowText { get => (bool)GetValue(ShowTextProperty); set => SetValue(ShowTextProperty, value); }
        public SfBarcodeSettings SymbologySettings { get => (SfBarcodeSettings)GetValue(SymbologySettingsProperty); set => SetValue(SymbologySettingsProperty, value); }
    }
}
