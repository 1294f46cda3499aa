/*
 * Builds in code the view tree for one intervention card shown in a CollectionView, and returns it
 * for the template to use. The card is a styled Frame around a tappable horizontal stack. Inside
 * it, a grid holds a status-coloured strip and a content column with the number, status text and
 * dot, a spanner icon, the title, the description, and the address and equipment blocks. Most
 * bindings resolve against the card's item, but the open command and the address caption reach up
 * to the enclosing CollectionView's BindingContext. Every style, colour, font and converter is
 * looked up through FindResource, so parentValues must be filled before LoadDataTemplate is
 * called.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class DomainObjectTemplates : ResourceDictionary
    {
        private sealed partial class InterventionCardTemplate
        {
            /// <summary>
            /// Dictionaries that FindResource searches in array order before the application
            /// resources, so an earlier entry overrides a later one for the same key. Entries that
            /// are not ResourceDictionary are skipped. The array itself must not be null, because
            /// the foreach would then throw.
            /// </summary>
            internal object[] parentValues;
            internal DomainObjectTemplates root;
            /// <summary>
            /// Each call creates a new set of controls, so no two cards share views. A resource key
            /// that is missing everywhere, or that holds a value of another type than the cast
            /// expects, makes this method throw.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frmContainer = new Frame
                {
                    Style = (Style)FindResource("style_list_item_frame")
                };

                // The tapped colour comes from the "RollOver" resource, and the plain background
                // is fixed to white.
                var csl = new CustomControls.CustomTappedStackLayout
                {
                    BackgroundColor = Color.White,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    TappedBackgroundColor = (Color)FindResource("RollOver"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The card's BindingContext is the list item, so the command is taken from the
                // BindingContext of the nearest CollectionView ancestor, and the item itself ("."
                // binding) is passed as the parameter. Outside a CollectionView the relative
                // source finds no ancestor and no command is bound.
                csl.SetBinding(CustomControls.CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenEntityCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
                csl.SetBinding(CustomControls.CustomTappedStackLayout.CommandParameterProperty, new Binding("."));

                // Column 0 is a fixed 10 units for the status strip and column 1 takes the
                // remaining width. The single Auto row makes the card's height follow its content.
                var grdMain = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = 10 },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = 0
                };

                #region Cellule priorité

                BoxView evrenixChevronGauche = new BoxView
                {
                    WidthRequest = 10,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    StyleId = "evrenixChevronGauche"
                };

                Grid.SetColumn(evrenixChevronGauche, 0);
                Grid.SetRow(evrenixChevronGauche, 0);
                // The strip colour is Statut.CouleurFond run through ColorEmptyConverter with the
                // White resource as parameter. The status label below uses the same path with
                // Black instead.
                evrenixChevronGauche.SetBinding(VisualElement.BackgroundColorProperty, new Binding($"Statut.CouleurFond", converter: (IValueConverter)FindResource("ColorEmptyConverter"), converterParameter: FindResource("White")));

                grdMain.Children.Add(evrenixChevronGauche);

                #endregion

                // Opacity 0.7 applies to the whole column, including the text of every child
                // label, not only to the grey background.
                StackLayout slContent = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Padding = 10,
                    BackgroundColor = (Color)FindResource("LightGrayEvrenix"),
                    Opacity = .7,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                Grid.SetRow(slContent, 0);
                Grid.SetColumn(slContent, 1);

                #region Cellule Priorité

                // Header row with a fixed height of 20: an Auto column for the number, a Star
                // column for the status text, and a 16-unit column sized to the 16×16 dot.
                var gbStatut = new Grid()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 5,
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = 20 }
                    },
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 16 }
                    }
                };

                Label evrenixTextNumero = new Label
                {
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = (Color)FindResource("GrayEvrenix"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.Transparent
                };

                Grid.SetColumn(evrenixTextNumero, 0);
                Grid.SetRow(evrenixTextNumero, 0);
                evrenixTextNumero.SetBinding(Label.TextProperty, new Binding($"Numero"));

                // MaxLines 1 with tail truncation keeps a long status label inside the Star
                // column, so the number and the dot keep their width.
                Label evrenixTextStatut = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation
                };

                Grid.SetColumn(evrenixTextStatut, 1);
                Grid.SetRow(evrenixTextStatut, 0);
                evrenixTextStatut.SetBinding(Label.TextProperty, new Binding($"Statut.Libelle"));
                // The status text takes the status colour, with Black passed as the converter
                // parameter rather than White.
                evrenixTextStatut.SetBinding(Label.TextColorProperty, new Binding($"Statut.CouleurFond", converter: (IValueConverter)FindResource("ColorEmptyConverter"), converterParameter: FindResource("Black")));

                // CornerRadius 8 is half of the 16-unit side, so the box is drawn as a circle.
                BoxView evrenixDotStatut = new BoxView
                {
                    HeightRequest = 16,
                    WidthRequest = 16,
                    CornerRadius = 8,
                    VerticalOptions = LayoutOptions.Center
                };

                Grid.SetColumn(evrenixDotStatut, 2);
                Grid.SetRow(evrenixDotStatut, 0);
                evrenixDotStatut.SetBinding(VisualElement.BackgroundColorProperty, new Binding($"Statut.CouleurFond", converter: (IValueConverter)FindResource("ColorEmptyConverter"), converterParameter: FindResource("White")));

                gbStatut.Children.Add(evrenixTextNumero);
                gbStatut.Children.Add(evrenixTextStatut);
                gbStatut.Children.Add(evrenixDotStatut);

                #endregion

                slContent.Children.Add(gbStatut);

                StackLayout sl = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The source is built by calling the FileImageExtension markup extension's
                // ProvideValue directly, as XAML would, with no service provider passed.
                var imgLogo = new Image
                {
                    Source = ((IMarkupExtension<FileImageSource>)new Extensions.FileImageExtension { Path = "intervention_spanner.png" }).ProvideValue(null),
                    HeightRequest = 25,
                    WidthRequest = 25,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };

                sl.Children.Add(imgLogo);

                StackLayout slBody = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                StackLayout slLabels = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 15,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                Label evrenixTextLibelle = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = (Color)FindResource("Black"),
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    StyleId = "InterventionName"
                };

                Grid.SetColumn(evrenixTextLibelle, 0);
                Grid.SetRow(evrenixTextLibelle, 0);
                evrenixTextLibelle.SetBinding(Label.TextProperty, new Binding($"Libelle"));

                slLabels.Children.Add(evrenixTextLibelle);

                Label evrenixTextDescriptifDemande = new Label
                {
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = (Color)FindResource("GrayEvrenix"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 3
                };

                Grid.SetColumn(evrenixTextDescriptifDemande, 0);
                Grid.SetRow(evrenixTextDescriptifDemande, 1);
                evrenixTextDescriptifDemande.SetBinding(Label.TextProperty, new Binding($"DescriptifDemande"));

                // Visibility follows the same DescriptifDemande value through
                // StringEmptyBooleanConverter. Hidden children are left out of the StackLayout's
                // layout, so the 15-unit spacing is not added for a hidden description.
                evrenixTextDescriptifDemande.SetBinding(Label.IsVisibleProperty, new Binding($"DescriptifDemande", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                slLabels.Children.Add(evrenixTextDescriptifDemande);

                slBody.Children.Add(slLabels);

                // Address block. Its visibility is keyed on AdresseId, while the text it shows
                // comes from Adresse.Libelle, so the two can disagree.
                StackLayout label = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // The converter is applied to AdresseId here, not to the Adresse.Libelle text the
                // block displays.
                label.SetBinding(StackLayout.IsVisibleProperty, new Binding($"AdresseId", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                Label lblAdresseDLabel = new Label
                {
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    TextColor = (Color)FindResource("GrayEvrenix")
                };

                // The caption is ParcName from the CollectionView ancestor's BindingContext, not
                // from the item, so every card in the list shows the same caption text, first
                // character passed through UpperFirstCharConverter.
                lblAdresseDLabel.SetBinding(Label.TextProperty, new Binding($"BindingContext.ParcName", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));

                label.Children.Add(lblAdresseDLabel);

                Label lblAdresseDLabelInfo = new Label
                {
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = (Color)FindResource("Black")
                };

                lblAdresseDLabelInfo.SetBinding(Label.TextProperty, new Binding($"Adresse.Libelle"));

                label.Children.Add(lblAdresseDLabelInfo);

                slBody.Children.Add(label);

                StackLayout slParc = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // The equipment block is shown or hidden according to Parc.Libelle through
                // StringEmptyBooleanConverter, the same value that fills lblParcDLabelInfo.
                slParc.SetBinding(StackLayout.IsVisibleProperty, new Binding($"Parc.Libelle", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                Label lblParcDLabel = new Label
                {
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("DefaultTextSize"),
                    TextColor = (Color)FindResource("GrayEvrenix")
                };

                // Setting the source to the translated string and the path to "." makes that
                // string the binding value. This lets UpperFirstCharConverter apply to fixed text,
                // and the item context plays no part for this label.
                lblParcDLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("UpperFirstCharConverter"), source: Cultures.Trad.equipement_concerne));

                slParc.Children.Add(lblParcDLabel);

                Label lblParcDLabelInfo = new Label
                {
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = (Color)FindResource("Black")
                };

                lblParcDLabelInfo.SetBinding(Label.TextProperty, new Binding($"Parc.Libelle"));

                slParc.Children.Add(lblParcDLabelInfo);

                slBody.Children.Add(slParc);

                sl.Children.Add(slBody);

                slContent.Children.Add(sl);

                // The content column joins the grid only after all its children are built, so it
                // ends up after the strip in grdMain's children.
                grdMain.Children.Add(slContent);

                csl.Children.Add(grdMain);

                // https://github.com/xamarin/Xamarin.Forms/issues/5300#issuecomment-587999002

                frmContainer.Content = csl;

                // The template root handed back is this transparent ContentView with zero margin
                // and padding. The styled Frame sits inside it as its only content.
                var c = new ContentView
                {
                    Margin = 0,
                    Padding = 0,
                    BackgroundColor = Color.Transparent,
                    Content = frmContainer
                };

                return c;
            }

            /// <summary>
            /// Returns the value stored under key in the first matching dictionary in parentValues.
            /// If none has the key, it falls back to Application.Current.Resources. For example,
            /// "RollOver" found in the second dictionary is returned without checking later entries
            /// or the application resources.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // The pattern match both filters out non-dictionary entries and binds the
                    // dictionary for TryGetValue in one step.
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var value))
                        return value;
                }

                // The ResourceDictionary indexer throws KeyNotFoundException when the key is
                // absent, so a misspelled key fails here at template load time rather than giving
                // null.
                return Application.Current.Resources[key];
            }
        }
    }
}
