/*
 * Builds a Xamarin.Forms page whose constructor loads the page's XAML layout, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Engine.Model.Core;
using evrenix.mobility.Engine.Framework.Model;

namespace evrenix.mobility.Touch.ViewForms.CompteurMesure
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeHistoriqueReleveLibreView : ContentPage, IBasePage
    {
        public ListeHistoriqueReleveLibreView()
        {
            // Controls named in the XAML stay null until this generated call runs, so later setup
            // must follow it.
            InitializeComponent();
        }
    }
}
