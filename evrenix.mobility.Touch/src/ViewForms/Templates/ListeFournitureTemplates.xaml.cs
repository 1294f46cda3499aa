/*
 * Fills a resource dictionary with three keyed row templates for supply lists, and each row is
 * built when the list asks for it. The purchase-order-line loader gets this dictionary as its only
 * parent, so its lookups check here before application resources.
 */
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
            Add("listFourniture-template-ligne-commande-achat", new DataTemplate(new LigneCommandeAchatTemplate { parentValues = new object[] { this } }.LoadDataTemplate));
            Add("listFourniture-template-sortie-stock", new DataTemplate(LoadDataTemplate));
        }

        /// <summary>
        /// Any other supply row: title, description, quantity caption and quantity.
        /// </summary>
        private object CreateDefaultTemplate()
        {
            var layout = new StackLayout { Padding = new Thickness(10), Spacing = 2, BackgroundColor = Color.White };
            // Title is semi-bold, medium-size and blue, while the other three are regular,
            // default-size and black, stacked in this order.
            foreach (var path in new[] { "Title", "Description", "QuantiteLabel", "Quantite" })
            {
                // These indexers throw if a key is absent.
                var label = new Label
                {
                    FontFamily = (string)Application.Current.Resources[path == "Title" ? "SemiBoldFont" : "RegularFont"],
                    FontSize = (double)Application.Current.Resources[path == "Title" ? "MediumTextSize" : "DefaultTextSize"],
                    TextColor = path == "Title" ? (Color)Application.Current.Resources["BlueElectriqueEvrenix"] : Color.Black
                };
                // Each label binds to the row item's property of the same name.
                label.SetBinding(Label.TextProperty, new Binding(path));
                layout.Children.Add(label);
            }
            return new ViewCell { View = new Frame { Style = (Style)Application.Current.Resources["style_list_item_frame"], Content = layout } };
        }
    }
}
