/*
 * Builds in code a card with two rows for a quote line: an equipment-assignment row with icon,
 * title and clear button, and a purchase/sale type picker. Visibility, enabled state and required
 * markers follow the bound Personnalisation settings. The bindings read the view's BindingContext,
 * not the view model stored by the constructor. Picker selection changes go to OnModification,
 * which compares the chosen item's Id with the line's current type.
 */
using System;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormLigneDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormLigneDevisTypeAchatVente : ContentView
    {
        /// <summary>
        /// Named handles to the sections and the picker built in InitializeComponent, kept as
        /// fields so other members of this partial class can reach them.
        /// </summary>
        private StackLayout typeValiditeVente;
        private CustomTappedStackLayout Nature;
        private StackLayout uniteAchatVente;
        private Picker TypeAchatVentePicker;

        public FormLigneDevisTypeAchatVente()
        {
            InitializeComponent();
        }

        private ViewModels.Devis.FormLigneDevis.FormLigneDevisViewModel _currentViewModel;

        /// <summary>
        /// Chains to this() so the view is built before the view model is stored for
        /// OnModification.
        /// </summary>
        public FormLigneDevisTypeAchatVente(ViewModels.Devis.FormLigneDevis.FormLigneDevisViewModel vm) : this()
        {
            _currentViewModel = vm;
        }

        /// <summary>
        /// A type picked other than the line's own marks the form as modified.
        /// </summary>
        private void OnModification(object sender, EventArgs e)
        {
            // With the parameterless constructor or with no selection (index -1), nothing is
            // flagged and the list is never indexed.
            if (_currentViewModel == null || _currentViewModel.TypeAchatVenteIndex < 0) return;
            // Example: the line's type is 3 and the user picks Id 5, so the flag is set; picking
            // Id 3 again does not clear it.
            if (_currentViewModel.TypeAchatVenteDataSource[_currentViewModel.TypeAchatVenteIndex].Id != _currentViewModel.TypeAchatVente)
                _currentViewModel.HasModificationFormulaire = true;
        }

        /// <summary>
        /// Throws if the key is absent from application resources or the cast fails.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private static DataTrigger CreateTrigger(Type targetType, BindingBase binding, object value, BindableProperty property, object setterValue)
        {
            var trigger = new DataTrigger(targetType) { Binding = binding, Value = value };
            // Each trigger made here has one setter; the frame's hidden trigger needs three and is
            // built directly.
            trigger.Setters.Add(new Setter { Property = property, Value = setterValue });
            return trigger;
        }

        /// <summary>
        /// Builds the whole view in code; Visible, ReadOnly and Required per field come from the
        /// bound Personnalisation settings, and missing resource keys throw on lookup.
        /// </summary>
        private void InitializeComponent()
        {
            var frame = new Frame
            {
                Style = Resource<Style>("roundedFrame"),
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 10)
            };
            var hiddenTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Personnalisation.TypeAchatVente.Visible"),
                Value = "False"
            };
            hiddenTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            hiddenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            hiddenTrigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d });
            frame.Triggers.Add(hiddenTrigger);

            typeValiditeVente = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // Equipment assignment row
            Nature = new CustomTappedStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 10),
                BackgroundColor = Color.White,
                TappedBackgroundColor = Resource<Color>("GrisClair4")
            };
            Nature.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("SelectImputationParcCommand"));
            Nature.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.ImputationParc.Visible"));
            Nature.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.ImputationParc.ReadOnly", converter: Resource<IValueConverter>("NegateBooleanConverter")));

            var parcLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                BackgroundColor = Color.Transparent
            };

            var parcHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var parcLegend = new Label();
            parcLegend.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("ToUpperConverter"), source: Trad.parc));
            parcLegend.Style = Resource<Style>("formLegend");
            parcHeader.Children.Add(parcLegend);

            var parcRequired = new Label { Text = "* " };
            parcRequired.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.ImputationParc.Required"));
            parcRequired.Style = Resource<Style>("formLegend");
            parcRequired.Triggers.Add(CreateTrigger(typeof(Label),
                new Binding("ImputationParc", converter: Resource<IValueConverter>("StringEmptyBooleanConverter")),
                "False", Label.TextColorProperty, Resource<object>("FormNotValidColor")));
            parcHeader.Children.Add(parcRequired);
            parcLayout.Children.Add(parcHeader);

            var parcGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 30 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 45 }
                },
                BackgroundColor = Color.Transparent,
                Style = Resource<Style>("style_list_item_grid_icon"),
                // A collection of its own: the style's one is shared by the grids on screen, and
                // this section is built on a worker thread.
                RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto } },
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            parcGrid.Triggers.Add(CreateTrigger(typeof(Grid),
                new Binding("IconeImputationParc", converter: Resource<IValueConverter>("StringEmptyBooleanConverter")),
                "False", Grid.ColumnDefinitionsProperty,
                new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = 0 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 0 }
                }));

            var parcIcon = new Image();
            parcIcon.SetBinding(Image.SourceProperty, new Binding("IconeImputationParc"));
            Grid.SetColumn(parcIcon, 0);
            Grid.SetRow(parcIcon, 0);
            parcIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("ImputationParc", converter: Resource<IValueConverter>("StringEmptyBooleanConverter")));
            parcIcon.WidthRequest = Resource<double>("medium_iconParc_size");
            parcIcon.HeightRequest = Resource<double>("medium_iconParc_size");
            parcIcon.HorizontalOptions = LayoutOptions.Start;
            parcIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            parcIcon.BackgroundColor = Color.Transparent;
            parcIcon.Triggers.Add(CreateTrigger(typeof(Image),
                new Binding("Personnalisation.ImputationParc.ReadOnly"),
                "True", VisualElement.OpacityProperty, 0.5));
            parcGrid.Children.Add(parcIcon);

            var parcTitle = new Label();
            parcTitle.SetBinding(Label.TextProperty, new Binding("TitleImputationParc"));
            Grid.SetColumn(parcTitle, 1);
            Grid.SetRow(parcTitle, 0);
            parcTitle.TextColor = Color.Black;
            parcTitle.BackgroundColor = Color.Transparent;
            parcTitle.FontSize = Resource<double>("MediumTextSize");
            parcTitle.FontFamily = Resource<string>("RegularFont");
            parcTitle.HorizontalOptions = LayoutOptions.FillAndExpand;
            parcTitle.LineBreakMode = LineBreakMode.WordWrap;
            parcTitle.MaxLines = 4;
            parcTitle.VerticalOptions = LayoutOptions.Center;
            parcTitle.HorizontalTextAlignment = TextAlignment.Start;
            parcTitle.Triggers.Add(CreateTrigger(typeof(Label),
                new Binding("ImputationParc", converter: Resource<IValueConverter>("StringEmptyBooleanConverter")),
                "False", Label.TextColorProperty, Color.LightGray));
            parcTitle.Triggers.Add(CreateTrigger(typeof(Label),
                new Binding("Personnalisation.ImputationParc.ReadOnly"),
                "True", Label.TextColorProperty, Color.LightGray));
            parcGrid.Children.Add(parcTitle);

            var clearFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                CornerRadius = 5f,
                TranslationX = 6,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(clearFrame, 2);
            Grid.SetRow(clearFrame, 0);
            clearFrame.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
            {
                Converter = Resource<IMultiValueConverter>("AllTrueMultiConverter"),
                Bindings =
                {
                    new Binding("Personnalisation.ImputationParc.ReadOnly", converter: Resource<IValueConverter>("NegateBooleanConverter")),
                    new Binding("Personnalisation.ImputationParc.Required", converter: Resource<IValueConverter>("NegateBooleanConverter")),
                    new Binding("ImputationParc", converter: Resource<IValueConverter>("StringEmptyBooleanConverter"))
                }
            });

            var clearButton = new CustomTappedStackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                TappedBackgroundColor = Resource<Color>("GrisClair4"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(7)
            };
            clearButton.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("ClearImputationParcCommand"));

            var clearImage = new Image
            {
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "croix_cercle_plein" }).ProvideValue(null),
                HeightRequest = Resource<double>("medium_iconParc_size"),
                BackgroundColor = Color.Transparent
            };
            clearButton.Children.Add(clearImage);
            clearFrame.Content = clearButton;
            parcGrid.Children.Add(clearFrame);
            parcLayout.Children.Add(parcGrid);
            Nature.Children.Add(parcLayout);

            var parcArrow = new Label
            {
                Style = Resource<Style>("fa-angle-right"),
                TextColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            parcArrow.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
            {
                Converter = Resource<IMultiValueConverter>("AllTrueMultiConverter"),
                Bindings =
                {
                    new Binding("Personnalisation.ImputationParc.ReadOnly", converter: Resource<IValueConverter>("NegateBooleanConverter")),
                    new Binding("ImputationParc", converter: Resource<IValueConverter>("StringIsNullOrEmptyConverter"))
                }
            });
            Nature.Children.Add(parcArrow);
            typeValiditeVente.Children.Add(Nature);

            var separator = new BoxView();
            separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.ImputationParc.Visible"));
            separator.HeightRequest = 1;
            separator.HorizontalOptions = LayoutOptions.FillAndExpand;
            separator.BackgroundColor = Resource<Color>("LightGrayEvrenix");
            separator.Margin = new Thickness(0);
            typeValiditeVente.Children.Add(separator);

            // Purchase/sale type row
            uniteAchatVente = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 10, 20, 5),
                BackgroundColor = Color.White,
                Spacing = 0
            };

            var typeHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var typeLegend = new Label();
            typeLegend.SetBinding(Label.TextProperty, new Binding(".", converter: Resource<IValueConverter>("ToUpperConverter"), source: Trad.type));
            typeLegend.Style = Resource<Style>("formLegend");
            typeHeader.Children.Add(typeLegend);

            var typeRequired = new Label { Text = "* " };
            typeRequired.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.TypeAchatVente.Required"));
            typeRequired.Style = Resource<Style>("formLegend");
            typeRequired.Triggers.Add(CreateTrigger(typeof(Label),
                new Binding("TypeAchatVenteIndex", converter: Resource<IValueConverter>("PickerRequiredConverter")),
                "False", Label.TextColorProperty, Resource<object>("FormNotValidColor")));
            typeHeader.Children.Add(typeRequired);
            uniteAchatVente.Children.Add(typeHeader);

            TypeAchatVentePicker = new Picker { IsTabStop = true };
            TypeAchatVentePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("TypeAchatVenteDataSource"));
            TypeAchatVentePicker.SetBinding(Picker.SelectedIndexProperty, new Binding("TypeAchatVenteIndex"));
            TypeAchatVentePicker.ItemDisplayBinding = new Binding("Title");
            TypeAchatVentePicker.SetBinding(Picker.TitleProperty, new Binding(".", converter: Resource<IValueConverter>("UpperFirstCharConverter"), source: Trad.select_type_achat_vente));
            TypeAchatVentePicker.TitleColor = Color.LightGray;
            TypeAchatVentePicker.TextColor = Color.Black;
            TypeAchatVentePicker.FontSize = Resource<double>("MediumTextSize");
            TypeAchatVentePicker.IsVisible = true;
            TypeAchatVentePicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.TypeAchatVente.ReadOnly", converter: Resource<IValueConverter>("NegateBooleanConverter")));
            TypeAchatVentePicker.FontFamily = Resource<string>("RegularFont");
            TypeAchatVentePicker.SelectedIndexChanged += OnModification;
            TypeAchatVentePicker.Triggers.Add(CreateTrigger(typeof(Picker),
                new Binding("Personnalisation.TypeAchatVente.ReadOnly"),
                "True", Picker.TextColorProperty, Color.LightGray));
            uniteAchatVente.Children.Add(TypeAchatVentePicker);
            typeValiditeVente.Children.Add(uniteAchatVente);

            frame.Content = typeValiditeVente;
            Content = frame;
        }
    }
}
