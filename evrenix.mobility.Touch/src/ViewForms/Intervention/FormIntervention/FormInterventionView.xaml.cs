/*
 * Builds an intervention form page from six section views, each placed in its own row of
 * gridFormulaire. When a FormInterventionViewModel is first bound, the page runs OnAppearing
 * itself. OnAppearing loads the entity if needed and then calls LoadParties, which removes any
 * earlier sections and starts one background task per section. Each task builds its section off
 * the main thread, then posts the grid insertion and the matching loaded flag on the view model to
 * the main thread. The loaders are async void and not awaited, so sections can finish in any
 * order, and IsLoading can be reset before any of them appear.
 */
using System;

using dao;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Touch.ViewModels.Intervention;
using System.Threading.Tasks;
using Xamarin.Essentials;
using evrenix.mobility.Touch.Models;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;
using tools;

namespace evrenix.mobility.Touch.ViewForms.Intervention.FormIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormInterventionView : ContentPage, IBasePage
    {
        /// <summary>
        /// Sections are kept in fields so that a later rebuild can remove the old views from the
        /// grid before replacing them.
        /// </summary>
        private FormInterventionSectionAffaire sectionAffaire;
        private FormInterventionTypeNatureView sectionTypeNature;
        private FormInterventionInformationsView sectionInformations;
        private FormInterventionDemandeurResponsableView sectionPersonnes;
        private FormInterventionTempsView sectionTemps;
        private FormInterventionPhotos sectionPhotos;

        /// <summary>
        /// Makes the first LoadParties call build the sections even when FormNeedRefresh is false.
        /// It is set to false at the end of each LoadParties call that does not throw.
        /// </summary>
        private bool isFirstLoading = true;

        /// <summary>
        /// Null until a FormInterventionViewModel is bound as the binding context.
        /// </summary>
        private FormInterventionViewModel currentViewModel = null;

        public FormInterventionView()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type is ignored and leaves currentViewModel
            // unchanged.
            if (BindingContext != null && BindingContext is FormInterventionViewModel)
            {
                // Only the first bound view model triggers an immediate OnAppearing. A later swap
                // only replaces the reference and waits for the next appearance.
                bool initialization = (currentViewModel == null);

                currentViewModel = this.BindingContext as FormInterventionViewModel;
                if (initialization)
                    this.OnAppearing();
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Tablets get 30 units of horizontal padding and other idioms get 10. This is
            // recomputed on every size allocation.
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
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (currentViewModel != null)
                {
                    // Load(false) runs only when there is no entity and no refresh request. When
                    // FormNeedRefresh is true, nothing is loaded here, but the flag still makes
                    // LoadParties rebuild the sections.
                    if (currentViewModel.Entity == null || currentViewModel.FormNeedRefresh)
                    {
                        if (currentViewModel.FormNeedRefresh)
                        {

                        }
                        else
                            currentViewModel.Load(false);
                    }

                    currentViewModel.ModeCompteRendu = false;
                    // The loaders return at their first await, so IsLoading covers only the start
                    // of the section loads and is cleared before the sections are added.
                    currentViewModel.IsLoading = true;

                    LoadParties();

                    // Cleared after LoadParties, so a later OnAppearing skips the rebuild unless
                    // FormNeedRefresh is set again.
                    currentViewModel.FormNeedRefresh = false;
                    currentViewModel.IsLoading = false;
                }
                else
                    currentViewModel = null;
            }
            catch (Exception ex)
            {
                // Errors are logged and not passed on to the caller.
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "OnAppearing", ex.Message, ex, true);
            }
        }

        public void LoadParties()
        {
            try
            {
                // Rebuilds all sections on the first call or when the view model asks for a
                // refresh; otherwise the existing sections stay as they are.
                if ((isFirstLoading || currentViewModel.FormNeedRefresh) && currentViewModel != null)
                {
                    // Old sections are removed first so that a rebuild does not leave two views in
                    // the same row.
                    if (sectionAffaire != null) gridFormulaire.Children.Remove(sectionAffaire);
                    if (sectionTypeNature != null) gridFormulaire.Children.Remove(sectionTypeNature);
                    if (sectionInformations != null) gridFormulaire.Children.Remove(sectionInformations);
                    if (sectionPersonnes != null) gridFormulaire.Children.Remove(sectionPersonnes);
                    if (sectionTemps != null) gridFormulaire.Children.Remove(sectionTemps);
                    if (sectionPhotos != null) gridFormulaire.Children.Remove(sectionPhotos);

                    // Each loader starts a background task and returns at its await, so these six
                    // calls run at the same time. The row index set inside each loader, not this
                    // call order, fixes where each section appears.
                    LoadAffaire();
                    LoadTypeNature();
                    LoadInformations();
                    LoadPersonnes();
                    LoadTemps();
                    LoadPhotos();

                    // Runs right after the loaders start, so it may run before any section has
                    // been added to the grid.
                    currentViewModel.LoadPersonnalisation();
                }
                isFirstLoading = false;
            }
            catch(Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "LoadParties", "Problème de chargement d'une des parties du formulaire / problème de chargement des types de priorités \n" + ex.Message, ex, true);
            }
        }

        private async void LoadAffaire()
        {
            // The section is built on a pool thread. Adding it to the grid and setting the flag
            // are posted to the main thread because UI children must be changed there.
            await Task.Run(() =>
            {
                sectionAffaire = new FormInterventionSectionAffaire(currentViewModel);
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    gridFormulaire.Children.Add(sectionAffaire);
                    Grid.SetRow(sectionAffaire, 0);
                    // The flag is set only after the view is in the grid, so it marks the section
                    // as actually added.
                    this.currentViewModel.SectionAffaireLoaded = true;
                });
            });
        }
        private async void LoadTypeNature()
        {
            await Task.Run(() =>
            {
                sectionTypeNature = new FormInterventionTypeNatureView(currentViewModel);
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    gridFormulaire.Children.Add(sectionTypeNature);
                    Grid.SetRow(sectionTypeNature, 1);
                    this.currentViewModel.SectionTypeNatureLoaded = true;
                });
                // These loads run on the background thread while the main-thread insertion is only
                // queued, so they may overlap with the section being added.
                this.currentViewModel.LoadTypesMaintenance();
                this.currentViewModel.LoadPriorites();
            });
        }
        private async void LoadInformations()
        {
            await Task.Run(() =>
            {
                sectionInformations = new FormInterventionInformationsView(currentViewModel);
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    gridFormulaire.Children.Add(sectionInformations);
                    Grid.SetRow(sectionInformations, 2);
                    this.currentViewModel.SectionInformationsLoaded = true;
                });
            });
        }
        private async void LoadPersonnes()
        {
            await Task.Run(() =>
            {
                // Demandeurs are loaded before the view is built, so the constructor gets a view
                // model that has already run LoadDemandeurs.
                this.currentViewModel.LoadDemandeurs();

                sectionPersonnes = new FormInterventionDemandeurResponsableView(currentViewModel);
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    gridFormulaire.Children.Add(sectionPersonnes);
                    Grid.SetRow(sectionPersonnes, 3);
                    this.currentViewModel.SectionPersonnesLoaded = true;
                });
            });
        }
        private async void LoadTemps()
        {
            await Task.Run(() =>
            {
                // Of the six loaders, only this one catches exceptions inside its task. A failure
                // while building the time section is logged, and the section and its flag are
                // skipped.
                try
                {
                    sectionTemps = new FormInterventionTempsView(currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(sectionTemps);
                        Grid.SetRow(sectionTemps, 4);
                        this.currentViewModel.SectionTempsLoaded = true;
                    });
                }
                catch(Exception ex)
                {
                    Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "LoadTemps", ex.Message, ex, true);
                }
            });
        }
        private async void LoadPhotos()
        {
            await Task.Run(() =>
            {
                sectionPhotos = new FormInterventionPhotos(currentViewModel);
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    gridFormulaire.Children.Add(sectionPhotos);
                    // Photos take row 5, the last of the six rows used by the sections.
                    Grid.SetRow(sectionPhotos, 5);
                    this.currentViewModel.SectionPhotosLoaded = true;
                });
            });
        }

        /// <summary>
        /// Exposes the protected OnAppearing so that a refresh requested through FormNeedRefresh
        /// can be applied without the page reappearing.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
