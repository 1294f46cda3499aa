/*
 * Creates a Xamarin.Forms content page whose layout is loaded from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using evrenix.mobility.Touch.ViewForms.Basic;
using evrenix.mobility.Touch.Model;
using evrenix.mobility.Touch.Common;
using Microsoft.AppCenter.Crashes;
using evrenix.mobility.Touch.ViewForms.Utility;
using evrenix.mobility.Touch.Struct;

namespace evrenix.mobility.Touch.ViewForms.ReceptionAchat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeCommandeAchatView : ContentPage, IBasePage
    {
        public ListeCommandeAchatView ()
		{
			// Builds the controls declared in the XAML; fields for named elements stay null until
			// this runs, so any code that uses them must come after it.
			InitializeComponent ();
        }
    }
}
