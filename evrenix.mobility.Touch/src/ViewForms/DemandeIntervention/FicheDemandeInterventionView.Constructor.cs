using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention
{
    public partial class FicheDemandeInterventionView : CustomTabbedPage, IBasePage
    {
#if DEMANDE_USER // another variant's constructor: User, RecapFicheDI, LogStart and FicheDemandeInterventionViewModel(int, User, page) stand nowhere in the tree
        public FicheDemandeInterventionView(int demandeId, User user)
        {
            try
            {
                InitializeComponent();

                _currentViewModel = new FicheDemandeInterventionViewModel(demandeId, user, this);
                LogStart();
                _currentViewModel.Init();
                RecapFicheDI recap = _currentViewModel.GetRecapFicheDI();

                ((Grid)((Grid)buttonsContainer.Parent).Parent).IsVisible = recap.DemandeInterventionSelected.Can_be_planned_on_portal || recap.DemandeInterventionSelected.Can_complement_ask;
            }
            catch (Exception ex)
            {
                // Errors during construction are only logged, so the page can still open with only
                // part of its setup done.
                LogError(ex);
            }
        }
#endif

        protected override async void OnPropertyChanged(string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);

                if (propertyName == "CurrentPage")
                {
                    // Both menu flags use the same test, so the menu and refresh buttons hide
                    // together on the form tabs.
                    _currentViewModel.MenuButtonIsVisible = !(CurrentPage is FormEditDemandeInterventionView)
                        && !(CurrentPage is FormComplementsDemandeInterventionView);
                    _currentViewModel.MenuRefreshIsVisible = !(CurrentPage is FormEditDemandeInterventionView)
                        && !(CurrentPage is FormComplementsDemandeInterventionView);

                    if (CurrentPage is FormEditDemandeInterventionView || CurrentPage is FormComplementsDemandeInterventionView)
                    {
                        // A form tab whose BindingContext is still null or still inherited from
                        // the page's view model has not been loaded yet; once it holds the form
                        // view model, later visits skip loading.
                        if (CurrentPage.BindingContext == null || CurrentPage.BindingContext is FicheDemandeInterventionViewModel)
                        {
                            var canOpen = true;
                            // The form view model is loaded at most once and then reused on every
                            // later visit.
                            if(_currentViewModel.FormEditDemandeInterventionViewModel == null)
                            {
                                canOpen = _currentViewModel.LoadFormulaire();
                            }

                            if(canOpen)
                            {
                                CurrentPage.BindingContext = _currentViewModel.FormEditDemandeInterventionViewModel;
                            }

                            else
                            {
                                // Setting CurrentPage here raises this handler again with
                                // "CurrentPage", which shows the menu again for the first tab.
                                CurrentPage = Children.First();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged here rather than thrown, so a failing tab change does not
                // escape this async void handler.
                LogError(ex);
            }
        }

        private void LogError(Exception ex, [System.Runtime.CompilerServices.CallerMemberName] string methode = null)
        {
            tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, methode, ex.Message, ex);
        }
    }
}
