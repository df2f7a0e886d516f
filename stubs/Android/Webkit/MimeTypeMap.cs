// Stand-in for Android.Webkit.MimeTypeMap (Mono.Android): file extension <-> MIME type for the kinds of file the app
// keeps and uploads, and GetFileExtensionFromUrl with Android's rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        MimeTypeMap() { }
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        static readonly Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" }, { "png", "image/png" }, { "gif", "image/gif" },
            { "webp", "image/webp" }, { "bmp", "image/bmp" }, { "mp4", "video/mp4" }, { "3gp", "video/3gpp" },
            { "mov", "video/quicktime" }, { "pdf", "application/pdf" }, { "txt", "text/plain" },
            { "json", "application/json" }, { "html", "text/html" }, { "db", "application/octet-stream" },
        };

        public string GetMimeTypeFromExtension(string extension) =>
            extension != null && types.TryGetValue(extension, out var t) ? t : null;

        public string GetExtensionFromMimeType(string mimeType) =>
            types.FirstOrDefault(p => string.Equals(p.Value, mimeType, StringComparison.OrdinalIgnoreCase)).Key;

        public bool HasExtension(string extension) => GetMimeTypeFromExtension(extension) != null;

        // After the last '/' (fragment and query cut off), what follows the last '.'; "" when the name has other characters.
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            int fragment = url.LastIndexOf('#');
            if (fragment > 0) url = url.Substring(0, fragment);
            int query = url.LastIndexOf('?');
            if (query > 0) url = url.Substring(0, query);
            var name = url.Substring(url.LastIndexOf('/') + 1);
            if (name.Length == 0 || !Regex.IsMatch(name, @"^[a-zA-Z_0-9.\-()%]+$")) return "";
            int dot = name.LastIndexOf('.');
            return dot >= 0 ? name.Substring(dot + 1) : "";
        }
    }
}
