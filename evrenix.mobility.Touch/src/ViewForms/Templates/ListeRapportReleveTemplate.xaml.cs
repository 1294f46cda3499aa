/*
 * Builds a list-row template entirely in code and registers it in this resource dictionary under
 * the key "ListeRelevesTemplate". Each row is a horizontal strip: a thin gray bar, then a rounded
 * panel holding a swipe view. Swiping reveals a delete action, and the panel's content is a
 * tappable line with an icon, the title and location text, and an 80-wide toggle button. Most
 * bindings read from the row's own item (Title, Lieu, Value, ReadOnly, IsLast, margins, corner
 * radii, ChangeValueCommand). The delete and open commands are instead read from the
 * BindingContext of the enclosing ListView. Every colour, style, font and converter is fetched
 * from Application.Current.Resources each time a row is built, so those keys must exist by then.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeRapportRelevesTemplates : ResourceDictionary
    {
        /// <summary>
        /// Registers the template; it must run before anything looks the key up, and running it
        /// twice on the same dictionary makes the final Add throw for the duplicate key.
        /// </summary>
        private void AddListeRelevesTemplate()
        {
            {
                // The factory runs once per created cell, so each row gets its own fresh control
                // tree and no view is shared between rows.
                var dataTemplate = new DataTemplate(() =>
                {
                    // The outer row's LightGrayEvrenix background shows through wherever the two
                    // rounded containers' margins leave gaps.
                    StackLayout stackLayout_globalLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"]
                    };

                    // Rounding and margin of the bar come from the item
                    // (CornerRadiusSeparatorLine, MarginSeparatorLine), so each item decides its
                    // bar's shape; clipping cuts the bar to those corners.
                    Xamarin.Forms.PancakeView.PancakeView pancakeView_Container = new Xamarin.Forms.PancakeView.PancakeView
                    {
                        Padding = new Thickness(0),
                        IsClippedToBounds = true
                    };
                    pancakeView_Container.SetBinding(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new Binding(path: "CornerRadiusSeparatorLine"));
                    pancakeView_Container.SetBinding(View.MarginProperty, new Binding(path: "MarginSeparatorLine"));

                    // A 4-unit width with vertical Fill makes the bar span the full row height as
                    // a narrow stripe.
                    BoxView boxView_SeparatorLine = new BoxView()
                    {
                        WidthRequest = 4,
                        VerticalOptions = LayoutOptions.Fill
                    };
                    boxView_SeparatorLine.BackgroundColor = (Color)Application.Current.Resources["GrayEvrenix"];

                    pancakeView_Container.Content = boxView_SeparatorLine;

                    stackLayout_globalLayout.Children.Add(
                        pancakeView_Container);


                    // FillAndExpand gives this panel all the width left after the 4-unit bar; its
                    // margin and corner radius again come from the item.
                    Xamarin.Forms.PancakeView.PancakeView pancakeView_Releve = new Xamarin.Forms.PancakeView.PancakeView
                    {
                        Padding = new Thickness(0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        IsClippedToBounds = true
                    };
                    pancakeView_Releve.SetBinding(View.MarginProperty, new Binding(path: "MarginReleve"));
                    pancakeView_Releve.BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"];
                    pancakeView_Releve.SetBinding(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new Binding(path: "CornerRadiusReleve"));

                    // Delete action shown when the row is swiped open.
                    SwipeItemView swipeItemView_DeleteRelevet_mobili = new SwipeItemView();
                    // The row's BindingContext is the item, so the command is reached by walking
                    // up to the ListView and reading the command from that ListView's
                    // BindingContext.
                    swipeItemView_DeleteRelevet_mobili.SetBinding(SwipeItemView.CommandProperty, new Binding(path: "BindingContext.DeleteReleveCommand", source: new RelativeBindingSource(mode: RelativeBindingSourceMode.FindAncestor, ancestorType: typeof(Xamarin.Forms.ListView))));
                    // Path "." passes the whole item to the delete command, unlike the open
                    // command, which receives only Id.
                    swipeItemView_DeleteRelevet_mobili.SetBinding(SwipeItemView.CommandParameterProperty, new Binding(path: "."));
                    swipeItemView_DeleteRelevet_mobili.Style = Application.Current.Resources["style_swipeViewItem_small"] as Style;
                    // Hidden when ReadOnly is true, so read-only items cannot be deleted by
                    // swiping.
                    swipeItemView_DeleteRelevet_mobili.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "ReadOnly") { Converter = (IValueConverter)Application.Current.Resources["NegateBooleanConverter"] });

                    FlexLayout flexLayout_DeleteReleve = new FlexLayout
                    {
                        Style = Application.Current.Resources["style_swipeViewItem_FlexLayout"] as Style,
                        BackgroundColor = (Color)Application.Current.Resources["Candy2"]
                    };

                    Label iconLabel_DeleteReleve = new Label()
                    {
                        Style = Application.Current.Resources["fa-trash-o"] as Style,
                        TextColor = Color.White,
                        FontSize = (double)Application.Current.Resources["fa-small"]
                    };

                    flexLayout_DeleteReleve.Children.Add(
                        iconLabel_DeleteReleve);

                    swipeItemView_DeleteRelevet_mobili.Content = flexLayout_DeleteReleve;

                    // Reveal mode keeps the item on screen after the swipe, so deletion needs a
                    // further tap on it.
                    SwipeItems swipeItems_swipeItems_allDesktop = new SwipeItems();
                    swipeItems_swipeItems_allDesktop.Add(swipeItemView_DeleteRelevet_mobili);
                    swipeItems_swipeItems_allDesktop.Mode = SwipeMode.Reveal;

                    SwipeView swipeView_item_swipe = new SwipeView();
                    // Assigned as LeftItems, so the delete action sits on the left side of the
                    // row.
                    swipeView_item_swipe.LeftItems = swipeItems_swipeItems_allDesktop;

                    StackLayout stackLayout_Releve = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        BackgroundColor = Color.Transparent
                    };

                    // The whole line is one tap target that flashes RollOver while pressed.
                    CustomTappedStackLayout customTappedStackLayout_NewReleve = new CustomTappedStackLayout()
                    {
                        BackgroundColor = (Color)Application.Current.Resources["White"],
                        Padding = new Thickness(15, 5),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Horizontal,
                        TappedBackgroundColor = (Color)Application.Current.Resources["RollOver"],
                        Spacing = 15
                    };
                    // Same ancestor lookup as the delete command; the parameter is the item's Id.
                    customTappedStackLayout_NewReleve.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding(path: "BindingContext.OpenReleveCommand", source: new RelativeBindingSource(mode: RelativeBindingSourceMode.FindAncestor, ancestorType: typeof(Xamarin.Forms.ListView))));
                    customTappedStackLayout_NewReleve.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding(path: "Id"));

                    // The FileImageExtension is evaluated by hand, with no service provider, to
                    // turn the file name into a FileImageSource the way the XAML markup would.
                    Image image_NewReleve = new Image()
                    {
                        WidthRequest = 20,
                        Margin = new Thickness(0),
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start,
                        Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension() { Path = "releves_libres.png" }).ProvideValue(null)
                    };

                    customTappedStackLayout_NewReleve.Children.Add(image_NewReleve);

                    Grid grid_globalContainer_gr = new Grid
                    {
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                        Padding = new Thickness(0, 0, 0, 0),
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    // "*,80" lets the text column take the remaining width while the second column
                    // is fixed at 80, matching the toggle frame's WidthRequest. The single Auto
                    // row sizes to the taller of the two cells.
                    grid_globalContainer_gr.ColumnDefinitions = new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,80") as ColumnDefinitionCollection;
                    grid_globalContainer_gr.RowDefinitions = new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto") as RowDefinitionCollection;

                    StackLayout stackLayout_NomReleve = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.Center,
                        Padding = new Thickness(0, 0),
                        Spacing = 0
                    };

                    // Titles longer than two lines are cut with an ellipsis at the end.
                    Label nameLabel_NomReleve = new Label()
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        MaxLines = 2,
                        VerticalTextAlignment = TextAlignment.Center,
                        LineBreakMode = LineBreakMode.TailTruncation
                    };
                    // The title passes through UpperFirstCharConverter before display.
                    nameLabel_NomReleve.SetBinding(Label.TextProperty, new Binding(path: "Title") { Converter = (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"] });
                    nameLabel_NomReleve.FontFamily = (string)Application.Current.Resources["RegularFont"];
                    nameLabel_NomReleve.FontSize = (double)Application.Current.Resources["MediumTextSize"];
                    nameLabel_NomReleve.TextColor = (Color)Application.Current.Resources["BlueEvrenix"];

                    stackLayout_NomReleve.Children.Add(
                        nameLabel_NomReleve);

                    Label nameLabel_Lieu = new Label()
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        MaxLines = 2,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    // Visibility and text both come from Lieu, each through its own converter, so
                    // the location line can disappear based on the string alone.
                    nameLabel_Lieu.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "Lieu") { Converter = (IValueConverter)Application.Current.Resources["StringEmptyBooleanConverter"] });
                    nameLabel_Lieu.SetBinding(Label.TextProperty, new Binding(path: "Lieu") { Converter = (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"] });
                    nameLabel_Lieu.FontFamily = (string)Application.Current.Resources["RegularFont"];
                    nameLabel_Lieu.FontSize = (double)Application.Current.Resources["MediumTextSize"];
                    nameLabel_Lieu.TextColor = (Color)Application.Current.Resources["GrayEvrenix"];

                    stackLayout_NomReleve.Children.Add(
                        nameLabel_Lieu);


                    grid_globalContainer_gr.Children.Add(
                        stackLayout_NomReleve,
                        0,
                        0);


                    // Frame with radius 8 and clipping gives the toggle button rounded corners.
                    Frame frame_ViewReleve = new Frame()
                    {
                        CornerRadius = 8,
                        WidthRequest = 80,
                        HasShadow = false,
                        Padding = new Thickness(0),
                        IsClippedToBounds = true
                    };

                    CustomTappedStackLayout customTappedStackLayout_ViewReleve = new CustomTappedStackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        Padding = new Thickness(5, 10),
                        TappedBackgroundColor = (Color)Application.Current.Resources["BlueMarineEvrenix"]
                    };
                    // Disabled whenever ReadOnly is true, so the value cannot be changed on
                    // read-only items.
                    customTappedStackLayout_ViewReleve.SetBinding(VisualElement.IsEnabledProperty, new Binding(path: "ReadOnly") { Converter = (IValueConverter)Application.Current.Resources["NegateBooleanConverter"] });
                    customTappedStackLayout_ViewReleve.BackgroundColor = (Color)Application.Current.Resources["BlueEvrenix"];
                    // This command binds to the item itself, not the ListView, so toggling is
                    // handled by each row's own object.
                    customTappedStackLayout_ViewReleve.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding(path: "ChangeValueCommand"));

                    // The value triggers recolour the button from the bound Value. When it matches
                    // "False", both the normal and pressed colours switch to the Candy pair.
                    customTappedStackLayout_ViewReleve.Triggers.Add(
                        new DataTrigger(typeof(evrenix.mobility.Touch.CustomControls.CustomTappedStackLayout))
                        {
                            Binding = new Binding(path: "Value"),
                            Value = "False",
                            Setters =
                                {
                                    new Setter() { Property = CustomTappedStackLayout.TappedBackgroundColorProperty, Value = (Color)Application.Current.Resources["Candy2"] },
                                    new Setter() { Property = CustomTappedStackLayout.BackgroundColorProperty, Value = (Color)Application.Current.Resources["Candy1"] },
                                }
                        }
                    );

                    // The "True" trigger restores the same blue pair set above. While Value
                    // matches neither string, the initial blue colours stay.
                    customTappedStackLayout_ViewReleve.Triggers.Add(
                        new DataTrigger(typeof(evrenix.mobility.Touch.CustomControls.CustomTappedStackLayout))
                        {
                            Binding = new Binding(path: "Value"),
                            Value = "True",
                            Setters =
                                {
                                    new Setter() { Property = CustomTappedStackLayout.TappedBackgroundColorProperty, Value = (Color)Application.Current.Resources["BlueMarineEvrenix"] },
                                    new Setter() { Property = CustomTappedStackLayout.BackgroundColorProperty, Value = (Color)Application.Current.Resources["BlueEvrenix"] },
                                }
                        }
                    );

                    // ReadOnly only greys the background. The pressed colour still comes from the
                    // Value triggers or the initial setting, but the button is also disabled in
                    // that case.
                    customTappedStackLayout_ViewReleve.Triggers.Add(
                        new DataTrigger(typeof(evrenix.mobility.Touch.CustomControls.CustomTappedStackLayout))
                        {
                            Binding = new Binding(path: "ReadOnly"),
                            Value = "True",
                            Setters =
                                {
                                     new Setter() { Property = CustomTappedStackLayout.BackgroundColorProperty, Value = Color.LightGray },
                                }
                        }
                    );

                    // White, centred label that shows the item's text for its current boolean
                    // state.
                    Label boolValueTextLabel_ViewReleve = new Label()
                    {
                        FontSize = (double)Application.Current.Resources["DefaultTextSize"],
                        FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                        TextColor = Color.White,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    // The label text comes from BoolValueText, not from Value, so the item
                    // supplies the wording.
                    boolValueTextLabel_ViewReleve.SetBinding(Label.TextProperty, new Binding(path: "BoolValueText"));

                    customTappedStackLayout_ViewReleve.Children.Add(
                        boolValueTextLabel_ViewReleve);

                    frame_ViewReleve.Content = customTappedStackLayout_ViewReleve;

                    grid_globalContainer_gr.Children.Add(
                        frame_ViewReleve,
                        1,
                        0);

                    // The grid is added after the icon, so the title, location and toggle sit
                    // inside the same tappable line as the image.
                    customTappedStackLayout_NewReleve.Children.Add(grid_globalContainer_gr);

                    // The panel stacks the tappable line above the separator.
                    stackLayout_Releve.Children.Add(
                        customTappedStackLayout_NewReleve);

                    // A 2-unit horizontal rule under each row.
                    BoxView boxView_Separator = new BoxView()
                    {
                        HeightRequest = 2,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    // Hidden when IsLast is true, so the final row has no trailing separator.
                    boxView_Separator.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "IsLast") { Converter = (IValueConverter)Application.Current.Resources["NegateBooleanConverter"] });
                    boxView_Separator.BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"];

                    stackLayout_Releve.Children.Add(
                        boxView_Separator);

                    // The swipe view wraps both the line and its separator, so they move together
                    // when swiped.
                    swipeView_item_swipe.Content = stackLayout_Releve;

                    pancakeView_Releve.Content = swipeView_item_swipe;

                    stackLayout_globalLayout.Children.Add(
                        pancakeView_Releve);

                    // ListView templates must produce a Cell, so the finished row is wrapped in a
                    // ViewCell.
                    ViewCell contentCell = new ViewCell();
                    contentCell.View = stackLayout_globalLayout;
                    return contentCell;
                });
                // Stores the template under the key that XAML or code uses to look it up as an
                // item template.
                Add("ListeRelevesTemplate", dataTemplate);
            }
        }
    }
}
