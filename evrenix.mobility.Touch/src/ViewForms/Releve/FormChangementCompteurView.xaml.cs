/*
 * Code-behind for a compiled XAML content page; its constructor builds the layout, then calls
 * HideBackButton.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evrenix.mobility.Engine;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.UIKit;
using Color = Xamarin.Forms.Color;
using Thickness = Xamarin.Forms.Thickness;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormChangementCompteurView : ContentPage
    {
        public FormChangementCompteurView()
        {
            InitializeComponent();
            // Called after InitializeComponent, so HideBackButton acts on a page whose XAML
            // content already exists.
            HideBackButton();
        }
    }
}
