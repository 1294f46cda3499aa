// Stand-in for Xamarin.Essentials.Platform as the Android build has it: the activity the app runs
// in (handed over by Init, which the launcher activity calls in OnCreate) and the application's
// context, read by the Android head.
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
        }

        public static Activity CurrentActivity { get; private set; }

        public static Context AppContext => Application.Context;
    }
}
