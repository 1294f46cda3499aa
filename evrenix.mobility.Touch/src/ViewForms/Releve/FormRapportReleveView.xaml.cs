/*
 * Flags unsaved edits on a report form. Each text-change handler compares the new text with the
 * matching field of the view model's Entity and sets HasModifications when they differ. The view
 * model starts as a fresh instance and is replaced by the BindingContext once one of type
 * FormRapportReleveViewModel is bound.
 */
using dao;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;
using evrenix.mobility.Touch.ViewModels.Releve;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FormRapportReleveView : ContentPage, IBasePage
	{
        private bool _firstAppearing = true;

        /// <summary>
        /// This default instance means the handlers never hit a null view model before a binding
        /// context is set.
        /// </summary>
        private FormRapportReleveViewModel currentViewModel = new FormRapportReleveViewModel();

        public FormRapportReleveView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null && BindingContext is FormRapportReleveViewModel)
            {
                // A binding context of another type is ignored, so the previous view model stays
                // in use.
                currentViewModel = (FormRapportReleveViewModel)BindingContext;
            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag is cleared on the first appearance only, and later appearances do nothing
            // more here.
            if (_firstAppearing)
            {
                _firstAppearing = false;
            }
        }

        public void ApplyOnAppearing()
        {
            // Lets a caller rerun the appearing logic without the page being shown again.
            OnAppearing();
        }

        private void OnModificationNomSignataire(object sender, TextChangedEventArgs e)
        {
            if (currentViewModel.Entity != null)
            {
                // The check ignores case, so changing "dupont" to "Dupont" sets no flag. A null
                // field counts as different from any text, even empty text. These handlers only
                // ever set the flag to true.
                if (e.NewTextValue != null && e.NewTextValue.ToLower() != currentViewModel.Entity.NomSignataire?.ToLower())
                    currentViewModel.HasModifications = true;
            }
        }
        private void OnModificationPrenomSignataire(object sender, TextChangedEventArgs e)
        {
            if (currentViewModel.Entity != null)
            {
                if (e.NewTextValue != null && e.NewTextValue.ToLower() != currentViewModel.Entity.PrenomSignataire?.ToLower())
                    currentViewModel.HasModifications = true;
            }
        }
        private void OnModificationComplementAdresse(object sender, TextChangedEventArgs e)
        {
            if (currentViewModel.Entity != null)
            {
                if (e.NewTextValue != null && e.NewTextValue.ToLower() != currentViewModel.Entity.ComplementAdresse?.ToLower())
                    currentViewModel.HasModifications = true;
            }
        }
        private void OnModificationCommentaire(object sender, TextChangedEventArgs e)
        {
            if (currentViewModel.Entity != null)
            {
                // Same rule as the name check, applied to the comment field.
                if (e.NewTextValue != null && e.NewTextValue.ToLower() != currentViewModel.Entity.Commentaire?.ToLower())
                    currentViewModel.HasModifications = true;
            }
        }
    }
}
