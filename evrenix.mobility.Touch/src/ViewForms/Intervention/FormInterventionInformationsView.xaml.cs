/*
 * Code-behind for an intervention form section that takes its view model from the binding context,
 * offers term suggestions as the label is typed, and flags the form as modified when the label or
 * a description field no longer matches the stored entity. Choosing a suggestion copies the term's
 * two notes into the request and report description fields, but only where they are visible and
 * editable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dao;
using evrenix.mobility.Touch.CustomControls.CustomBehaviors;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Intervention;
using dotMorten.Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormInterventionInformationsView : ContentView
    {
        private FormInterventionViewModel currentViewModel = null;
        public FormInterventionInformationsView(FormInterventionViewModel vm)
        {
            InitializeComponent();
            // Assigning BindingContext raises OnBindingContextChanged, which sets
            // currentViewModel, so this must come before the Load call.
            BindingContext = vm;
            currentViewModel.Load(false);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type leaves the previous view model in place.
            if (BindingContext != null && BindingContext is FormInterventionViewModel)
            {
                currentViewModel = (FormInterventionViewModel)BindingContext;
            }
        }
        private List<DomainObject> GetTermes(string text)
        {
            if (currentViewModel != null && currentViewModel.Termes != null && currentViewModel.Termes.Count > 0)
            {
                // Whitespace or empty text gives null rather than every term; the match is a
                // case-insensitive prefix, so "abc" matches a Libelle starting with "ABC".
                return string.IsNullOrWhiteSpace(text) ? null : currentViewModel.Termes.Where(terme => terme.Libelle.StartsWith(text, StringComparison.InvariantCultureIgnoreCase)).ToList();
            }
            return null;
        }
        private void Libelle_TextChanged(object sender, AutoSuggestBoxTextChangedEventArgs e)
        {
            // Text equal to the entity's stored Libelle is not counted as a change, so putting
            // back the original value does not raise the flag.
            if (currentViewModel != null && currentViewModel.Entity != null && ((AutoSuggestBox)sender).Text != currentViewModel.Entity.Libelle)
            {
                currentViewModel.HasModificationFormulaire = true;
                currentViewModel.Libelle = ((AutoSuggestBox)sender).Text;
            }
            // Suggestions refresh only from three characters; null Text yields a null Length, so
            // the test is false.
            if (((AutoSuggestBox)sender).Text?.Length >= 3 && currentViewModel != null)
            {
                AutoSuggestBox s = (AutoSuggestBox)sender;
                s.ItemsSource = GetTermes(s.Text);
                s.IsSuggestionListOpen = true;
            }
        }

        private void Libelle_SuggestionChosen(object sender, AutoSuggestBoxSuggestionChosenEventArgs e)
        {
            var terme = (Terme)e.SelectedItem;
            if (Device.RuntimePlatform.Equals(Device.UWP))
            {
                ((AutoSuggestBox)sender).ItemsSource.Clear();
            }
            // Read-only or hidden fields keep their current text; only editable, visible ones take
            // Note1 or Note2.
            DescriptifDemandeResponse.Text = DescriptifDemandeResponse.IsReadOnly || !DescriptifDemandeResponse.IsVisible ? DescriptifDemandeResponse.Text : terme.Note1;
            DescriptifCompteRenduResponse.Text = DescriptifCompteRenduResponse.IsReadOnly || !DescriptifCompteRenduResponse.IsVisible ? DescriptifCompteRenduResponse.Text : terme.Note2;

        }

        private void OnModificationDemande(object sender, TextChangedEventArgs e)
        {
            // These handlers only ever set the flag to true; none of them clears it.
            if (currentViewModel?.Entity != null && currentViewModel.Entity.DescriptifDemande != e.NewTextValue)
            {
                currentViewModel.HasModificationFormulaire = true;
            }
        }
        private void OnModificationCompteRendu(object sender, TextChangedEventArgs e)
        {
            if (currentViewModel != null && currentViewModel?.Entity != null && currentViewModel.Entity.DescriptifCompteRendu != e.NewTextValue)
            {
                currentViewModel.HasModificationFormulaire = true;
            }
        }
        private void OnModificationCommentaireInterne(object sender, TextChangedEventArgs e)
        {
            if (currentViewModel?.Entity != null && currentViewModel.Entity.CommentaireInterne != e.NewTextValue)
            {
                currentViewModel.HasModificationFormulaire = true;
            }
        }

    }
}
