/*
 * Builds an expense-entry page from four section views, each constructed with the page's view
 * model and placed in rows 0 to 3 of gridFormulaire. The view model is captured when the binding
 * context changes, and the sections are loaded when the page first appears. Sections are loaded
 * one after another: each is constructed on a background task, and its insertion into the grid is
 * posted to the main thread. The view model's IsFormulaireLoading flag is raised before loading
 * and lowered only when all four sections report success.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewModels.Achat;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDepense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDepenseView : ContentPage, IBasePage
    {
        /// <summary>
        /// Stays null while the binding context is of another type, and OnAppearing then skips
        /// loading.
        /// </summary>
        private evrenix.mobility.Touch.ViewModels.Achat.FormDepenseViewModel _currentViewModel = null;
        private FormDepenseTypeAchatVente _sectionTypeMouvement;
        private FormDepenseLibelle _sectionArticleLibelle;
        private FormDepenseQuantiteUnite _sectionAchatVente;
        private FormDepensePrix _sectionPrix;
        public FormDepenseView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context of any other type leaves the previously captured view model in
            // place.
            if (BindingContext != null && BindingContext is evrenix.mobility.Touch.ViewModels.Achat.FormDepenseViewModel)
            {
                _currentViewModel = (evrenix.mobility.Touch.ViewModels.Achat.FormDepenseViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Requiring all four sections to be null makes the load run once. Later appearances,
            // including calls through ApplyOnAppearing, find the fields already set and skip it.
            if (_currentViewModel != null && _sectionTypeMouvement == null && _sectionArticleLibelle == null
                && _sectionAchatVente == null && _sectionPrix == null)
            {
                LoadPartiesFormulaire();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Tablets get 30-unit side padding and other idioms get 10. This is recomputed on
            // every size allocation.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                gridFormulaire.Padding = new Thickness(30, 0, 30, 10);
                sl_buttons.Padding = new Thickness(30, 10, 30, 10);
            }
            else
            {
                gridFormulaire.Padding = new Thickness(10, 0, 10, 10);
                sl_buttons.Padding = new Thickness(10);
            }
        }

        /// <summary>
        /// Because this method is async void, OnAppearing returns before any section is built. Each
        /// section is awaited before the next one starts.
        /// </summary>
        private async void LoadPartiesFormulaire()
        {
            _currentViewModel.IsFormulaireLoading = true;

            var typeAchatVenteLoaded   = await this.LoadPartieTypeAchatVente();
            var articleLibelleLoaded  = await this.LoadPartieLibelle();
            var achatVenteLoaded    = await this.LoadPartieQuantiteUnite();
            var prixLoaded        = await this.LoadPartiePrix();

            // If any section fails, IsFormulaireLoading is left true.
            if (typeAchatVenteLoaded == true && articleLibelleLoaded == true && achatVenteLoaded == true && prixLoaded == true)
            {
                _currentViewModel.IsFormulaireLoading = false;
            }
        }

        private async Task<bool> LoadPartieTypeAchatVente()
        {
            bool result = await Task.Run(() =>
            {
                try
                {
                    _sectionTypeMouvement = new FormDepenseTypeAchatVente(_currentViewModel);

                    // The grid's children are changed on the main thread through a posted
                    // callback. The task returns true before that callback runs, so the result
                    // reflects only whether the section was constructed.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionTypeMouvement);
                        Grid.SetRow(_sectionTypeMouvement, 0);
                    });

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });

            // The type and unit load commands run only after this section was constructed without
            // an exception. Both are executed with a null parameter.
            if (result == true)
            {
                _currentViewModel.LoadTypeAchatVenteCommand.Execute(null);
                _currentViewModel.LoadUnitesAchatVenteCommand.Execute(null);
            }

            return result;
        }

        private async Task<bool> LoadPartieLibelle()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionArticleLibelle = new FormDepenseLibelle(_currentViewModel);


                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionArticleLibelle);
                        Grid.SetRow(_sectionArticleLibelle, 1);
                    });

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieQuantiteUnite()
        {
            bool result = await Task.Run(() =>
            {
                try
                {
                    _sectionAchatVente = new FormDepenseQuantiteUnite(_currentViewModel);

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionAchatVente);
                        Grid.SetRow(_sectionAchatVente, 2);
                    });

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });

            // Unlike the type section, success here triggers no further command.
            return result;
        }

        private async Task<bool> LoadPartiePrix()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionPrix = new FormDepensePrix(_currentViewModel);


                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionPrix);
                        Grid.SetRow(_sectionPrix, 3);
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
        /// Calls OnAppearing directly, so it repeats the base appearing logic and the one-time load
        /// check.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
