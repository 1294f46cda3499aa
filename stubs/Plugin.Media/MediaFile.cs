// Stands in for Plugin.Media.Abstractions.MediaFile (package Xam.Plugin.Media): callers read Path.
namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
