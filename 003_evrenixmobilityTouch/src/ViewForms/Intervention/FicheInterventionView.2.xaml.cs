using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewForms.Intervention.FormIntervention;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.UIKit.Dialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class FicheInterventionView : CustomTabbedPage, IBasePage
    {
        protected override async void OnPropertyChanged(string propertyName = null)
        {
            if (propertyName == nameof(CurrentPage))
            {
                // Form tabs hide the menu, QR code and refresh actions, and search appears only on
                // the detail tab.
                _currentViewModel.MenuButtonIsVisible =
                    !(CurrentPage is FormInterventionView) &&
                    !(CurrentPage is FormComplementIntervention);
                _currentViewModel.MenuQRCodeIsVisible =
                    !(CurrentPage is FormInterventionView) &&
                    !(CurrentPage is FormComplementIntervention);
                _currentViewModel.MenuSearchIsVisible = CurrentPage is DetailInterventionsView;
                _currentViewModel.MenuRefreshIsVisible =
                  !(CurrentPage is FormInterventionView) &&
                  !(CurrentPage is FormComplementIntervention) &&
                  !(CurrentPage is DetailInterventionsView);

                if (CurrentPage is FormInterventionView || CurrentPage is FormComplementIntervention)
                {
                    if (_currentViewModel.FormInterventionViewModel != null)
                    {
                        // Both form tabs share one FormInterventionViewModel, so edits made in
                        // either tab live in the same object.
                        CurrentPage.BindingContext =
                            _currentViewModel.FormInterventionViewModel;
                    }
                }
                else
                {
                    // The question is asked only when leaving for a non-form tab while the shared
                    // form view model reports unsaved complement or form edits.
                    if (_currentViewModel.FormInterventionViewModel != null &&
                        (_currentViewModel.FormInterventionViewModel.HasModificationComplements ||
                         _currentViewModel.FormInterventionViewModel.HasModificationFormulaire))
                    {
                        // The handler is async void, so the tab has already changed while this
                        // question is open. The rest of the method runs only after the user
                        // answers.
                        bool result = await Dialog.ShowQuestionAsync(
                            Trad.alert_modifications_en_cours_title.UpperFirstChar(),
                            Trad.alert_modifications_en_cours_message.UpperFirstChar(),
                            Trad.continuer.UpperFirstChar(),
                            Trad.annuler.UpperFirstChar());
                        if(!result)
                        {
                            if (_currentTab != null)
                            {
                                // Cancelling restores the tab recorded before this switch. The
                                // assignment raises this handler again for CurrentPage, this time
                                // with a form tab, which rebinds the form view model.
                                CurrentPage = _currentTab;
                            }
                        }
                    }

                    if (CurrentPage is DetailInterventionsView)
                    {
                        // The detail view model is bound only the first time. A page that already
                        // has a CurrentViewModel keeps its binding.
                        if (_currentViewModel.DetailInterventionsViewModel != null &&
                            ((DetailInterventionsView)CurrentPage).CurrentViewModel == null)
                        {
                            CurrentPage.BindingContext =
                                _currentViewModel.DetailInterventionsViewModel;
                        }
                    }
                    else
                    {
                        // Other tabs reload through RefreshViewCommand, but not while
                        // _firstAppearing is still true.
                        if (!_firstAppearing)
                        {
                            _currentViewModel.RefreshViewCommand.Execute(null);
                        }
                    }
                }

                base.OnPropertyChanged(propertyName);
                // This is recorded only after the dialog and bindings, so _currentTab still holds
                // the previous tab while the question is open.
                _currentTab = CurrentPage;
            }
        }
    }
}
