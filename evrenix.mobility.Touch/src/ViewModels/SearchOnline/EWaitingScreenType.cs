/*
 * Four waiting-screen states. None is zero, so an unset value means no waiting screen.
 */
namespace evrenix.mobility.Touch.ViewModels.SearchOnline
{
    public enum EWaitingScreenType
    {
        None,
        StartingScreen,
        SearchingScreen,
        ConnectionUnavailable
    }
}
