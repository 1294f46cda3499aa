using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    public partial class FontAwesome : Xamarin.Forms.ResourceDictionary
    {
        public FontAwesome()
        {
            // Loads the keyed entries from the paired XAML; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
