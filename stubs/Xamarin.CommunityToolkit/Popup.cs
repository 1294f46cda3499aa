// Stand-in for Xamarin.CommunityToolkit.UI.Views.Popup: a view shown above the current page, with
// the Content its XAML gives it and the Size the app sets. NavigationExtensions.ShowPopup shows it.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Popup : VisualElement
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Popup), null, propertyChanged: OnSizeOrContentChanged);

        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(Size), typeof(Popup), default(Size), propertyChanged: OnSizeOrContentChanged);

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public Size Size
        {
            get => (Size)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        // The popup's size is the size its content asks for.
        static void OnSizeOrContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var popup = (Popup)bindable;
            if (popup.Content == null || popup.Size.IsZero)
                return;
            popup.Content.WidthRequest = popup.Size.Width;
            popup.Content.HeightRequest = popup.Size.Height;
        }
    }
}
