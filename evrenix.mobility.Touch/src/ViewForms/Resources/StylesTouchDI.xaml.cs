using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    public partial class StylesTouchDI : ResourceDictionary
    {
        public StylesTouchDI()
        {
            // Resolves GrayEvrenix, font and size keys now; they must already be loaded, or
            // parsing fails.
            InitializeComponent();
        }
    }
}
