/*
 * Builds in code the row used for a list of intervention requests: a white rounded frame around a
 * four-column grid holding a coloured side strip, an information block with number, status and
 * title, a thin separator, and a planned-start date column. LoadDataTemplate assembles the whole
 * cell and binds each part to the row's binding context, through NumeroIntervention, CouleurStatut
 * and paths under Model. Every colour, font, size, style and converter comes from FindResource,
 * which walks parentValues in order and then falls back to the application's resources.
 * parentValues must therefore be assigned before LoadDataTemplate runs. The outer page also
 * exposes ApplyOnAppearing, which runs its OnAppearing logic on demand.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag
{
    public partial class FicheDemandeInterventionTagView : evrenix.mobility.Touch.CustomControls.CustomTabbedPage, IBasePage
    {
        private sealed partial class DemandeInterventionCardTemplate
        {
            /// <summary>
            /// FindResource searches these entries in array order, and the first one holding a key
            /// wins. Only VisualElement and Application entries contribute resources; any other
            /// object in the array is skipped.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Each call builds a fresh element tree and name scope, so no controls are shared
            /// between cells. Every resource lookup happens here, at build time, so a key missing
            /// everywhere fails when the cell is created rather than when it is shown.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // The scope is attached to the cell, so the names registered below resolve inside
                // this cell only and several cells can reuse the same names.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                // IsClippedToBounds makes the children, including the coloured strip, follow the
                // 10-unit rounded corners. The bottom margin of 10 separates consecutive cards.
                var frame = new Frame
                {
                    CornerRadius = 10f,
                    HasShadow = false,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 0, 10)
                };

                var rootLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The columns are a 10-unit strip, a star-sized information column, a 2-unit
                // separator and a fixed 100-unit date column. For example, a 360-unit grid leaves
                // 360 - 10 - 2 - 100 = 248 units for the information block, because ColumnSpacing
                // is 0 and adds no gaps.
                var mainGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 10 },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 2 },
                        new ColumnDefinition { Width = 100 }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };

                var chevron = new BoxView
                {
                    WidthRequest = 10,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                ((INameScope)nameScope).RegisterName("evrenixChevronGauche", chevron);
                // StyleId takes the registered name only when nothing has set it already.
                if (chevron.StyleId == null) chevron.StyleId = "evrenixChevronGauche";
                Grid.SetColumn(chevron, 0);
                Grid.SetRow(chevron, 0);
                // The strip colour comes from Model.CouleurTechnique of the row's context.
                chevron.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Model.CouleurTechnique"));
                mainGrid.Children.Add(chevron);

                // The opacity of 0.7 applies to the whole block, its labels included, and not only
                // to the background colour.
                var infoLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Padding = new Thickness(10),
                    BackgroundColor = (Color)FindResource("LightGrayEvrenix"),
                    Opacity = 0.7,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(infoLayout, 0);
                Grid.SetColumn(infoLayout, 1);

                // The number column takes its natural width, the status text gets the remaining
                // space, and the third column is sized exactly for the 16-unit status dot. The row
                // is fixed at 20 units high.
                var headerGrid = new Grid
                {
                    ColumnSpacing = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 16 }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 20 }
                    }
                };

                var numberLabel = new Label
                {
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = (Color)FindResource("GrayEvrenix"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = Color.Transparent,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetColumn(numberLabel, 0);
                Grid.SetRow(numberLabel, 0);
                numberLabel.SetBinding(Label.TextProperty, new Binding("NumeroIntervention"));
                headerGrid.Children.Add(numberLabel);

                // The status is limited to one line with tail truncation, so a long status is cut
                // off instead of growing the fixed 20-unit header row. End alignment places the
                // text against the dot.
                var statusLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    HorizontalTextAlignment = TextAlignment.End,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetColumn(statusLabel, 1);
                Grid.SetRow(statusLabel, 0);
                statusLabel.SetBinding(Label.TextProperty, new Binding("Model.StatutIntervention"));
                // The text colour and the dot colour use the same CouleurStatut binding, so the
                // two always match.
                statusLabel.SetBinding(Label.TextColorProperty, new Binding("CouleurStatut"));
                headerGrid.Children.Add(statusLabel);

                var statusDot = new BoxView
                {
                    HeightRequest = 16,
                    WidthRequest = 16,
                    CornerRadius = new CornerRadius(8),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(statusDot, 2);
                Grid.SetRow(statusDot, 0);
                statusDot.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CouleurStatut"));
                headerGrid.Children.Add(statusDot);

                infoLayout.Children.Add(headerGrid);

                var titleRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var icon = new Image
                {
                    Source = new FileImageExtension { Path = "intervention_spanner.png" }.ProvideValue(null),
                    HeightRequest = 25,
                    WidthRequest = 25,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                titleRow.Children.Add(icon);

                var titleContainer = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var titleLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 15,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var interventionName = new Label
                {
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize")
                };
                ((INameScope)nameScope).RegisterName("InterventionName", interventionName);
                if (interventionName.StyleId == null) interventionName.StyleId = "InterventionName";
                Grid.SetColumn(interventionName, 0);
                Grid.SetRow(interventionName, 0);
                interventionName.SetBinding(Label.TextProperty, new Binding("Model.Libelle"));

                titleLayout.Children.Add(interventionName);
                titleContainer.Children.Add(titleLayout);
                titleRow.Children.Add(titleContainer);
                infoLayout.Children.Add(titleRow);
                mainGrid.Children.Add(infoLayout);

                var separator = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)FindResource("LightGrayEvrenix")
                };
                // Placed in the 2-unit column, the separator fills the row height and shows as a
                // thin vertical line.
                Grid.SetColumn(separator, 2);
                Grid.SetRow(separator, 0);
                mainGrid.Children.Add(separator);

                var dateLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(5, 10),
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetRow(dateLayout, 0);
                Grid.SetColumn(dateLayout, 3);

                var calendarIcon = new Label
                {
                    Style = (Style)FindResource("fa-calendar"),
                    TextColor = (Color)FindResource("GrisFonce9"),
                    FontSize = (double)FindResource("fa-small"),
                    HorizontalOptions = LayoutOptions.Center
                };
                dateLayout.Children.Add(calendarIcon);

                var plannedStartCaption = new Label
                {
                    TextColor = (Color)FindResource("GrisFonce9"),
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The path "." with an explicit source binds to the translated string itself, not
                // to the row's context, so the caption is the same on every card. It is shown in
                // upper case through the converter.
                plannedStartCaption.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("ToUpperConverter"), source: Trad.date_debut_prevu));
                dateLayout.Children.Add(plannedStartCaption);

                var plannedStartLabel = new Label
                {
                    TextColor = (Color)FindResource("Marine"),
                    Margin = new Thickness(0, 0, 0, 10),
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // All three bindings read the same Model.Intervention.DebutPrevu value. Visibility
                // depends on DateMinValueConverter, and the text is formatted by
                // DateTimeToStringConverter with the parameter "DATE".
                plannedStartLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("Model.Intervention.DebutPrevu", converter: (IValueConverter)FindResource("NullToBooleanConverter")));
                plannedStartLabel.SetBinding(Label.TextProperty, new Binding("Model.Intervention.DebutPrevu", converter: (IValueConverter)FindResource("DateTimeToStringConverter"), converterParameter: "DATE"));
                plannedStartLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.Intervention.DebutPrevu", converter: (IValueConverter)FindResource("DateMinValueConverter")));
                dateLayout.Children.Add(plannedStartLabel);

                var undefinedDateLabel = new Label
                {
                    TextColor = (Color)FindResource("Marine"),
                    Margin = new Thickness(0, 0, 0, 10),
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsVisible = false
                };
                // This uses the same pattern as the planned-start caption: a fixed translated
                // string, converted to upper case.
                undefinedDateLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("ToUpperConverter"), source: Trad.non_defini));

                // The label starts hidden. While the converted DebutPrevu value matches "False",
                // the setter shows it; when the value stops matching, the setter is undone and the
                // label is hidden again.
                var undefinedDateTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("Model.Intervention.DebutPrevu", converter: (IValueConverter)FindResource("DateMinValueConverter")),
                    Value = "False"
                };
                undefinedDateTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                undefinedDateLabel.Triggers.Add(undefinedDateTrigger);
                dateLayout.Children.Add(undefinedDateLabel);

                mainGrid.Children.Add(dateLayout);
                rootLayout.Children.Add(mainGrid);
                frame.Content = rootLayout;
                // The frame is the cell's only view, and it wraps rootLayout, mainGrid and
                // everything added above.
                cell.View = frame;
                // Returning object matches the Func<object> shape that a Xamarin.Forms
                // DataTemplate accepts.
                return cell;
            }

            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    // Visual elements supply their own Resources, and an Application supplies the
                    // application dictionary. An entry of any other type yields null and is passed
                    // over.
                    ResourceDictionary resources = (parent as VisualElement)?.Resources ?? (parent as Application)?.Resources;
                    // Because the first match returns, a key defined on an earlier entry hides the
                    // same key on later ones. For example, with a page followed by the
                    // application, the page's "Marine" colour would win.
                    if (resources != null && resources.TryGetValue(key, out object value))
                        return value;
                }
                // If no entry has the key, the current application's dictionary is used through
                // its indexer, which throws when the key is absent instead of returning null.
                return Application.Current.Resources[key];
            }
        }
        /// <summary>
        /// OnAppearing is protected on Page, so this method lets outside code run the page's
        /// appearing logic without waiting for the framework to call it.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
