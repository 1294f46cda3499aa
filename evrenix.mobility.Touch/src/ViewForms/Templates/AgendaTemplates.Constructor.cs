/*
 * Provides the code half of a XAML-defined resource dictionary, loading its markup entries on
 * construction.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlFilePath("ViewForms\\Templates\\AgendaTemplates.xaml")]
    public partial class AgendaTemplates : ResourceDictionary
    {
        public AgendaTemplates()
        {
            // Populates this dictionary from the linked XAML file.
            InitializeComponent();
        }
    }
}
