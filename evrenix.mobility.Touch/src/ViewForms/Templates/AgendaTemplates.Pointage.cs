/*
 * Builds, in code, the list cell for one pointage entry: a frame holding a tappable stack, whose
 * grid shows a spanner icon, a title and a small info block with travel time, duration and a
 * "done" badge. Every style, font, size, color and converter is looked up by key through
 * FindResource, which searches parentValues in array order and then the application resources.
 * parentValues must therefore be assigned before LoadDataTemplate runs. All texts and commands are
 * bound against the cell's binding context, which is expected to expose Model, IsRealise,
 * OpenPointageCommand and DeletePointageCommand.
 */
using System;
using System.Collections.Generic;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class AgendaTemplates : ResourceDictionary
    {

        private sealed partial class PointageCellTemplate
        {
            /// <summary>
            /// Resource lookup chain for FindResource, searched from first to last; entries that
            /// are not a ResourceDictionary are skipped, and a null array makes the first lookup
            /// throw.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Creates a fresh control tree on every call, so each row owns its own controls. The
            /// ViewCell is returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Style = (Style)FindResource("style_list_item_frame")
                };

                var stack = new CustomTappedStackLayout
                {
                    Style = (Style)FindResource("style_list_item_stackLayout"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Both command pairs get the row's Model as their parameter: the command runs
                // OpenPointageCommand and the press command runs DeletePointageCommand, both
                // resolved on the binding context.
                stack.SetBinding(CustomTappedStackLayout.CommandProperty, "OpenPointageCommand");
                stack.SetBinding(CustomTappedStackLayout.CommandParameterProperty, "Model");
                stack.SetBinding(CustomTappedStackLayout.PressCommandProperty, "DeletePointageCommand");
                stack.SetBinding(CustomTappedStackLayout.PressCommandParameterProperty, "Model");

                // Column 0 is zero wide and holds only the box view, so it adds no width but still
                // counts toward the Auto row height. Column 1 (35) fits the 25-wide icon, the star
                // column takes the title, and column 3 (85) fits the two 40-wide info columns.
                var grid = new Grid
                {
                    Style = (Style)FindResource("style_list_item_grid_icon"),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 0 },
                        new ColumnDefinition { Width = 35 },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 85 }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var boxView = new BoxView
                {
                    Style = (Style)FindResource("style_boxView_minimumHeight_50")
                };
                Grid.SetColumn(boxView, 0);
                Grid.SetRow(boxView, 0);
                grid.Children.Add(boxView);

                var icon = new Image
                {
                    Source = FileImage("intervention_spanner.png"),
                    WidthRequest = 25d,
                    HeightRequest = 25d,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(icon, 1);
                Grid.SetRow(icon, 0);
                grid.Children.Add(icon);

                var title = new Label
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(title, 0);
                Grid.SetColumn(title, 2);
                // The title shows Model.Libelle passed through UpperFirstCharConverter.
                title.SetBinding(Label.TextProperty, new Binding("Model.Libelle", converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                grid.Children.Add(title);

                // Row 0 holds the car and clock icons, row 1 the travel-time and duration texts,
                // and the Auto row 2 holds the done badge spanning both columns.
                var infoGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 40 },
                        new ColumnDefinition { Width = 40 }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 20 },
                        new RowDefinition { Height = 20 },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 2d,
                    ColumnSpacing = 0d,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetRow(infoGrid, 0);
                Grid.SetColumn(infoGrid, 3);

                var carIcon = new Label
                {
                    Style = (Style)FindResource("fa-car"),
                    TextColor = (Color)FindResource("Azur1"),
                    FontSize = (double)FindResource("LargeTextSize"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(carIcon, 0);
                Grid.SetColumn(carIcon, 0);
                // The icon's visibility comes from the converted DureeTrajet. travelTime below
                // uses the same binding, so the icon and its value show or hide together.
                carIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.DureeTrajet", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                infoGrid.Children.Add(carIcon);

                var travelTime = new Label
                {
                    TextColor = (Color)FindResource("GrisFonce9"),
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The travel time text is Model.DureeTrajet passed through ToUpperConverter.
                travelTime.SetBinding(Label.TextProperty, new Binding("Model.DureeTrajet", converter: (IValueConverter)FindResource("ToUpperConverter")));
                Grid.SetRow(travelTime, 1);
                Grid.SetColumn(travelTime, 0);
                travelTime.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.DureeTrajet", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                infoGrid.Children.Add(travelTime);

                var clockIcon = new Image
                {
                    Source = FileImage("temps.png"),
                    WidthRequest = 20d,
                    HeightRequest = 20d,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(clockIcon, 0);
                Grid.SetColumn(clockIcon, 1);
                // When there is no travel time, the trigger moves the clock into column 0 spanning
                // both columns, so it centers across the 80-wide block instead of leaving the left
                // column empty.
                clockIcon.Triggers.Add(CreateNoTravelTrigger(typeof(Image)));
                infoGrid.Children.Add(clockIcon);

                var duration = new Label
                {
                    TextColor = (Color)FindResource("GrisFonce9"),
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                duration.SetBinding(Label.TextProperty, "Model.Duree");
                Grid.SetRow(duration, 1);
                Grid.SetColumn(duration, 1);
                // Same relocation as the clock, applied to the duration text in row 1, so both
                // stay stacked when the car column is hidden.
                duration.Triggers.Add(CreateNoTravelTrigger(typeof(Label)));
                infoGrid.Children.Add(duration);

                // The badge sits at the bottom of row 2 with rounded corners and the
                // StatutBgPointageRealise color behind white text.
                var doneFrame = new Frame
                {
                    HasShadow = false,
                    BackgroundColor = (Color)FindResource("StatutBgPointageRealise"),
                    Padding = new Thickness(1d),
                    CornerRadius = 10f,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // IsRealise is bound on the binding context itself, not on Model.
                doneFrame.SetBinding(VisualElement.IsVisibleProperty, "IsRealise");
                Grid.SetColumn(doneFrame, 0);
                Grid.SetRow(doneFrame, 2);
                Grid.SetColumnSpan(doneFrame, 2);

                var doneLabel = new Label
                {
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // The source is the Trad.realise string and the path is ".", so the text is that
                // localized string run through UpperFirstCharConverter and does not depend on the
                // row's data.
                doneLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Trad.realise));
                doneFrame.Content = doneLabel;
                infoGrid.Children.Add(doneFrame);

                grid.Children.Add(infoGrid);
                stack.Children.Add(grid);
                frame.Content = stack;

                // The frame is the cell's root; its stack provides the tap and press behavior for
                // the whole row.
                return new ViewCell { View = frame };
            }

            /// <summary>
            /// Builds a trigger for the given element type. Its condition is the same converted
            /// DureeTrajet binding used for the car icon's visibility, compared with "False". While
            /// it matches, the setters put the element in column 0 with a span of 2; when it stops
            /// matching, the DataTrigger restores the earlier column and span.
            /// </summary>
            private DataTrigger CreateNoTravelTrigger(Type targetType)
            {
                var trigger = new DataTrigger(targetType)
                {
                    Binding = new Binding("Model.DureeTrajet", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")),
                    Value = "False"
                };
                trigger.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
                trigger.Setters.Add(new Setter { Property = Grid.ColumnSpanProperty, Value = 2 });
                return trigger;
            }

            private static FileImageSource FileImage(string path)
            {
                // Uses the XAML FileImage markup extension directly, with a null service provider,
                // to turn a file name into a FileImageSource, as an x:FileImage would in markup.
                return ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = path }).ProvideValue(null);
            }

            /// <summary>
            /// Resolves a key the way a static resource lookup would: the first match wins, so an
            /// earlier dictionary in parentValues hides the same key in a later one or in the
            /// application resources.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    // The pattern match skips any parent that is not a ResourceDictionary.
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object value))
                        return value;
                }

                // Fallback to the application-wide resources, checked only when an Application
                // instance exists.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                    return applicationValue;

                // A missing key fails the whole template load. Callers cast the result directly,
                // so a value of the wrong type also throws at the cast.
                throw new KeyNotFoundException($"Static resource '{key}' not found.");
            }
        }
    }
}
