/*
 * Builds a form page for one quote line out of six sections, and does so once, the first time a
 * FormLigneDevisViewModel becomes its binding context. LoadPartiesFormulaire awaits the six
 * section loaders one after another. Each loader constructs its section on a thread-pool thread,
 * posts the section's insertion into gridFormulaire at a fixed row (0 to 5) to the main thread,
 * and returns true, or false if construction threw. After a successful build, two of the loaders
 * also ask the view model to load its type list or its unit list. The view model's
 * IsFormulaireLoading flag is raised first and cleared only when all six loaders report success.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Devis.FormLigneDevis;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormLigneDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormLigneDevisView : ContentPage
    {
        /// <summary>
        /// Stays null until the first matching binding context arrives, so its null state marks the
        /// first load.
        /// </summary>
        private FormLigneDevisViewModel _currentViewModel = null;

        /// <summary>
        /// Each section field stays null until its loader assigns it; the load guard below requires
        /// all six to be null.
        /// </summary>
        private FormLigneDevisTypeAchatVente _sectionTypeAchatVente;
        private FormLigneDevisArticleLibelle _sectionArticleLibelle;
        private FormLigneDevisAchatVente _sectionAchatVente;
        private FormLigneDevisPrix _sectionPrix;
        private FormLigneDevisDelai _sectionDelai;
        private FormLigneDevisNoteCalculPrix _sectionNoteCalculPrix;

        public FormLigneDevisView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context or one of any other type is ignored, and the previous view model
            // stays in place.
            if (BindingContext != null && BindingContext is FormLigneDevisViewModel)
            {
                // Read before the assignment, so a later view model replaces _currentViewModel but
                // never triggers a second build; the sections keep the instance they were
                // constructed with.
                bool primaryLoad = (_currentViewModel == null);

                _currentViewModel = (FormLigneDevisViewModel)BindingContext;

                if (primaryLoad)
                {
                    if ((_currentViewModel != null) && (_sectionTypeAchatVente == null) && (_sectionArticleLibelle == null) && (_sectionAchatVente == null) && (_sectionPrix == null) && (_sectionDelai == null) && (_sectionNoteCalculPrix == null))
                    {
                        LoadPartiesFormulaire();
                    }
                }
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Tablets get side padding of 30 on the button bar, and every other idiom gets 10. It
            // is set again on every size allocation.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                sl_buttons.Padding = new Thickness(30, 10, 30, 10);
            }
            else
            {
                sl_buttons.Padding = new Thickness(10, 10, 10, 10);
            }
        }

        /// <summary>
        /// Declared async void and called without await, so it returns to OnBindingContextChanged
        /// at its first await while the sections are still being built.
        /// </summary>
        private async void LoadPartiesFormulaire()
        {
            _currentViewModel.IsFormulaireLoading = true;

            // The awaits run in sequence, so sections are built in row order. A loader that
            // returns false does not stop the ones after it.
            var typeAchatVenteLoaded = await LoadPartieTypeAchatVente();
            var articleLibelleLoaded = await LoadPartieArticleLibelle();
            var achatVenteLoaded = await LoadPartieAchatVente();
            var prixLoaded = await LoadPartiePrix();
            var delaiLoaded = await LoadPartieDelai();
            var noteCalculPrixLoaded = await LoadPartieNoteCalculPrix();

            // If any loader returned false, IsFormulaireLoading stays true.
            if (typeAchatVenteLoaded && articleLibelleLoaded && achatVenteLoaded && prixLoaded && delaiLoaded && noteCalculPrixLoaded)
            {
                _currentViewModel.IsFormulaireLoading = false;
            }
        }

        private async Task<bool> LoadPartieTypeAchatVente()
        {
            // Only the grid insertion is sent to the main thread. The post is not awaited, so true
            // can come back before the section is actually in the grid.
            var success = await Task.Run(() =>
            {
                try
                {
                    _sectionTypeAchatVente = new FormLigneDevisTypeAchatVente(_currentViewModel);

                    // On affiche maintenant la section type achat vente
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionTypeAchatVente);
                        Grid.SetRow(_sectionTypeAchatVente, 0);
                    });

                    return true;
                }
                catch (Exception)
                {
                    // Any exception from the constructor becomes false, and the exception itself
                    // is discarded.
                    return false;
                }
            });

            // Skipped when construction failed, in which case the type list is never requested.
            if (success)
                _currentViewModel.LoadTypesAchatVente();

            return success;
        }

        private async Task<bool> LoadPartieArticleLibelle()
        {
            return await Task.Run(() => {
                try
                {
                    // If this constructor throws, the field stays null and row 1 is left empty.
                    _sectionArticleLibelle = new FormLigneDevisArticleLibelle(_currentViewModel);

                    // On affiche la section article libelle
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

        private async Task<bool> LoadPartieAchatVente()
        {
            var success = await Task.Run(() =>
            {
                try
                {
                    _sectionAchatVente = new FormLigneDevisAchatVente(_currentViewModel);

                    // On affiche la section achat vente
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionAchatVente);
                        // Row 2, between the article/label section and the price section.
                        Grid.SetRow(_sectionAchatVente, 2);
                    });

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });

            // Follows the same rule as the type list after row 0: the units are requested only
            // when the section was built.
            if (success)
                _currentViewModel.LoadUnitesAchatVente();            

            return success;
        }

        private async Task<bool> LoadPartiePrix()
        {
            return await Task.Run(() => {
                try
                {
                    _sectionPrix = new FormLigneDevisPrix(_currentViewModel);

                    // On affiche la section prix
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionPrix);
                        // Row 3.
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

        private async Task<bool> LoadPartieDelai()
        {
            return await Task.Run(() => {
                try
                {
                    _sectionDelai = new FormLigneDevisDelai(_currentViewModel);

                    // On affiche la section "Délai"
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionDelai);
                        // Row 4.
                        Grid.SetRow(_sectionDelai, 4);
                    });

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieNoteCalculPrix()
        {
            return await Task.Run(() => {
                try
                {
                    _sectionNoteCalculPrix = new FormLigneDevisNoteCalculPrix(_currentViewModel);

                    // On affiche la section "note & calcul de prix"
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionNoteCalculPrix);
                        // Row 5, the last row filled by this page's loaders.
                        Grid.SetRow(_sectionNoteCalculPrix, 5);
                    });

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }
    }
}
