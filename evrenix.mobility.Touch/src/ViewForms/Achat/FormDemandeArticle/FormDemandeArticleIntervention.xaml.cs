/*
 * Xamarin.Forms view that holds a reference to one of two view models, FormDemandeAchatViewModel
 * or FormDemandeSortieMagasinViewModel. The constructor sets one of them and clears the other, and
 * later changes to the binding context can replace either field.
 */
using evrenix.mobility.Touch.ViewModels.Achat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class FormDemandeArticleIntervention : ContentView
    {
        /// <summary>
        /// The constructors keep at most one of these non-null, but a later binding context of the
        /// other type sets that field without clearing this one.
        /// </summary>
        FormDemandeAchatViewModel _formDemandeAchatVM = null;
        FormDemandeSortieMagasinViewModel _formDemandeSortieMagasinVM = null;
        public FormDemandeArticleIntervention(FormDemandeAchatViewModel vm)
        {
            InitializeComponent();
            this._formDemandeAchatVM = vm;
            this._formDemandeSortieMagasinVM = null;
        }

        public FormDemandeArticleIntervention(FormDemandeSortieMagasinViewModel vm)
        {
            InitializeComponent();
            this._formDemandeAchatVM = null;
            this._formDemandeSortieMagasinVM = vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Only a context of a matching type replaces a field; a null or unrelated context
            // leaves both fields unchanged.
            if (this.BindingContext != null && this.BindingContext is FormDemandeAchatViewModel)
            {
                _formDemandeAchatVM = (FormDemandeAchatViewModel)this.BindingContext;
            }
            if (this.BindingContext != null && this.BindingContext is FormDemandeSortieMagasinViewModel)
            {
                _formDemandeSortieMagasinVM = (FormDemandeSortieMagasinViewModel)this.BindingContext;
            }
        }
    }
}
