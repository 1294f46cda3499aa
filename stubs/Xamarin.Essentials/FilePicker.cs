// Stand-in for Xamarin.Essentials.FilePicker and FileResult: the file the user picks is the one
// the host names in ANDROIDHOST_PICK_FILE; with none named (or no such file) the pick is
// cancelled and null is answered, as the platform does.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FilePicker
    {
        public static Task<FileResult> PickAsync()
        {
            var path = Environment.GetEnvironmentVariable("ANDROIDHOST_PICK_FILE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return Task.FromResult<FileResult>(null);
            return Task.FromResult(new FileResult(Path.GetFullPath(path)));
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
