namespace evrenix.mobility.Touch
{
    /// <summary>
    /// The check image a list line shows for its state (ModelItem.State).
    /// </summary>
    public enum StateImage
    {
        Unchecked,
        Checked,
        CheckedBlue,
        UncheckedGrey,
        UncheckedRed,
        UncheckedActivite,
        AbsenceActivite,
        CheckedElementPaye,
        UncheckedElementPaye
    }
}
