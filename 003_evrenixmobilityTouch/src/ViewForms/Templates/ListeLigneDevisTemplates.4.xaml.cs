using evrenix.mobility.Engine;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ListeLigneDevisTemplates : ResourceDictionary
    {
        /// <summary>
        /// Code-behind for a merged dictionary; the row template lives in the XAML under key
        /// listeFilleDataTemplate.
        /// </summary>
        public ListeLigneDevisTemplates()
        {
            // Without this call the XAML resources, including the row template, are never loaded.
            InitializeComponent();
        }
    }
}
