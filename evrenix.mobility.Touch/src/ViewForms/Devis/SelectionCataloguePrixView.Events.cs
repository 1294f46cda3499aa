/*
 * Ties a price-catalogue selection view model to app-wide MessagingCenter events and builds the
 * list item template in code. BindViewModelAndSubscribe creates the view model, makes it the
 * binding context, and subscribes to camera-scan results, back navigation and NFC tags. Barcode
 * and NFC reads are queued to the UI thread and forwarded to view model commands or methods. The
 * NFC subscription is renewed on every appearing and dropped on disappearing, while the scan and
 * back subscriptions are removed only by the OnDisappear overloads. The item template resolves
 * fonts, colours, converters and styles through FindResource, which checks page resources before
 * application resources.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Engine;
using Acr.UserDialogs;
using evrenix.mobility.Touch.ViewModels.Devis;
using Plugin.NFC;
using System.ComponentModel;
using evrenix.mobility.Touch.Cultures;
using Xamarin.Essentials;
using Newtonsoft.Json;
using ZXing.Mobile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.PancakeView;
using evrenix.mobility.Touch.CustomControls;
using Xamarin.CommunityToolkit.Extensions;
using evrenix.mobility.Touch.Extensions;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    public partial class SelectionCataloguePrixView : ContentPage, IBasePage
    {
        /// <summary>
        /// Null until BindViewModelAndSubscribe runs; every handler below dereferences it, so that
        /// method must run before any message, barcode or back press reaches the page.
        /// </summary>
        SelectionCataloguePrixViewModel vm;

        /// <summary>
        /// Also registers the NFC handler; OnAppearing then removes it and adds it again, which
        /// leaves a single NFC handler while the page is shown.
        /// </summary>
        private void BindViewModelAndSubscribe()
        {
            vm = new SelectionCataloguePrixViewModel(Navigation);
            BindingContext = vm;
            MessagingCenter.Subscribe<App, SearchData>(this, AppEvents.CameraScanResultKey, (sender, searchData) =>
            {
                // A null scan result is ignored rather than passed to the command.
                if (searchData != null)
                    vm.GoAfterScanCommand.Execute(searchData);
            });
            // The back event pops only the top page of the view model's navigation stack.
            MessagingCenter.Subscribe<App>(this, AppEvents.BackEventKey, async (sender) => await vm.Navigation.PopAsync());

            MessagingCenter.Subscribe<App, ZenriVanNfc>(this, AppEvents.NfcControlKey, (sender, zenriVan) => {
                
                this.OnNfcControl(zenriVan);
            });
            App.NewSearchData = null;
            MessagingCenter.Unsubscribe<App>(this, AppEvents.CloseCameraKey);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Unsubscribing first keeps repeated appearances from stacking NFC handlers, so each
            // tag is handled once.
            MessagingCenter.Unsubscribe<App, ZenriVanNfc>(this, AppEvents.NfcControlKey);
            MessagingCenter.Subscribe<App, ZenriVanNfc>(this, AppEvents.NfcControlKey, (sender, zenriVan) => this.OnNfcControl(zenriVan));
           
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // While another page covers this one, NFC tags are not routed here.
            MessagingCenter.Unsubscribe<App, ZenriVanNfc>(this, AppEvents.NfcControlKey);
        }

        #region Events


        private async void ImageButtonCode_Released(object sender, EventArgs e)
        {
            var page = new NewSearchView();
            await NavigationService.PushAsync(page);
        }

        #endregion

        #region Templates

        /// <summary>
        /// Each cell is a three-column grid: a 35-unit image, a star-width column with title,
        /// manufacturer reference and description, and an 80-unit code badge. Every child sits in
        /// row 0; the 1-unit and auto rows hold nothing from this template.
        /// </summary>
        private DataTemplate CreateArticleItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var imageArticle = new Image
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 25,
                    HeightRequest = 25
                };
                imageArticle.SetBinding(Image.SourceProperty, "ImageUrl");
                Grid.SetColumn(imageArticle, 0);
                Grid.SetRow(imageArticle, 0);

                var labelTitle = new Label
                {
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize"),
                    TextColor = (Color)FindResource("BlueElectriqueEvrenix")
                };
                labelTitle.SetBinding(Label.TextProperty, "Title");

                var labelRefFabricant = new Label
                {
                    FontFamily = (string)FindResource("SemiBoldFont")
                };
                // Text and visibility both bind to RefFabricant through converters, so the label's
                // content and its visibility depend on the same value.
                labelRefFabricant.SetBinding(Label.TextProperty, new Binding("RefFabricant", converter: (IValueConverter)FindResource("ToUpperConverter")));
                labelRefFabricant.SetBinding(VisualElement.IsVisibleProperty, new Binding("RefFabricant", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                var labelDescriptionTitle = new Label
                {
                    TextColor = (Color)FindResource("GrayEvrenix"),
                    FontSize = (double)FindResource("SmallTextSize"),
                    Margin = new Thickness(0, 4, 0, 0)
                };
                // The path "." with Trad.description as source shows a fixed localized caption in
                // upper case. Its visibility follows the item's Description, as labelDescription
                // does, so caption and body appear together.
                labelDescriptionTitle.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("ToUpperConverter"), source: Trad.description));
                labelDescriptionTitle.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                var labelDescription = new Label
                {
                    TextColor = Color.Black,
                    FontSize = (double)FindResource("MediumTextSize")
                };
                labelDescription.SetBinding(Label.TextProperty, "Description");
                labelDescription.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));

                var stackInfos = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    Children = { labelTitle, labelRefFabricant, labelDescriptionTitle, labelDescription }
                };
                Grid.SetColumn(stackInfos, 1);
                Grid.SetRow(stackInfos, 0);

                var labelCode = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White
                };
                labelCode.SetBinding(Label.TextProperty, "Code");

                var frameCode = new Frame
                {
                    Padding = new Thickness(5),
                    IsClippedToBounds = false,
                    HasShadow = false,
                    CornerRadius = 10,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = (Color)FindResource("GrayEvrenix"),
                    Content = labelCode
                };
                Grid.SetColumn(frameCode, 2);
                Grid.SetRow(frameCode, 0);

                var gridArticle = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(35) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(80) }
                    },
                    Style = (Style)FindResource("style_list_item_rich_grid"),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = new GridLength(1) },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                gridArticle.Children.Add(imageArticle);
                gridArticle.Children.Add(stackInfos);
                gridArticle.Children.Add(frameCode);

                var tappedLayout = new CustomTappedStackLayout
                {
                    Style = (Style)FindResource("style_list_item_stackLayout")
                };
                // The cell's binding context is the list item, so the source is the page itself to
                // reach the view model's SelectArticleCommand; the "." parameter hands over the
                // tapped item.
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.SelectArticleCommand", source: this));
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, ".");
                tappedLayout.Children.Add(gridArticle);

                var frameItem = new Frame
                {
                    Style = (Style)FindResource("style_list_item_frame"),
                    Content = tappedLayout
                };

                return new ViewCell { View = frameItem };
            });
        }

        /// <summary>
        /// Page-level Resources win over application resources with the same key. A key found in
        /// neither falls through to the application dictionary's indexer, and each caller's cast
        /// assumes the stored value has the expected type.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        #endregion


        /// <summary>
        /// The scanned code fills Code, NumSearch, Titre and TitreRaccourci alike, and the search
        /// is flagged as a camera scan before going to GoAfterScanCommand.
        /// </summary>
        public void OnBarcode(string code, string symbo_type)
        {
            // Queued on the UI thread; OnBarcode returns before the command runs.
            this.Dispatcher.BeginInvokeOnMainThread(() =>
            {
                var searchData = new SearchData
                {
                    Code = code,
                    NumSearch = code,
                    Titre = code,
                    TitreRaccourci = code,
                    IsTypeScan = true,
                    IsCamera = true
                };
                vm.GoAfterScanCommand.Execute(searchData);
            });
        }

        public void OnNfcControl(ZenriVanNfc zenriVan)
        {
            this.Dispatcher.BeginInvokeOnMainThread(() =>
            {
                // Tags with a null TAGID are dropped without feedback.
                if (zenriVan.TAGID != null)
                {
                    vm.TrouverArticleNfcSingleton(zenriVan.TAGID);
                }
            });
        }

        public void OnBackHome()
        {
            // The returned task is discarded, so this method returns before navigation to the root
            // completes.
            _ = vm.Navigation.PopToRootAsync();
        }

        public void OnMiseEnVeille()
        {
        }


        /// <summary>
        /// Returning true suppresses the platform's default back handling; leaving the page is up
        /// to GoBackCommand.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            vm.GoBackCommand.Execute(null);
            return true;
        }

        /// <summary>
        /// Both overloads remove the scan and back subscriptions; the NFC subscription is handled
        /// by OnDisappearing instead.
        /// </summary>
        public void OnDisappear(NavigatedFromEventArgs e)
        {
            MessagingCenter.Unsubscribe<App, SearchData>(this, AppEvents.CameraScanResultKey);
            MessagingCenter.Unsubscribe<App>(this, AppEvents.BackEventKey);
        }

        public void OnDisappear(NavigatedToEventArgs e)
        {
            MessagingCenter.Unsubscribe<App, SearchData>(this, AppEvents.CameraScanResultKey);
            MessagingCenter.Unsubscribe<App>(this, AppEvents.BackEventKey);
        }

    }
}
