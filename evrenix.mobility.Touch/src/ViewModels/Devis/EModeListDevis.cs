/*
 * Enumerates three list modes: MesDevis, Recap and Filtre. MesDevis is value zero.
 */
namespace evrenix.mobility.Touch.ViewModels.Devis
{
    public enum EModeListDevis
    {
        MesDevis,
        Recap,
        Filtre,
    }
}
