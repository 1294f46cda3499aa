/*
 * Code-behind for a XAML page that only loads its compiled markup and exposes its appearing step
 * through IBasePage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Fourniture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormRessourcesMateriellesView : ContentPage, IBasePage
    {
        public FormRessourcesMateriellesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets callers holding the page as IBasePage run OnAppearing on demand.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
