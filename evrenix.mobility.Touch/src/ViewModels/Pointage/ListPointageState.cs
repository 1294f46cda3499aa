namespace evrenix.mobility.Touch.ViewModels.Pointage
{
    /// <summary>
    /// ModelItem.State of a time-entry list line: the check image of a done entry, or of one not
    /// done yet.
    /// </summary>
    public static class ListPointageState
    {
        public const int NONE = (int)StateImage.Unchecked;
        public const int DONE = (int)StateImage.Checked;
    }
}
