/*
 * Forwards the page's switch, picker, search-box and button events to a SelectionArticleViewModel
 * found in the sender's or the page's binding context. The constructor registers an item template
 * resource before building the XAML. Picker handlers await the view model, then force a garbage
 * collection. ApplyOnAppearing lets outside callers rerun the appearing logic.
 */
using evrenix.mobility.Touch.CustomControls;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Article;

namespace evrenix.mobility.Touch.ViewForms.Article
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionArticleView : ContentPage,IBasePage
    {
        public SelectionArticleView()
        {
            // Added before InitializeComponent so XAML references to the "template-item" key
            // resolve while the page is built.
            Resources.Add("template-item", CreateArticleItemTemplate());
            InitializeComponent();
        }

        private void OnModificationSwitch(object sender, ToggledEventArgs e)
        {
            // Uses the switch's own binding context; if either pattern check fails, the toggle is
            // ignored.
            if(sender is Switch swich && swich.BindingContext is SelectionArticleViewModel viewModel)
            {
                viewModel.OnModificationFilterSurEquipement(swich.IsToggled);
            }
        }

        private async void OnModificationMagasin(object sender, EventArgs e)
        {
            if(sender is Picker picker && picker.BindingContext is SelectionArticleViewModel viewModel)
            {
                await viewModel.OnModificationMagasin(picker.SelectedItem as DataSource);
                GC.Collect();
            }
        }

        private async void OnModificationFamille(object sender, EventArgs e)
        {
            if(sender is Picker picker && picker.BindingContext is SelectionArticleViewModel viewModel)
            {
                await viewModel.OnModificationFamille(picker.SelectedItem as Famille);
                GC.Collect();
            }
        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only an emptied box (null or zero length) triggers work; non-empty text is left
            // alone here.
            if(e.NewTextValue == null || e.NewTextValue.Length == 0)
            {
                if (this.BindingContext is SelectionArticleViewModel viewModel)
                {
                    // Clearing runs on a thread-pool task that is not awaited, so the handler
                    // returns at once.
                    Task.Run(async () =>
                    {   
                        await viewModel.ClearSearchAsync();
                    });
                }
            }
        }

        private void onVisibleSearch(object sender, EventArgs e)
        {
            if(this.BindingContext is SelectionArticleViewModel viewModel)
            {
                viewModel.OnActiveFiltersView();
            }
        }
        public void ApplyOnAppearing()
        {
            // Exposes the protected OnAppearing so code holding the page as IBasePage can trigger
            // it.
            OnAppearing();
        }
    }
}
