/*
 * Builds the stock-issue form page out of three sections, each created with the page's view model
 * and placed in rows 0, 1 and 2 of gridFormulaire. The view model is captured when the binding
 * context changes, and the sections are built on the first appearance, one after another, while
 * IsFormulaireLoading is set. Each section is constructed on a worker task, and its grid insertion
 * is posted to the main thread.
 */
using evrenix.mobility.Touch.ViewModels.Achat;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormSortieStockView : ContentPage, IBasePage
    {
        FormSortieStockViewModel _currentViewModel = null;
        FormSortieStockIntervention _sectionIntervention;
        FormSortieStockArticleMagasin _sectionArticleMagasin;
        FormSortieStockQuantiteUnite _sectionQuantiteUniteNote;

        public FormSortieStockView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context of any other type leaves the previously captured view model in
            // place.
            if (BindingContext != null && BindingContext is FormSortieStockViewModel)
            {
                _currentViewModel = (FormSortieStockViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loading needs a view model and happens once: after it, the section fields are
            // non-null, so later appearances, including calls through ApplyOnAppearing, skip it.
            if (_currentViewModel != null && _sectionIntervention == null && _sectionArticleMagasin == null && _sectionQuantiteUniteNote == null)
            {
                LoadPartiesFormulaire();
            }
        }

        private async void LoadPartiesFormulaire()
        {
            _currentViewModel.IsFormulaireLoading = true;

            // Awaiting each part in turn keeps the order intervention, then article/magasin, then
            // quantity/unit.
            bool interventionLoaded = await LoadPartieIntervention();
            bool articleMagasinLoaded = await LoadPartieArticleMagasin();
            bool quantiteUniteNoteLoaded = await LoadPartieQuantiteUniteNote();

            // The loading flag is cleared only when all three parts report success.
            if (interventionLoaded && articleMagasinLoaded && quantiteUniteNoteLoaded)
            {
                _currentViewModel.IsFormulaireLoading = false;
            }
        }

        private async Task<bool> LoadPartieIntervention()
        {
            bool result = await Task.Run(() =>
            {
                try
                {
                    _sectionIntervention = new FormSortieStockIntervention(_currentViewModel);
                    // The grid is changed on the main thread because this code runs on a worker
                    // task. The method returns true once the insertion is queued, which may be
                    // before it has run.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionIntervention);
                        Grid.SetRow(_sectionIntervention, 0);
                    });

                    return true;
                }
                catch (Exception)
                {
                    // An exception from building the section is swallowed and reported as false.
                    return false;
                }
            });

            return result;
        }

        private async Task<bool> LoadPartieArticleMagasin()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionArticleMagasin = new FormSortieStockArticleMagasin(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionArticleMagasin);
                        Grid.SetRow(_sectionArticleMagasin, 1);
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
                    _sectionQuantiteUniteNote = new FormSortieStockQuantiteUnite(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionQuantiteUniteNote);
                        Grid.SetRow(_sectionQuantiteUniteNote, 2);
                    });
                    // Posted after the grid insertion, so on the main thread the units load runs
                    // after the section is added.
                    MainThread.BeginInvokeOnMainThread(() => _currentViewModel.LoadUnitesAchatVenteCommand.Execute(null));

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Public entry to the protected OnAppearing, under the same once-only check.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
