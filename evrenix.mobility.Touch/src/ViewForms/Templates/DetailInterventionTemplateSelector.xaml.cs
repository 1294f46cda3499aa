using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// Used in detail of an intervention, defined to distinguish diffrents type of lines : intervention, rapport or tache
    /// </summary>
    [ContentProperty("Templates")]
    public class DetailInterventionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TacheTemplate { get; set; }
        public DataTemplate InterventionTemplate { get; set; }
        public DataTemplate ReleveTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A wrong item type becomes null and throws on IsIntervention.
            ViewModels.Intervention.DetailInterventionsDataViewModel inter = item as ViewModels.Intervention.DetailInterventionsDataViewModel;
            // IsIntervention wins over IsReleve when both are set; a line with neither is a task.
            if (inter.IsIntervention)
                return InterventionTemplate;
            else if (inter.IsReleve)
                return ReleveTemplate;
            else
                return TacheTemplate;
        }
    }
}
