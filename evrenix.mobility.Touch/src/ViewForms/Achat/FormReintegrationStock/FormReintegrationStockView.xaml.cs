/*
 * Builds the stock reintegration form in two sections once a matching view model is bound, showing
 * a loading flag until both are in place. Binding a view model stores it, and the first appearance
 * with no sections yet starts the loading. Each section is constructed on a background thread,
 * then queued to the main thread for placement in rows 0 and 1 of the form grid. The sections load
 * one after the other, and the loading flag is cleared only when both report success.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Achat;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormReintegrationStock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormReintegrationStockView : ContentPage, IBasePage
    {
        /// <summary>
        /// Both section fields stay null until loading runs; together they act as the guard that
        /// stops the form being built twice.
        /// </summary>
        private FormReintegrationStockArticleMagasin _sectionArticleMagasin;
        private FormReintegrationStockQuantiteUnite _sectionQuantiteUniteNote;
        private FormReintegrationStockViewModel _currentViewModel = null;

        public FormReintegrationStockView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if(BindingContext != null && BindingContext is FormReintegrationStockViewModel)
            {
                // A binding context of another type leaves the earlier view model in place.
                _currentViewModel = (FormReintegrationStockViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loading needs a bound view model and runs only while neither section exists.
            if (_currentViewModel != null && _sectionArticleMagasin == null && _sectionQuantiteUniteNote == null)
            {
                LoadPartiesFormulaire();
            }
        }

        private async void LoadPartiesFormulaire()
        {
            _currentViewModel.IsFormulaireLoading = true;

            var articleMagasinLoaded = await LoadPartieArticleMagasin();
            // Awaited only after the first section finishes, so the two sections load one after
            // the other.
            var quantiteUniteNoteLoaded = await LoadPartieQuantiteUniteNote();

            // If either section returned false, IsFormulaireLoading stays true.
            if (articleMagasinLoaded && quantiteUniteNoteLoaded)
            {
                _currentViewModel.IsFormulaireLoading = false;
            }
        }

        private async Task<bool> LoadPartieArticleMagasin()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionArticleMagasin = new FormReintegrationStockArticleMagasin(_currentViewModel);

                    // Grid changes must run on the main thread, so they are queued there; true is
                    // returned before they actually run.
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionArticleMagasin);
                        Grid.SetRow(_sectionArticleMagasin, 0);
                    });

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieQuantiteUniteNote()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionQuantiteUniteNote = new FormReintegrationStockQuantiteUnite(_currentViewModel);

                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionQuantiteUniteNote);
                        Grid.SetRow(_sectionQuantiteUniteNote, 1);
                    });

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Lets outside code rerun the appearance logic; once both sections exist, it loads nothing
        /// again.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
