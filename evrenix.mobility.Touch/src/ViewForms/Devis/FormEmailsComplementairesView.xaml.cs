/*
 * Code-behind for a page that keeps a typed view model reference, swapped in whenever a matching
 * binding context arrives, and runs its add-email command on completion.
 */
using System;
using evrenix.mobility.Touch.ViewModels.Devis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormEmailsComplementairesView : ContentPage
    {
        /// <summary>
        /// Starts non-null so the handler has a target before any binding context is set.
        /// </summary>
        FormEmailsComplementairesViewModel _currentViewModel = new FormEmailsComplementairesViewModel();

        public FormEmailsComplementairesView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Other context types leave the previous view model in place.
            if (BindingContext != null && BindingContext is FormEmailsComplementairesViewModel)
            {
                _currentViewModel = (FormEmailsComplementairesViewModel)BindingContext;
            }
        }

        void email_Completed(System.Object sender, System.EventArgs e)
        {
            _currentViewModel.AddNewEmailCommand.Execute(null);
        }
    }
}
