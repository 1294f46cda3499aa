using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention
{
    /// <summary>
    /// Page de la fiche de la demande d'intervention
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheDemandeInterventionView : CustomTabbedPage, IBasePage
    {
        #region Private

        /// <summary>
        /// Starts with a default view model so the handlers have an instance before any binding
        /// context is set.
        /// </summary>
        private FicheDemandeInterventionViewModel _currentViewModel = new FicheDemandeInterventionViewModel();

        /// <summary>
        /// Mesure du temps d'execution
        /// </summary>
        private Stopwatch watch = new Stopwatch();

        #endregion

        #region Constructeur

        /// <summary>
        /// Constructeur
        /// </summary>
        public FicheDemandeInterventionView()
        {
            InitializeComponent();
            SetTabColors();
        }
        #endregion

        #region Méthodes privées

        /// <summary>
        /// Evènement lors du changement de contexte de la vue
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type is ignored, and the previous view model stays in
            // use.
            if (this.BindingContext != null && this.BindingContext is FicheDemandeInterventionViewModel)
            {
                _currentViewModel = (FicheDemandeInterventionViewModel)this.BindingContext;
            }
        }

        /// <summary>
        /// Changement de la couleur des tabs figés
        /// </summary>
        private void SetTabColors()
        {
            // Android tabs use white for the selected tab and marine for the others. Other
            // platforms use azure and dark grey.
            SelectedTabColor = Device.RuntimePlatform.Equals("Android") ? Colors.White : Colors.Azur1;
            UnselectedTabColor = Device.RuntimePlatform.Equals("Android") ? Colors.Marine : Colors.GrisFonce9;
        }

        /// <summary>
        /// Evènement onAppearing de la vue
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (_currentViewModel != null)
            {
                // Every display starts with the main and contextual menus closed, whatever state
                // was left when the page was hidden.
                _currentViewModel.MenuVisible = false;
                _currentViewModel.ContextualMenuIsOpen = false;
                // This is paired with MessageUnsubscribe in OnDisappearing. Each appearance
                // subscribes again, so the two calls must stay balanced.
                _currentViewModel.MessageSubscribe();
                this.watch.Stop();
                LoadData();
            }
        }

        /// <summary>
        /// Evènement OnDisappearing de la vue
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (_currentViewModel != null)
            {
                // Unsubscribing when the page is hidden stops messages from reaching the view
                // model of a page that is off screen.
                _currentViewModel.MessageUnsubscribe();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // recapContent may still be null during early layout passes. Tablets get 30 units of
            // horizontal padding, other devices 10.
            if (recapContent != null) recapContent.Padding = Device.Idiom.Equals(TargetIdiom.Tablet) ? new Thickness(30, 0) : new Thickness(10, 0);
        }

        /// <summary>
        /// Chargement des données de la vue
        /// </summary>
        private async void LoadData()
        {
            // Execute returns void, so these commands start in this order without being awaited.
            // Later ones may run before earlier ones finish.
            _currentViewModel.LoadStatusCommand.Execute(null);
            _currentViewModel.LoadBlocClientCommand.Execute(null);
            _currentViewModel.LoadBlocParcCommand.Execute(null);
            _currentViewModel.LoadNumerosDemandeurCommand.Execute(null);
            _currentViewModel.LoadNumerosClientCommand.Execute(null);
            _currentViewModel.LoadMenuBoutonsContextuelsCommand.Execute(null);
            _currentViewModel.LoadMenuListCommand.Execute(null);
            _currentViewModel.LoadAffichageBoutonsCommand.Execute(null);

            // Pause pour l'onglet liste explorateur car l'affichage est trop rapide pour lancer le chargement depuis onGetCurrentChanged
            if (Device.RuntimePlatform.Equals("Android")) await Task.Delay((int)watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Evènement lors de l'ouverture du menu
        /// </summary>
        /// <param name="sender">Expéditeur</param>
        /// <param name="e">Evènement</param>
        private void OnOpenMenu(object sender, EventArgs e)
        {
            // MenuIsOpen is raised by name because it is not the property being set here. Bindings
            // on it would not refresh otherwise.
            _currentViewModel.MenuVisible = !_currentViewModel.MenuVisible;
            _currentViewModel.RaisePropertyChange("MenuIsOpen");
        }

        /// <summary>
        /// Evènement lors de la fermeture du menu
        /// </summary>
        /// <param name="sender">Expéditeur</param>
        /// <param name="e">Evènement</param>
        private void OnCloseContextualMenu(object sender, FocusEventArgs e)
        {
            _currentViewModel.HideMenu();
        }

        /// <summary>
        /// Evènement lors de la fermeture du menu
        /// </summary>
        /// <param name="sender">Expéditeur</param>
        /// <param name="e">Evènement</param>
        private void OnCloseContextualMenu(object sender, EventArgs e)
        {
            // With two null arguments, C# picks the more specific FocusEventArgs overload, so this
            // calls the other method, not itself.
            OnCloseContextualMenu(null, null);
        }

        /// <summary>
        /// Evènement lors de l'ouverture du menu contextuel
        /// </summary>
        /// <param name="sender">Expéditeur</param>
        /// <param name="e">Evènement</param>
        private void OnOpenContextualMenu(object sender, EventArgs e)
        {
            // The contextual flag and MenuVisible are flipped together, so they stay in step only
            // if they started in step.
            _currentViewModel.ContextualMenuIsOpen = !_currentViewModel.ContextualMenuIsOpen;
            _currentViewModel.MenuVisible = !_currentViewModel.MenuVisible;
            _currentViewModel.RaisePropertyChange("MenuIsOpen");
        }

        /// <summary>
        /// Evènement lors du click sur un bouton du menu contextuel
        /// </summary>
        /// <param name="sender">Expéditeur</param>
        /// <param name="e">Arguments</param>
        private void OnMenuClicked(object sender, EventArgs e)
        {
            // The sender must be an ImageButton or the cast throws. A ClassId other than the two
            // handled here changes nothing.
            ImageButton item = (ImageButton)sender;
            if (item.ClassId == "menuPhoto")
            {
                _currentViewModel.MenuPhotoIsOpen = !_currentViewModel.MenuPhotoIsOpen;
            }
            else if (item.ClassId == "menuPlus")
            {
                _currentViewModel.MenuPlusIsOpen = !_currentViewModel.MenuPlusIsOpen;
            }
        }

        /// <summary>
        /// Evenement lors de la fermeture du menu photo
        /// </summary>
        /// <param name="sender">Expediteur</param>
        /// <param name="e">Evenement</param>
        private void OnCloseMenu(object sender, FocusEventArgs e)
        {
            _currentViewModel.HideMenu();
        }

        /// <summary>
        /// Evenement lors de la fermeture du menu photo
        /// </summary>
        /// <param name="sender">Expediteur</param>
        /// <param name="e">Evenement</param>
        private void OnCloseMenu(object sender, EventArgs e)
        {
            _currentViewModel.HideMenu();
        }
        #endregion

        #region Public

        /// <summary>
        /// Rafraichissement de la vue
        /// </summary>
        public void ApplyOnAppearing() => OnAppearing();

        #endregion
    }
}
