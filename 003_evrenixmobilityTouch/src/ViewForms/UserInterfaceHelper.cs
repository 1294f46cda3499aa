using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewForms
{
    public static class UserInterfaceHelper
    {
        /// <summary>
        /// Part de la hauteur de l'écran, en unités indépendantes (0.12 d'un écran de 800 donne 96).
        /// </summary>
        public static double GetRelativeHeight(double ratio)
        {
            var display = DeviceDisplay.MainDisplayInfo;
            return display.Height / display.Density * ratio;
        }
    }
}
