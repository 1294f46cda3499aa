using System;
using System.Globalization;
using System.IO;
using System.Linq;
using IOFile = System.IO.File;
using IODirectory = System.IO.Directory;
using IOPath = System.IO.Path;

namespace tools
{
    /// <summary>
    /// File system access the engine and the app go through, and text helpers.
    /// </summary>
    public static class Tools
    {
        public static class Path
        {
            public static string Combine(params string[] parts) => IOPath.Combine(parts);
            public static string GetFileName(string path) => IOPath.GetFileName(path);
            public static string GetExtension(string path) => IOPath.GetExtension(path);
        }

        public static class File
        {
            public static bool Exists(string path) => IOFile.Exists(path);
            public static void Delete(string path) => IOFile.Delete(path);
            public static byte[] ReadAllBytes(string path) => IOFile.ReadAllBytes(path);
            public static void WriteAllBytes(string path, byte[] bytes) => IOFile.WriteAllBytes(path, bytes);
            public static DateTime LastWriteTime(string path) => IOFile.GetLastWriteTime(path);
            /// <summary>True when no file stands at the path or it holds no byte.</summary>
            public static bool NotExistsOrEmpty(string path) => string.IsNullOrEmpty(path) || !IOFile.Exists(path) || new FileInfo(path).Length == 0;
        }

        public static class Directory
        {
            public static bool Exists(string path) => IODirectory.Exists(path);
            public static void CreateDirectory(string path) => IODirectory.CreateDirectory(path);
            public static void Move(string source, string destination) => IODirectory.Move(source, destination);
        }

        /// <summary>
        /// The name with every character a file name cannot hold replaced by "_".
        /// </summary>
        public static string GetValideFileName(string nom)
        {
            if (nom == null) return null;
            char[] invalides = IOPath.GetInvalidFileNameChars();
            return new string(nom.Select(c => invalides.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// True when the setting lists the code as "(code)"; a setting such as "(A)(B)" matches A
        /// and B.
        /// </summary>
        public static bool Match(string code, string configuration)
        {
            if (string.IsNullOrEmpty(configuration)) return false;
            return configuration.Contains("(" + (code ?? string.Empty) + ")");
        }

        /// <summary>
        /// Text made comparable for searches: upper case, without accents; null gives "".
        /// </summary>
        public static string ToSearchString(string texte)
        {
            return data.DataContracts.ToSearchString(texte);
        }

        /// <summary>
        /// A maps link on a position, with an optional label.
        /// </summary>
        public static string LinkToMaps(decimal latitude, decimal longitude, string libelle = null)
        {
            string position = latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture);
            return "geo:" + position + "?q=" + position + (string.IsNullOrEmpty(libelle) ? string.Empty : "(" + Uri.EscapeDataString(libelle) + ")");
        }

        /// <summary>
        /// A maps link searching an address.
        /// </summary>
        public static string LinkToMaps(string adresse1, string adresse2, string codePostal, string ville, string libelle = null)
        {
            string adresse = string.Join(" ", new[] { adresse1, adresse2, codePostal, ville }.Where(x => !string.IsNullOrWhiteSpace(x)));
            return "geo:0,0?q=" + Uri.EscapeDataString(adresse);
        }
    }
}

namespace tools
{
    public static class StringToolsExtensions
    {
        public static string ToSearchString(this string texte)
        {
            return Tools.ToSearchString(texte);
        }
    }
}
