/*
 * Extends the partial Xamarin.Forms content page with a settable view-model property.
 */
using Xamarin.Forms;
using evrenix.mobility.Touch.ViewModels.Releve;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
    public partial class FormChangementCompteurView : ContentPage
    {
        /// <summary>
        /// Null until assigned; setting it does not change the page's BindingContext.
        /// </summary>
        public FormChangementCompteurViewModel ViewModel { get; set; }
    }
}
