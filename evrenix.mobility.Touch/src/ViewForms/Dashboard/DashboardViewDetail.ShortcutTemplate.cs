/*
 * Builds in code the visual tree for one dashboard shortcut tile: a vertical stack holding a
 * 70-unit square with a white shadowed badge and a centred subtitle, followed by a title label.
 * Styling values come from FindResource, and the page from FindReference. Both search parentValues
 * in order and throw KeyNotFoundException when nothing matches. A tap or long press on the tile
 * runs a command taken from the page's BindingContext, with the tile's own item passed as the
 * parameter. parentValues must be filled before LoadDataTemplate runs, because both lookups
 * iterate it.
 */
using System.Collections.Generic;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace evrenix.mobility.Touch.ViewForms.Dashboard {
    public partial class DashboardViewDetail : ContentPage, IBasePage {
        private sealed partial class ShortcutItemTemplate {
            /// <summary>
            /// Ancestors searched first to last by both lookup helpers, so the nearest match wins.
            /// A null array makes the first lookup throw.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate() {
                var shortcutLayout = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 90d,
                    Spacing = 10d,
                    Padding = new Thickness(0d, 10d),
                    AnchorX = 0.5,
                    AnchorY = 1d,
                    Margin = new Thickness(0d)
                };

                var favoritesLayout = new AbsoluteLayout {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 70d,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 70d
                };

                // The scope is attached to the tile's root, so "favorisAbsoluteLayout" resolves
                // only within this tile. StyleId gets the same name only when it is still unset.
                var nameScope = new NameScope();
                NameScope.SetNameScope(shortcutLayout, nameScope);
                ((INameScope)nameScope).RegisterName("favorisAbsoluteLayout", favoritesLayout);
                if (favoritesLayout.StyleId == null)
                    favoritesLayout.StyleId = "favorisAbsoluteLayout";

                // Resolved by element name, not by resource key. If no ancestor's name scope knows
                // "page", the build stops here with no bindings set.
                object page = FindReference("page");

                // Each cast assumes the resource holds that exact type. A resource of another type
                // throws InvalidCastException.
                shortcutLayout.SetValue(TouchEffect.PressedBackgroundColorProperty, (Color)FindResource("Azur2"));
                shortcutLayout.SetValue(TouchEffect.NormalBackgroundColorProperty, (Color)FindResource("Azur1"));
                shortcutLayout.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
                // The commands are reached through the page's BindingContext because the tile's
                // own context is the item. Binding "." hands that item to the command.
                shortcutLayout.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("BindingContext.BookMarkCommand", source: page));
                shortcutLayout.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("."));
                shortcutLayout.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.OpenShorcutCommand", source: page));
                shortcutLayout.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
                shortcutLayout.SetValue(evrenix.mobility.UIKit.Effects.RoundCornersEffect.CornerRadiusProperty, 10);

                // The two triggers add 20 units of outer margin on the right of the last item and
                // on the left of the first item, which pads the row's ends.
                var lastTrigger = new DataTrigger(typeof(StackLayout)) {
                    Binding = new Binding("Model.IsLast"),
                    Value = "True"
                };
                lastTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 0d, 20d, 0d) });
                shortcutLayout.Triggers.Add(lastTrigger);

                var firstTrigger = new DataTrigger(typeof(StackLayout)) {
                    Binding = new Binding("Model.IsFirst"),
                    Value = "True"
                };
                firstTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(20d, 0d, 0d, 0d) });
                shortcutLayout.Triggers.Add(firstTrigger);

                var badge = new BoxView {
                    CornerRadius = new CornerRadius(30d),
                    BackgroundColor = (Color)FindResource("White")
                };
                // Only the position is proportional, so (0.5, 0.5) centres the badge while 60x60
                // stays absolute. Inside the 70x70 parent this leaves 5 units on each side.
                badge.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0.5, 0.5, 60d, 60d));
                badge.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.PositionProportional);
                badge.SetValue(ShadowEffect.OpacityProperty, 0.4);
                badge.SetValue(ShadowEffect.ColorProperty, (Color)FindResource("Marine"));
                badge.SetValue(ShadowEffect.RadiusProperty, 7d);
                badge.SetValue(ShadowEffect.OffsetXProperty, 10d);
                badge.SetValue(ShadowEffect.OffsetYProperty, 10d);
                favoritesLayout.Children.Add(badge);

                var subTitleLabel = new Label {
                    TextColor = (Color)FindResource("Azur1"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)FindResource("BoldFont"),
                    FontSize = (double)FindResource("TextHeaderSize")
                };
                subTitleLabel.SetBinding(Label.TextProperty, new Binding("SubTitle"));
                // A width and height of -1 let the label size itself to its text, and it is then
                // centred like the badge.
                subTitleLabel.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0.5, 0.5, -1d, -1d));
                subTitleLabel.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.PositionProportional);
                favoritesLayout.Children.Add(subTitleLabel);

                shortcutLayout.Children.Add(favoritesLayout);

                var titleLabel = new Label {
                    TextColor = (Color)FindResource("White"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = (double)FindResource("DefaultTextSize"),
                    FontFamily = (string)FindResource("SemiBoldFont")
                };
                // The title reads Model.Title, while the subtitle reads SubTitle directly from the
                // item. The converter is fetched once, when the tile is built.
                titleLabel.SetBinding(Label.TextProperty, new Binding("Model.Title", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                shortcutLayout.Children.Add(titleLabel);

                return shortcutLayout;
            }

            /// <summary>
            /// Returns the value from the first VisualElement ancestor whose Resources contain the
            /// key, then falls back to application resources. Non-visual entries in parentValues
            /// are skipped.
            /// </summary>
            private object FindResource(string key) {
                foreach (object parent in parentValues) {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                throw new KeyNotFoundException(key);
            }

            /// <summary>
            /// Ancestors without a name scope are skipped, and the first non-null match is
            /// returned. A name found nowhere throws rather than returning null.
            /// </summary>
            private object FindReference(string name) {
                foreach (object parent in parentValues) {
                    if (parent is BindableObject bindable) {
                        object found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                throw new KeyNotFoundException(name);
            }
        }
    }
}
