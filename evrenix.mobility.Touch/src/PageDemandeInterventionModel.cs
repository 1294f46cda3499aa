/*
 * DemandeInterventionModel that also carries the IPageModel page and default view names.
 */
namespace evrenix.mobility.Touch
{
    public class PageDemandeInterventionModel : DemandeInterventionModel, IPageModel
    {
        public string Page { get; set; }
        public string DefaultView { get; set; }
    }
}
