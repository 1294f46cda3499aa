using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// Runs the program as the device does: the AndroidHost process (stubs/AndroidHost, built with
    /// the tests) starts MainActivity, takes the commands and prints each screen. The app's files
    /// go to a folder of the test's own (XDG_DATA_HOME is where LocalApplicationData lies).
    /// </summary>
    public static class Device
    {
        public static string Run(string dataFolder, params string[] commands)
        {
            var testFolder = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var root = testFolder.Parent.Parent.Parent.Parent.Parent.FullName;
            var host = Path.Combine(root, "stubs", "AndroidHost", "bin", testFolder.Parent.Name, testFolder.Name, "AndroidHost.dll");
            var start = new ProcessStartInfo("dotnet", "\"" + host + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = dataFolder
            };
            start.Environment["XDG_DATA_HOME"] = dataFolder;
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEndAsync();
                foreach (var command in commands)
                    process.StandardInput.WriteLine(command);
                process.StandardInput.WriteLine("quit");
                if (!process.WaitForExit(180000))
                {
                    process.Kill(true);
                    throw new TimeoutException("the device did not stop: " + output.Result);
                }
                Task.WaitAll(output, errors);
                return output.Result;
            }
        }

        public static string NewDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
