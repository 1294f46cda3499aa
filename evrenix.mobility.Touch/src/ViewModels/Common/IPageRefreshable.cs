namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// A page's view model that can reload its content in the background.
    /// </summary>
    public interface IPageRefreshable
    {
        void DoBackgroundRefresh();
    }
}
