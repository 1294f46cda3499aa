using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaTemplates : ResourceDictionary
    {
        public AgendaTemplates()
        {
            // Loads the XAML styles and templates; lookups by key find nothing before this runs.
            InitializeComponent();
        }
    }
}
