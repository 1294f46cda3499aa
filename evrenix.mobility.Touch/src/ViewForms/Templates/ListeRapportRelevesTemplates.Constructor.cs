/*
 * Creates a XAML-compiled resource dictionary whose entries come entirely from its partial markup
 * definition.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ListeRapportRelevesTemplates : Xamarin.Forms.ResourceDictionary
    {
        public ListeRapportRelevesTemplates()
        {
            // Loads the markup-declared resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
