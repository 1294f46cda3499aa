/*
 * Builds the article request form for either a purchase request or a store-exit request, depending
 * on which view model arrives as the binding context. When the page appears, it creates up to five
 * form sections one after another. Each section is constructed on a background task and then
 * placed in a fixed row of gridFormulaire on the main thread. The supplier and delivery address
 * sections are built only for purchase requests. The view model's IsFormulaireLoading flag is
 * raised before the sections load and lowered once they report success.
 */
using evrenix.mobility.Touch.ViewModels.Achat;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDemandeArticleView : ContentPage, IBasePage
    {
        /// <summary>
        /// Section fields stay null until built, and OnAppearing checks that all five are null
        /// before building the form.
        /// </summary>
        FormDemandeArticleIntervention _sectionIntervention;
        FormDemandeArticleLibelleMagasin _sectionLibelleMagasin;
        FormDemandeArticleQuantiteUniteNote _sectionQuantiteUniteNote;
        FormDemandeArticleFournisseur _sectionFournisseur;
        FormDemandeArticleAdresseLivraison _sectionAdresseReception;
        /// <summary>
        /// The sections are built for whichever of these two is non-null, and the purchase view
        /// model is checked first.
        /// </summary>
        FormDemandeAchatViewModel _formDemandeAchatVM = null;
        FormDemandeSortieMagasinViewModel _formDemandeSortieMagasinVM = null;

        public FormDemandeArticleView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context of any other type leaves both view model fields as they were.
            if (BindingContext != null && BindingContext is FormDemandeAchatViewModel)
            {
                //Demande d'achat
                _formDemandeAchatVM = (FormDemandeAchatViewModel)BindingContext;
            }
            else if (BindingContext != null && BindingContext is FormDemandeSortieMagasinViewModel)
            {
                //Demande de SM
                _formDemandeSortieMagasinVM = (FormDemandeSortieMagasinViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A view model is needed to pass to the sections, and building is skipped once any
            // section exists, so showing the page again does not add duplicate children to the
            // grid.
            if ((_formDemandeAchatVM != null || _formDemandeSortieMagasinVM != null) && _sectionIntervention == null && _sectionLibelleMagasin == null && _sectionFournisseur == null && _sectionQuantiteUniteNote == null && _sectionAdresseReception == null)
            {
                LoadPartiesFormulaire();
            }
        }

        /// <summary>
        /// This is async void and is called from OnAppearing, so OnAppearing returns before the
        /// sections are built.
        /// </summary>
        private async void LoadPartiesFormulaire()
        {
            if (_formDemandeAchatVM != null)
            {
                _formDemandeAchatVM.IsFormulaireLoading = true;
            }
            else if (_formDemandeSortieMagasinVM != null)
            {
                _formDemandeSortieMagasinVM.IsFormulaireLoading = true;
            }

            // Each section is awaited before the next one starts. Their grid rows, 0 to 4, are set
            // inside each loader and do not depend on this order.
            bool interventionLoaded = await LoadPartieIntervention();
            bool libelleMagasinLoaded = await LoadPartieArticleMagasin();
            bool fournisseurLoaded = await LoadPartieFournisseur();
            bool adresseReceptionLoaded = await LoadPartieAdresseReception();
            bool quantiteUniteNoteLoaded = await LoadPartieQuantiteUniteNote();

            // If any of these four sections fails to build, IsFormulaireLoading stays true. The
            // reception address result is not part of this check.
            if (interventionLoaded && libelleMagasinLoaded && fournisseurLoaded && quantiteUniteNoteLoaded)
            {
                if (_formDemandeAchatVM != null)
                {
                    _formDemandeAchatVM.IsFormulaireLoading = false;
                }
                else if (_formDemandeSortieMagasinVM != null)
                {
                    _formDemandeSortieMagasinVM.IsFormulaireLoading = false;
                }
            }
        }

        private async Task<bool> LoadPartieIntervention()
        {
            // Construction runs on a thread pool thread, and the grid change is posted to the main
            // thread. True therefore means the section was created and its insertion queued, not
            // that it is already on screen.
            bool result = await Task.Run(() =>
            {
                try
                {
                    _sectionIntervention = _formDemandeAchatVM != null ? new FormDemandeArticleIntervention(_formDemandeAchatVM) : new FormDemandeArticleIntervention(_formDemandeSortieMagasinVM);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionIntervention);
                        Grid.SetRow(_sectionIntervention, 0);
                    });
                    return true;
                }
                catch (Exception)
                {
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
                    _sectionLibelleMagasin = _formDemandeAchatVM != null ? new FormDemandeArticleLibelleMagasin(_formDemandeAchatVM):new FormDemandeArticleLibelleMagasin(_formDemandeSortieMagasinVM);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionLibelleMagasin);
                        Grid.SetRow(_sectionLibelleMagasin, 1);
                    });
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieFournisseur()
        {
            // Store-exit requests have no supplier section, so this reports success without
            // building anything. Row 2 stays empty and _sectionFournisseur stays null.
            if (_formDemandeSortieMagasinVM != null) return true;

            return await Task.Run(() =>
            {
                try
                {
                    _sectionFournisseur = new FormDemandeArticleFournisseur(_formDemandeAchatVM);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionFournisseur);
                        Grid.SetRow(_sectionFournisseur, 2);
                    });
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieAdresseReception()
        {
            // As with the supplier section, row 3 stays empty for store-exit requests.
            if (_formDemandeSortieMagasinVM != null) return true;

            return await Task.Run(() =>
            {
                try
                {
                    _sectionAdresseReception = new FormDemandeArticleAdresseLivraison(_formDemandeAchatVM);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionAdresseReception);
                        Grid.SetRow(_sectionAdresseReception, 3);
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
                    _sectionQuantiteUniteNote = _formDemandeAchatVM != null ? new FormDemandeArticleQuantiteUniteNote(_formDemandeAchatVM) : new FormDemandeArticleQuantiteUniteNote(_formDemandeSortieMagasinVM);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionQuantiteUniteNote);
                        Grid.SetRow(_sectionQuantiteUniteNote, 4);
                    });
                    // For purchase requests, the view model's command that loads purchase and sale
                    // units is queued on the main thread after the section's insertion.
                    if (_formDemandeAchatVM != null)
                    {
                        MainThread.BeginInvokeOnMainThread(() => _formDemandeAchatVM.LoadUnitesAchatVenteCommand.Execute(null));
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Lets callers using IBasePage rerun the appearing logic. Because of the guard in
        /// OnAppearing, the sections are still built only once.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
