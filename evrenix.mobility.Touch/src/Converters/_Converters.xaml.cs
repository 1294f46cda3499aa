/*
 * Code-behind for a XAML resource dictionary compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.Converters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class _Converters: ResourceDictionary
    {
        public _Converters()
        {
            // Fills this dictionary with the entries declared in its XAML.
            InitializeComponent();
        }
    }
}
