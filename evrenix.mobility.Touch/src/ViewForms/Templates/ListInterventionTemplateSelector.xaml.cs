/*
 * Maps a ListInterventionModel's Mode to one of four list templates, one for each
 * EModeListIntervention case handled in the switch.
 */
using evrenix.mobility.Touch.ViewModels.Intervention;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Models;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    ///  DataTemplate defined by the type of intervention list to be displayed
    /// </summary>
    [ContentProperty("Templates")]
    public class ListInterventionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplatePanier { get; set; }
        public DataTemplate TemplateHistorique { get; set; }
        public DataTemplate TemplateAstreintes { get; set; }
        public DataTemplate TemplateRecap { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            ListInterventionModel model = item as ListInterventionModel;
            // Mode values other than Recap, Astreintes, Panier and Historique go to the default
            // branch and reuse TemplateRecap, so the recap template is also the fallback.
            switch (model.Mode)
            {
                case EModeListIntervention.Recap:
                    return TemplateRecap;

                case EModeListIntervention.Astreintes:
                    return TemplateAstreintes;

                case EModeListIntervention.Panier:
                    return TemplatePanier;

                case EModeListIntervention.Historique:
                    return TemplateHistorique;

                default:
                    return TemplateRecap;
            }
        }

    }
}
