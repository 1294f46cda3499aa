/*
 * Holds the child pages of the parc record screen and switches which one is shown. Each page is
 * built lazily by its property on first read and then reused. A tap on a menu option raises
 * SelectionChanged, which goes to Handle_ParcElementSelectionChanged only while the screen is
 * visible, because OnAppearing subscribes the handler and OnDisappearing removes it. That handler
 * matches the option's Description against localized titles and sets CurrentPage. The file also
 * builds a contact row in code, with its look taken from page or application resources and its
 * commands bound to the page's view model.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Serialization;

using evrenix.mobility.core.Models;
using evrenix.mobility.Touch.ViewForms.Base;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc;
using Type = System.Type;

using evrenix.mobility.Touch.ViewForms.Parc.Trf;

using evrenix.mobility.Touch.ViewForms.Parc.FormParc.TabContact;
using evrenix.mobility.core.ViewModels.Parc.FicheParc;
using evrenix.mobility.Touch.ViewForms.Components.SfPdfViewerCustom;
using evrenix.mobility.Touch.Cultures;
using Rg.Plugins.Popup.Extensions;
using evrenix.mobility.Touch.ViewForms.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using evrenix.mobility.core;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.core.Helpers;
using evrenix.mobility.Touch.ViewForms.Components;
using PancakeView = Xamarin.Forms.PancakeView;
using Task = System.Threading.Tasks.Task;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc.TabTechniqueExploitation;
using evrenix.mobility.core.Models.Pdf;
using System.IO;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc.TabTechniqueExploitation.Tag;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc.TabTechniqueExploitation.ModCharg;
using evrenix.mobility.Touch.ViewForms.Parc.FormParc.TabTechniqueExploitation.AccordCommunal;
using evrenix.mobility.Touch.ViewForms.Components.Menu;
using evrenix.mobility.core.ViewModels.Base;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    public partial class FicheParcView : CustomTabbedPage, IBasePage
    {

        /// <summary>
        /// Backing field for PSummaryPage. It stays null until the getter first runs, and that
        /// getter creates the page.
        /// </summary>
        private ParcSummaryView pSummaryPage;
        /// <summary>
        /// Lazy accessor. The first read creates the summary page and later reads return the same
        /// instance. Assigning null through the setter makes the next read create a new page.
        /// </summary>
        public ParcSummaryView PSummaryPage
        {
            get
            {
                if (pSummaryPage == null)
                {

                    pSummaryPage = new ParcSummaryView();

                }
                return pSummaryPage;
            }
            set
            {
                pSummaryPage = value;
            }
        }

        /// <summary>
        /// Backing field for TechniqueExploitationPage. It follows the same lazy pattern as the
        /// summary page: null until first read, then cached.
        /// </summary>
        private TechExploitationParc techPage;

        public TechExploitationParc TechniqueExploitationPage
        {
            get
            {
                if (techPage == null)
                {
                    techPage = new TechExploitationParc();
                }
                return techPage;
            }
            set
            {
                techPage = value;
            }
        }

        private FormParcView formPage;

        public FormParcView FormulairePage
        {
            get
            {
                if (formPage == null)
                {
                    formPage = new FormParcView();
                }
                return formPage;
            }
            set
            {
                formPage = value;
            }
        }

        private NewTrfDeclarationView newTrfView;

        public NewTrfDeclarationView NewTrfView
        {
            get
            {
                if (newTrfView == null)
                {
                    newTrfView = new NewTrfDeclarationView();
                }
                return newTrfView;
            }
            set
            {
                newTrfView = value;
            }
        }

        private ViewTrfCopieView viewTrfView;

        public ViewTrfCopieView ViewTrfView
        {
            get
            {
                if (viewTrfView == null)
                {
                    viewTrfView = new ViewTrfCopieView();
                }
                return viewTrfView;
            }
            set
            {
                viewTrfView = value;
            }
        }

        private HistoriqueParcView histoPage;

        public HistoriqueParcView HistoriquePage
        {
            get
            {
                if (histoPage == null)
                {
                    histoPage = new HistoriqueParcView();
                }
                return histoPage;
            }
            set
            {
                histoPage = value;
            }
        }

        private DocumentsParcView documentsPage;

        public DocumentsParcView DocumentsParcView
        {
            get
            {
                if (documentsPage == null)
                {
                    documentsPage = new DocumentsParcView();
                }
                return documentsPage;
            }
            set
            {
                documentsPage = value;
            }
        }
        /// <summary>
        /// Last menu option handled. It lets a repeated event for the same option return early, and
        /// the fallback branch resets it.
        /// </summary>
        private MenuOptionViewModel currentMenu = null;
        /// <summary>
        /// The comparisons stop at the first `&amp;&amp;` that fails, so a page property is read,
        /// and its page built, only when the menu Description matches that page's title. A match
        /// whose page is already current is not a stop: evaluation goes on to the later conditions.
        /// For example, choosing the Form option while FormulairePage is shown skips every page
        /// branch and ends in the final else.
        /// </summary>
        private async void Handle_ParcElementSelectionChanged(object sender, EventArgs e)
        {
            // Only MenuOptionViewModel senders are handled; any other sender is ignored without
            // change.
            if (sender is MenuOptionViewModel menu)
            {
                // The check compares references, so the same option object raised twice in a row
                // changes nothing.
                if (currentMenu == menu)
                {
                    return;
                }
                currentMenu = menu;
                // This title is a literal string, while every other branch compares against an
                // AppResources entry.
                if (menu.Description == "Resume" && CurrentPage != PSummaryPage)
                {
                    CurrentPage = PSummaryPage;
                }
                else if (menu.Description == AppResources.Technical_exploitation && CurrentPage != TechniqueExploitationPage)
                {
                    CurrentPage = TechniqueExploitationPage;
                }
                else if (menu.Description == AppResources.Form && CurrentPage != FormulairePage)
                {
                    CurrentPage = FormulairePage;
                }
                else if (menu.Description == AppResources.Declaration_Reception_Transport && CurrentPage != NewTrfView)
                {
                    CurrentPage = NewTrfView;
                }
                else if (menu.Description == AppResources.Viewer_reconstitution_TRF && CurrentPage != ViewTrfView)
                {
                    CurrentPage = ViewTrfView;
                }
                else if (menu.Description == AppResources.History && CurrentPage != HistoriquePage)
                {
                    CurrentPage = HistoriquePage;
                }
                else if (menu.Description == AppResources.Attached_documents && CurrentPage != DocumentsParcView)
                {
                    CurrentPage = DocumentsParcView;
                }
                else if (menu.Description == AppResources.Historical_data_per_kilometer && CurrentPage != KilometerExploitationView)
                {
                    CurrentPage = KilometerExploitationView;
                }
                else if (menu.Description == AppResources.Functional_characteristics && CurrentPage != CaracFonctParcView)
                {
                    CurrentPage = CaracFonctParcView;
                }
                else if (menu.Description == AppResources.Functional_characteristics_project_endorsement && CurrentPage != CaracFonctExploitationView)
                {
                    CurrentPage = CaracFonctExploitationView;
                }
                else if (menu.Description == AppResources.Transport_declaration && CurrentPage != TransportDeclarationView)
                {
                    CurrentPage = TransportDeclarationView;
                }
                else if (menu.Description == AppResources.Reconstitution_of_transports && CurrentPage != RetraceTransportView)
                {
                    CurrentPage = RetraceTransportView;
                }
                else if (menu.Description == AppResources.Preservation_and_conversion_reports && CurrentPage != RapportConvPresView)
                {
                    CurrentPage = RapportConvPresView;
                }
                else if (menu.Description == AppResources.Mounting_monitoring && CurrentPage != MontageExploitationView)
                {
                    CurrentPage = MontageExploitationView;
                }

                
                else if (menu.Description == AppResources.Elevator_rotation_certificate && CurrentPage != CertificateRotationElevator)
                {
                    CurrentPage = CertificateRotationElevator;
                }
                else if (menu.Description == AppResources.Tag_button && CurrentPage != TagsExploitationView)
                {
                    CurrentPage = TagsExploitationView;
                }

                
                else if (menu.Description == AppResources.AccordCommunal && CurrentPage != AccordCommunalView)
                {
                    CurrentPage = AccordCommunalView;
                }
                else if (menu.Description == AppResources.Modification_of_Charge && CurrentPage != ModChargeView)
                {
                    CurrentPage = ModChargeView;
                }
                else
                {
                    // Reached when no title matched or the matched page was already current.
                    // currentMenu was set to the sender a few lines above, so this clears the
                    // selection flag on the option just tapped. It then forgets that option, so
                    // tapping it again is handled.
                    if (currentMenu != null)
                    {
                        currentMenu.IsSelected = false;
                    }
                    currentMenu = null;
                }
            }
        }
        /// <summary>
        /// Subscribes to the current element's selection events each time the screen appears.
        /// OnDisappearing removes the same handler, so repeated appearances do not stack duplicate
        /// handlers.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The cast throws InvalidCastException if CurrentElement is not a
            // ParcElementOptionsViewModel. A null CurrentElement or a different BindingContext
            // skips the subscription.
            if (BindingContext is FicheParcViewModel viewModel && viewModel.CurrentElement != null)
            {
                ((ParcElementOptionsViewModel)viewModel.CurrentElement).SelectionChanged += Handle_ParcElementSelectionChanged;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Unsubscribes from whatever CurrentElement is at this moment. If the element changed
            // while the screen was visible, the handler stays attached to the earlier one.
            if (BindingContext is FicheParcViewModel viewModel && viewModel.CurrentElement != null)
            {
                ((ParcElementOptionsViewModel)viewModel.CurrentElement).SelectionChanged -= Handle_ParcElementSelectionChanged;
            }
        }

        /// <summary>
        /// Runs the view model's removal, then leaves the screen. Nothing happens when the
        /// BindingContext is not a FicheParcViewModel.
        /// </summary>
        private async Task Delete()
        {
            if (BindingContext is FicheParcViewModel viewModel)
            {
                viewModel.RemoveElementCommand();
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Has the same body as Delete: RemoveElementCommand followed by PopAsync.
        /// </summary>
        private async Task CopyParc()
        {
            if (BindingContext is FicheParcViewModel viewModel)
            {
                viewModel.RemoveElementCommand();
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Looks up a key in the page's own resources first, then in the application resources. It
        /// returns null when neither has the key.
        /// </summary>
        private object FindResourceValue(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // The out variable declared in the page lookup is reused here. It is only read when
            // this second lookup succeeds.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Builds one contact row in code. Bindings made with `source: this` reach commands on the
        /// page's BindingContext. Role, NomComplet and Persistent bind against the row's own
        /// BindingContext, which is the contact item.
        /// </summary>
        private object LoadContactTemplate()
        {
            // A missing resource yields a null converter, and the bindings then pass values
            // through unconverted.
            var upperFirstCharConverter = (IValueConverter)FindResourceValue("UpperFirstCharConverter");

            // The casts to Color and double unbox the looked-up value. If a key is missing, the
            // null result makes them throw instead of falling back to a default.
            var contactLayout = new CustomTappedStackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10),
                TappedBackgroundColor = (Color)FindResourceValue("GrisClair4"),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The Persistent value of the row item becomes the command parameter. That is how
            // OpenContactCommand knows which contact was tapped.
            contactLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.OpenContactCommand", source: this));
            contactLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("Persistent"));

            var textLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 2,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var roleLabel = new Label
            {
                TextColor = (Color)FindResourceValue("BlueMarineEvrenix"),
                FontFamily = (string)FindResourceValue("RegularFont"),
                FontSize = (double)FindResourceValue("DefaultTextSize")
            };
            roleLabel.SetBinding(Label.TextProperty, new Binding("Role", converter: upperFirstCharConverter));
            textLayout.Children.Add(roleLabel);

            var nameLabel = new Label
            {
                TextColor = Color.Black,
                FontFamily = (string)FindResourceValue("SemiBoldFont"),
                FontSize = (double)FindResourceValue("DefaultTextSize")
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("NomComplet", converter: upperFirstCharConverter));
            textLayout.Children.Add(nameLabel);

            contactLayout.Children.Add(textLayout);

            // The image extension is evaluated directly with a null service provider to get a
            // FileImageSource outside XAML.
            var callButton = new ImageButton
            {
                Source = ((IMarkupExtension<FileImageSource>)new FileImageExtension { Path = "contact_tel.png" }).ProvideValue(null),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 30
            };
            // The call button uses the same page-level source trick as the row, with the same
            // Persistent parameter.
            callButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ContactUsagerCommand", source: this));
            callButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("Persistent"));

            // Hides the call button when the Persistent value, passed through
            // NullToBooleanConverter, matches "True". Otherwise the button keeps its default
            // visibility.
            var noContactTrigger = new DataTrigger(typeof(ImageButton))
            {
                Binding = new Binding("Persistent", converter: (IValueConverter)FindResourceValue("NullToBooleanConverter")),
                Value = "True"
            };
            noContactTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            callButton.Triggers.Add(noContactTrigger);

            contactLayout.Children.Add(callButton);

            // The method returns object rather than the layout type, so callers receive it
            // untyped.
            return contactLayout;
        }
    }
}
