// Stands in for ExifLibrary's ExifProperty, ExifTag and property collection (package ExifLibNet):
// a property is a tag of one IFD and its value as MetadataExtractor read it; the collection answers
// Get(tag) and Set(property) as ImageEditorView calls them.
using System.Collections;
using System.Collections.Generic;

namespace ExifLibrary
{
    public enum IFD { Zeroth, EXIF, GPS, Interop }

    /// <summary>A tag: its IFD and its number there.</summary>
    public readonly record struct ExifTag(IFD IFD, ushort Id);

    public class ExifProperty
    {
        public ExifProperty(ExifTag tag, object value)
        {
            Tag = tag;
            Value = value;
        }

        public ExifTag Tag { get; }

        public object Value { get; }
    }

    public class ExifPropertyCollection : IEnumerable<ExifProperty>
    {
        readonly SortedDictionary<ExifTag, ExifProperty> items = new SortedDictionary<ExifTag, ExifProperty>(Comparer<ExifTag>.Create((a, b) => a.IFD != b.IFD ? a.IFD.CompareTo(b.IFD) : a.Id.CompareTo(b.Id)));

        public int Count => items.Count;

        /// <summary>The property of that tag; null if the image has none.</summary>
        public ExifProperty Get(ExifTag tag) => items.TryGetValue(tag, out var property) ? property : null;

        /// <summary>Adds the property, or replaces the one of the same tag.</summary>
        public void Set(ExifProperty property) => items[property.Tag] = property;

        public IEnumerator<ExifProperty> GetEnumerator() => items.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
