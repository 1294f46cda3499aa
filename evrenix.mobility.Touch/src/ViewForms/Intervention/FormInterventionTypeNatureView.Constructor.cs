/*
 * Constructs a Xamarin.Forms content view whose layout comes from XAML markup, loaded at
 * construction.
 */
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    public partial class FormInterventionTypeNatureView : ContentView
    {
        public FormInterventionTypeNatureView()
        {
            // Loads the XAML layout; named child elements are only available after this call.
            InitializeComponent();
        }
    }
}
