/*
 * Code-behind for an article list page that holds a ListeArticleViewModel, adopting the binding
 * context when it is one and reloading its data each time the page appears or ApplyOnAppearing is
 * called. Search box, family picker and establishment switch events are forwarded to that view
 * model.
 */
using evrenix.mobility.Touch.ViewForms.Components;
using evrenix.mobility.Touch.ViewModels.Article;
using core;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZXing.Net.Mobile.Forms;
using ZXingScanner = ZXing.Net.Mobile.Forms.ZXingScannerPage;

namespace evrenix.mobility.Touch.ViewForms.Article
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeArticleView : ContentPage, IBasePage
    {
        /// <summary>
        /// Created up front so OnAppearing has a view model even if no matching BindingContext is
        /// ever set.
        /// </summary>
        ListeArticleViewModel currentViewModel = new ListeArticleViewModel();

        public ListeArticleView()
        {
            InitializeComponent();

            // Pads the bottom by the device's safe-area inset.
            bottomInset.HeightRequest = App.SafeAreas.SafeInsets.Bottom;

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context type keeps the current view model.
            if (BindingContext != null && BindingContext is ListeArticleViewModel)

            {
                currentViewModel = (ListeArticleViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            currentViewModel.LoadData();
        }

        async void onVisibleSearch(object sender = null, EventArgs e = null)
        {

        }

        void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs only when the new text is null or empty, so clearing the box searches with an
            // empty value while typed text does not.
            if (string.IsNullOrEmpty(e.NewTextValue)) currentViewModel.SearchCommand.Execute(e.NewTextValue);
        }


        void OnSwipeSearchZone(object sender, SwipedEventArgs e)
        {
            onVisibleSearch();
        }

        void OnModificationFamille(object sender, EventArgs e)
        {
            // A selection that is not a ModelItem, such as null, leaves SelectedFamille unchanged.
            if (((Picker)sender).SelectedItem is ModelItem item)
            {
                currentViewModel.SelectedFamille = item.Id;
            }

        }

        /// <summary>
        /// Reruns base.OnAppearing and the data reload.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }

        void FiltreArticleEtablissementUtilisateur_Changed(object sender, ToggledEventArgs e)
        {
            if (currentViewModel != null) currentViewModel.FiltreArticleEtablissementUtilisateur_Changed(e.Value);
        }
    }
}
