/*
 * Builds, in code, the visual tree of one list card for an intervention-request item: a
 * ContentView holding a Frame, a tappable stack layout and a three-by-three Grid with an icon,
 * title, description, address, id, date and a coloured status badge. Every style, font, size,
 * colour and converter is fetched by key through GetStaticResource, which searches parentValues in
 * array order and then the application resources. parentValues must therefore be set before
 * LoadDataTemplate runs. A tap on the card runs OpenEntityCommand from the binding context of the
 * nearest CollectionView ancestor, with the bound item as its parameter.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class DomainObjectTemplates : ResourceDictionary
    {
        private sealed partial class DemandeInterventionCardTemplate
        {
            /// <summary>
            /// Resource scopes searched in array order, so the first entry holding a key wins.
            /// Entries that are neither a ResourceDictionary nor a VisualElement are skipped. Must
            /// not be null when LoadDataTemplate runs, or the foreach in GetStaticResource throws.
            /// </summary>
            internal object[] parentValues;
            internal DomainObjectTemplates root;
            /// <summary>
            /// Each call builds and returns a new, separate tree, so no controls are shared between
            /// the cards it produces.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new ContentView();

                // Each cast on a resource lookup throws InvalidCastException if the key holds a
                // value of another type.
                var frame = new Frame
                {
                    Style = (Style)GetStaticResource("style_list_item_frame")
                };

                var stackLayout = new CustomControls.CustomTappedStackLayout
                {
                    Style = (Style)GetStaticResource("style_list_item_stackLayout")
                };
                // The card's own BindingContext is the item, so the command is taken from the
                // enclosing CollectionView's BindingContext instead. With no CollectionView
                // ancestor, the binding finds no command.
                stackLayout.SetBinding(CustomControls.CustomTappedStackLayout.CommandProperty,
                    new Binding("BindingContext.OpenEntityCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
                // Path "." passes the whole bound item, not one of its properties, as the command
                // parameter.
                stackLayout.SetBinding(CustomControls.CustomTappedStackLayout.CommandParameterProperty, new Binding("."));

                // Columns are a 35-unit icon column, a star column that takes the remaining width
                // for the text, and a 100-unit column for id, date and status. All three rows size
                // to their content.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(35) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(100) }
                    },
                    Style = (Style)GetStaticResource("style_list_item_rich_grid"),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 0
                };

                // The markup extension is called directly with a null service provider rather than
                // through XAML.
                var icon = new Image
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = ((IMarkupExtension<FileImageSource>)new Extensions.FileImageExtension { Path = "liste_di.png" }).ProvideValue(null),
                    WidthRequest = 25,
                    HeightRequest = 25
                };
                Grid.SetColumn(icon, 0);
                Grid.SetRow(icon, 0);
                // Spanning all three rows lets VerticalOptions centre the icon against the whole
                // card height.
                Grid.SetRowSpan(icon, 3);
                grid.Children.Add(icon);

                var titleLabel = new Label();
                Grid.SetColumn(titleLabel, 1);
                Grid.SetRow(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, new Binding("Libelle"));
                titleLabel.FontFamily = (string)GetStaticResource("SemiBoldFont");
                titleLabel.FontSize = (double)GetStaticResource("MediumTextSize");
                titleLabel.TextColor = (Color)GetStaticResource("Black");
                titleLabel.MaxLines = 1;
                titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
                titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(titleLabel);

                var descriptionLabel = new Label();
                Grid.SetColumn(descriptionLabel, 1);
                Grid.SetRow(descriptionLabel, 1);
                // The format wraps the text in quotes after a leading space: "Leak" is shown as
                // "Leak".
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("DescriptifDemande", stringFormat: " \"{0}\""));
                descriptionLabel.MaxLines = 10;
                // Visibility follows the same property through a converter, so the row's height
                // depends on that converter's result.
                descriptionLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("DescriptifDemande", converter: (IValueConverter)GetStaticResource("StringEmptyBooleanConverter")));
                descriptionLabel.FontFamily = (string)GetStaticResource("SemiBoldFont");
                descriptionLabel.FontSize = (double)GetStaticResource("MediumTextSize");
                descriptionLabel.TextColor = (Color)GetStaticResource("BlueMarineEvrenix");
                descriptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(descriptionLabel);

                var addressLabel = new Label();
                Grid.SetColumn(addressLabel, 1);
                Grid.SetRow(addressLabel, 2);
                addressLabel.VerticalOptions = LayoutOptions.EndAndExpand;
                addressLabel.SetBinding(Label.TextProperty, new Binding("Adresse.Libelle"));
                // Visibility is keyed on AdresseId, while the text comes from Adresse.Libelle.
                addressLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("AdresseId", converter: (IValueConverter)GetStaticResource("StringEmptyBooleanConverter")));
                addressLabel.FontFamily = (string)GetStaticResource("RegularFont");
                addressLabel.FontSize = (double)GetStaticResource("DefaultTextSize");
                addressLabel.TextColor = (Color)GetStaticResource("Black");
                grid.Children.Add(addressLabel);

                var idLabel = new Label();
                Grid.SetColumn(idLabel, 2);
                Grid.SetRow(idLabel, 0);
                idLabel.HorizontalOptions = LayoutOptions.End;
                idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                idLabel.TextColor = (Color)GetStaticResource("BlueElectriqueEvrenix");
                idLabel.FontSize = (double)GetStaticResource("MediumTextSize");
                idLabel.MaxLines = 1;
                idLabel.LineBreakMode = LineBreakMode.TailTruncation;
                idLabel.FontFamily = (string)GetStaticResource("SemiBoldFont");
                grid.Children.Add(idLabel);

                var dateLabel = new Label();
                Grid.SetColumn(dateLabel, 2);
                Grid.SetRow(dateLabel, 1);
                dateLabel.HorizontalOptions = LayoutOptions.End;
                // The "DATE" parameter is passed to the shared converter along with DateCreation.
                dateLabel.SetBinding(Label.TextProperty,
                    new Binding("DateCreation",
                        converter: (IValueConverter)GetStaticResource("DateTimeToStringConverter"),
                        converterParameter: "DATE"));
                dateLabel.TextColor = (Color)GetStaticResource("GrayEvrenix");
                grid.Children.Add(dateLabel);

                var statusFrame = new Frame();
                Grid.SetColumn(statusFrame, 2);
                Grid.SetRow(statusFrame, 2);
                statusFrame.Padding = new Thickness(3);
                statusFrame.Margin = new Thickness(0);
                statusFrame.IsClippedToBounds = false;
                statusFrame.HasShadow = false;
                statusFrame.CornerRadius = 10f;
                // The converter gets the White resource as its parameter, looked up once when the
                // tree is built.
                statusFrame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("Statut.CouleurFond",
                        converter: (IValueConverter)GetStaticResource("ColorEmptyConverter"),
                        converterParameter: GetStaticResource("White")));

                var statusLabel = new Label();
                statusLabel.SetBinding(Label.TextProperty, new Binding("Statut.Libelle"));
                statusLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                // As with the badge background, the converter gets the Black resource as its
                // parameter.
                statusLabel.SetBinding(Label.TextColorProperty,
                    new Binding("Statut.CouleurTexte",
                        converter: (IValueConverter)GetStaticResource("ColorEmptyConverter"),
                        converterParameter: GetStaticResource("Black")));
                statusLabel.HorizontalTextAlignment = TextAlignment.Center;
                statusFrame.Content = statusLabel;
                grid.Children.Add(statusFrame);

                // Controls are nested from the inside out: grid into the tappable layout, then
                // into the frame, then into the root view.
                stackLayout.Children.Add(grid);
                frame.Content = stackLayout;
                root.Content = frame;
                return root;
            }

            private object GetStaticResource(string key)
            {
                // Each parent is checked in order and the first dictionary that contains the key
                // returns its value.
                foreach (object parent in parentValues)
                {
                    // A parent that is a ResourceDictionary is used directly. Otherwise its
                    // Resources are used if it is a VisualElement, and any other type gives null
                    // and is skipped.
                    ResourceDictionary resources = parent as ResourceDictionary ?? (parent as VisualElement)?.Resources;
                    if (resources != null && resources.TryGetValue(key, out object value))
                        return value;
                }
                // Application-level resources are the last scope and are checked only when no
                // parent has the key.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                    return applicationValue;
                // An unknown key ends the build: the exception leaves LoadDataTemplate, and no
                // card is returned.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
