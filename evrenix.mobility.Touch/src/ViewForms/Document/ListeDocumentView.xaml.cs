using System;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace evrenix.mobility.Touch.ViewForms.Document
{
    /// <summary>
    /// Cette classe représente une vue d'une liste de document
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeDocumentView : ContentPage, IBasePage
    {
        /// <summary>
        /// Représente notre view-model courant.
        /// </summary>
        private ViewModels.Document.ListeDocumentViewModel currentViewModel = new ViewModels.Document.ListeDocumentViewModel();

        /// <summary>
        /// Constructeur par défaut, il initialise les composants.
        /// </summary>
        public ListeDocumentView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context of any other type leaves currentViewModel unchanged.
            if (BindingContext != null && BindingContext is ViewModels.Document.ListeDocumentViewModel)
            {
                currentViewModel = (ViewModels.Document.ListeDocumentViewModel)BindingContext;
            }

            // This runs on every binding context change and adds the handler each time. If the
            // context is null or of another type, the view model created with the field is kept
            // and subscribed.
            currentViewModel.PropertyChanged += CurrentViewModel_PropertyChanged;
        }

        /// <summary>
        /// Ce méthode est appellé quand une modification est fait dans le view-model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentViewModel.LoadData();
        }

        /// <summary>
        /// Méthode évènementielle permettant de faire glisser la zone de recherche.
        /// </summary>
        /// <param name="sender">Origine de l'évènement</param>
        /// <param name="e">Arguments</param>
        private async void onVisibleSearch(object sender = null, EventArgs e = null)
        {
            // A height above 0 means the zone is open, so each swipe toggles between 0 and 60.
            if (SearchZone.Height > 0)
            {
                await System.Threading.Tasks.Task.Delay(100);
                search.Unfocus();
                // The open and close animations have different names, so each is tracked
                // separately on this page.
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 60, 0);
                // 16 ms frames over 400 ms give about 25 steps. The finish callback sets the
                // height to exactly 0 even if the last animated value stops short.
                animate.Commit(this, "closeSearch", 16, 400, Easing.CubicIn, (v, c) => SearchZone.HeightRequest = 0, null);
            }
            else
            {
                Animation animate = new Animation(d => SearchZone.HeightRequest = d, 0, 60, Easing.CubicOut);
                // The focus is requested only once the zone has reached 60, so the field is on
                // screen when it receives focus.
                animate.Commit(this, "openSearch", 16, 400, Easing.CubicInOut, (a, b) =>
                {
                    search.Focus();
                });
            }
        }

        /// <summary>
        /// Méthode évènementielle pour la recherche texte.
        /// </summary>
        /// <param name="sender">Origine de l'évènement</param>
        /// <param name="e">Arguments</param>
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The search command runs on every keystroke with the full current text, which can be
            // empty.
            currentViewModel.SearchCommand.Execute(e.NewTextValue);
        }

        /// <summary>
        /// Méthode évènementielle du swipe sur la zone de recherche
        /// </summary>
        /// <param name="sender">Origine de l'évènement</param>
        /// <param name="e">Arguments</param>
        private void OnSwipeSearchZone(object sender, SwipedEventArgs e)
        {
            // The sender and arguments fall back to their null defaults because onVisibleSearch
            // never reads them.
            onVisibleSearch();
        }

        /// <summary>
        /// Affiche et cache le menu quand on clique sur l'icône kebab ou fleche
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuClicked(object sender, EventArgs e)
        {
            ImageButton ibtn = (ImageButton)sender;

            // Only the button whose ClassId is "menuPhoto" toggles the menu; any other sender does
            // nothing. The sender must be an ImageButton, or the cast throws.
            if (ibtn.ClassId == "menuPhoto")
            {
                currentViewModel.MenuPhotoIsOpen = !currentViewModel.MenuPhotoIsOpen;
            }
        }

        /// <summary>
        /// Cache le menu quand on clique sur un item dans le menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseMenu(object sender, FocusEventArgs e)
        {
            currentViewModel.HideMenu();
        }

        /// <summary>
        /// Cache le menu quand on clique sur un item dans le menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseMenu(object sender, EventArgs e)
        {
            currentViewModel.HideMenu();
        }

        /// <summary>
        /// Cache le menu quand on clique sur un item dans le menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseContextualMenu(object sender, FocusEventArgs e)
        {
            currentViewModel.HideMenu();
        }

        /// <summary>
        /// Cache le menu quand on clique sur un item dans le menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseContextualMenu(object sender, EventArgs e)
        {
            // Both overloads accept (null, null). The FocusEventArgs overload is the more specific
            // one, so this call goes there and does not call itself.
            OnCloseContextualMenu(null, null);
        }

        /// <summary>
        /// Cette méthode appelle la méthode officielle onAppearing uniquement.
        /// </summary>
        public void ApplyOnAppearing()
        {
            // This calls LoadData again through OnAppearing, so the list reloads each time it is
            // called.
            this.OnAppearing();
        }

        private void CustomCleanListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
