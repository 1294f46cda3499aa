/*
 * Hosts a compiled XAML page whose "template-item" resource builds its cells through
 * CreateReparableCell, and tracks the page's view model from its binding context. ApplyOnAppearing
 * lets outside callers run the protected appearing logic.
 */
using evrenix.mobility.Touch.ViewModels.Parc;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDeplacementReparableView : ContentPage, IBasePage
    {
        /// <summary>
        /// Starts with a fresh instance, so the field is never null before a binding context is
        /// set.
        /// </summary>
        private FormDeplacementReparableViewModel _currentViewModel = new FormDeplacementReparableViewModel();

        public FormDeplacementReparableView()
        {
            InitializeComponent();
            ((IDataTemplate)Resources["template-item"]).LoadTemplate = CreateReparableCell;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context or one of another type keeps the previous view model.
            if (BindingContext != null && BindingContext is FormDeplacementReparableViewModel)
            {
                _currentViewModel = (FormDeplacementReparableViewModel)BindingContext;
            }
        }

        public void ApplyOnAppearing()
        {
            // OnAppearing is protected, so this public wrapper is the way to invoke it from
            // outside the page.
            OnAppearing();
        }
    }
}
