/*
 * A Xamarin.Forms page that keeps its binding context when it is a SelectionCodeLibelleViewModel
 * and runs that view model's load command each time the page appears or ApplyOnAppearing is
 * called.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.ViewModels.CodeLibelle;

namespace evrenix.mobility.Touch.ViewForms.CodeLibelle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionCodeLibelleView : ContentPage, IBasePage
    {
        SelectionCodeLibelleViewModel _currentViewModel;

        public SelectionCodeLibelleView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A context of any other type, or null, leaves the previously stored view model in
            // place.
            if (this.BindingContext != null && this.BindingContext is SelectionCodeLibelleViewModel)
            {
                _currentViewModel = (SelectionCodeLibelleViewModel)this.BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Does nothing until a matching view model has been bound.
            _currentViewModel?.LoadCommand.Execute(null);
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
