/*
 * Chooses a list row template from a dao.DomainObject's ShapeType string. "Intervention" and
 * "DemandeIntervention" get their own templates. Everything else, including non-DomainObject items
 * and any exception raised during the check, falls back to TemplateDevis.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of intervention list to be displayed 
    /// </summary>
    [ContentProperty("Templates")]
    public class DomainObjectTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateIntervention { get; set; }

        public DataTemplate TemplateDemandeIntervention { get; set; }

        public DataTemplate TemplateDevis { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                dao.DomainObject objet = item as dao.DomainObject;
                if (objet != null)
                {
                    // String == is ordinal and case-sensitive, so "intervention" in lower case
                    // gets TemplateDevis.
                    if (objet.ShapeType == "Intervention")
                        return TemplateIntervention;
                    else if (objet.ShapeType == "DemandeIntervention")
                        return TemplateDemandeIntervention;
                    else
                        return TemplateDevis;
                }
            }
            catch (Exception)
            {

            }

            // Reached when item is null or not a DomainObject, or after a caught exception.
            return TemplateDevis;

        }

    }
}
