using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    /// <summary>
    /// Sizes taken from the device's screen, in the device-independent units Xamarin.Forms lays
    /// out with.
    /// </summary>
    public static class UserInterfaceHelper
    {
        /// <summary>
        /// The given share of the screen's height (0.12 gives 12% of it).
        /// </summary>
        public static double GetRelativeHeight(double ratio)
        {
            DisplayInfo display = DeviceDisplay.MainDisplayInfo;
            return display.Height / (display.Density > 0 ? display.Density : 1) * ratio;
        }
    }
}
