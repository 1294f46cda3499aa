/*
 * Builds a resource dictionary from XAML that is compiled at build time, loading its entries on
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.UIKit;
using Plugin.NFC;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComplementsInterventionTemplates : ResourceDictionary
    {
        public ComplementsInterventionTemplates()
        {
            // Loads the paired XAML into this dictionary; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
