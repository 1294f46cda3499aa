using core;
using dao;
using static data.Referentiel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of ModelItem.Persistent to be displayed
    /// </summary>
    [ContentProperty("Templates")]
    public class SelectionReparableTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateReparable { get; set; }
        public DataTemplate TemplateDestinationReparable { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A non-ModelItem item becomes null and throws on Persistent.
            ModelItem modele = item as ModelItem;
            if (modele.Persistent != null)
            {
                ElementParc elementParcPersistent = modele.Persistent as ElementParc;
                // The type id is stored prefixed with "TYPE-ELEMENT-PARC#", so the bare code is
                // prefixed before comparing; repair workshops and stores are destinations.
                if (elementParcPersistent != null && (elementParcPersistent.TypeElementParcId == "TYPE-ELEMENT-PARC#" + CodeLibelles.TypeElementParc.CodeAtelierReparation
                    || elementParcPersistent.TypeElementParcId == "TYPE-ELEMENT-PARC#" + CodeLibelles.TypeElementParc.CodeMagasin))
                {
                    return TemplateDestinationReparable;
                }
            }

            return TemplateReparable;
        }

    }
}
