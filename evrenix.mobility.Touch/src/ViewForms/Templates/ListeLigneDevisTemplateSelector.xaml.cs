/*
 * Shows quote lines with TemplateInfo when their Persistent is a LigneDevis whose TypeLigneId
 * equals the Id of the referential's ObjInfo entry. All other items, including those with a null
 * Persistent or another type, get TemplateLibre.
 */
using core;
using dao;
using static data.Referentiel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of LigneDevisModel.Persistent to be displayed
    /// </summary>
    [ContentProperty("Templates")]
    public class ListeLigneDevisTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateInfo { get; set; }
        public DataTemplate TemplateLibre { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            ModelItem modele = item as ModelItem;

            if (modele.Persistent != null)
            {
                LigneDevis ligneDevisPersistent = modele.Persistent as LigneDevis;
                // The id is read from the referential's ObjInfo object at each call, so the match
                // follows whatever Id that entry holds.
                if (ligneDevisPersistent != null && ligneDevisPersistent.TypeLigneId == CodeLibelles.TypeLigneDevis.ObjInfo.Id)
                {
                    return TemplateInfo;
                }
            }

            return TemplateLibre;
        }

    }
}
