// Stands in for the device implementation of Plugin.Media (package Xam.Plugin.Media). This machine
// has no camera nor gallery: whatever either of them "shoots" or "picks" is the file the host names
// in the environment variable ANDROIDHOST_CAMERA_FILE (set from the host's settings). A capture
// copies it where the options say, a pick copies it into a cache folder; with no such variable, or
// no such file, the user is taken to have cancelled and null is answered, as the plugin does.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public class MediaImplementation : IMedia
    {
        public const string CameraFileVariable = "ANDROIDHOST_CAMERA_FILE";

        static string MediaRoot => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Plugin.Media");

        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsTakeVideoSupported => true;

        public Task<MediaFile> PickPhotoAsync() => Task.FromResult(CopyCameraFile(Path.Combine(MediaRoot, "Picked"), null));

        public Task<MediaFile> PickVideoAsync() => Task.FromResult(CopyCameraFile(Path.Combine(MediaRoot, "Picked"), null));

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(CopyCameraFile(Path.Combine(MediaRoot, "Pictures", options?.Directory ?? string.Empty), options?.Name));

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Task.FromResult(CopyCameraFile(Path.Combine(MediaRoot, "Movies", options?.Directory ?? string.Empty), options?.Name));

        /// <summary>
        /// Copies the host's file into the folder under the given name (the source's name when none
        /// is given); null when the host names no existing file.
        /// </summary>
        static MediaFile CopyCameraFile(string directory, string name)
        {
            var source = Environment.GetEnvironmentVariable(CameraFileVariable);
            if (string.IsNullOrEmpty(source) || !File.Exists(source))
                return null;

            var target = Path.Combine(directory, string.IsNullOrEmpty(name) ? Path.GetFileName(source) : name);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
            return new MediaFile(target);
        }
    }
}
