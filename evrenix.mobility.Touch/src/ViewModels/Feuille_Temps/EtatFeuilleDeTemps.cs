namespace evrenix.mobility.Touch.ViewModels.Feuille_Temps
{
    /// <summary>
    /// States of an agenda or timesheet line, as held in ModelItem.State. The states the agenda
    /// lines already take (StateImage) keep their values: an activity still to complete, a
    /// completed one, an absence and the two kinds of pay item; the others follow them.
    /// </summary>
    public static class EtatFeuilleDeTemps
    {
        public const int ACompleter = (int)StateImage.UncheckedActivite;
        public const int Validee = (int)StateImage.Checked;
        public const int Absence = (int)StateImage.AbsenceActivite;
        public const int PrimeSensible = (int)StateImage.CheckedElementPaye;
        public const int Prime = (int)StateImage.UncheckedElementPaye;
        public const int ControlePaie = 100;
        public const int Conge = 101;
        public const int Deplacement = 102;
        public const int Astreinte = 103;
        public const int PtgAtelier = 104;
    }
}
