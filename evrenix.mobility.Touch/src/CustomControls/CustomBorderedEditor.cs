using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// Editor drawn with a border by its renderer, red while IsValid is false. With AutoSize on,
    /// it grows with its text up to AutoSizeMaximumHeight (no limit when it is not set).
    /// </summary>
    public class CustomBorderedEditor : Editor
    {
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(CustomBorderedEditor), true);
        public static readonly BindableProperty AutoSizeMaximumHeightProperty = BindableProperty.Create(nameof(AutoSizeMaximumHeight), typeof(double), typeof(CustomBorderedEditor), -1d);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public double AutoSizeMaximumHeight
        {
            get { return (double)GetValue(AutoSizeMaximumHeightProperty); }
            set { SetValue(AutoSizeMaximumHeightProperty, value); }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var size = base.OnMeasure(widthConstraint, heightConstraint);
            if (AutoSize == EditorAutoSizeOption.TextChanges && AutoSizeMaximumHeight > 0 && size.Request.Height > AutoSizeMaximumHeight)
                size = new SizeRequest(new Size(size.Request.Width, AutoSizeMaximumHeight), size.Minimum);
            return size;
        }
    }
}
