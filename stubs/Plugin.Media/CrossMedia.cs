// Stands in for Plugin.Media.CrossMedia (package Xam.Plugin.Media): the entry point the app's
// CameraService reads as CrossMedia.Current.
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static IMedia current;

        public static IMedia Current => current ?? (current = new MediaImplementation());
    }
}
