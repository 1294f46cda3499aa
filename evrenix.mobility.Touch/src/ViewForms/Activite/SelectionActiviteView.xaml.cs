/*
 * Page that caches its binding context when it is a selection view model and runs that model's
 * load command whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Activite
{
	public partial class SelectionActiviteView : ContentPage, IBasePage
    {
        
        private ViewModels.Activite.SelectionActiviteViewModel _currentViewModel;

        #region Constructeur

        public SelectionActiviteView()
        {
            InitializeComponent();
        }

        #endregion

        #region Méthodes

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context of any other type leaves the cached model as it was.
            if (BindingContext != null && BindingContext is ViewModels.Activite.SelectionActiviteViewModel)
            {
                _currentViewModel = (ViewModels.Activite.SelectionActiviteViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Requires a matching binding context to have been set first.
            _currentViewModel.LoadCommand.Execute(null);
        }

        /// <summary>
        /// Lets outside callers run the appearing logic and its load.
        /// </summary>
        public void ApplyOnAppearing() => OnAppearing();

        #endregion
    }
}
