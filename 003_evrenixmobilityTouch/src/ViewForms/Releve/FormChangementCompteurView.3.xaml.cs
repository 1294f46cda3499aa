using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
    public partial class FormChangementCompteurView : ContentPage
    {
        /// <summary>
        /// Settable property, not assigned or bound as BindingContext by this constructor.
        /// </summary>
        public FormChangementCompteurVM ViewModel { get; set; }
    }
}
