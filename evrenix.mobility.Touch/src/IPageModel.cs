namespace evrenix.mobility.Touch
{
    /// <summary>
    /// Marks the list models that lead to a page of their own.
    /// </summary>
    public interface IPageModel
    {
    }
}
