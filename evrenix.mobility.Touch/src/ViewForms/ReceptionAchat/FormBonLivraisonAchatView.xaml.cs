/*
 * Code-behind for a delivery-receipt edit page that keeps a typed reference to its bound view
 * model and flags it as modified when the user edits fields. Text and focus handlers compare new
 * input against the entity or line values before setting HasModifications. Leaving the reference
 * field runs a check command. Menu handlers toggle the floating action menu and refresh the
 * background visibility binding.
 */
using evrenix.mobility.Touch.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using evrenix.mobility.Touch.CustomControls;
using dao;
using evrenix.mobility.Touch.ViewModels.ReceptionAchat;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    using LigneLivraisonAchatViewModel = evrenix.mobility.Touch.ViewModels.ReceptionAchat.LigneLivraisonAchatViewModel;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormBonLivraisonAchatView : ContentPage
    {
        /// <summary>
        /// Stays null until a FormBonLivraisonAchatViewModel becomes the binding context.
        /// </summary>
        FormBonLivraisonAchatViewModel _currentViewModel = null;
        public FormBonLivraisonAchatView()
        {
            InitializeComponent();
            SetPhotoTemplate();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type keeps the previously cached view model.
            if (BindingContext != null && BindingContext is FormBonLivraisonAchatViewModel)
            {
                this._currentViewModel = (FormBonLivraisonAchatViewModel)BindingContext;
            }
        }

        void Note_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentViewModel != null && _currentViewModel.Entity != null)
            {
                // The comparison ignores case, so changing "abc" to "ABC" flags nothing, while
                // null versus "" still counts as a change.
                if (_currentViewModel?.Entity?.Note?.ToLower() != e.NewTextValue?.ToLower())
                {
                    _currentViewModel.HasModifications = true;
                }
            }
        }

        void ReferenceBL_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_currentViewModel != null && _currentViewModel.Entity != null)
            {
                if (_currentViewModel?.Entity?.ReferenceBL?.ToLower() != e.NewTextValue?.ToLower())
                {
                    _currentViewModel.HasModifications = true;
                }
            }
        }

        void ReferenceBL_UnFocused(object sender, FocusEventArgs e)
        {
            if (_currentViewModel != null && _currentViewModel.Entity != null)
            {
                // The command runs with a null parameter, and only if the view model exposes one.
                _currentViewModel.CheckRefBLCommand?.Execute(null);
            }
        }

        void QuantiteReceptionnee_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The entry's ReturnCommandParameter carries the line view model that it edits.
            if (sender is CustomDecimalEntry cde && cde.ReturnCommandParameter != null && _currentViewModel != null)
            {
                LigneLivraisonAchatViewModel lc = (LigneLivraisonAchatViewModel)cde.ReturnCommandParameter;
                // Requiring focus means text changes arriving while the entry is unfocused never
                // mark the form as modified.
                if (lc.QuantiteReceptionnee != lc.InitialQuantiteReceptionnee && cde.IsFocused)
                    _currentViewModel.HasModifications = true;
            }
        }


        void OnCloseFloatingActionMenus(object sender, FocusEventArgs e)
        {
            _currentViewModel.IsFloatingActionMenuPlusOpen = false;
            // Raised by name so bindings on IsMenuBackgroundVisible re-read it after the menu flag
            // changes.
            _currentViewModel.RaisePropertyChange("IsMenuBackgroundVisible");
        }

        /// <summary>
        /// This overload lets the same closing logic handle plain events as well as focus events.
        /// </summary>
        void OnCloseFloatingActionMenus(object sender, EventArgs e)
        {
            _currentViewModel.IsFloatingActionMenuPlusOpen = false;
            _currentViewModel.RaisePropertyChange("IsMenuBackgroundVisible");
        }

        void OnOpenFloatingActionMenuClicked(object sender, EventArgs e)
        {
            _currentViewModel.IsFloatingActionMenuPlusOpen = !_currentViewModel.IsFloatingActionMenuPlusOpen;
            _currentViewModel.RaisePropertyChange("IsMenuBackgroundVisible");
        }
    }
}
