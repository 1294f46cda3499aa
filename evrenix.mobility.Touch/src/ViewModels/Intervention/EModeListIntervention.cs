/*
 * Enumerates five list modes. With default numbering, Astreintes is 0 and
 * InterventionNonPlanifiees is 4.
 */
namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    public enum EModeListIntervention
    {
        Astreintes,
        Historique,
        Panier,
        Recap,
        InterventionNonPlanifiees
    }
}
