/*
 * Builds a parc edit page by adding nine section views, one per grid row, to gridFormulaire once a
 * FormEditParcViewModel arrives as binding context. OnBindingContextChanged starts
 * LoadPartiesFormulaire the first time a view model is set. That method awaits each section loader
 * in a fixed order and raises the view model's IsFormulaireLoading flag while they run. Each
 * loader builds its section on a background task and queues the grid insertion back to the main
 * thread. OnSizeAllocated adjusts padding by device idiom.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.ViewModels.Parc.FormParc;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormParc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormEditParcView : ContentPage, IBasePage
    {
        #region variables

        /// <summary>
        /// Section views, each built with the current view model; the first-load check in
        /// OnBindingContextChanged looks at four of them to decide whether sections already exist.
        /// </summary>
        private FormParcEtatInventaire _sectionEtatInventaire;
        private FormParcNumeroSerie _sectionNumeros;
        private FormParcFournisseurFabricant _sectionFournisseurFabricant;
        private FormParcQuantite _sectionQuantiteInstallee;
        private FormParcDateFinGarantie _sectionDateFinGarantie;
        private FormParcDatesService _sectionDatesService;
        private FormParcCriticite _sectionCriticite;
        private FormParcSoumisAReglementation _sectionSoumisAReglementation;
        private FormParcNote _sectionNote;

        /// <summary>
        /// Holds the binding context once it is a FormEditParcViewModel; its being null marks that
        /// no view model has been received yet.
        /// </summary>
        private FormParcViewModel _currentViewModel;
        #endregion

        #region constructor

        public FormEditParcView()
        {
            BindingContext = _currentViewModel;
            // On UWP, InitializeComponent is posted to the main thread instead of running here, so
            // named elements such as gridFormulaire are set only once that posted call runs.
            if (Device.RuntimePlatform.Equals("UWP"))
            {
                MainThread.BeginInvokeOnMainThread(() => InitializeComponent());
            }
            else
            {
                InitializeComponent();
            }
        }

        #endregion

        #region override

        /// <summary>
        /// Sections are built only on the first valid binding context. A later
        /// FormEditParcViewModel replaces _currentViewModel, but the sections already built keep
        /// the view model they were constructed with.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null && BindingContext is FormEditParcViewModel)
            {
                // Captured before the assignment below so that the first-time case can still be
                // told apart after _currentViewModel is overwritten.
                bool viewModelNull = (_currentViewModel == null);
                _currentViewModel = (FormEditParcViewModel)BindingContext;

                if (viewModelNull)
                {
                    if (_currentViewModel != null)
                    {
                        // Only four of the nine section fields are checked, so this guard relies
                        // on the loaders setting those four fields.
                        if (_sectionNote == null && _sectionNumeros == null && _sectionQuantiteInstallee == null && _sectionFournisseurFabricant == null)
                        {
                            LoadPartiesFormulaire();
                        }
                    }
                }
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                // A failure in the base call is logged with show set to true and does not
                // propagate out of OnAppearing.
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Erreur, "OnAppearing", ex.Message, ex, show: true);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Tablets get 30 units of horizontal padding on the form and the button bar; other
            // idioms get 10.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                this.gridFormulaire.Padding = new Thickness(30, 0, 30, 10);
                this.sl_buttons.Padding = new Thickness(30, 10, 30, 10);
            }
            else
            {
                this.gridFormulaire.Padding = new Thickness(10, 0, 10, 10);
                this.sl_buttons.Padding = new Thickness(10);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// An async void method, so callers do not wait for it and its exceptions are not observed
        /// by OnBindingContextChanged. The awaits run in sequence, so sections are built and their
        /// grid insertions are queued in row order 0 to 8.
        /// </summary>
        private async void LoadPartiesFormulaire()
        {
            // Set before any section loads, so bindings on the view model see the form as loading
            // for the whole sequence.
            _currentViewModel.IsFormulaireLoading = true;

            bool etatInventaireLoaded = await LoadPartieEtatInventaire();
            bool numeroLoaded = await LoadPartieNumeros();
            bool fournisseurLoaded = await LoadPartieFournisseurFabricant();
            bool quantiteLoaded = await LoadQuantiteInstallee();
            bool dateFinGarantieLoaded = await LoadDateFinGarantie();
            bool datesServiceLoaded = await LoadPartieDatesServce();
            bool criticiteLoaded = await LoadPartieCriticite();
            bool soumisAReglementationLoaded = await LoadPartieSoumisAReglementation();
            bool noteLoaded = await LoadPartieNote();

            // The flag is cleared only if all nine loaders return true. If any one returns false,
            // IsFormulaireLoading stays true.
            if (etatInventaireLoaded && numeroLoaded && fournisseurLoaded && quantiteLoaded && dateFinGarantieLoaded && datesServiceLoaded && criticiteLoaded && soumisAReglementationLoaded && noteLoaded)
            {
                _currentViewModel.IsFormulaireLoading = false;
            }
        }

        /// <summary>
        /// Builds the inventory-state section off the UI thread and places it in row 0. It returns
        /// false if construction or the command throws; a failure inside the posted grid insertion
        /// is not caught here, because that lambda runs later on the main thread.
        /// </summary>
        private async Task<bool> LoadPartieEtatInventaire()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionEtatInventaire = new FormParcEtatInventaire(_currentViewModel);

                    // Adding to gridFormulaire must happen on the main thread. This only posts the
                    // work, so the section may not be in the grid yet when true is returned.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionEtatInventaire);
                        Grid.SetRow(_sectionEtatInventaire, 0);
                    });

                    // Runs on the background task, after the insertion has been posted but not
                    // necessarily executed.
                    _currentViewModel.LoadEtatInventaireCommand.Execute(null);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Same pattern as the other loaders: the section is constructed on a background task and
        /// inserted into row 1. This section runs no command.
        /// </summary>
        private async Task<bool> LoadPartieNumeros()
        {
            return await Task.Run(() =>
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
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Supplier and manufacturer section, placed in row 2.
        /// </summary>
        private async Task<bool> LoadPartieFournisseurFabricant()
        {
            return await Task.Run(() =>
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
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Installed-quantity section, placed in row 3.
        /// </summary>
        private async Task<bool> LoadQuantiteInstallee()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionQuantiteInstallee = new FormParcQuantite(_currentViewModel);

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionQuantiteInstallee);
                        Grid.SetRow(_sectionQuantiteInstallee, 3);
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
        /// Warranty end date section, placed in row 4.
        /// </summary>
        private async Task<bool> LoadDateFinGarantie()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionDateFinGarantie = new FormParcDateFinGarantie(_currentViewModel);

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionDateFinGarantie);
                        Grid.SetRow(_sectionDateFinGarantie, 4);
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
        /// Service dates section, placed in row 5.
        /// </summary>
        private async Task<bool> LoadPartieDatesServce()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionDatesService = new FormParcDatesService(_currentViewModel);

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionDatesService);
                        Grid.SetRow(_sectionDatesService, 5);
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
        /// Criticality section, placed in row 6. Like the inventory-state loader, it also executes
        /// a view-model command after posting the insertion.
        /// </summary>
        private async Task<bool> LoadPartieCriticite()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionCriticite = new FormParcCriticite(_currentViewModel);

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionCriticite);
                        Grid.SetRow(_sectionCriticite, 6);
                    });

                    // Runs on the background task; an exception here makes this loader return
                    // false and leaves the form marked as loading.
                    _currentViewModel.LoadCriticiteCommand.Execute(null);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Regulation section, placed in row 7.
        /// </summary>
        private async Task<bool> LoadPartieSoumisAReglementation()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionSoumisAReglementation = new FormParcSoumisAReglementation(_currentViewModel);

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionSoumisAReglementation);
                        Grid.SetRow(_sectionSoumisAReglementation, 7);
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
        /// The note section is the last one loaded. Its field is one of the four checked in
        /// OnBindingContextChanged.
        /// </summary>
        private async Task<bool> LoadPartieNote()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionNote = new FormParcNote(_currentViewModel);

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionNote);
                        // Row 8 is the last row used; each section has its own fixed row index
                        // from 0 to 8.
                        Grid.SetRow(_sectionNote, 8);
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
        /// Gives outside code a public way to run the protected OnAppearing, including its error
        /// logging.
        /// </summary>
        public void ApplyOnAppearing()
        {
            this.OnAppearing();
        }
        #endregion
    }
}
