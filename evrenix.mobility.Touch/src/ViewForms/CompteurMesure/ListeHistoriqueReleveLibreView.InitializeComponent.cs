/*
 * Builds the page in code: a title bar with back and search buttons, a search zone that starts at
 * zero height, and a history list that swaps with an empty message based on DataSourceEmpty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;
using Microsoft.AppCenter.Crashes;
using System;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    public partial class ListeHistoriqueReleveLibreView : ContentPage, IBasePage
    {
        /// <summary>
        /// Also assigns the SearchZone, search, SearchBar and content fields while building the
        /// view tree.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasBackButton(this, false);

            Grid tittleScreen = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = 35 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 35 }
                },
                RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = 40 } },
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"],
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0, 0, 0, 0)
            };

            CustomControls.CustomTappedStackLayout backButton = new CustomControls.CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = (Color)Application.Current.Resources["BlueMarineEvrenix"],
                BackgroundColor = (Color)Application.Current.Resources["BlueEvrenix"],
                Children =
                {
                    new Image
                    {
                        Margin = new Thickness(0),
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                        Source = ((IMarkupExtension<FileImageSource>)new Extensions.FileImageExtension() { Path = "ic_back.png" }).ProvideValue(null),
                        Scale = 0.8
                    }
                }
            };
            backButton.SetBinding(CustomControls.CustomTappedStackLayout.CommandProperty, "BackCommand");

            Frame frameBtnBack = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = backButton
            };
            tittleScreen.Children.Add(frameBtnBack, 0, 0);

            var Label_title = new Label
            {
                FontSize = (double)Application.Current.Resources["LargeTextSize"],
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Label_title.SetBinding(Label.TextProperty, new Binding { Path = "Title", Converter = (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"] });
            tittleScreen.Children.Add(Label_title, 1, 0);

            TapGestureRecognizer searchTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };
            searchTap.Tapped += onVisibleSearch;

            Frame frameBtnSearch = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = new CustomControls.CustomTappedStackLayout
                {
                    Padding = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TappedBackgroundColor = (Color)Application.Current.Resources["BlueMarineEvrenix"],
                    BackgroundColor = (Color)Application.Current.Resources["BlueEvrenix"],
                    GestureRecognizers =
                    {
                        searchTap
                    },
                    Children =
                    {
                        new Image
                        {
                            Source = ((IMarkupExtension<FileImageSource>)new Extensions.FileImageExtension() { Path = "ic_search.png" }).ProvideValue(null),
                            Scale = 0.8
                        }
                    }
                }
            };
            tittleScreen.Children.Add(frameBtnSearch, 2, 0);

            //ajouter le titleview dans le navigationpage
            NavigationPage.SetTitleView(this, tittleScreen);

            DataTemplate itemTemplate = new DataTemplate(() =>
            {
                Grid layout_content = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = 50 },
                        new RowDefinition { Height = 30 }
                    },
                    ColumnSpacing = 30,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"]
                };

                CustomControls.CustomTappedStackLayout itemButton = new CustomControls.CustomTappedStackLayout
                {
                    TappedBackgroundColor = (Color)Application.Current.Resources["BlueMarineEvrenix"],
                    BackgroundColor = (Color)Application.Current.Resources["BlueEvrenix"],
                    Padding = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        new Image
                        {
                            Margin = new Thickness(0),
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Start,
                            Source = ((IMarkupExtension<FileImageSource>)new Extensions.FileImageExtension() { Path = "ico_arrow-left.png" }).ProvideValue(null),
                            Scale = 0.8
                        }
                    }
                };
                itemButton.SetBinding(CustomControls.CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.DataCommand", source: this));

                Frame item = new Frame()
                {
                    HasShadow = false,
                    Padding = new Thickness(0),
                    CornerRadius = 5,
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.Transparent,
                    IsClippedToBounds = true,
                    Content = itemButton
                };
                layout_content.Children.Add(item, 0, 0);


                Label text_item = new Label()
                {
                    Margin = new Thickness(0),

                    FontSize = (double)Application.Current.Resources["TextHeaderSize"],
                    FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                    TextColor = Color.Gray,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                text_item.SetBinding(Label.TextProperty, new Binding { Path = "Source", Converter = (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"] });
                layout_content.Children.Add(text_item, 1, 0);

                TapGestureRecognizer detailsTap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                };
                detailsTap.Tapped += visibleDetailsFrame;

                Frame frameDetails = new Frame()
                {
                    HasShadow = false,
                    Padding = new Thickness(0),
                    CornerRadius = 5,
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.Transparent,
                    IsClippedToBounds = true,
                    Content = new CustomControls.CustomTappedStackLayout()
                    {
                        TappedBackgroundColor = (Color)Application.Current.Resources["BlueMarineEvrenix"],
                        BackgroundColor = (Color)Application.Current.Resources["BlueEvrenix"],
                        GestureRecognizers =
                        {
                            detailsTap
                        },
                        Padding = new Thickness(5),
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            new Image
                            {
                                Margin = new Thickness(0),
                                HorizontalOptions = LayoutOptions.Start,
                                VerticalOptions = LayoutOptions.Start,
                                Source = ((IMarkupExtension<FileImageSource>)new Extensions.FileImageExtension() { Path = "ic_search.png" }).ProvideValue(null),
                                Scale = 0.8
                            }
                        }

                    }
                };
                layout_content.Children.Add(frameDetails, 2, 0);

                return new ViewCell { View = layout_content };
            });
            Resources.Add("template-item", itemTemplate);

            SearchZone = new Xamarin.Forms.PancakeView.PancakeView
            {
                HeightRequest = 0,
                CornerRadius = new CornerRadius(0, 0, 10, 10)
            };

            search = new CustomControls.CustomSearchBarWithIcon
            {
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                FontSize = (double)Application.Current.Resources["MediumTextSize"],
                FontFamily = (string)Application.Current.Resources["RegularFont"],
                PlaceholderColor = Color.LightGray,
                CancelButtonColor = Color.Gray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            search.TextChanged += Search_TextChanged;
            search.SetBinding(Xamarin.Forms.SearchBar.TextProperty, "SearchText");
            search.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Trad.recherche_liste));

            SearchBar = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                Spacing = 4,
                BackgroundColor = (Color)Application.Current.Resources["BlueElectriqueEvrenix"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,

                Children =
                {
                    new Frame
                    {
                        CornerRadius = 10
                        , Padding = new Thickness(0)
                        , HasShadow = false
                        , IsClippedToBounds = true
                        , Content = search
                    }
                }
            };
            SearchZone.Content = SearchBar;

            ActivityIndicator loadingIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Color = (Color)Application.Current.Resources["BlueElectriqueEvrenix"]
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            CustomControls.CustomCleanListView historyList = new CustomControls.CustomCleanListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["style_list_container"],
                ItemTemplate = itemTemplate
            };
            historyList.SetBinding(ListView.ItemsSourceProperty, new Binding() { Mode = BindingMode.OneWay, Path = "HistoryDataSource" });
            historyList.SetBinding(VisualElement.IsVisibleProperty, new Binding() { Path = "DataSourceEmpty", Converter = (IValueConverter)Application.Current.Resources["NegateBooleanConverter"] });

            Label emptyLabel = new Label
            {
                Margin = new Thickness(0, 50),
                FontSize = (double)Application.Current.Resources["TextHeaderSize"],
                FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Trad.aucun_element));

            StackLayout emptyZone = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions  = LayoutOptions.FillAndExpand,
                VerticalOptions  = LayoutOptions.FillAndExpand,
                Children =
                {
                    emptyLabel
                }
            };
            emptyZone.SetBinding(VisualElement.IsVisibleProperty, "DataSourceEmpty");

            content = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Children =
                {
                    loadingIndicator,
                    historyList,
                    emptyZone
                }
            };

            StackLayout mainLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"],
                Spacing = 0,
                Children =
                {
                    SearchZone,
                    content
                }
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            AbsoluteLayout layout = new AbsoluteLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"],
                Children =
                {
                    mainLayout
                }
            };
            Content = layout;
        }
    }
}
