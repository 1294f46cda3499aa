/*
 * Code-behind for a Xamarin.Forms resource dictionary declared in XAML.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class TemplatesSelector : ResourceDictionary
    {
        public TemplatesSelector()
        {
            // Populates this dictionary from its paired XAML markup.
            InitializeComponent();
        }
    }
}
