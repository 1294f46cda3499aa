// Stands in for ZXing.Mobile.MobileBarcodeScanningOptions (package ZXing.Net.Mobile): the options
// AbstractAppManager sets. PossibleFormats, TryHarder and TryInverted steer the decoding; the
// others concern a camera this machine lacks and are kept as given.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool AutoRotate { get; set; }
        public bool UseFrontCameraIfAvailable { get; set; }
        public int DelayBetweenContinuousScans { get; set; }
        public bool TryHarder { get; set; }
        public bool TryInverted { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}
