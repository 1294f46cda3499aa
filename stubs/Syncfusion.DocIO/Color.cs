// Stands in for Syncfusion.Drawing.Color (Syncfusion's portable drawing types): the colours
// DocIOTools names and FromArgb.
namespace Syncfusion.Drawing
{
    public readonly struct Color
    {
        Color(int a, int r, int g, int b)
        {
            A = (byte)a;
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static Color FromArgb(int alpha, int red, int green, int blue) => new Color(alpha, red, green, blue);

        public static Color White => new Color(255, 255, 255, 255);
        public static Color LightGray => new Color(255, 211, 211, 211);
        public static Color Transparent => new Color(0, 255, 255, 255);

        /// <summary>RRGGBB, as WordprocessingML writes colours.</summary>
        internal string Hex => $"{R:X2}{G:X2}{B:X2}";
    }
}
