// Stand-in for the package's Android renderer (dotMorten.Xamarin.Forms.Platform.Android), which the
// Android head derives from: the box's native text field, kept in step with the box's Text both
// ways, raising its own TextChanged as the package's native box does.
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(dotMorten.Xamarin.Forms.AutoSuggestBox), typeof(dotMorten.Xamarin.Forms.Platform.Android.AutoSuggestBoxRenderer))]

namespace dotMorten.Xamarin.Forms.Platform.Android
{
    public class AndroidAutoSuggestBox : AutoCompleteTextView
    {
        public AndroidAutoSuggestBox(Context context) : base(context)
        {
            // Every change, typed or set from code, raises TextChanged with empty args; the
            // package's native box passes a Reason with each.
            base.TextChanged += (sender, e) => TextChanged?.Invoke(this, new AutoSuggestBoxTextChangedEventArgs());
        }

        public new event System.EventHandler<AutoSuggestBoxTextChangedEventArgs> TextChanged;
    }

    public class AutoSuggestBoxRenderer : ViewRenderer<AutoSuggestBox, AndroidAutoSuggestBox>
    {
        public AutoSuggestBoxRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<AutoSuggestBox> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
            {
                SetNativeControl(new AndroidAutoSuggestBox(Context));
                Control.TextChanged += (sender, args) =>
                {
                    if (Element != null && Element.Text != Control.Text)
                        Element.Text = Control.Text;
                };
            }
            // Only Text and the hint reach the field here; unlike the package, no suggestions are
            // ever shown.
            if (Control != null && e.NewElement != null)
            {
                Control.Text = Element.Text;
                Control.Hint = Element.PlaceholderText;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == AutoSuggestBox.TextProperty.PropertyName && Control.Text != (Element.Text ?? string.Empty))
                Control.Text = Element.Text;
            else if (Control != null && e.PropertyName == AutoSuggestBox.PlaceholderTextProperty.PropertyName)
                Control.Hint = Element.PlaceholderText;
        }
    }
}
