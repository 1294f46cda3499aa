/*
 * Builds the list cell for one agenda activity in code and looks up its styling resources by key.
 * LoadDataTemplate assembles a ViewCell that holds a rounded card. Inside the card, a tappable
 * vertical layout stacks a header grid (colour marker, label and note) over a footer grid
 * (schedule, duration and clock-in status). Displayed values bind to paths under Model on the
 * cell's binding context, and the tap commands bind to OpenActiviteCommand and
 * DeleteActiviteCommand. Every style value goes through LookupResource, which searches
 * parentValues in order and then the application resources, so parentValues must be filled before
 * LoadDataTemplate runs.
 */
namespace evrenix.mobility.Touch.ViewForms.Templates
{
    using System.Collections.Generic;
    using evrenix.mobility.Touch.CustomControls;
    using Xamarin.Forms;

    public partial class AgendaTemplates : global::Xamarin.Forms.ResourceDictionary {

        private sealed partial class ActiviteCellTemplate {
            /// <summary>
            /// Ordered chain of resource holders that LookupResource searches. When several entries
            /// define the same key, the earliest one wins, so the order of this array decides which
            /// style applies.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Creates a new view tree on every call and caches nothing, so each cell gets its own
            /// controls and bindings. Those bindings resolve against whatever binding context is
            /// assigned to the returned cell.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();

                var card = new global::Xamarin.Forms.PancakeView.PancakeView
                {
                    Margin = new Thickness(10, 5),
                    Padding = new Thickness(0),
                    IsClippedToBounds = true
                };
                // The corner radius is set through its bindable property. Together with
                // IsClippedToBounds, the rounded outline also clips the normal and tapped
                // backgrounds of the inner layout.
                card.SetValue(global::Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new CornerRadius(10));

                // Each LookupResource result is cast directly. A key that resolves to a value of
                // another type throws InvalidCastException while the cell is being built, and a
                // missing key throws KeyNotFoundException.
                var tappedLayout = new CustomTappedStackLayout
                {
                    BackgroundColor = (Color)LookupResource("White"),
                    TappedBackgroundColor = (Color)LookupResource("RollOver"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill
                };
                tappedLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
                tappedLayout.SetValue(StackLayout.SpacingProperty, 0d);
                // These are relative paths resolved on the cell's binding context, so that object
                // must expose OpenActiviteCommand, DeleteActiviteCommand and Model. The same Model
                // instance is passed as the parameter to both commands.
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, "OpenActiviteCommand");
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, "Model");
                tappedLayout.SetBinding(CustomTappedStackLayout.PressCommandProperty, "DeleteActiviteCommand");
                tappedLayout.SetBinding(CustomTappedStackLayout.PressCommandParameterProperty, "Model");

