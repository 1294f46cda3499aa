/*
 * Two enums: one picks Absence or Astreinte mode, the other tags items as POINTAGE, PRIME or
 * BILAN.
 */
namespace evrenix.mobility.Touch.ViewModels.Agenda
{
    public enum EModeFeuilleDeTemps
    {
        Absence,
        Astreinte
    }

    public enum TypeItemFeuilleDeTemps
    {
        POINTAGE,
        PRIME,
        BILAN
    }
}
