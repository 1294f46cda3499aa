/*
 * Code-behind for a XAML resource dictionary that is compiled at build time.
 */
using System.Diagnostics.Contracts;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            // Populates the dictionary from its XAML markup; without this call, the instance holds
            // no entries.
            InitializeComponent();
        }

    }
}
