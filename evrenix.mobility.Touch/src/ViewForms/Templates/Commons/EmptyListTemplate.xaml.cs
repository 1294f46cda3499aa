/*
 * Resource dictionary whose entries come from its paired XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates.Commons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyListTemplate : ResourceDictionary
    {
        public EmptyListTemplate()
        {
            // Loads the XAML-declared resources into this dictionary; without this call it stays
            // empty.
            InitializeComponent();
        }
    }
}
