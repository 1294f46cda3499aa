using evrenix.mobility.Touch.ViewModels.Parc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDeplacementReparableView : ContentPage, IBasePage
    {
    }
}
