/*
 * Picks a tree-node template. ArborescenceParcViewModel items whose IsChildren is true get
 * ChildrenNodeTemplate, and every other item, including null and other types, gets
 * NormalNodeTemplate.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    /// <summary>
    /// DataTemplate defined by the type of arborescencePerComplement to be displayed 
    /// </summary>
    [ContentProperty("Templates")]
    public class FicheParcArborescenceTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NormalNodeTemplate { get; set; }
        public DataTemplate ChildrenNodeTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The is test is false for null, so a null item takes the normal template before the
            // cast is reached.
            if (item is ViewModels.Parc.ArborescenceParcViewModel == false)
                return NormalNodeTemplate;
            else
            {
                ViewModels.Parc.ArborescenceParcViewModel arborescence = item as ViewModels.Parc.ArborescenceParcViewModel;
                if (arborescence.IsChildren)
                    return ChildrenNodeTemplate;
                else
                    return NormalNodeTemplate;
            }
        }
    }
}
