// Stand-in for Xamarin.CommunityToolkit.UI.Views.Expander: a view whose content shows only while
// IsExpanded, under the Header view the app reads.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class Expander : ContentView
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null);

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, propertyChanged: (b, o, n) => ((Expander)b).ShowContent());

        /// <summary>
        /// Only stored in this stub. The toolkit's Expander also shows the header and toggles
        /// IsExpanded when it is tapped.
        /// </summary>
        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ContentProperty.PropertyName)
                ShowContent();
        }

        void ShowContent()
        {
            if (Content != null)
                Content.IsVisible = IsExpanded;
        }
    }
}
