/*
 * Builds the page's XAML-defined controls, then passes Frame1 to LayoutHelper.AnimateFrame once,
 * when the page is constructed.
 */
using Xamarin.Forms;
using Syncfusion.SfMaps.XForms;
using Plugin.NFC;
using AsyncAwaitBestPractices;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    public partial class ListeHistoriqueCompteurMesureView : ContentPage, IBasePage
    {
        public ListeHistoriqueCompteurMesureView()
        {
            InitializeComponent();

            // This must come after InitializeComponent, because Frame1 is only assigned while the
            // XAML loads and would be null before.
            LayoutHelper.AnimateFrame(this.Frame1);
        }
    }
}
