/*
 * Xamarin.Forms page that keeps a typed reference to its bound view model and marks the form as
 * modified when edited text differs from the entity's Libelle.
 */
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Devis.FormDevis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormLigneInfoView : ContentPage
    {
        /// <summary>
        /// Set only when the binding context is a FormLigneInfoViewModel; any other context leaves
        /// the previous reference unchanged.
        /// </summary>
        private FormLigneInfoViewModel currentViewModel = null;
        public FormLigneInfoView()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is not null)
            {
                if (BindingContext is FormLigneInfoViewModel)
                {
                    currentViewModel = (FormLigneInfoViewModel)BindingContext;
                }
            }
        }

        /// <summary>
        /// Runs on each text change. Typing "Vis 2" over a Libelle of "Vis" sets the flag. The flag
        /// is never cleared here.
        /// </summary>
        private void OnModificationLibelle(object sender, TextChangedEventArgs e)
        {
            if (currentViewModel?.Entity != null)
            {
                if (currentViewModel.Entity.Libelle != e.NewTextValue)
                {
                    currentViewModel.HasModificationFormulaire = true;
                }
            }
        }
    }
}
