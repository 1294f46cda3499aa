/*
 * Resource dictionary whose entries come from its paired XAML, loaded when it is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class DetailInterventionTemplates : ResourceDictionary
    {
        public DetailInterventionTemplates()
        {
            // Without this call, none of the XAML-declared resources are added.
            InitializeComponent();
        }
    }
}
