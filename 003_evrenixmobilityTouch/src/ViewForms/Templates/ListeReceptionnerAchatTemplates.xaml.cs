using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using evrenix.mobility.UIKit;


namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeReceptionnerAchatTemplates : ResourceDictionary
    {
		public ListeReceptionnerAchatTemplates()
		{
            this.InitializeComponent();
        }

        /// <summary>
        /// Each template's content is built only when its loader runs at inflation; other screens
        /// look these templates up by these exact keys.
        /// </summary>
        private void InitializeComponent()
        {
            var listeTemplate = new DataTemplate();
            var selectionTemplate = new DataTemplate();
            var aucunElementTemplate = new DataTemplate();

            var listeLoader = new azl();
            listeLoader.parentValues = new object[] { listeTemplate, this };
            listeLoader.root = this;
            ((IDataTemplate)listeTemplate).LoadTemplate = listeLoader.LoadDataTemplate;
            this.Add("listeReceptionnerAchat-template-liste", listeTemplate);

            var selectionLoader = new azm();
            selectionLoader.parentValues = new object[] { selectionTemplate, this };
            selectionLoader.root = this;
            ((IDataTemplate)selectionTemplate).LoadTemplate = selectionLoader.LoadDataTemplate;
            this.Add("listeReceptionnerAchat-template-selection", selectionTemplate);

            var aucunElementLoader = new azn();
            aucunElementLoader.parentValues = new object[] { aucunElementTemplate, this };
            aucunElementLoader.root = this;
            ((IDataTemplate)aucunElementTemplate).LoadTemplate = aucunElementLoader.LoadDataTemplate;
            this.Add("listeReceptionnerAchat-template-aucun-element", aucunElementTemplate);
        }

        private sealed partial class azl
        {
            internal object[] parentValues;
            internal ListeReceptionnerAchatTemplates root;

            public azl()
            {
            }
        }
	}
}
