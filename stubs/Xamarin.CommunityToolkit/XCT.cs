// Stand-in for Xamarin.CommunityToolkit.Helpers.XCT: the app calls Init so the toolkit assembly is
// loaded with it; the effects of this stand-in need no platform part, so there is nothing more to
// set up.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
