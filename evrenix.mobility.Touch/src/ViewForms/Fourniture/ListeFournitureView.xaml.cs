/*
 * Code-behind for the supply list page: each appearance asks the bound view model to load its
 * data, and a tapped row is passed to that view model's open command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Fourniture;

namespace evrenix.mobility.Touch.ViewForms.Fourniture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeFournitureView : ContentPage, IBasePage
    {
        public ListeFournitureView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // ApplyOnAppearing also reaches this, so every appearance or replay reloads the list;
            // a BindingContext of another type silently skips the load.
            base.OnAppearing();
            (BindingContext as ListeFournitureViewModel)?.LoadData();
        }

        /// <summary>
        /// A row opens its supply (the row's Persistent) through the view model's command.
        /// </summary>
        private void OnFournitureTapped(object sender, ItemTappedEventArgs e)
        {
            (BindingContext as ListeFournitureViewModel)?.OpenFournitureCommand.Execute((e.Item as FournitureModel)?.Persistent);
        }

        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
