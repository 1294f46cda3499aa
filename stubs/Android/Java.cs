// Stand-in for the Java runtime types of Mono.Android (Java.Lang, Java.IO) that the Android head
// calls: plain .NET objects.
using System;

namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();
    }

    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        // Java strings come back from Java calls as Java.Lang.Object; the binding casts them.
        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }
    }

    public class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? string.Empty;
        }

        public int Length()
        {
            return value.Length;
        }

        public override string ToString()
        {
            return value;
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        /// <summary>
        /// The device's storage, as Android's shared storage, ignores case: a path names the
        /// existing file or folder whose name differs from it only in case.
        /// </summary>
        public File(string path)
        {
            Path = Resolve(path);
        }

        static string Resolve(string path)
        {
            if (string.IsNullOrEmpty(path) || System.IO.File.Exists(path) || System.IO.Directory.Exists(path))
                return path;
            string parent = System.IO.Path.GetDirectoryName(path), name = System.IO.Path.GetFileName(path);
            if (string.IsNullOrEmpty(parent) || !System.IO.Directory.Exists(parent = Resolve(parent)))
                return path;
            foreach (var entry in System.IO.Directory.EnumerateFileSystemEntries(parent))
                if (string.Equals(System.IO.Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase))
                    return entry;
            return System.IO.Path.Combine(parent, name);
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public bool SetReadable(bool readable)
        {
            return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        }

        public override string ToString()
        {
            return Path;
        }
    }
}
