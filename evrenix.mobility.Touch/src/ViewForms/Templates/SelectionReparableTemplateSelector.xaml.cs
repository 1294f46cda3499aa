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
                // Repair workshops and stores are destinations: the type's id is the code list's own
                // (class#code), as the referential's ObjAtelierReparation and ObjMagasin give it.
                if (elementParcPersistent != null && (elementParcPersistent.TypeElementParcId == CodeLibelles.TypeElementParc.ObjAtelierReparation.Id
                    || elementParcPersistent.TypeElementParcId == CodeLibelles.TypeElementParc.ObjMagasin.Id))
                {
                    return TemplateDestinationReparable;
                }
            }

            return TemplateReparable;
        }

    }
}
