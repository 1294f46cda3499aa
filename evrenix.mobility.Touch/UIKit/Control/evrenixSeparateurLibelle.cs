// evrenixSeparateurLibelle: a section separator with a caption, as the forms use it
// (<controlEvrenix:evrenixSeparateurLibelle Indication="Informations" Visuel="{StaticResource …}"/>):
// the picture Visuel, the text Indication, then a line filling the rest of the row.
using Xamarin.Forms;

namespace evrenix.librairie.Touch.Control
{
    /// <summary>
    /// Builds its row once in the constructor; the two bindable properties only push their values
    /// into the image and label it keeps, so nothing is laid out again when they change.
    /// </summary>
    public class evrenixSeparateurLibelle : ContentView
    {
        /// <summary>
        /// The callback copies each new Indication into the label; until a value is set, the label
        /// has no text.
        /// </summary>
        public static readonly BindableProperty IndicationProperty =
            BindableProperty.Create(nameof(Indication), typeof(string), typeof(evrenixSeparateurLibelle), null,
                propertyChanged: (b, o, n) => ((evrenixSeparateurLibelle)b)._libelle.Text = (string)n);

        public static readonly BindableProperty VisuelProperty =
            BindableProperty.Create(nameof(Visuel), typeof(ImageSource), typeof(evrenixSeparateurLibelle), null,
                propertyChanged: (b, o, n) =>
                {
                    evrenixSeparateurLibelle separateur = (evrenixSeparateurLibelle)b;
                    separateur._visuel.Source = (ImageSource)n;
                    // The image shows only while Visuel holds a source, so a separator with just a
                    // caption starts directly with its text.
                    separateur._visuel.IsVisible = n != null;
                });

        /// <summary>
        /// Both children are built once in the constructor, and the static property callbacks write
        /// to them.
        /// </summary>
        private readonly Image _visuel;
        private readonly Label _libelle;

        public evrenixSeparateurLibelle()
        {
            _visuel = new Image { WidthRequest = 20, HeightRequest = 20, IsVisible = false, VerticalOptions = LayoutOptions.Center };
            _libelle = new Label { FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
            // A horizontal row with 8 units between children and 8 above and below; the trailing
            // BoxView, 1 high and FillAndExpand, stretches over the width the picture and caption
            // leave, which draws the line.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Padding = new Thickness(0, 8),
                Children =
                {
                    _visuel,
                    _libelle,
                    new BoxView { HeightRequest = 1, Color = Color.Gray, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand },
                }
            };
        }

        public string Indication
        {
            get { return (string)GetValue(IndicationProperty); }
            set { SetValue(IndicationProperty, value); }
        }

        public ImageSource Visuel
        {
            get { return (ImageSource)GetValue(VisuelProperty); }
            set { SetValue(VisuelProperty, value); }
        }
    }
}
