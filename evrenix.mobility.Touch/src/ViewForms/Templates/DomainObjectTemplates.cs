/*
 * Builds, in code, the visual tree of one card in a list of records that carry Client, Libelle,
 * Montant, Devise, Code and Statut values. The tree nests a ContentView, a styled Frame, a
 * tappable stack and a grid of three rows and two columns. The left column holds the client, the
 * label and the amount with its currency; the right column holds a code badge and a status badge
 * coloured from the status. Tapping the card runs OpenEntityCommand from the enclosing
 * CollectionView's binding context, with the card's own item as the parameter. Every style, font,
 * size, colour and converter is read from the application resources through FromResources.
 */
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class DomainObjectTemplates : ResourceDictionary
    {
        private sealed partial class DevisCardTemplate
        {
            /// <summary>
            /// Each call creates a brand-new set of controls, so no control is shared between
            /// cards; the root returned is the ContentView built first and filled last.
            /// </summary>
            internal object LoadDataTemplate()
            {
                #region template principal : Frame

                ContentView contentParent = new ContentView();

                Frame frameParent = new Frame();
                frameParent.Style = FromResources<Style>("style_list_item_frame");
                frameParent.HorizontalOptions = LayoutOptions.FillAndExpand;

                #endregion

                #region template de type Liste

                CustomTappedStackLayout stackList = new CustomTappedStackLayout();
                stackList.Style = FromResources<Style>("style_list_item_stackLayout");
                // The card's BindingContext is its data item, so the command is looked up on the
                // nearest CollectionView ancestor's BindingContext instead; until the card sits
                // inside a CollectionView, no ancestor is found and the command stays unset.
                stackList.SetBinding(CustomTappedStackLayout.CommandProperty,
                    new Binding("BindingContext.OpenEntityCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));
                // The "." path passes the whole data item, not one of its properties, to the
                // command.
                stackList.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));

                #endregion

                #region template de type Grille riche

                Grid grilleRichList = new Grid();
                // The star column takes whatever width the fixed 110-unit badge column leaves; on
                // a 350-unit-wide grid with no column spacing the text column gets 240.
                grilleRichList.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(110) }
                };
                grilleRichList.Style = FromResources<Style>("style_list_item_rich_grid");
                // A locally set value takes precedence over the same property set by the style
                // applied just above.
                grilleRichList.RowSpacing = 0;
                grilleRichList.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                };

                #endregion

                #region Zone haute de la grille : Libellé

                //label client
                Label labelHeader = new Label();
                Grid.SetColumn(labelHeader, 0);
                Grid.SetRow(labelHeader, 0);
                labelHeader.SetBinding(Label.TextProperty, new Binding("Client"));
                labelHeader.FontFamily = FromResources<string>("SemiBoldFont");
                labelHeader.FontSize = FromResources<double>("MediumTextSize");
                labelHeader.TextColor = FromResources<Color>("BlueElectriqueEvrenix");
                labelHeader.HorizontalOptions = LayoutOptions.FillAndExpand;
                grilleRichList.Children.Add(labelHeader);

                #endregion

                #region Zone de données centrale

                //label libellé
                Label centreLabel = new Label();
                Grid.SetColumn(centreLabel, 0);
                Grid.SetRow(centreLabel, 1);
                centreLabel.SetBinding(Label.TextProperty, new Binding("Libelle"));
                centreLabel.FontFamily = FromResources<string>("RegularFont");
                centreLabel.FontSize = FromResources<double>("DefaultTextSize");
                // Visibility of the label follows Libelle through the StringEmptyBooleanConverter
                // resource; the same converter drives the amount row below.
                centreLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Libelle", converter: FromResources<IValueConverter>("StringEmptyBooleanConverter")));
                centreLabel.TextColor = FromResources<Color>("Black");
                grilleRichList.Children.Add(centreLabel);

                #endregion

                #region Zone basse : montant et devise

                //horizontal position stacklayout
                StackLayout stackCentre = new StackLayout();
                stackCentre.Orientation = StackOrientation.Horizontal;
                Grid.SetColumn(stackCentre, 0);
                Grid.SetRow(stackCentre, 2);
                // Spanning both columns lets the amount row use the full card width beneath the
                // two badges.
                Grid.SetColumnSpan(stackCentre, 2);
                stackCentre.Spacing = 0;
                // The amount and the currency are shown or hidden together, based on Montant
                // alone; Devise has no visibility binding of its own.
                stackCentre.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Montant", converter: FromResources<IValueConverter>("StringEmptyBooleanConverter")));

                //label montant
                Label montantLabel = new Label();
                montantLabel.SetBinding(Label.TextProperty, new Binding("Montant"));
                montantLabel.FontFamily = FromResources<string>("SemiBoldFont");
                montantLabel.FontSize = FromResources<double>("MediumTextSize");
                montantLabel.TextColor = FromResources<Color>("Black");
                stackCentre.Children.Add(montantLabel);

                //label devise
                Label deviseCodeLabel = new Label();
                // Spacing is 0 on the row, so this 2-unit left margin is the only gap between
                // amount and currency.
                deviseCodeLabel.Margin = new Thickness(2, 0, 0, 0);
                deviseCodeLabel.SetBinding(Label.TextProperty, new Binding("Devise"));
                deviseCodeLabel.FontFamily = FromResources<string>("SemiBoldFont");
                deviseCodeLabel.FontSize = FromResources<double>("MediumTextSize");
                deviseCodeLabel.TextColor = FromResources<Color>("Black");
                stackCentre.Children.Add(deviseCodeLabel);

                grilleRichList.Children.Add(stackCentre);

                #endregion

                #region Zone droite pour code et statut

                //frame et label code
                Frame frame = new Frame();
                Grid.SetColumn(frame, 1);
                Grid.SetRow(frame, 0);
                frame.Padding = new Thickness(2);
                // The 10-unit bottom margin keeps the code badge apart from the status badge in
                // the next row, as the grid's RowSpacing is 0.
                frame.Margin = new Thickness(5, 0, 0, 10);
                frame.VerticalOptions = LayoutOptions.Center;
                frame.IsClippedToBounds = false;
                frame.HasShadow = false;
                frame.HorizontalOptions = LayoutOptions.FillAndExpand;
                frame.CornerRadius = 10;
                frame.BackgroundColor = FromResources<Color>("GrayEvrenix");

                Label codeLabel = new Label();
                codeLabel.SetBinding(Label.TextProperty, new Binding("Code"));
                codeLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                codeLabel.FontSize = FromResources<double>("DefaultTextSize");
                codeLabel.HorizontalTextAlignment = TextAlignment.Center;
                codeLabel.TextColor = Color.White;

                frame.Content = codeLabel;
                grilleRichList.Children.Add(frame);

                //frame et label statut
                Frame frameStatutLabel = new Frame();
                Grid.SetColumn(frameStatutLabel, 1);
                Grid.SetRow(frameStatutLabel, 1);
                frameStatutLabel.Padding = new Thickness(2);
                frameStatutLabel.Margin = new Thickness(5, 0, 0, 0);
                frameStatutLabel.VerticalOptions = LayoutOptions.Center;
                frameStatutLabel.IsClippedToBounds = true;
                frameStatutLabel.HasShadow = false;
                frameStatutLabel.CornerRadius = 10;
                frameStatutLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The status badge background comes from Statut.CouleurFond via the
                // ColorEmptyConverter resource, with the "White" resource passed as the converter
                // parameter; that resource is read directly from App.Current.Resources rather than
                // through FromResources.
                frameStatutLabel.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("Statut.CouleurFond",
                        converter: FromResources<IValueConverter>("ColorEmptyConverter"),
                        converterParameter: App.Current.Resources["White"]));

                Label statutLabel = new Label();
                statutLabel.SetBinding(Label.TextProperty, new Binding("Statut.Libelle"));
                // The status text colour uses the same converter and the same "White" parameter,
                // bound to Statut.CouleurTexte.
                statutLabel.SetBinding(Label.TextColorProperty,
                    new Binding("Statut.CouleurTexte",
                        converter: FromResources<IValueConverter>("ColorEmptyConverter"),
                        converterParameter: App.Current.Resources["White"]));
                statutLabel.FontSize = FromResources<double>("DefaultTextSize");
                statutLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                statutLabel.HorizontalTextAlignment = TextAlignment.Center;

                frameStatutLabel.Content = statutLabel;
                grilleRichList.Children.Add(frameStatutLabel);

                #endregion

                // Nesting runs from the inside out: grid into the tappable stack, stack into the
                // frame, frame into the root view.
                stackList.Children.Add(grilleRichList);
                frameParent.Content = stackList;
                contentParent.Content = frameParent;

                return contentParent;
            }

            /// <summary>
            /// Looks the key up in App.Current.Resources and casts the result to T; a missing key
            /// makes the dictionary indexer throw, and a stored value of another type makes the
            /// cast throw InvalidCastException, so every key used above must exist with a matching
            /// type before the template is built.
            /// </summary>
            private static T FromResources<T>(string key)
            {
                return (T)App.Current.Resources[key];
            }
        }
    }
}
