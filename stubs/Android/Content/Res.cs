// Stand-in for Android.Content.Res.Resources (Mono.Android): strings from values/strings.xml and raw files (drawable, raw)
// read from the app's embedded Resources/, found by the name of the Resource constant with that id.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Headless;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public string GetString(int id)
        {
            var name = Device.ResourceName("String", id);
            // Only the default values/strings.xml is read, with no per-locale choice as Android
            // makes and no unescaping of sequences such as \n or \'.
            using (var s = Device.App.GetManifestResourceStream("Resources/values/strings.xml"))
            {
                var e = s == null ? null : XDocument.Load(s).Root.Elements("string").FirstOrDefault(x => (string)x.Attribute("name") == name);
                if (e == null) throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
                return e.Value;
            }
        }

        public Stream OpenRawResource(int id)
        {
            var name = Device.ResourceName("Drawable", id) ?? Device.ResourceName("Raw", id);
            var res = Device.App.GetManifestResourceNames().FirstOrDefault(n =>
                (n.StartsWith("Resources/drawable") || n.StartsWith("Resources/raw/")) && Path.GetFileNameWithoutExtension(n) == name);
            if (name == null || res == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return Device.App.GetManifestResourceStream(res);
        }

        public class NotFoundException : System.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
