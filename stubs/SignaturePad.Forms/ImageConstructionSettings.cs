// Stands in for SignaturePad.Forms' image settings (package Xamarin.Controls.SignaturePad.Forms):
// SignatureImageFormat, ImageConstructionSettings.DesiredSizeOrScale and SizeOrScale as
// PDFViewerView builds them.
namespace SignaturePad.Forms
{
    public enum SignatureImageFormat { Png }

    public enum SizeOrScaleType { Size, Scale }

    public struct SizeOrScale
    {
        /// <summary>One value for both axes: a box of X by X, or a factor of X.</summary>
        public SizeOrScale(float value, SizeOrScaleType type, bool keepAspectRatio)
        {
            X = value;
            Y = value;
            Type = type;
            KeepAspectRatio = keepAspectRatio;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public SizeOrScaleType Type { get; set; }
        public bool KeepAspectRatio { get; set; }
    }

    public class ImageConstructionSettings
    {
        public SizeOrScale? DesiredSizeOrScale { get; set; }
    }
}
