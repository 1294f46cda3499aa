// Stands in for SignaturePad.Forms.SignaturePadView (package Xamarin.Controls.SignaturePad.Forms):
// the properties the XAML sets, Clear and GetImageStreamAsync as PDFViewerView calls them. The
// strokes drawn are kept in Strokes (the host draws by setting it, one list of points per stroke,
// in the view's units); GetImageStreamAsync paints them in StrokeColor, StrokeWidth wide, on a
// transparent ground cropped to the signature, scaled as asked, and answers a PNG of it, or null
// when nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public class SignaturePadView : ContentView
    {
        public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(SignaturePadView), 2f);
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadView), Color.Black);
        public static readonly BindableProperty ClearTextProperty = BindableProperty.Create(nameof(ClearText), typeof(string), typeof(SignaturePadView), "clear");
        public static readonly BindableProperty CaptionTextProperty = BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(SignaturePadView), "sign above the line");
        public static readonly BindableProperty SignatureLineColorProperty = BindableProperty.Create(nameof(SignatureLineColor), typeof(Color), typeof(SignaturePadView), Color.Gray);

        public float StrokeWidth { get => (float)GetValue(StrokeWidthProperty); set => SetValue(StrokeWidthProperty, value); }
        public Color StrokeColor { get => (Color)GetValue(StrokeColorProperty); set => SetValue(StrokeColorProperty, value); }
        public string ClearText { get => (string)GetValue(ClearTextProperty); set => SetValue(ClearTextProperty, value); }
        public string CaptionText { get => (string)GetValue(CaptionTextProperty); set => SetValue(CaptionTextProperty, value); }
        public Color SignatureLineColor { get => (Color)GetValue(SignatureLineColorProperty); set => SetValue(SignatureLineColorProperty, value); }

        readonly List<Point[]> strokes = new List<Point[]>();

        /// <summary>The strokes drawn, each the points the finger went through.</summary>
        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get => strokes;
            set
            {
                strokes.Clear();
                if (value != null)
                    strokes.AddRange(value.Select(s => s.ToArray()).Where(s => s.Length > 0));
            }
        }

        public bool IsBlank => strokes.Count == 0;

        public void Clear() => strokes.Clear();

        /// <summary>
        /// The format argument is never read and the answer is always a PNG, unlike the library,
        /// which gives a JPEG when asked for SignatureImageFormat.Jpeg. Of the settings only
        /// DesiredSizeOrScale is used; the library also honours their stroke colour and width,
        /// background colour and cropping, while here the image is always cropped to the strokes on
        /// a transparent ground.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, ImageConstructionSettings settings)
        {
            if (IsBlank)
                return Task.FromResult<Stream>(null);

            float pad = StrokeWidth;
            double minX = strokes.SelectMany(s => s).Min(p => p.X) - pad, minY = strokes.SelectMany(s => s).Min(p => p.Y) - pad;
            double maxX = strokes.SelectMany(s => s).Max(p => p.X) + pad, maxY = strokes.SelectMany(s => s).Max(p => p.Y) + pad;
            double width = maxX - minX, height = maxY - minY;

            var size = settings?.DesiredSizeOrScale ?? new SizeOrScale(1, SizeOrScaleType.Scale, true);
            double scaleX, scaleY;
            if (size.Type == SizeOrScaleType.Scale)
            {
                scaleX = size.X;
                scaleY = size.KeepAspectRatio ? size.X : size.Y;
            }
            else
            {
                scaleX = size.X / width;
                scaleY = size.Y / height;
                if (size.KeepAspectRatio)
                    scaleX = scaleY = System.Math.Min(scaleX, scaleY);
            }

            var canvas = new Canvas((int)System.Math.Max(1, System.Math.Round(width * scaleX)), (int)System.Math.Max(1, System.Math.Round(height * scaleY)));
            double radius = System.Math.Max(0.5, StrokeWidth * System.Math.Min(scaleX, scaleY) / 2);
            foreach (var stroke in strokes)
            {
                var points = stroke.Select(p => new Point((p.X - minX) * scaleX, (p.Y - minY) * scaleY)).ToArray();
                canvas.Dot(points[0], radius, StrokeColor);
                for (int i = 1; i < points.Length; i++)
                    canvas.Line(points[i - 1], points[i], radius, StrokeColor);
            }

            return Task.FromResult<Stream>(new MemoryStream(Png.Encode(canvas.Width, canvas.Height, canvas.Pixels)));
        }
    }
}
