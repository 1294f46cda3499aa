/*
 * Registers three data templates under fixed keys in this dictionary: a supplier order row, a
 * supplier selection row and an empty-list placeholder. Each DataTemplate gets its own loader
 * object, and that loader's LoadDataTemplate builds a fresh cell in code each time the template is
 * inflated. The order row's loader resolves resources through parentValues before falling back to
 * application resources. The selection and placeholder rows read Application.Current.Resources
 * directly, so their keys must exist at application level.
 */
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
            // The three keyed templates are added only here, so the dictionary has no entries
            // until this call has run.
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

            var listeLoader = new CommandeAchatTemplate();
            listeLoader.parentValues = new object[] { listeTemplate, this };
            listeLoader.root = this;
            ((IDataTemplate)listeTemplate).LoadTemplate = listeLoader.LoadDataTemplate;
            this.Add("listeReceptionnerAchat-template-liste", listeTemplate);

            var selectionLoader = new FournisseurSelectionTemplate();
            selectionLoader.parentValues = new object[] { selectionTemplate, this };
            selectionLoader.root = this;
            ((IDataTemplate)selectionTemplate).LoadTemplate = selectionLoader.LoadDataTemplate;
            this.Add("listeReceptionnerAchat-template-selection", selectionTemplate);

            var aucunElementLoader = new AucunElementTemplate();
            aucunElementLoader.parentValues = new object[] { aucunElementTemplate, this };
            aucunElementLoader.root = this;
            ((IDataTemplate)aucunElementTemplate).LoadTemplate = aucunElementLoader.LoadDataTemplate;
            this.Add("listeReceptionnerAchat-template-aucun-element", aucunElementTemplate);
        }

        private sealed partial class CommandeAchatTemplate
        {
            /// <summary>
            /// The order matters: FindResource checks the template first, then this dictionary, and
            /// the first match wins.
            /// </summary>
            internal object[] parentValues;
            internal ListeReceptionnerAchatTemplates root;

            public CommandeAchatTemplate()
            {
            }
        }

        /// <summary>
        /// Supplier row in selection mode: its label and a check box showing whether it is chosen.
        /// </summary>
        private sealed partial class FournisseurSelectionTemplate
        {
            internal object[] parentValues;
            internal ListeReceptionnerAchatTemplates root;

            internal object LoadDataTemplate()
            {
                var layout = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10), BackgroundColor = Color.White };
                var label = new Label { FontFamily = (string)Application.Current.Resources["SemiBoldFont"], FontSize = (double)Application.Current.Resources["MediumTextSize"], TextColor = Color.Black, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
                label.SetBinding(Label.TextProperty, new Binding("Title"));
                layout.Children.Add(label);
                // With IsEnabled false the box is display-only: it mirrors Focused, and tapping it
                // does not toggle the value.
                var check = new CheckBox { Color = (Color)Application.Current.Resources["BlueElectriqueEvrenix"], IsEnabled = false };
                check.SetBinding(CheckBox.IsCheckedProperty, new Binding("Focused"));
                layout.Children.Add(check);
                return new ViewCell { View = layout };
            }
        }

        /// <summary>
        /// Placeholder row shown when there is nothing to receive.
        /// </summary>
        private sealed partial class AucunElementTemplate
        {
            internal object[] parentValues;
            internal ListeReceptionnerAchatTemplates root;

            internal object LoadDataTemplate()
            {
                // Thickness(0, 50) puts 50 units above and below the text and none at the sides.
                var label = new Label { FontFamily = (string)Application.Current.Resources["SemiBoldFont"], FontSize = (double)Application.Current.Resources["TextHeaderSize"], TextColor = Color.Gray, HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 50) };
                // The text comes from the static Trad.aucun_element, not from the row's
                // BindingContext.
                label.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Cultures.Trad.aucun_element));
                return new ViewCell { View = label };
            }
        }
	}
}
