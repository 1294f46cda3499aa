// Part of the ExifLibrary stand-in: writes the properties as the TIFF structure of an Exif segment
// (little-endian; IFD0 pointing to the Exif and GPS IFDs, the Exif IFD to the Interop IFD). Each
// value's TIFF type follows the .NET type MetadataExtractor gave it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MetadataExtractor;

namespace ExifLibrary
{
    /// <summary>
    /// Groups the properties by IFD and encodes each one by its .NET type. Any existing pointer
    /// tags are dropped and rebuilt. The IFDs that have entries are placed one after another from
    /// offset 8, and each pointer's placeholder is then patched with the offset of its IFD. If IFD0
    /// is left with no entry, not even a pointer, the result is empty and Save writes no Exif
    /// segment.
    /// </summary>
    static class TiffWriter
    {
        const ushort ExifPointer = 0x8769, GpsPointer = 0x8825, InteropPointer = 0xA005;

        struct Entry
        {
            public ushort Tag;
            public ushort Type;
            public uint Count;
            public byte[] Data;
        }

        public static byte[] Write(ExifPropertyCollection properties)
        {
            var ifds = new Dictionary<IFD, List<Entry>>();
            foreach (IFD ifd in Enum.GetValues(typeof(IFD)))
                ifds[ifd] = properties.Where(p => p.Tag.IFD == ifd && p.Tag.Id != ExifPointer && p.Tag.Id != GpsPointer && p.Tag.Id != InteropPointer)
                    .Select(p => Encode(p.Tag.Id, p.Value)).Where(e => e.Data != null).ToList();

            // pointers, with a placeholder offset fixed once the layout is known
            if (ifds[IFD.Interop].Count > 0) ifds[IFD.EXIF].Add(Pointer(InteropPointer));
            if (ifds[IFD.EXIF].Count > 0) ifds[IFD.Zeroth].Add(Pointer(ExifPointer));
            if (ifds[IFD.GPS].Count > 0) ifds[IFD.Zeroth].Add(Pointer(GpsPointer));
            if (ifds[IFD.Zeroth].Count == 0)
                return Array.Empty<byte>();

            var order = new[] { IFD.Zeroth, IFD.EXIF, IFD.GPS, IFD.Interop }.Where(i => ifds[i].Count > 0).ToList();
            var offsets = new Dictionary<IFD, uint>();
            uint offset = 8;
            foreach (var ifd in order)
            {
                offsets[ifd] = offset;
                offset += Size(ifds[ifd]);
            }
            SetPointer(ifds[IFD.Zeroth], ExifPointer, offsets.GetValueOrDefault(IFD.EXIF));
            SetPointer(ifds[IFD.Zeroth], GpsPointer, offsets.GetValueOrDefault(IFD.GPS));
            SetPointer(ifds[IFD.EXIF], InteropPointer, offsets.GetValueOrDefault(IFD.Interop));

            var output = new MemoryStream();
            var writer = new BinaryWriter(output);
            writer.Write((byte)'I'); writer.Write((byte)'I'); writer.Write((ushort)42); writer.Write(8u);
            foreach (var ifd in order)
                WriteIfd(writer, ifds[ifd].OrderBy(e => e.Tag).ToList(), offsets[ifd]);
            return output.ToArray();
        }

        static Entry Pointer(ushort tag) => new Entry { Tag = tag, Type = 4, Count = 1, Data = new byte[4] };

        static void SetPointer(List<Entry> entries, ushort tag, uint value)
        {
            var entry = entries.FirstOrDefault(e => e.Tag == tag);
            if (entry.Data != null)
                BitConverter.TryWriteBytes(entry.Data, value);
        }

        /// <summary>
        /// Data of more than 4 bytes is stored after the entry table and padded to an even length.
        /// For example, two entries, one of them with 7 bytes of data, take 2 + 24 + 4 + 8 = 38
        /// bytes.
        /// </summary>
        static uint Size(List<Entry> entries) => (uint)(2 + 12 * entries.Count + 4 + entries.Where(e => e.Data.Length > 4).Sum(e => (e.Data.Length + 1) & ~1));

        static void WriteIfd(BinaryWriter writer, List<Entry> entries, uint start)
        {
            uint data = start + 2 + 12 * (uint)entries.Count + 4;
            writer.Write((ushort)entries.Count);
            foreach (var entry in entries)
            {
                writer.Write(entry.Tag);
                writer.Write(entry.Type);
                writer.Write(entry.Count);
                if (entry.Data.Length <= 4)
                {
                    writer.Write(entry.Data);
                    writer.Write(new byte[4 - entry.Data.Length]);
                }
                else
                {
                    writer.Write(data);
                    data += (uint)((entry.Data.Length + 1) & ~1);
                }
            }
            writer.Write(0u); // no next IFD
            foreach (var entry in entries.Where(e => e.Data.Length > 4))
            {
                writer.Write(entry.Data);
                if (entry.Data.Length % 2 == 1)
                    writer.Write((byte)0);
            }
        }

        static Entry Encode(ushort tag, object value)
        {
            var entry = new Entry { Tag = tag };
            switch (value)
            {
                case StringValue s: return Ascii(entry, s.Bytes);
                case string s: return Ascii(entry, Encoding.UTF8.GetBytes(s));
                case byte b: return Fill(entry, 1, 1, new[] { b });
                case byte[] a: return Fill(entry, 7, a.Length, a);
                case sbyte b: return Fill(entry, 6, 1, new[] { (byte)b });
                case ushort v: return Fill(entry, 3, 1, BitConverter.GetBytes(v));
                case ushort[] a: return Fill(entry, 3, a.Length, a.SelectMany(BitConverter.GetBytes).ToArray());
                case short v: return Fill(entry, 8, 1, BitConverter.GetBytes(v));
                case short[] a: return Fill(entry, 8, a.Length, a.SelectMany(BitConverter.GetBytes).ToArray());
                case uint v: return Fill(entry, 4, 1, BitConverter.GetBytes(v));
                case uint[] a: return Fill(entry, 4, a.Length, a.SelectMany(BitConverter.GetBytes).ToArray());
                case int v: return Fill(entry, 9, 1, BitConverter.GetBytes(v));
                case int[] a: return Fill(entry, 9, a.Length, a.SelectMany(BitConverter.GetBytes).ToArray());
                case float v: return Fill(entry, 11, 1, BitConverter.GetBytes(v));
                case double v: return Fill(entry, 12, 1, BitConverter.GetBytes(v));
                case Rational r: return Rationals(entry, new[] { r });
                case Rational[] a: return Rationals(entry, a);
                default: return entry; // a value no TIFF type carries: left out
            }
        }

        static Entry Ascii(Entry entry, byte[] text) => Fill(entry, 2, text.Length + 1, text.Concat(new byte[] { 0 }).ToArray());

        static Entry Rationals(Entry entry, Rational[] values)
        {
            bool signed = values.Any(r => r.Numerator < 0 || r.Denominator < 0);
            var data = values.SelectMany(r => signed
                ? BitConverter.GetBytes((int)r.Numerator).Concat(BitConverter.GetBytes((int)r.Denominator))
                : BitConverter.GetBytes((uint)r.Numerator).Concat(BitConverter.GetBytes((uint)r.Denominator))).ToArray();
            return Fill(entry, (ushort)(signed ? 10 : 5), values.Length, data);
        }

        static Entry Fill(Entry entry, ushort type, int count, byte[] data)
        {
            entry.Type = type;
            entry.Count = (uint)count;
            entry.Data = data;
            return entry;
        }
    }
}
