/*
 * Builds, entirely in code, the list cell for one reading row: a narrow grey bar on the left
 * beside a rounded card holding a tappable row with an icon, a title, optional detail lines and a
 * bottom separator. LoadDataTemplate creates the whole view tree and returns the ViewCell. All
 * colours, fonts, sizes, styles and converters come from FindResource, which searches parentValues
 * and then the application resources. Because of that, parentValues must be assigned before
 * LoadDataTemplate runs, or enumerating it throws. Every binding and trigger resolves against the
 * cell's BindingContext, except the localisation title, which binds to a fixed source.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class DetailInterventionTemplates : ResourceDictionary
    {
        private sealed partial class CompteurCellTemplate
        {
            /// <summary>
            /// Objects searched in array order by FindResource; only ResourceDictionary and
            /// VisualElement entries are consulted, other entries are skipped, and the first match
            /// wins.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Used for both the default border (thickness 0) and the warning border (thickness 3),
            /// so only the thickness changes when the trigger fires.
            /// </summary>
            private static readonly Color BorderColor = Color.FromRgba(226, 64, 98, 255);

            /// <summary>
            /// Returns a fresh ViewCell on every call, so no view instance is shared between rows;
            /// lookups inside throw KeyNotFoundException for a missing resource key.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                // Zero spacing keeps the group bar and the card flush, with gaps coming only from
                // their margins.
                var rootLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0.0
                };

                var groupPancake = new PancakeView
                {
                    Padding = new Thickness(0.0),
                    Margin = new Thickness(15.0, 0.0, 5.0, 0.0),
                    IsClippedToBounds = true
                };
                // Corner radius comes from the bound item, so the group bar's rounding can differ
                // per row.
                groupPancake.SetBinding(PancakeView.CornerRadiusProperty, new Binding("CornerRadiusGroupAdress"));

                // The 4-wide bar fills the pancake vertically; IsClippedToBounds on the pancake
                // lets its corner radius cut the bar's corners.
                var groupSeparator = new BoxView
                {
                    WidthRequest = 4.0,
                    BackgroundColor = (Color)FindResource("GrayEvrenix"),
                    VerticalOptions = LayoutOptions.Fill
                };
                groupPancake.Content = groupSeparator;
                rootLayout.Children.Add(groupPancake);

                // The card takes the remaining width; its 10/5/10/5 margin is the default that the
                // triggers below replace.
                var elementPancake = new PancakeView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10.0, 5.0, 10.0, 5.0),
                    BackgroundColor = (Color)FindResource("LightGrayEvrenix"),
                    IsClippedToBounds = true,
                    Padding = new Thickness(0.0),
                    MinimumHeightRequest = 75.0
                };
                elementPancake.SetBinding(PancakeView.CornerRadiusProperty, new Binding("CornerRadiusElements"));
                // Thickness 0 gives an invisible border by default, so the forgotten-reading
                // trigger only has to raise the thickness.
                elementPancake.Border = ((IMarkupExtension<Border>)new BorderMarkupExtension {
                    Color = BorderColor, Thickness = 0 }).ProvideValue(null);

                // For associated rows the margin becomes 10 left and right with 0 top and bottom,
                // so consecutive associated cards touch vertically.
                var isCheckedTrigger = new DataTrigger(typeof(PancakeView))
                {
                    Binding = new Binding("IsAssociated"),
                    Value = "True"
                };
                isCheckedTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10.0, 0.0) });
                elementPancake.Triggers.Add(isCheckedTrigger);

                // For the last row the margin becomes 10 on the left, right and bottom with 0 on
                // top, which leaves space under the final card of a group.
                var isLastTrigger = new DataTrigger(typeof(PancakeView))
                {
                    Binding = new Binding("IsLast"),
                    Value = "True"
                };
                isLastTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10.0, 0.0, 10.0, 10.0) });
                elementPancake.Triggers.Add(isLastTrigger);

                // Shows a 3-thick border in BorderColor around a row flagged
                // IsRequiredForgottenReleve.
                var isRequiredForgottenReleve = new DataTrigger(typeof(PancakeView))
                {
                    Binding = new Binding("IsRequiredForgottenReleve"),
                    Value = "True"
                };
                isRequiredForgottenReleve.Setters.Add(new Setter
                {
                    Property = PancakeView.BorderProperty,
                    Value = ((IMarkupExtension<Border>)new BorderMarkupExtension {
                        Color = BorderColor, Thickness = 3 }).ProvideValue(null)
                });
                elementPancake.Triggers.Add(isRequiredForgottenReleve);

                // Stacks the tappable row above the bottom separator; the default orientation is
                // vertical.
                var contentLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0.0,
                    BackgroundColor = Color.Transparent
                };

                // Tapping runs the bound OpenCompteurCommand; the background switches from White
                // to RollOver while tapped.
                var tappedLayout = new CustomTappedStackLayout();
                tappedLayout.BackgroundColor = (Color)FindResource("White");
                tappedLayout.TappedBackgroundColor = (Color)FindResource("RollOver");
                tappedLayout.Orientation = StackOrientation.Horizontal;
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("OpenCompteurCommand"));
                tappedLayout.Padding = new Thickness(5.0);

                // Fixed 50-wide column that centres the 30-wide icon, so the details start at the
                // same x on every row.
                var goToCompteurImage = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Spacing = 0.0,
                    BackgroundColor = Color.Transparent,
                    WidthRequest = 50.0
                };

                var compteurImage = new Image
                {
                    WidthRequest = 30.0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                compteurImage.Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension {
                    Path = "compteurBleu.png" }).ProvideValue(null);
                goToCompteurImage.Children.Add(compteurImage);
                tappedLayout.Children.Add(goToCompteurImage);

                // Thin 2-wide divider between the icon column and the details, inset 5 at top,
                // right and bottom.
                var verticalSeparator = new BoxView
                {
                    VerticalOptions = LayoutOptions.Fill,
                    WidthRequest = 2.0,
                    BackgroundColor = Color.LightGray,
                    Margin = new Thickness(0.0, 5.0, 5.0, 5.0)
                };
                tappedLayout.Children.Add(verticalSeparator);

                // Vertical stack: title row, park row, location block, then description. Each
                // shows or hides on its own bindings.
                var detailsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 2.0,
                    Padding = new Thickness(5.0)
                };

                // The first column is zero width, so the title sits in column 1 and fills the row;
                // ColumnSpacing still adds a 5-unit gap before it.
                var columnsDefinitionMenus = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(0.0) },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    ColumnSpacing = 5.0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Visibility and enablement use the same converter on the same value, so the title
                // row is always shown and enabled together.
                columnsDefinitionMenus.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.Releve.Libelle",
                    converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                columnsDefinitionMenus.SetBinding(VisualElement.IsEnabledProperty, new Binding("Model.Releve.Libelle",
                    converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                var libelleLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(libelleLayout, 1);

                var libelleLabel = new Label();
                // The title is shown upper-cased and limited to two lines, truncated at the end.
                libelleLabel.SetBinding(Label.TextProperty, new Binding("Model.Releve.Libelle",
                    converter: (IValueConverter)FindResource("ToUpperConverter")));
                libelleLabel.LineBreakMode = LineBreakMode.TailTruncation;
                libelleLabel.MaxLines = 2;
                libelleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                libelleLabel.VerticalOptions = LayoutOptions.Fill;
                libelleLabel.FontFamily = (string)FindResource("SemiBoldFont");
                libelleLabel.FontSize = (double)FindResource("MediumTextSize");
                libelleLabel.TextColor = Color.Black;
                libelleLayout.Children.Add(libelleLabel);

                // The leading space separates the required marker from the title text.
                var requiredLabel = new Label
                {
                    Text = " *",
                    HorizontalOptions = LayoutOptions.End
                };
                requiredLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.Releve.IsObligatoire"));
                requiredLabel.Style = (Style)FindResource("formLegend");

                // While the reading is not done, the marker switches from the formLegend style
                // colour to FormNotValidColor.
                var releveFaitTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("Model.Releve.ReleveFait"),
                    Value = "False"
                };
                releveFaitTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindResource("FormNotValidColor")
                });
                requiredLabel.Triggers.Add(releveFaitTrigger);
                libelleLayout.Children.Add(requiredLabel);

                columnsDefinitionMenus.Children.Add(libelleLayout);
                detailsLayout.Children.Add(columnsDefinitionMenus);

                // Both IsEnabled and IsVisible follow IsParcVisible, so a hidden park row also
                // takes no input.
                var parcLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                parcLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsParcVisible"));
                parcLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsParcVisible"));

                var complementImage = new Image();
                // Icon and text both come from the bound Model, with a 20-wide icon placed before
                // the label.
                complementImage.SetBinding(Image.SourceProperty, new Binding("Model.IconeParc"));
                complementImage.WidthRequest = 20.0;
                complementImage.HorizontalOptions = LayoutOptions.Start;
                complementImage.VerticalOptions = LayoutOptions.Center;
                parcLayout.Children.Add(complementImage);

                var parcCommentLabel = new Label();
                parcCommentLabel.TextColor = Color.Black;
                parcCommentLabel.FontSize = (double)FindResource("DefaultTextSize");
                parcCommentLabel.VerticalOptions = LayoutOptions.Center;
                parcCommentLabel.FontFamily = (string)FindResource("RegularFont");
                parcCommentLabel.SetBinding(Label.TextProperty, new Binding("Model.ParcReleve"));
                parcCommentLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                parcLayout.Children.Add(parcCommentLabel);
                detailsLayout.Children.Add(parcLayout);

                var localisationLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The whole location block, including its title, follows the converted
                // Model.LocalisationReleve value, so the title never shows without the value.
                localisationLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.LocalisationReleve",
                    converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                localisationLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("Model.LocalisationReleve",
                    converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                localisationLayout.Spacing = 2.0;

                var localisationTitleLabel = new Label();
                localisationTitleLabel.Style = (Style)FindResource("DetailInterventionLegend");
                // Path "." with an explicit source binds to the translated string itself, not the
                // BindingContext, and upper-cases it through the converter.
                localisationTitleLabel.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("ToUpperConverter"), source: Trad.localisation));
                localisationTitleLabel.FontSize = (double)FindResource("MediumTextSize");
                localisationTitleLabel.FontFamily = (string)FindResource("SemiBoldFont");
                localisationLayout.Children.Add(localisationTitleLabel);

                var localisationLabel = new Label();
                localisationLabel.TextColor = Color.Black;
                localisationLabel.FontSize = (double)FindResource("DefaultTextSize");
                localisationLabel.FontFamily = (string)FindResource("RegularFont");
                localisationLabel.SetBinding(Label.TextProperty, new Binding("Model.LocalisationReleve"));
                localisationLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                localisationLayout.Children.Add(localisationLabel);
                detailsLayout.Children.Add(localisationLayout);

                var descriptionLabel = new Label();
                // Description is bound raw to ReleveFait for IsVisible and IsEnabled, so it
                // appears only once the reading is done.
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Model.DescriptionCompteur",
                    converter: (IValueConverter)FindResource("UpperFirstCharConverter")));
                descriptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                descriptionLabel.FontFamily = (string)FindResource("SemiBoldFontItalic");
                descriptionLabel.FontSize = (double)FindResource("MediumTextSize");
                descriptionLabel.TextColor = (Color)FindResource("BlueElectriqueEvrenix");
                descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.Releve.ReleveFait"));
                descriptionLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("Model.Releve.ReleveFait"));
                detailsLayout.Children.Add(descriptionLabel);

                tappedLayout.Children.Add(detailsLayout);
                contentLayout.Children.Add(tappedLayout);

                // Hidden by default; only the MultiTrigger below makes it visible.
                var bottomSeparator = new BoxView
                {
                    HeightRequest = 2.0,
                    BackgroundColor = (Color)FindResource("LightGrayEvrenix"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsVisible = false
                };

                // Both conditions must hold at once: the separator shows between associated rows
                // but not under the last one, where the card's bottom margin takes over.
                var separatorTrigger = new MultiTrigger(typeof(BoxView));
                separatorTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsAssociated"), Value = "True" });
                separatorTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsLast"), Value = "False" });
                separatorTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                bottomSeparator.Triggers.Add(separatorTrigger);
                contentLayout.Children.Add(bottomSeparator);

                elementPancake.Content = contentLayout;
                rootLayout.Children.Add(elementPancake);

                // Returned as object, so the caller receives the cell without the ViewCell type.
                cell.View = rootLayout;
                return cell;
            }

            /// <summary>
            /// Looks a key up first in each entry of parentValues, then in
            /// Application.Current.Resources, and throws if none has it. Callers cast the result
            /// directly, so a value of the wrong type raises an invalid-cast error at the call
            /// site.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // A dictionary entry is searched directly; e.g. for key "White" with
                    // parentValues {dictA, page}, dictA is tried first and the page's Resources
                    // second.
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                        return dictionaryValue;
                    // A VisualElement entry is searched through its own Resources, skipped when
                    // that is null.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
                        return elementValue;
                }
                // Application-level resources are the last fallback and are skipped when there is
                // no current Application.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;
                // Reached only when no parent entry and no application resource holds the key.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
