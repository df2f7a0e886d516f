// Stand-in for Android.Media.ExifInterface (Mono.Android): reads the tags of IFD0 from a JPEG's EXIF APP1 segment.
// A tag the file does not carry reads as null, as on Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        /// <summary>
        /// Orientation is the only tag known here, so every other tag reads as null in this stub,
        /// where Android's ExifInterface reads many IFD0, EXIF and GPS tags.
        /// </summary>
        static readonly Dictionary<int, string> names = new Dictionary<int, string>
        {
            { 0x0112, TagOrientation },
        };
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();

        /// <summary>
        /// A missing file throws .NET's FileNotFoundException here, where Android throws a Java
        /// IOException.
        /// </summary>
        public ExifInterface(string filename) : this(File.ReadAllBytes(filename ?? throw new ArgumentNullException(nameof(filename)))) { }

        ExifInterface(byte[] d) { Read(d); }

        public string GetAttribute(string tag) => tag != null && tags.TryGetValue(tag, out var v) ? v : null;

        // JPEG markers up to the scan; the APP1 segment that starts "Exif\0\0" holds a TIFF header and IFD0.
        void Read(byte[] d)
        {
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return;
            int p = 2;
            while (p + 4 <= d.Length && d[p] == 0xFF)
            {
                int marker = d[p + 1];
                if (marker == 0xFF) { p++; continue; }
                if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD8)) { p += 2; continue; }
                if (marker == 0xDA || marker == 0xD9) return;
                int len = d[p + 2] << 8 | d[p + 3];
                if (marker == 0xE1 && len >= 16 && p + 2 + len <= d.Length && Encoding.ASCII.GetString(d, p + 4, 6) == "Exif\0\0")
                {
                    ReadTiff(d, p + 10, p + 2 + len);
                    return;
                }
                p += 2 + len;
            }
        }

        void ReadTiff(byte[] d, int t, int end)
        {
            bool le = d[t] == (byte)'I';
            int U16(int o) => t + o + 2 > end ? -1 : le ? d[t + o] | d[t + o + 1] << 8 : d[t + o] << 8 | d[t + o + 1];
            long U32(int o) => t + o + 4 > end ? -1 : le ? (uint)(d[t + o] | d[t + o + 1] << 8 | d[t + o + 2] << 16 | d[t + o + 3] << 24)
                                                          : (uint)(d[t + o] << 24 | d[t + o + 1] << 16 | d[t + o + 2] << 8 | d[t + o + 3]);
            int ifd = (int)U32(4), count = ifd < 0 ? -1 : U16(ifd);
            for (int i = 0; i < count; i++)
            {
                int e = ifd + 2 + 12 * i;
                int tag = U16(e), type = U16(e + 2);
                long n = U32(e + 4);
                if (tag < 0 || n < 0 || !names.TryGetValue(tag, out var name)) continue;
                if (type == 3) tags[name] = U16(e + 8).ToString();         // SHORT
                else if (type == 4) tags[name] = U32(e + 8).ToString();    // LONG
                else if (type == 2)                                        // ASCII, inline up to 4 bytes
                {
                    long at = n <= 4 ? e + 8 : U32(e + 8);
                    if (at >= 0 && t + at + n <= end) tags[name] = Encoding.ASCII.GetString(d, t + (int)at, (int)n).TrimEnd('\0');
                }
            }
        }
    }
}
