/*
 * Fills the dictionary in code with two label styles and the templates for a quote's lines: an
 * information line shows only its text, and a free line reuses the row stored under the key
 * "linker". The constructor adds the styles and the information and free templates, then the
 * linker row. The free template looks up "linker" only when a row is created, so both keys must be
 * present by then.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using Xamarin.CommunityToolkit.Helpers;

using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;

using Xamarin.Forms.PancakeView;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListeLigneDevisTemplates : ResourceDictionary
    {
        #region "Public "
        public ListeLigneDevisTemplates()
        {
            InitializeComponent();
            // The linker row reads "style_response" from this dictionary when a row is built;
            // InitializeComponent has added it just before.
            AddLinkerTemplate();
        }
        #endregion

        #region "Private "
        /// <summary>
        /// Application.Current must already hold RegularFont, SemiBoldFont and MediumTextSize when
        /// this runs, because a missing key throws here. Each key can be added only once.
        /// </summary>
        private void InitializeComponent()
        {
            var legendStyle = new Style(typeof(Label));
            legendStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Gray });
            legendStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["RegularFont"] });
            legendStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Application.Current.Resources["MediumTextSize"] });
            Add("style_legend", legendStyle);

            var responseStyle = new Style(typeof(Label));
            responseStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            responseStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["SemiBoldFont"] });
            responseStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Application.Current.Resources["MediumTextSize"] });
            responseStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10, 0, 0, 0) });
            Add("style_response", responseStyle);

            var infoTemplate = new DataTemplate();
            var infoLoader = new LigneInfoTemplate { parentValues = new object[] { infoTemplate, this }, root = this };
            ((IDataTemplate)infoTemplate).LoadTemplate = infoLoader.LoadDataTemplate;
            Add("listLigneDevis-info", infoTemplate);

            var libreTemplate = new DataTemplate();
            var libreLoader = new LigneLibreTemplate { parentValues = new object[] { libreTemplate, this }, root = this };
            ((IDataTemplate)libreTemplate).LoadTemplate = libreLoader.LoadDataTemplate;
            Add("listLigneDevis-libre", libreTemplate);
        }

        private sealed partial class LigneInfoTemplate
        {
            internal object[] parentValues;
            internal ListeLigneDevisTemplates root;

            public LigneInfoTemplate()
            {
            }

            /// <summary>
            /// Information line: its text alone, across the row.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var label = new Label { Style = (Style)root["style_response"], Margin = new Thickness(10) };
                label.SetBinding(Label.TextProperty, new Binding("Libelle"));
                return new ViewCell { View = new StackLayout { BackgroundColor = Color.White, Children = { label } } };
            }
        }

        /// <summary>
        /// Free line: the row built under the key "linker" (open on tap, delete on swipe).
        /// </summary>
        private sealed partial class LigneLibreTemplate
        {
            internal object[] parentValues;
            internal ListeLigneDevisTemplates root;

            internal object LoadDataTemplate()
            {
                // Each call builds a new row from the linker template. If the key is missing, this
                // throws when the list creates the row.
                return ((DataTemplate)root["linker"]).CreateContent();
            }
        }
        #endregion
    }
}
