/*
 * Constructs a page whose layout is defined in XAML that is compiled at build time.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionCataloguePrixView : ContentPage, IBasePage
    {
        public SelectionCataloguePrixView()
        {
            // Builds the XAML-declared controls, which stay null until this runs.
            InitializeComponent();
        }
    }
}
