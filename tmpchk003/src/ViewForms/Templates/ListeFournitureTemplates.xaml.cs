using evrenix.mobility.Touch.ViewForms.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeFournitureTemplates : ResourceDictionary
    {
        public ListeFournitureTemplates()
        {
            InitializeComponent();
        }

        /// <summary>
        /// List screens pick layouts by these keys; renaming one breaks that lookup.
        /// </summary>
        private void InitializeComponent()
        {
            Add("listFourniture-template-default", new DataTemplate(CreateDefaultTemplate));
            Add("listFourniture-template-ligne-commande-achat", new DataTemplate(CreateLigneCommandeAchatTemplate));
            Add("listFourniture-template-sortie-stock", new DataTemplate(CreateSortieStockTemplate));
        }
    }
}
