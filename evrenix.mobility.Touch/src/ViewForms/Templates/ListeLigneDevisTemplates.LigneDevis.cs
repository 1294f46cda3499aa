/*
 * Builds the "linker" row template and stores it in this resource dictionary for a ListView to
 * use. Each row is a two-column grid: a coloured strip tied to the item's Color and IsFille on the
 * left, and a frame holding a swipe view on the right. Swiping reveals a delete item wired to the
 * list's DeleteCommand, and tapping the row runs the list's OpenLigneDevisCommand. The text area
 * shows Libelle, Description, and Montant followed by Statut. The template is in the dictionary
 * only after AddLinkerTemplate has run.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;

using uiKit = evrenix.mobility.UIKit;
using moduleEngine = evrenix.mobility.Engine;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeLigneDevisTemplates : ResourceDictionary
    {
        private void AddLinkerTemplate()
        {
            // Registers the row template under the key "linker"; every style, colour and converter
            // looked up in the application's resources must already be there, or the lookup throws
            // when a row is built.
            this.Add("linker",
                        new DataTemplate(() =>
                        {
                            // The strip sits in column 0 of the outer grid. Its colour follows the
                            // item's Color, and it is shown only while IsFille is true.
                            PancakeView linker = new PancakeView()
                            {
                                Style = (Style)Application.Current.Resources["style_list_linker"]
                            };
                            Grid.SetColumn(linker, 0);
                            Grid.SetRow(linker, 0);
                            linker.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Color"));
                            linker.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFille"));

                            // Column 0 is Auto, so it takes only the strip's width, and column 1
                            // is Star, so the frame fills what is left. Zero spacing keeps the
                            // strip flush against the frame.
                            Grid gr = new Grid()
                            {
                                ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = GridLength.Auto }, new ColumnDefinition() { Width = GridLength.Star } },
                                RowDefinitions = new RowDefinitionCollection() { new RowDefinition() { Height = GridLength.Auto } },
                                ColumnSpacing = 0,
                                Padding = 0,
                                Margin = 0
                            };
                            gr.Children.Add(linker);

                            Frame pv = new Frame()
                            {
                                Style = (Style)Application.Current.Resources["style_list_item_frame"],
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            };
                            Grid.SetColumn(pv, 1);
                            Grid.SetRow(pv, 0);

                            // In Reveal mode the swiped item stays open until it is tapped or
                            // closed, instead of running its command as soon as the swipe ends.
                            SwipeItems sis = new SwipeItems() { Mode = SwipeMode.Reveal };
                            SwipeItemView siv = new SwipeItemView()
                            {
                                Style = (Style)Application.Current.Resources["style_swipeViewItem_large"]
                            };
                            // The row's BindingContext is the item itself, so the command is read
                            // from the nearest ListView ancestor's BindingContext. The whole item
                            // is passed as the parameter, which lets the handler tell which row to
                            // delete.
                            siv.SetBinding(SwipeItemView.CommandProperty, new Binding("BindingContext.DeleteCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ListView))));
                            siv.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));

                            SwipeView svw = new SwipeView();

                            FlexLayout fl = new FlexLayout() { Style = (Style)Application.Current.Resources["style_swipeViewItem_FlexLayout"], BackgroundColor = (Color)Application.Current.Resources["Candy2"] };
                            // While the item's ReadOnly matches the trigger value, the delete
                            // background turns light grey and the icon below drops to half
                            // opacity. Otherwise the Candy2 colour from the application resources
                            // applies.
                            fl.Triggers.Add(new DataTrigger(typeof(FlexLayout))
                            {
                                Binding = new Binding("ReadOnly"),
                                Value = "True",
                                Setters = {
                                          new Setter { Property = FlexLayout.BackgroundColorProperty, Value = Color.LightGray},
                                }

                            });

                            Label l = new Label()
                            {
                                Style = (Style)Application.Current.Resources["fa-trash-o"],
                                TextColor = Color.White,
                                FontSize = (double)Application.Current.Resources["fa-small"] 
                            };
                            l.Triggers.Add(new DataTrigger(typeof(Label))
                            {
                                Binding = new Binding("ReadOnly"),
                                Value = "True",
                                Setters = {
                                          new Setter { Property = Label.OpacityProperty, Value = 0.5 },
                                }

                            });
                            fl.Children.Add(l);

                            siv.Content = fl; 
                            sis.Add(siv);
                            // Left items sit at the row's left edge and are uncovered by swiping
                            // the content toward the right.
                            svw.LeftItems = sis;

                            CustomTappedStackLayout cs = new CustomTappedStackLayout()
                            {
                                Style = (Style)Application.Current.Resources["style_list_item_stackLayout"],
                                BackgroundColor = (Color)Application.Current.Resources["GrisMoyen5"],
                                TappedBackgroundColor = (Color)Application.Current.Resources["GrisMoyen6"]
                            };
                            // Unlike the delete command, the tap command gets the item's
                            // Persistent value rather than the whole item.
                            cs.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenLigneDevisCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ListView))));
                            cs.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("Persistent"));

                            // The first row is fixed at 40 units for the title. Two Auto rows are
                            // appended further down, which gives three rows at indices 0 to 2.
                            Grid gr2 = new Grid()
                            {
                                Style = (Style)Application.Current.Resources["style_list_item_grid"],
                                ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = GridLength.Star } },
                                RowDefinitions = new RowDefinitionCollection() { new RowDefinition() { Height = 40 } }
                            };

                            Label l2 = new Label()
                            {
                                FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                                FontSize = (double)Application.Current.Resources["MediumTextSize"],
                                TextColor = Color.White,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            };
                            // No row is set on this label, so it lands in row 0. Its text is
                            // Libelle passed through the application's UpperFirstCharConverter.
                            l2.SetBinding(Label.TextProperty, new Binding("Libelle", converter: (Xamarin.Forms.IValueConverter)Application.Current.Resources["UpperFirstCharConverter"]));

                            gr2.Children.Add(l2);

                            // Under the label, as the XAML's row (listeFilleDataTemplate) shows them:
                            // the quantity times the unit price, then the amount in the currency.
                            gr2.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            gr2.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            // style_response is looked up in this dictionary, not the
                            // application's. It must therefore be present here before a row is
                            // built, or the indexer throws a KeyNotFoundException.
                            Label l3 = new Label() { Style = (Style)this["style_response"], TextColor = Color.White };
                            l3.SetBinding(Label.TextProperty, new Binding("Description"));
                            gr2.Children.Add(l3, 0, 1);
                            Label l4 = new Label() { Style = (Style)this["style_response"], TextColor = Color.White };
                            // Montant is converted to a string first, then formatted with Statut
                            // and a single space between them. For example, if the converter
                            // yields 12.50 and Statut is A, the label reads "12.50 A".
                            l4.SetBinding(Label.TextProperty, new MultiBinding() { Bindings = { new Binding("Montant", converter: (Xamarin.Forms.IValueConverter)Application.Current.Resources["DecimalToStringConverter"]), new Binding("Statut") }, StringFormat = "{0} {1}" });
                            gr2.Children.Add(l4, 0, 2);
                            cs.Children.Add(gr2);
                            svw.Content = cs;
                            pv.Content = svw;
                            gr.Children.Add(pv);

                            // A ListView template must produce a Cell, so the outer grid is
                            // wrapped in a ViewCell. Each call of the factory builds a fresh tree
                            // of views for one row.
                            return new ViewCell { View = gr };
                        }));
        }
    }
}
