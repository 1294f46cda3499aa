/*
 * Draws a small rounded badge: a coloured box with a centred single-line label, layered in an
 * AbsoluteLayout that is added as this layout's child. The constructor builds the two views once
 * through DrawBadge and keeps them in fields. Later changes to Text, BackgroundColor or TextColor
 * arrive through OnPropertyChanged and are copied onto those same views instead of rebuilding
 * them.
 */
using Xamarin.Forms;
using evrenix.mobility.Touch.ViewForms.Resources;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.CustomControls
{
    public class BadgeComponent : StackLayout
    {
        /// <summary>
        /// All three properties bind one way. Their defaults are empty text, an IndianRed
        /// background and white text.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text",
                                                                                               typeof(string),
                                                                                               typeof(BadgeComponent),
                                                                                               defaultValue: string.Empty,
                                                                                               defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create("BackgroundColor",
                                                                                               typeof(Color),
                                                                                               typeof(BadgeComponent),
                                                                                               defaultValue: Color.IndianRed,
                                                                                               defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor",
                                                                                               typeof(Color),
                                                                                               typeof(BadgeComponent),
                                                                                               defaultValue: Color.White,
                                                                                               defaultBindingMode: BindingMode.OneWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// These first instances keep the fields non-null until DrawBadge replaces them with the
        /// views it adds to the layout. The update methods write to whatever the fields hold at
        /// that time.
        /// </summary>
        BoxView badgeBackground = new BoxView();
        Label badgeForeground = new Label();

        public BadgeComponent()
        {
            // Text is empty when DrawBadge runs, so the badge starts as a fixed 24-wide shape with
            // no label margin.
            Text = string.Empty;

            DrawBadge();
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);



            // A text of zero or one character keeps the width at 24, which with the height of 24
            // and corner radius of 12 gives a circle. For example, "7" gives 24, while "12" gives
            // -1, so the box sizes itself to the label.
            if (propertyName == TextProperty.PropertyName)
            {
                if (badgeForeground != null && Text != null)
                {
                    badgeForeground.Text = Text;
                    badgeBackground.WidthRequest = Text.Length > 1 ? -1 : 24;
                }
            }
            else if (propertyName == BackgroundColorProperty.PropertyName)
            {
                SetBackgroundColor();
            }
            else if (propertyName == TextColorProperty.PropertyName)
            {
                SetTextColor();
            }
        }

        async void DrawBadge()
        {
            var absoluteLayout = new AbsoluteLayout();

            // RunSynchronously executes each task on the calling thread, so both views are created
            // on the thread that constructs the component.
            var tBadgeBackground = new Task(() =>
            {
                badgeBackground = new BoxView
                {
                    BackgroundColor = BackgroundColor,
                    CornerRadius = 12,
                    HeightRequest = 24,
                    WidthRequest = Text.Length > 1 ? -1 : 24
                };
            });
            tBadgeBackground.RunSynchronously();

            var tBadgeForeground = new Task(() =>
            {
                // Text over 12 characters is cut for display: a 15-character text keeps its first
                // 12 and gets "..." appended. Any text longer than one character also gets a
                // horizontal margin of 5.
                badgeForeground = new Label
                {
                    Text = Text.Length > 12 ? Text.Substring(0, 12) + "..." : Text,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = TextColor,
                    FontSize = Fonts.MediumTextSize,
                    FontFamily = Fonts.SemiBoldFont,
                    MaxLines = 1,
                    Margin = Text.Length > 1 ? new Thickness(5, 0) : 0
                };
            });
            tBadgeForeground.RunSynchronously();

            // Both tasks have already finished, so the await continues at once and the layout is
            // filled before the constructor returns.
            await Task.WhenAll(new[] { tBadgeBackground, tBadgeForeground });

            // Proportional bounds of (0, 0, 1, 1) with all flags make the box fill the layout. The
            // label is centred at the same full size, and its alignment centres the text.
            AbsoluteLayout.SetLayoutBounds(badgeBackground, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(badgeBackground, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutBounds(badgeForeground, new Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(badgeForeground, AbsoluteLayoutFlags.All);

            absoluteLayout.Children.Add(badgeBackground);
            absoluteLayout.Children.Add(badgeForeground);

            Children.Add(absoluteLayout);
        }

        void SetBackgroundColor()
        {
            // After DrawBadge, this field holds the displayed box, so the new colour shows without
            // a redraw.
            badgeBackground.BackgroundColor = BackgroundColor;
        }

        void SetTextColor()
        {
            badgeForeground.TextColor = TextColor;
        }
    }
}
