// Part of the Syncfusion.DocIO stand-in: the document's zip package, read whole into memory, its
// XML parts parsed on demand and written back on Save, new images added as parts.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Syncfusion.DocIO.DLS
{
    class Package
    {
        internal static readonly XNamespace PackageRels = "http://schemas.openxmlformats.org/package/2006/relationships";
        internal static readonly XNamespace ContentTypes = "http://schemas.openxmlformats.org/package/2006/content-types";
        const string OfficeDocumentRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        const string ImageRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";

        readonly List<string> order = new List<string>();
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, XDocument> parts = new Dictionary<string, XDocument>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<XDocument, string> paths = new Dictionary<XDocument, string>();

        public Package(Stream stream)
        {
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Read, true))
                foreach (var entry in zip.Entries)
                {
                    using var data = new MemoryStream();
                    using (var s = entry.Open())
                        s.CopyTo(data);
                    order.Add(entry.FullName);
                    entries[entry.FullName] = data.ToArray();
                }

            var main = Xml("_rels/.rels").Root.Elements(PackageRels + "Relationship").First(r => (string)r.Attribute("Type") == OfficeDocumentRel);
            MainPath = ((string)main.Attribute("Target")).TrimStart('/');
        }

        public string MainPath { get; }

        public XDocument Xml(string path)
        {
            if (!parts.TryGetValue(path, out var xml))
            {
                if (!entries.TryGetValue(path, out var bytes))
                    return null;
                using (var s = new MemoryStream(bytes))
                    xml = XDocument.Load(s, LoadOptions.PreserveWhitespace);
                parts[path] = xml;
                paths[xml] = path;
            }
            return xml;
        }

        public byte[] Bytes(string path) => entries.TryGetValue(path, out var bytes) ? bytes : null;

        public string PathOf(XDocument xml) => xml != null && paths.TryGetValue(xml, out var path) ? path : MainPath;

        static string RelsPath(string part) => Path.Combine(Path.GetDirectoryName(part) ?? string.Empty, "_rels", Path.GetFileName(part) + ".rels").Replace('\\', '/');

        /// <summary>The package path a relationship of <paramref name="part"/> points to.</summary>
        public string Target(string part, string relationshipId)
        {
            var rel = Xml(RelsPath(part))?.Root.Elements(PackageRels + "Relationship").FirstOrDefault(r => (string)r.Attribute("Id") == relationshipId);
            if (rel == null)
                return null;
            var target = (string)rel.Attribute("Target");
            if (target.StartsWith("/"))
                return target.TrimStart('/');
            var segments = new List<string>((Path.GetDirectoryName(part) ?? string.Empty).Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries));
            foreach (var segment in target.Split('/'))
            {
                if (segment == "..") segments.RemoveAt(segments.Count - 1);
                else if (segment != ".") segments.Add(segment);
            }
            return string.Join("/", segments);
        }

        /// <summary>Adds the image as a part related to <paramref name="part"/>; answers the relationship id.</summary>
        public string AddImage(string part, byte[] image, string extension)
        {
            int n = 1;
            while (entries.ContainsKey($"word/media/image{n}.{extension}")) n++;
            var path = $"word/media/image{n}.{extension}";
            order.Add(path);
            entries[path] = image;

            var types = Xml("[Content_Types].xml").Root;
            if (!types.Elements(ContentTypes + "Default").Any(d => string.Equals((string)d.Attribute("Extension"), extension, StringComparison.OrdinalIgnoreCase)))
                types.AddFirst(new XElement(ContentTypes + "Default", new XAttribute("Extension", extension), new XAttribute("ContentType", "image/" + extension)));

            var relsPath = RelsPath(part);
            var rels = Xml(relsPath);
            if (rels == null)
            {
                rels = new XDocument(new XElement(PackageRels + "Relationships"));
                order.Add(relsPath);
                entries[relsPath] = Array.Empty<byte>();
                parts[relsPath] = rels;
                paths[rels] = relsPath;
            }
            int id = 1;
            while (rels.Root.Elements(PackageRels + "Relationship").Any(r => (string)r.Attribute("Id") == "rId" + id)) id++;
            var target = Path.GetRelativePath(Path.GetDirectoryName(part) ?? string.Empty, path).Replace('\\', '/');
            rels.Root.Add(new XElement(PackageRels + "Relationship", new XAttribute("Id", "rId" + id), new XAttribute("Type", ImageRel), new XAttribute("Target", target)));
            return "rId" + id;
        }

        /// <summary>All parsed XML parts (for ids unique across the document).</summary>
        public IEnumerable<XDocument> LoadedParts => parts.Values;

        public void Save(Stream stream, bool asDocument)
        {
            if (asDocument)
            {
                var main = Xml("[Content_Types].xml").Root.Elements(ContentTypes + "Override").FirstOrDefault(o => ((string)o.Attribute("PartName")).TrimStart('/') == MainPath);
                if (main != null)
                    main.SetAttributeValue("ContentType", ((string)main.Attribute("ContentType")).Replace(".template.main+xml", ".document.main+xml"));
            }

            using var zip = new ZipArchive(stream, ZipArchiveMode.Create, true);
            foreach (var path in order)
            {
                var entry = zip.CreateEntry(path, CompressionLevel.Optimal);
                using var s = entry.Open();
                // Parts that were never parsed go back byte for byte, and parsed ones are written
                // out from their current XML, so untouched markup survives; DocIO instead writes
                // the whole package anew from its own document model.
                if (parts.TryGetValue(path, out var xml))
                {
                    using var writer = XmlWriter.Create(s, new XmlWriterSettings { Encoding = new UTF8Encoding(false) });
                    xml.Save(writer);
                }
                else
                    s.Write(entries[path]);
            }
        }
    }
}
