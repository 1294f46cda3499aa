/*
 * Builds a form page whose five sections are created once and placed into the rows of the grid
 * `gridFormulaire`. The view model comes from the binding context, which is captured when that
 * context changes. The first appearance with a view model present starts `LoadPartiesFormulaire`.
 * That method awaits each section loader in turn: each loader creates its section on a worker
 * thread, then posts the grid insertion to the main thread. The loading flag is cleared only when
 * every loader reports success.
 */
using evrenix.mobility.Touch.ViewModels.Parc.FormParc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDeclarerParcView : ContentPage, IBasePage
    {
        /// <summary>
        /// Each section field stays null until its loader runs; the appearing guard reads four of
        /// them to decide whether the sections already exist.
        /// </summary>
        FormParcLibelle _sectionLibelle;
        FormParcNumeroSerie _sectionNumeros;
        FormParcFournisseurFabricant _sectionFournisseurFabricant;
        FormParcQuantite _sectionQuantiteInstallee;
        FormParcNote _sectionNote;
        FormParcViewModel _currentViewModel;
        public FormDeclarerParcView()
        {
            BindingContext = _currentViewModel;
            // On UWP, `InitializeComponent` is posted to the main thread, so named controls may
            // not exist yet when the constructor returns there.
            if (Device.RuntimePlatform.Equals("UWP"))
            {
                MainThread.BeginInvokeOnMainThread(() => { InitializeComponent(); });
            }
            else
            {
                InitializeComponent();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The cast assigns a `FormDeclarerParcViewModel` into a `FormParcViewModel` field; any
            // other context type leaves the previously captured view model in place.
            if (BindingContext != null && BindingContext is FormDeclarerParcViewModel)
                _currentViewModel = (FormDeclarerParcViewModel)BindingContext;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The sections are built only when a view model has been captured and none of the
                // note, serial-number, label or supplier sections exists yet. Repeated appearances
                // therefore do not add duplicate children to the grid.
                if (_currentViewModel != null && _sectionNote == null && _sectionNumeros == null && _sectionLibelle == null && _sectionFournisseurFabricant == null)
                    LoadPartiesFormulaire();
            }
            catch (System.Exception e)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, "OnAppearing", e.Message, e, true);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Tablets get 30-unit side padding, and other idioms get 10. This runs on every size
            // allocation, so the padding is reapplied after each layout pass.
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

        async void LoadPartiesFormulaire()
        {
            // The flag is set before the first await and is reset only on full success. If any
            // loader returns false, the view model stays in the loading state.
            _currentViewModel.IsFormulaireLoading = true;
            // The sections load one after another because each loader is awaited. Their grid rows
            // come from `Grid.SetRow`, not from the load order: note is loaded fourth but sits in
            // row 3, and quantity is loaded fifth but sits in row 4.
            bool libelleLoaded = await LoadPartieLibelleAppellation();
            bool numeroLoaded = await LoadPartieNumeros();
            bool fournisseurLoaded = await LoadPartieFournisseurFabricant();
            bool noteLoaded = await LoadPartieNote();
            bool quantiteLoaded = await LoadQuantiteInstallee();

            if (libelleLoaded && numeroLoaded && fournisseurLoaded && quantiteLoaded && noteLoaded)
                _currentViewModel.IsFormulaireLoading = false;
        }

        async System.Threading.Tasks.Task<bool> LoadPartieLibelleAppellation()
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    _sectionLibelle = new FormParcLibelle(_currentViewModel);
                    // Adding to the grid must happen on the UI thread, so the insertion is posted
                    // there. True is returned once it is queued, not once it has run.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionLibelle);
                        Grid.SetRow(_sectionLibelle, 0);
                    });
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            });
        }

        async System.Threading.Tasks.Task<bool> LoadPartieNumeros()
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    _sectionNumeros = new FormParcNumeroSerie(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionNumeros);
                        Grid.SetRow(_sectionNumeros, 1);
                    });
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            });
        }

        async System.Threading.Tasks.Task<bool> LoadPartieFournisseurFabricant()
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    _sectionFournisseurFabricant = new FormParcFournisseurFabricant(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionFournisseurFabricant);
                        Grid.SetRow(_sectionFournisseurFabricant, 2);
                    });
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            });
        }

        async System.Threading.Tasks.Task<bool> LoadQuantiteInstallee()
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    _sectionQuantiteInstallee = new FormParcQuantite(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionQuantiteInstallee);
                        // Row 4 places the quantity section last, after the note in row 3.
                        Grid.SetRow(_sectionQuantiteInstallee, 4);
                    });
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            });
        }

        async System.Threading.Tasks.Task<bool> LoadPartieNote()
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    _sectionNote = new FormParcNote(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionNote);
                        Grid.SetRow(_sectionNote, 3);
                    });
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            });
        }
        /// <summary>
        /// Exposes the page's appearing logic through `IBasePage`. The section guard in
        /// `OnAppearing` keeps a repeated call from rebuilding existing sections.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
