/*
 * Builds a form page out of six section views stacked in rows 0 to 5 of gridFormulaire. When a
 * FormCreateDemandeInterventionViewModel first becomes the binding context, the sections are built
 * one after another. Each is constructed on a worker thread through Task.Run, queued onto the main
 * thread for insertion into the grid, and followed by the view model commands that load its data.
 * IsFormulaireLoading is raised for the whole sequence, and failures of the first five sections
 * are gathered into one fatal log entry. ApplyOnAppearing exposes the page's appearing logic to
 * callers through IBasePage.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormCreateDemandeInterventionView : ContentPage, IBasePage
    {
        /// <summary>
        /// Holds the bound view model; null until the first matching binding context arrives, which
        /// is what marks the first initialization.
        /// </summary>
        private FormCreateDemandeInterventionViewModel _currentViewModel;
        /// <summary>
        /// References to the section views, each assigned once by its loader and handed the view
        /// model current at that time.
        /// </summary>
        private FormDemandeInterventionParc _sectionParc;
        private FormDemandeInterventionTypeNature _sectionTypeNature;
        private FormDemandeInterventionInformations _sectionInformations;
        private FormDemandeInterventionDemandeurDestinataire _sectionDemandeurDestinataire;
        private FormDemandeInterventionDates _sectionDates;
        private FormDemandeInterventionPhotos _sectionPhotos;

        public FormCreateDemandeInterventionView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Binding contexts of any other type are ignored and leave the current view model and
            // sections untouched.
            if (BindingContext != null && BindingContext is FormCreateDemandeInterventionViewModel)
            {
                // Sections are built only on the first binding; a later view model replaces
                // _currentViewModel but the existing sections keep the one they were constructed
                // with.
                bool isFirstInitialization = _currentViewModel == null;

                _currentViewModel = (FormCreateDemandeInterventionViewModel)BindingContext;

                if (isFirstInitialization)
                {
                    LoadPartiesFormulaire();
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
                Diagnostic.Log(Diagnostic.ELevelLog.Erreur, "OnAppearing", ex.Message, ex);
            }
        }

        /// <summary>
        /// Chargement des différents sections du formulaire
        /// </summary>
        private async void LoadPartiesFormulaire() 
        {
            // Set before the first await so the flag covers every section load, and cleared at the
            // end even when sections fail, because each loader catches its own exceptions and
            // returns false.
            _currentViewModel.IsFormulaireLoading = true;

            // Awaited in sequence, so sections are created in row order and each loader starts
            // only after the previous one's Task.Run has finished.
            bool parcLoaded = await LoadPartieParc();
            bool typeNatureLoaded = await LoadPartieTypeNature();
            bool informationsLoaded = await LoadPartieInformations();
            bool demandeurDestinataireLoaded = await LoadPartieDemandeurDestinataire();
            bool datesLoaded = await LoadPartieDates();
            bool photosLoaded = await LoadPartiePhotos();
            // Only the first five results are checked; photosLoaded does not take part in the
            // error report.
            if(!(parcLoaded && typeNatureLoaded && informationsLoaded && demandeurDestinataireLoaded && datesLoaded))
            {
                if (!(parcLoaded && typeNatureLoaded && informationsLoaded && demandeurDestinataireLoaded && datesLoaded))
                {
                    StringBuilder libelleErreur = new StringBuilder();
                    // The header falls back to "N/A" when the view model or its Entity or Id is
                    // null; e.g. if Parc and Dates fail, the log holds this header plus "Erreur
                    // section Parc" and "Erreur section Dates".
                    libelleErreur.AppendLine("Erreur chargement formulaire DI N°" + (_currentViewModel?.Entity?.Id ?? "N/A"));
                    if (!parcLoaded) libelleErreur.AppendLine("Erreur section Parc");
                    if (!typeNatureLoaded) libelleErreur.AppendLine("Erreur section Nature");
                    if (!informationsLoaded) libelleErreur.AppendLine("Erreur section Informations");
                    if (!demandeurDestinataireLoaded) libelleErreur.AppendLine("Erreur section Destinataire");
                    if (!datesLoaded) libelleErreur.AppendLine("Erreur section Dates");
                    Diagnostic.Log(Diagnostic.ELevelLog.FatalError, "FormEditDemandeInterventionView/LoadPartiesFormulaire", libelleErreur.ToString());
                }
            }
            _currentViewModel.IsFormulaireLoading = false;
        }

        private async Task<bool> LoadPartieParc() 
        {
            // Runs on a worker thread and returns false on any exception from constructing the
            // section or running the load command.
            return await Task.Run(() =>
            {
                try
                {
                    _sectionParc = new FormDemandeInterventionParc(_currentViewModel);
                    // BeginInvokeOnMainThread only queues the grid insertion, so the
                    // LoadParcCommand below can run before the section is actually in row 0.
                    MainThread.BeginInvokeOnMainThread(() => //executé juste après.
                    {
                        gridFormulaire.Children.Add(_sectionParc);
                        Grid.SetRow(_sectionParc, 0);
                    });
                    _currentViewModel.LoadParcCommand.Execute(null);

                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieTypeNature()
        {
            return await Task.Run(() =>
            {
                try 
                {
                    _sectionTypeNature = new FormDemandeInterventionTypeNature(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() => //executé juste après.
                    {
                        gridFormulaire.Children.Add(_sectionTypeNature);
                        Grid.SetRow(_sectionTypeNature, 1);
                    });

                    // Maintenance types and technical natures are loaded one after the other on
                    // the worker thread, after the row 1 insertion has been queued.
                    _currentViewModel.LoadTypesMaintenanceCommand.Execute(null);
                    _currentViewModel.LoadNaturesTechniqueCommand.Execute(null);

                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieInformations()
        {
            return await Task.Run(() =>
            {
                try
                {
                    // This section triggers no data load; it only places the view in row 2.
                    _sectionInformations = new FormDemandeInterventionInformations(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionInformations);
                        Grid.SetRow(_sectionInformations, 2);
                    });

                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieDemandeurDestinataire()
        {
            return await Task.Run(() =>
            {
                try
                {
                    // Demandeurs are loaded before the section is constructed, so they are
                    // available to its constructor, while destinataires are loaded only after the
                    // row 3 insertion has been queued.
                    _currentViewModel.LoadDemandeurs();
                    _sectionDemandeurDestinataire = new FormDemandeInterventionDemandeurDestinataire(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() => //executé juste après.
                    {
                        gridFormulaire.Children.Add(_sectionDemandeurDestinataire);
                        Grid.SetRow(_sectionDemandeurDestinataire, 3);
                    });

                    _currentViewModel.LoadDestinatairesCommand.Execute(null);

                    return true;
                }
                catch
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieDates()
        {
            return await Task.Run(() =>
            {
                try
                {
                    // Dates section goes in row 4 with no data command; a failure here is reported
                    // in the fatal log.
                    _sectionDates = new FormDemandeInterventionDates(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() => //executé juste après.
                    {
                        gridFormulaire.Children.Add(_sectionDates);
                        Grid.SetRow(_sectionDates, 4);
                    });

                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartiePhotos()
        {
            return await Task.Run(() =>
            {
                try
                {
                    // Photos section takes row 5; its success or failure is returned but is not
                    // reported in the form's fatal log.
                    _sectionPhotos = new FormDemandeInterventionPhotos(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() => //executé juste après.
                    {
                        gridFormulaire.Children.Add(_sectionPhotos);
                        Grid.SetRow(_sectionPhotos, 5);
                    });

                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            });
        }

        public void ApplyOnAppearing()
        {
            // Lets IBasePage callers trigger OnAppearing, whose base call is wrapped so any
            // exception is logged at Erreur level instead of propagating.
            OnAppearing();
        }
    }
}
