/*
 * A Xamarin.Forms page that keeps a sorting selection view model and runs its load command
 * whenever the page appears or ApplyOnAppearing is called.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewForms;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.UIKit.Animations;
using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch.ViewForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortingSelectionView : ContentPage, IBasePage
    {
        /// <summary>
        /// Starts with a fresh instance so the load command can run even if no matching binding
        /// context is ever set.
        /// </summary>
        private SortingSelectionViewModel _currentViewModel = new SortingSelectionViewModel();

        public SortingSelectionView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context type is ignored, so the previous view model stays in use.
            if (BindingContext != null && BindingContext is SortingSelectionViewModel)
            {
                _currentViewModel = (SortingSelectionViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _currentViewModel?.LoadCommand.Execute(null);
        }

        /// <summary>
        /// Lets callers rerun the appearing logic, including the load, on demand.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
