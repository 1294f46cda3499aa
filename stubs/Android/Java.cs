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
        public File(string path)
        {
            Path = path;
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
