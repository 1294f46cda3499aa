using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.CustomControls;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeReceptionnerAchatTemplates : ResourceDictionary
    {
        /// <summary>
        /// Code-behind for a resource dictionary of row templates; the XAML is compiled at build
        /// time, so binding and resource errors surface early.
        /// </summary>
        public ListeReceptionnerAchatTemplates()
        {
            // Must run before any template is looked up, or the dictionary stays empty.
            InitializeComponent();
        }

    }
}
