using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewFormCells.Document;
using evrenix.mobility.Touch.ViewModels.Document;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;

namespace evrenix.mobility.Touch.ViewForms.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeDocumentView : ContentPage, IBasePage
    {
    }
}
