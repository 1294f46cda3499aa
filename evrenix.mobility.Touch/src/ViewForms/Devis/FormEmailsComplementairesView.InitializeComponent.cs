/*
 * Builds the additional-email page in code. The title bar's back button runs BackCommand, and the
 * header shows the recipient, or a warning when IsDestinataireVisible is false. An entry and a
 * plus button both run AddNewEmailCommand, and the EmailsDataSource list swaps with an empty
 * message on EmailsDataSourceEmpty. A send button runs AddCommand, and resources come through
 * GetResource, page first.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.Touch.ViewModels.Devis;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    public partial class FormEmailsComplementairesView : ContentPage
    {
        /// <summary>
        /// Points at this page and is registered as "page" in the name scope; the email item
        /// template also receives the page as its root.
        /// </summary>
        private FormEmailsComplementairesView page;
        private CustomBorderedEntry email;
        private StackLayout sl_buttons;

        private void InitializeComponent()
        {
            page = this;
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("page", this);
            NavigationPage.SetHasBackButton(this, false);

            var upperFirstConverter = GetResource<IValueConverter>("UpperFirstCharConverter");
            var negateBooleanConverter = GetResource<IValueConverter>("NegateBooleanConverter");
            var mediumTextSize = GetResource<double>("MediumTextSize");
            var regularFont = GetResource<string>("RegularFont");

            // Title bar
            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(35) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(35) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40) }
                },
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix"),
                Margin = Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(0, 0, 15, 0)
                    : new Thickness(0)
            };

            var backLayout = new CustomTappedStackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TappedBackgroundColor = GetResource<Color>("BlueMarineEvrenix"),
                BackgroundColor = GetResource<Color>("BlueEvrenix")
            };
            backLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BackCommand"));
            backLayout.Children.Add(new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = GetFileImage("ic_back.png"),
                Scale = 0.8
            });

            var backFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = backLayout
            };
            Grid.SetColumn(backFrame, 0);
            Grid.SetRow(backFrame, 0);
            titleGrid.Children.Add(backFrame);

            var titleLabel = new Label
            {
                FontSize = GetResource<double>("LargeTextSize"),
                TextColor = Color.White,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstConverter, source: Trad.email));
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            NavigationPage.SetTitleView(this, titleGrid);

            // Main content
            var mainLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 10,
                BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 15,
                Margin = new Thickness(0, 0, 0, 20)
            };

            var toCaptionLabel = new Label
            {
                TextColor = Color.Gray,
                FontSize = mediumTextSize,
                FontFamily = regularFont,
                HorizontalTextAlignment = TextAlignment.End
            };
            toCaptionLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstConverter, stringFormat: "{0} :", source: Trad.a));
            toCaptionLabel.Triggers.Add(CreateEmailsOnlyTrigger());
            Grid.SetColumn(toCaptionLabel, 0);
            Grid.SetRow(toCaptionLabel, 0);
            headerGrid.Children.Add(toCaptionLabel);

            var recipientLabel = new Label
            {
                TextColor = Color.Black,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = mediumTextSize,
                FontFamily = regularFont
            };
            recipientLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDestinataireVisible"));
            var recipientNameSpan = new Span();
            recipientNameSpan.SetBinding(Span.TextProperty, new Binding("Destinataire.NomComplet", converter: upperFirstConverter));
            var recipientEmailSpan = new Span();
            recipientEmailSpan.SetBinding(Span.TextProperty, new Binding("Destinataire.Email", stringFormat: " ({0})"));
            var recipientText = new FormattedString();
            recipientText.Spans.Add(recipientNameSpan);
            recipientText.Spans.Add(recipientEmailSpan);
            recipientLabel.FormattedText = recipientText;
            recipientLabel.Triggers.Add(CreateEmailsOnlyTrigger());
            Grid.SetColumn(recipientLabel, 1);
            Grid.SetRow(recipientLabel, 0);
            headerGrid.Children.Add(recipientLabel);

            var recipientWarningLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = mediumTextSize,
                FontFamily = regularFont
            };
            recipientWarningLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDestinataireVisible", converter: negateBooleanConverter));
            recipientWarningLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstConverter, source: Trad.emails_comp_warning_destinataire));
            recipientWarningLabel.Triggers.Add(CreateEmailsOnlyTrigger());
            Grid.SetColumn(recipientWarningLabel, 1);
            Grid.SetRow(recipientWarningLabel, 0);
            headerGrid.Children.Add(recipientWarningLabel);

            var ccCaptionLabel = new Label
            {
                TextColor = Color.Gray,
                FontSize = mediumTextSize,
                FontFamily = regularFont,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            ccCaptionLabel.SetBinding(Label.TextProperty, new Binding(".", converter: GetResource<IValueConverter>("ToUpperConverter"), stringFormat: "{0} :", source: Trad.mail_cc));
            Grid.SetColumn(ccCaptionLabel, 0);
            Grid.SetRow(ccCaptionLabel, 1);
            headerGrid.Children.Add(ccCaptionLabel);

            var newEmailLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                HeightRequest = 40
            };

            email = new CustomBorderedEntry
            {
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                Keyboard = Keyboard.Email,
                FontSize = mediumTextSize,
                FontFamily = regularFont,
                PlaceholderColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            email.SetBinding(Entry.PlaceholderProperty, new Binding(".", converter: upperFirstConverter, source: Trad.emails_comp_email_placeholder));
            email.SetBinding(Entry.TextProperty, new Binding("NewEmailText"));
            email.SetBinding(Entry.ReturnCommandProperty, new Binding("AddNewEmailCommand"));
            email.Completed += email_Completed;

            var emailFrame = new Frame
            {
                CornerRadius = 10,
                Padding = new Thickness(0),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                Content = email
            };
            newEmailLayout.Children.Add(emailFrame);

            var addEmailButton = new ImageButton
            {
                Source = GetFileImage("plus.png"),
                BackgroundColor = GetResource<Color>("BlueElectriqueEvrenix"),
                CornerRadius = 15,
                HeightRequest = 30,
                Padding = new Thickness(10),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            addEmailButton.SetBinding(ImageButton.CommandProperty, new Binding("AddNewEmailCommand"));
            newEmailLayout.Children.Add(addEmailButton);

            Grid.SetColumn(newEmailLayout, 1);
            Grid.SetRow(newEmailLayout, 1);
            headerGrid.Children.Add(newEmailLayout);

            mainLayout.Children.Add(headerGrid);

            var listLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var emailsList = new CustomCleanListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None
            };
            emailsList.SetBinding(VisualElement.IsVisibleProperty, new Binding("EmailsDataSourceEmpty", converter: negateBooleanConverter));
            emailsList.SetBinding(VisualElement.IsEnabledProperty, new Binding("EmailsDataSourceEmpty", converter: negateBooleanConverter));
            emailsList.SetBinding(ListView.ItemsSourceProperty, new Binding("EmailsDataSource", BindingMode.OneWay));
            var emailItemTemplate = new EmailItemTemplate { root = this, parentValues = new object[] { this } };
            emailsList.ItemTemplate = new DataTemplate(emailItemTemplate.LoadDataTemplate);
            listLayout.Children.Add(emailsList);

            var emptyLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("EmailsDataSourceEmpty"));

            var emptyLabel = new Label
            {
                FontFamily = GetResource<string>("SemiBoldFont"),
                FontSize = GetResource<double>("TextHeaderSize"),
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 50)
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperFirstConverter, source: Trad.aucun_element));
            emptyLayout.Children.Add(emptyLabel);
            listLayout.Children.Add(emptyLayout);

            mainLayout.Children.Add(listLayout);

            sl_buttons = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                MinimumHeightRequest = 50,
                Padding = new Thickness(0)
            };

            var buttonsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("LightGrayEvrenix"),
                HeightRequest = 50
            };

            var sendButton = new Button
            {
                Style = GetResource<Style>("buttonOK")
            };
            sendButton.SetBinding(Button.TextProperty, new Binding(".", converter: upperFirstConverter, source: Trad.envoyer));
            sendButton.SetBinding(Button.CommandProperty, new Binding("AddCommand"));
            Grid.SetColumn(sendButton, 0);
            buttonsGrid.Children.Add(sendButton);

            sl_buttons.Children.Add(buttonsGrid);
            mainLayout.Children.Add(sl_buttons);

            Content = mainLayout;
        }

        private T GetResource<T>(string key)
        {
            // Page resources win over application resources; a key missing from both makes the
            // indexer throw, and a value of another type fails the cast.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        private static FileImageSource GetFileImage(string path)
        {
            // Goes through the markup extension so the path resolves as a file image would in
            // XAML.
            IMarkupExtension<FileImageSource> extension = new FileImageExtension { Path = path };
            return extension.ProvideValue(null);
        }

        /// <summary>
        /// Hides the label it is added to whenever EmailsOnly is true.
        /// </summary>
        private static DataTrigger CreateEmailsOnlyTrigger()
        {
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("EmailsOnly"),
                Value = true
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            return trigger;
        }
    }
}
