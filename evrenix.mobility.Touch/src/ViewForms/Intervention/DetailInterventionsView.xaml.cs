/*
 * Builds the interventions list's row template in code rather than XAML. Each row is a rounded
 * card holding a tappable horizontal layout: a location icon on the left, and a column with the
 * row's name and its address. Tapping a row runs the page view model's OpenParcCommand, with the
 * row item's Parc as the parameter.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailInterventionsView : ContentPage, IBasePage
    {
		public DetailInterventionsView ()
		{
			// InterventionsListView is created here, so this call must come before the template is
			// assigned or the field would still be null.
			InitializeComponent ();

           
            // The factory runs once for each cell the list creates, so every row gets its own view
            // tree and bindings.
            InterventionsListView.ItemTemplate = new DataTemplate(() =>
            {
                // The source is the page itself, so the path reaches the page's BindingContext.
                // Without it the binding would resolve against the row item, which is each cell's
                // own binding context.
                var OpenPost = new Binding { Path = "BindingContext.OpenParcCommand", Source = this };

                // iOS rows get a fixed height of 125; other platforms are given 0.
                var cell = new ViewCell { Height = Device.RuntimePlatform == Device.iOS ? 125 : 0 };
                
                var pancakeViewCell = new PancakeView
                {
                    Margin = new Thickness(10, 10, 10, 5),
                    Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(10, 10, 10, 10),
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.FillAndExpand
                    
                };

                var stackLayoutContainer = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };

                var stackLayoutTapped = new CustomTappedStackLayout
                {
                    BackgroundColor = Color.White,
                    TappedBackgroundColor = (Color)Application.Current.Resources["RollOver"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10, 5)
                };
                // The command comes from the page's binding context, while the next line's
                // parameter has no source and so binds to the row item's Parc.
                stackLayoutTapped.SetBinding(CustomTappedStackLayout.CommandProperty, OpenPost);
                stackLayoutTapped.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding { Path = "Parc" });

                var ImageAdresse = new Image
                {
                    Source = new FileImageExtension { Path = "localisation_adresse.png" }.ProvideValue(null) as FileImageSource,
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10),
                    VerticalOptions = LayoutOptions.StartAndExpand
                };

                var stackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    IsClippedToBounds=true
                    
                };

                var NameLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 3
                };

                NameLabel.SetBinding(Label.TextProperty, "ParcLibelle");
                // Text and visibility use different paths: ParcLibelle for the text, Parc.Libelle
                // through the app-level converter for visibility.
                NameLabel.SetBinding(IsVisibleProperty, new Binding { Path = "Parc.Libelle", Converter = Application.Current.Resources["StringEmptyBooleanConverter"] as IValueConverter });
                NameLabel.FontFamily = Application.Current.Resources["SemiBoldFont"] as string;
                // An indexer lookup on Resources throws if the key is missing, and the direct
                // casts throw if the stored type differs. The `as` lookups yield null instead.
                NameLabel.FontSize = (double)Application.Current.Resources["MediumTextSize"];
                NameLabel.TextColor = Color.Black;
                NameLabel.VerticalOptions = LayoutOptions.FillAndExpand;

                var NameLabelAdresse = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MaxLines = 2
                };
                // Text and visibility read the same address path through two different app
                // resources.
                NameLabelAdresse.SetBinding(Label.TextProperty, new Binding { Path = "Parc.Adresse.AdresseVilleCodePostal", Converter = Application.Current.Resources["UpperFirstCharConverter"] as IValueConverter });
                NameLabelAdresse.SetBinding(IsVisibleProperty, new Binding { Path = "Parc.Adresse.AdresseVilleCodePostal", Converter = Application.Current.Resources["StringEmptyBooleanConverter"] as IValueConverter });
                NameLabelAdresse.FontFamily = Application.Current.Resources["RegularFont"] as string;
                NameLabelAdresse.FontSize = (double)Application.Current.Resources["DefaultTextSize"];
                NameLabelAdresse.TextColor = (Color)Application.Current.Resources["GrayEvrenix"];
                NameLabelAdresse.VerticalOptions = LayoutOptions.FillAndExpand;

                // Children are stacked in insertion order, so the name sits above the address.
                stackLayout.Children.Add(NameLabel);

                stackLayout.Children.Add(NameLabelAdresse);
                
               
                // Horizontal orientation puts the icon to the left of the text column.
                stackLayoutTapped.Children.Add(ImageAdresse);
                stackLayoutTapped.Children.Add(stackLayout);
                stackLayoutContainer.Children.Add(stackLayoutTapped);
 
                
                // IsClippedToBounds on the card keeps this content inside its rounded corners.
                pancakeViewCell.Content = stackLayoutContainer;
               
                cell.View = pancakeViewCell;
               
                return cell;
               

            });
        }
    }
}
