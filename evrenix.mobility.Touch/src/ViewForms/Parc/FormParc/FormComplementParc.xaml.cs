/*
 * A Xamarin.Forms page that shows a parc view model's complements. When a FormEditParcViewModel
 * becomes the binding context, it replaces the held one and unsubscribes the old one's complement
 * messages. Appearing loads complements and subscribes to messages, and ApplyOnAppearing lets
 * callers rerun that.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Parc.FormParc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormComplementParc : ContentPage, IBasePage
    {
        /// <summary>
        /// Last accepted view model; it stays null until a valid context arrives, which is how the
        /// first display is detected.
        /// </summary>
        private FormEditParcViewModel _currentViewModel;

        public FormComplementParc()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context is cleared, while _currentViewModel keeps the previous view model.
            if (BindingContext != null && BindingContext is FormEditParcViewModel)
            {
                bool isFirstAppear = _currentViewModel == null;

                // Déconnecter les messages liés à l'ancien context de données "BindingContext"
                _currentViewModel?.UnsubscribeComplements();
                _currentViewModel = BindingContext as FormEditParcViewModel;

                // Only the first assignment triggers OnAppearing here; later swaps wait for the
                // page's own appearing.
                if (isFirstAppear)
                {
                    // Démarrer les init. si premier affichage de la page
                    OnAppearing();
                }
            }
            else
            {
                BindingContext = null;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Appearing before any view model is bound does nothing.
            if (_currentViewModel != null)
            {
                // Chargement de la listes des compléments
                _currentViewModel.LoadComplementsCommand.Execute(null);


                // Onglet
                _currentViewModel.MessageSubscribe();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Runs on every size allocation, giving 20 horizontal padding on tablets and none
            // elsewhere.
            base.OnSizeAllocated(width, height);

            // Contenu de la page
            complementsContent.Padding = Device.Idiom.Equals(TargetIdiom.Tablet)
                ? new Thickness(20, 0)
                : new Thickness(0);
        }

        /// <summary>
        /// Redéclenche la méthode interne OnAppearing pour initialisation du filtre
        /// </summary>
        public void ApplyOnAppearing()
        {
            this.OnAppearing();
        }
    }
}
