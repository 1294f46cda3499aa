/*
 * Code-behind for a XAML resource dictionary whose entries are defined in its markup.
 */
using evrenix.mobility.Touch.Extensions;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class SelectionReparableTemplates : ResourceDictionary
    {
        public SelectionReparableTemplates()
        {
            // Loads the markup-defined resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
