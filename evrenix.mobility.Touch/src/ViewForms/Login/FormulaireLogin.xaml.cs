/*
 * Login page that takes its LoginViewModel as binding context, clears stale credentials each time
 * it appears unless the user is returning from the form or the session list, and in the background
 * asks the service layer for the security providers of the configured services to decide whether
 * provider connection is offered. Buttons either run the view model's commands or open the session
 * list and server configuration pages with the same view model. The grid switches between one Auto
 * row in phone landscape and a 1:2 star split otherwise.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.ViewModels.Login;
using service;
using Service;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Login
{
    public partial class FormulaireLogin : ContentPage, IBasePage
    {
        /// <summary>
        /// Set only in OnBindingContextChanged; it stays null if the binding context is not a
        /// LoginViewModel, and then OnAppearing does nothing.
        /// </summary>
        private LoginViewModel currentViewModel;

        public FormulaireLogin(LoginViewModel vm)
        {
            InitializeComponent();
            // Assigning BindingContext triggers OnBindingContextChanged, which fills
            // currentViewModel before the page appears.
            BindingContext = vm;
            // Capitalises each character typed into the user id field.
            userIdEntry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null && BindingContext is LoginViewModel)
            {
                this.currentViewModel = (LoginViewModel)BindingContext;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (currentViewModel == null)
                return;

            // Makes bindings re-read IsListSessionEmpty, since the session list can change while
            // another page is shown.
            currentViewModel.RaisePropertyChange("IsListSessionEmpty");
            // Reset ancien log si on revient sur le formulaire
            if (!currentViewModel.FromFormulaire && !currentViewModel.FromSession)
            {
                currentViewModel.FormulaireModel.Pwd = "";
                currentViewModel.FormulaireModel.User = "";
                currentViewModel.FormulaireModel.Title = "";
            }

            // Runs on a thread-pool thread, so the page shows without waiting for
            // SecurityProviders; CanProviderConnect keeps its previous value when Services is
            // empty or CanConnect is false.
            Task.Run(() =>
            {
                if (!string.IsNullOrEmpty(currentViewModel.FormulaireModel.Services) && EvrenixServices.CanConnect)
                {
                    var config = ServiceDataManager.SecurityProviders(currentViewModel.FormulaireModel.Services);
                    // A null config gives false; otherwise true only if the returned value
                    // contains "SAML".
                    currentViewModel.CanProviderConnect = config == null ? false : config.Contains("SAML");
                }
            });

        }

        private void OnOpenListSession(object sender, EventArgs e)
        {
            currentViewModel.FromFormulaire = true;
            // Going back when the session list is the previous page avoids stacking a second copy
            // of it.
            if (App.PreviousPage is SessionsUtilisateursView)
            {
                AbstractAppManager.Instance.Back();
                return;
            }
            else
            {
                Navigation.PushAsync(new SessionsUtilisateursView(this.currentViewModel));
            }
            
        }

        private void OnOpenConfigurer(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ServerConfigurer(this.currentViewModel));
        }

        // Adaptation de la vue au changement de sens du téléphone
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Etre sur un Phone en mode Paysage.
            if (Device.Idiom.Equals(TargetIdiom.Phone) && width > height && height <= 500)
            {
                // Example: a phone at 800x400 is wider than tall with height 400 ≤ 500, so the
                // logo shrinks to 100 and one Auto row is used.
                logo.WidthRequest = 100;
                //Hide space between bottom and top field container
                grid.RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                };
            }
            else
            {
                logo.WidthRequest = 200;
                //Keep space between bottom and top field container
                grid.RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition
                    {
                        Height = GridLength.Star
                    },

                    new RowDefinition
                    {
                        Height = new GridLength(2, GridUnitType.Star)
                    },
                };
            }
        }

        private void OnConnexion(object sender, EventArgs e)
        {
            currentViewModel.ConnexionCommand.Execute(null);
        }

        private void OnProviderConnexion(object sender, EventArgs e)
        {
            currentViewModel.ProviderConnexionCommand.Execute(null);
        }

        #region Implementation de IBasePage

        /// <inheritdoc />
        public void ApplyOnAppearing()
        {
            // Lets callers rerun the appearance logic without a navigation event.
            OnAppearing();
        }
        #endregion

    }


}
