// Stand-in for Android.Net.Uri (Mono.Android): an immutable URI string; file URIs from FromFile, and the decoded Path
// that the camera app writes to (parsed leniently, as Android does: it never throws).
using System;
using System.Linq;

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;
        Uri(string text) { this.text = text; }

        public static Uri FromFile(Java.IO.File file) =>
            new Uri("file://" + string.Join("/", file.AbsolutePath.Split('/').Select(System.Uri.EscapeDataString)));

        // The part before the first ':' when no '/', '?' or '#' comes earlier.
        public string Scheme
        {
            get
            {
                int i = text.IndexOfAny(new[] { ':', '/', '?', '#' });
                return i > 0 && text[i] == ':' ? text.Substring(0, i) : null;
            }
        }

        // Hierarchical URIs only: after the authority, before '?' or '#', decoded.
        public string Path
        {
            get
            {
                var s = text;
                int hash = s.IndexOf('#');
                if (hash >= 0) s = s.Substring(0, hash);
                var scheme = Scheme;
                if (scheme != null) s = s.Substring(scheme.Length + 1);
                if (scheme != null && !s.StartsWith("/")) return null;
                if (s.StartsWith("//"))
                {
                    int end = s.IndexOfAny(new[] { '/', '?' }, 2);
                    s = end < 0 ? "" : s.Substring(end);
                }
                int q = s.IndexOf('?');
                if (q >= 0) s = s.Substring(0, q);
                return System.Uri.UnescapeDataString(s);
            }
        }

        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }
}
