using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// Runs the program as the device does: the AndroidHost process (stubs/AndroidHost, built with
    /// the tests) starts MainActivity, takes the commands and prints each screen. The app's files
    /// go to a folder of the test's own (XDG_DATA_HOME is where LocalApplicationData lies).
    /// </summary>
    public static class Device
    {
        /// <summary>
        /// Sends the commands once the app's first page is on screen, then quits; returns every
        /// screen printed. "wait TEXT" is not sent: it waits (up to 90 s) until TEXT is printed;
        /// "until TEXT" waits until TEXT is printed from then on, asking for the screen each second;
        /// "sleep S" waits S seconds (a list loading in the background shows at the next command);
        /// "synced" waits (up to 90 s) until the app's log tells a sync complete (the home page
        /// shows while the first one still runs).
        /// </summary>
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
            var output = new StringBuilder();
            var pageShown = new ManualResetEventSlim();
            using (var process = new Process { StartInfo = start })
            {
                process.OutputDataReceived += (s, e) =>
                {
                    if (e.Data == null)
                        return;
                    lock (output)
                        output.AppendLine(e.Data);
                    if (e.Data.StartsWith("== ") && !e.Data.Contains("(NavigationPage)") && !e.Data.Contains("(no page)"))
                        pageShown.Set();
                };
                process.ErrorDataReceived += (s, e) => { };
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                pageShown.Wait(TimeSpan.FromSeconds(90));
                foreach (var command in commands)
                {
                    if (command.StartsWith("wait "))
                    {
                        var until = DateTime.UtcNow.AddSeconds(90);
                        while (DateTime.UtcNow < until && !Printed(output, command.Substring(5)))
                            Thread.Sleep(200);
                        continue;
                    }
                    if (command.StartsWith("until "))
                    {
                        // As "wait", for TEXT printed from now on, the screen asked for each
                        // second: a list filled in the background shows (and can be tapped) from
                        // the next print on.
                        var until = DateTime.UtcNow.AddSeconds(90);
                        int from;
                        lock (output)
                            from = output.Length;
                        while (DateTime.UtcNow < until && !Printed(output, command.Substring(6), from))
                        {
                            process.StandardInput.WriteLine("?");
                            Thread.Sleep(1000);
                        }
                        continue;
                    }
                    if (command == "synced")
                    {
                        var until = DateTime.UtcNow.AddSeconds(90);
                        while (DateTime.UtcNow < until && !Logged(Path.Combine(dataFolder, "evrenix", "log.txt"), "Complete [Info]"))
                            Thread.Sleep(500);
                        continue;
                    }
                    if (command.StartsWith("sleep "))
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(double.Parse(command.Substring(6), System.Globalization.CultureInfo.InvariantCulture)));
                        continue;
                    }
                    process.StandardInput.WriteLine(command);
                }
                process.StandardInput.WriteLine("quit");
                if (!process.WaitForExit(120000))
                    process.Kill(true);
                process.WaitForExit();
                lock (output)
                    return output.ToString();
            }
        }

        static bool Printed(StringBuilder output, string text, int from = 0)
        {
            lock (output)
                return output.ToString(from, output.Length - from).Contains(text);
        }

        static bool Logged(string log, string text)
        {
            try
            {
                using var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
                return reader.ReadToEnd().Contains(text);
            }
            catch (IOException)
            {
                return false;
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
