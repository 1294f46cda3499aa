using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    public partial class FontAwesome : Xamarin.Forms.ResourceDictionary
    {
        public FontAwesome()
        {
            // Loads the keyed entries from the paired XAML; without it the dictionary stays empty.
            InitializeComponent();
            // The views built in C# read the family as a plain string: it holds the running platform's value.
            if (this["FontAwesome"] is Xamarin.Forms.OnPlatform<string> family) this["FontAwesome"] = (string)family;
        }
    }
}
