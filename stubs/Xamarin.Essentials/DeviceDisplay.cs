// Stand-in for Xamarin.Essentials.DeviceDisplay and DisplayInfo: the display is the size of the
// app's main page as the host lays it out (one pixel per unit), KeepScreenOn is kept.
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static bool KeepScreenOn { get; set; }

        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                var page = Application.Current?.MainPage;
                double width = page != null && page.Width > 0 ? page.Width : 0;
                double height = page != null && page.Height > 0 ? page.Height : 0;
                var orientation = width == 0 || height == 0
                    ? DisplayOrientation.Unknown
                    : (width > height ? DisplayOrientation.Landscape : DisplayOrientation.Portrait);
                return new DisplayInfo(width, height, 1, orientation);
            }
        }
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }

        public DisplayOrientation Orientation { get; }
    }

    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2
    }
}
