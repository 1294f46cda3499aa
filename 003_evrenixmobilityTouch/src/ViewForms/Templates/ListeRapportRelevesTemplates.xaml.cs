using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeRapportRelevesTemplates : ResourceDictionary
    {
        public ListeRapportRelevesTemplates()
        {
            // Fills this dictionary with the keyed XAML templates; without it, key lookups fail.
            InitializeComponent();
            InitialiserPiece();
        }


    }
}