                // Header: colour marker, label and note
                var headerGrid = new Grid
                {
                    ColumnSpacing = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10),
                    BackgroundColor = Color.Transparent
                };
                // The marker gets a fixed 20 units and the star column takes the rest after
                // ColumnSpacing. For a 300-wide grid with padding 10 on each side, the text column
                // gets 300 - 20 - 20 - 10 = 250.
                headerGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("20,*"));
                headerGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto"));

                var marker = new BoxView
                {
                    Style = (Style)LookupResource("style_chevron_point_couleur"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(marker, 0);
                Grid.SetRow(marker, 0);
                // The marker's colour comes from Model.BackColor for each item. Because this is a
                // local binding, it overrides any background setter in the assigned style.
                marker.SetBinding(VisualElement.BackgroundColorProperty, "Model.BackColor");
                headerGrid.Children.Add(marker);

                var textStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(0),
                    Spacing = 0
                };
                Grid.SetRow(textStack, 0);
                Grid.SetColumn(textStack, 1);

                var libelleLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    FontFamily = (string)LookupResource("SemiBoldFont"),
                    FontSize = (double)LookupResource("MediumTextSize"),
                    TextColor = (Color)LookupResource("GrayEvrenix"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                libelleLabel.SetBinding(Label.TextProperty, "Model.Libelle");
                textStack.Children.Add(libelleLabel);

                var noteLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = (string)LookupResource("RegularFont"),
                    FontSize = (double)LookupResource("DefaultTextSize"),
                    TextColor = (Color)LookupResource("GrayEvrenix"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                noteLabel.SetBinding(Label.TextProperty, "Model.Note");
                // Text and visibility both read Model.Note. Visibility goes through
                // StringEmptyBooleanConverter, so whether the line shows depends on that
                // converter's result for the note.
                noteLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.Note", converter: (IValueConverter)LookupResource("StringEmptyBooleanConverter")));
                textStack.Children.Add(noteLabel);

                headerGrid.Children.Add(textStack);
                tappedLayout.Children.Add(headerGrid);

                // Footer: schedule, duration and clock-in status
                var footerStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };

                var detailGrid = new Grid
                {
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    BackgroundColor = (Color)LookupResource("GrisClair4"),
                    Padding = new Thickness(10)
                };
                // The two equal star columns share whatever the fixed 90-unit status column
                // leaves. For a 340-wide grid, padding 10 on each side leaves 320; minus 90 gives
                // 230, so each star column gets 115.
                detailGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*,90"));
                detailGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto"));

                var horaireLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = (Color)LookupResource("GrayEvrenix"),
                    FontFamily = (string)LookupResource("SemiBoldFont"),
                    FontSize = (double)LookupResource("DefaultTextSize")
                };
                Grid.SetColumn(horaireLabel, 0);
                Grid.SetRow(horaireLabel, 0);
                horaireLabel.SetBinding(Label.TextProperty, "Model.Horaire");
                detailGrid.Children.Add(horaireLabel);

                var dureeTitleLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)LookupResource("GrayEvrenix"),
                    FontFamily = (string)LookupResource("SemiBoldFont"),
                    FontSize = (double)LookupResource("DefaultTextSize")
                };
                Grid.SetColumn(dureeTitleLabel, 1);
                Grid.SetRow(dureeTitleLabel, 0);
                // The path "." binds to the source object itself, the translated
                // Cultures.Trad.duree, passed through ToUpperConverter. This label ignores the
                // cell's binding context.
                dureeTitleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)LookupResource("ToUpperConverter"), source: Cultures.Trad.duree));
                detailGrid.Children.Add(dureeTitleLabel);

                var debutLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)LookupResource("BlueElectriqueEvrenix"),
                    FontFamily = (string)LookupResource("SemiBoldFont"),
                    FontSize = (double)LookupResource("DefaultTextSize")
                };
                // Row 1 puts the planned start under the schedule in column 0, mirroring how the
                // duration value sits under its title in column 1.
                Grid.SetColumn(debutLabel, 0);
                Grid.SetRow(debutLabel, 1);
                debutLabel.SetBinding(Label.TextProperty, "Model.DebutPrevu");
                detailGrid.Children.Add(debutLabel);

                var dureeLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = (Color)LookupResource("BlueElectriqueEvrenix"),
                    FontFamily = (string)LookupResource("SemiBoldFont"),
                    FontSize = (double)LookupResource("DefaultTextSize")
                };
                Grid.SetColumn(dureeLabel, 1);
                Grid.SetRow(dureeLabel, 1);
                dureeLabel.SetBinding(Label.TextProperty, "Model.Duree");
                detailGrid.Children.Add(dureeLabel);

                var statutFrame = new Frame
                {
                    Padding = new Thickness(1),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    CornerRadius = 10f,
                    IsClippedToBounds = true
                };
                // Column 2 with a row span of 2 lets the status badge take the full height of the
                // 90-unit column, beside both the schedule pair and the duration pair.
                Grid.SetColumn(statutFrame, 2);
                Grid.SetRow(statutFrame, 0);
                Grid.SetRowSpan(statutFrame, 2);
                statutFrame.SetBinding(VisualElement.BackgroundColorProperty, "Model.CouleurStatutPointage");
                // Visibility follows Model.StatutPointage through the same converter used for the
                // note. The badge colour is bound separately to Model.CouleurStatutPointage.
                statutFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.StatutPointage", converter: (IValueConverter)LookupResource("StringEmptyBooleanConverter")));

                // Limited to two tail-truncated lines because the status text has to fit the fixed
                // 90-unit column.
                var statutLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontFamily = (string)LookupResource("SemiBoldFont"),
                    FontSize = (double)LookupResource("DefaultTextSize")
                };
                statutLabel.SetBinding(Label.TextProperty, "Model.StatutPointage");
                statutFrame.Content = statutLabel;
                detailGrid.Children.Add(statutFrame);

                footerStack.Children.Add(detailGrid);
                tappedLayout.Children.Add(footerStack);

                // The card wraps the tappable layout, which shows the header above the footer
                // because its orientation is vertical. The finished cell is returned as object.
                card.Content = tappedLayout;
                cell.View = card;
                return cell;
            }

            /// <summary>
            /// Returns the first match for key. Each parentValues entry is checked first as a
            /// ResourceDictionary, then as a VisualElement whose Resources is non-null, before
            /// falling back to Application.Current.Resources.
            /// </summary>
            private object LookupResource(string key) {
                // For example, if parentValues holds a page and then a dictionary that both define
                // White, the page's value is returned, because the loop stops at its first hit.
                foreach (object parent in parentValues) {
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object dictionaryValue))
                        return dictionaryValue;
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object elementValue))
                        return elementValue;
                }
                // Application resources are the last resort and are skipped when no Application
                // exists. A key found nowhere raises KeyNotFoundException with the key as its
                // message.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                    return applicationValue;
                throw new KeyNotFoundException(key);
            }
        }
    }
}
