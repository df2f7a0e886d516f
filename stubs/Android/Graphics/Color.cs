// Stand-in for Android.Graphics.Color and PaintFlags (Mono.Android): an ARGB colour value, parsed as Color.parseColor does.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly uint argb;
        public Color(int argb) { this.argb = (uint)argb; }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Black => new Color(unchecked((int)0xFF000000));

        /// <summary>
        /// Fewer names than Android accepts: names such as grey, lime or navy, which Android
        /// parses, throw here.
        /// </summary>
        static readonly Dictionary<string, uint> names = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
        {
            { "black", 0xFF000000 }, { "darkgray", 0xFF444444 }, { "gray", 0xFF888888 }, { "lightgray", 0xFFCCCCCC },
            { "white", 0xFFFFFFFF }, { "red", 0xFFFF0000 }, { "green", 0xFF00FF00 }, { "blue", 0xFF0000FF },
            { "yellow", 0xFFFFFF00 }, { "cyan", 0xFF00FFFF }, { "magenta", 0xFFFF00FF }, { "transparent", 0 },
        };

        // #RRGGBB, #AARRGGBB or a colour name; anything else is "Unknown color", as on Android.
        public static Color ParseColor(string colorString)
        {
            if (colorString != null && colorString.Length > 0 && colorString[0] == '#'
                && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var v))
                return new Color((int)(colorString.Length == 7 ? v | 0xFF000000 : v));
            if (colorString != null && names.TryGetValue(colorString, out var n)) return new Color((int)n);
            throw new ArgumentException("Unknown color");
        }

        public bool Equals(Color other) => argb == other.argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => (int)argb;
        public static bool operator ==(Color a, Color b) => a.argb == b.argb;
        public static bool operator !=(Color a, Color b) => a.argb != b.argb;
        public override string ToString() => "#" + argb.ToString("X8");
    }

    [Flags]
    public enum PaintFlags { None = 0, UnderlineText = 8 }
}
