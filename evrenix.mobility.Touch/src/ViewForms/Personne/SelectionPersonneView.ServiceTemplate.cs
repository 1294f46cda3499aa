/*
 * Code-behind for a person-selection page: each time the page appears it runs the bound view
 * model's LoadCommand, and it builds in code a cell template for service rows. Each row is a
 * tappable layout whose command comes from the page's own binding context, while its texts,
 * visibility and enabled state bind to the row item.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Personne;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Personne
{
    public partial class SelectionPersonneView : ContentPage, IBasePage
    {
        #region Constructeur

        /// <summary>
        /// The view model is assigned only after InitializeComponent; when null is passed, the
        /// binding context stays unset until something else sets it.
        /// </summary>
        public SelectionPersonneView(SelectionPersonneViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }

        /// <summary>
        /// The page NavigationService builds for SelectionPersonneViewModel, which binds it after.
        /// </summary>
        public SelectionPersonneView() : this(null)
        {
        }

        #endregion

        #region Evènements

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loading runs on every appearance, so coming back to the page reloads it; a missing
            // or differently typed context skips loading.
            if (null != BindingContext && BindingContext is SelectionPersonneViewModel)
            {
                (BindingContext as SelectionPersonneViewModel).LoadCommand.Execute(null);
            }
        }

        private DataTemplate CreateServiceTemplate()
        {
            // The factory lambda runs once for each cell the list creates, so every row gets its
            // own controls and bindings.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();

                // On Android, -1 leaves the row height to its content; iOS gets a fixed 70, and
                // other platforms keep the default.
                if (Device.RuntimePlatform == Device.Android)
                {
                    cell.Height = -1;
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    cell.Height = 70;
                }

                var tappedLayout = new CustomTappedStackLayout();
                // The cell's own context is the row item, so the page is used as the source to
                // reach the view model's command.
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.SelectServiceCommand", source: this));
                tappedLayout.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
                // The "." path passes the whole row item to the command.
                tappedLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, ".");

                var headerLayout = new StackLayout
                {
                    Style = (Style)FindResource("style_list_groupHeader_stackLayout"),
                    Spacing = 0
                };

                var headingLabel = new Label
                {
                    TextColor = (Color)FindResource("BlueElectriqueEvrenix"),
                    FontFamily = (string)FindResource("SemiBoldFont"),
                    FontSize = (double)FindResource("MediumTextSize")
                };
                headingLabel.SetBinding(Label.TextProperty, "Heading");
                headerLayout.Children.Add(headingLabel);

                var serviceLabel = new Label
                {
                    TextColor = (Color)FindResource("GrayEvrenix"),
                    FontFamily = (string)FindResource("RegularFont"),
                    FontSize = (double)FindResource("MediumTextSize")
                };
                serviceLabel.SetBinding(Label.TextProperty, "Service");
                // The service label's visibility comes from the converter applied to the same
                // Service value.
                serviceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Service", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
                headerLayout.Children.Add(serviceLabel);

                tappedLayout.Children.Add(headerLayout);
                cell.View = tappedLayout;

                return cell;
            });
        }

        #endregion
    }
}
