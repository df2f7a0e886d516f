// Stand-in for Android.Views.LayoutInflater (Mono.Android): builds views from the app's embedded layouts
// (Resources/layout/<name>.xml, <name> being the Resource.Layout constant with that id), reading the attributes
// the headless device shows: id, text, hint, visibility, orientation, checked, enabled, src, progress, max,
// inputType, imeOptions, tag, numColumns and app:menu; <include> and <merge> too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.Content;
using Android.Headless;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android", app = "http://schemas.android.com/apk/res-auto";
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
        static Dictionary<string, string> strings;
        static Assembly cached;

        LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        /// <summary>
        /// A new inflater on each call, where Android returns the context's own inflater service.
        /// </summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>
        /// With attachToRoot false the root is ignored, where Android takes layout parameters from
        /// it.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Framework(resource);
            if (view == null)
            {
                var name = Device.ResourceName("Layout", resource) ?? throw new InvalidOperationException("No layout resource with id 0x" + resource.ToString("x"));
                return Inflate(name, root, attachToRoot);
            }
            if (attachToRoot && root != null) { root.AddView(view); return root; }
            return view;
        }

        // A row for an adapter: Android's simple layouts, the app's layout when it has one, else a plain TextView.
        internal View InflateRow(int resource)
        {
            var view = Framework(resource);
            if (view != null) return view;
            var name = Device.ResourceName("Layout", resource);
            if (name != null && Read("layout", name) != null) return Inflate(name, null, false);
            return new TextView(Context) { Id = Resource.Id.Text1 };
        }

        View Framework(int resource)
        {
            switch (resource)
            {
                case Resource.Layout.SimpleListItem1:
                case Resource.Layout.SimpleSpinnerItem:
                case Resource.Layout.SimpleSpinnerDropDownItem:
                case Resource.Layout.SimpleDropDownItem1Line:
                    return new TextView(Context) { Id = Resource.Id.Text1 };
                case Resource.Layout.SimpleListItem2:
                    var two = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                    two.AddView(new TextView(Context) { Id = Resource.Id.Text1 });
                    two.AddView(new TextView(Context) { Id = Resource.Id.Text2 });
                    return two;
                default: return null;
            }
        }

        View Inflate(string name, ViewGroup root, bool attach)
        {
            var e = (Read("layout", name) ?? throw new InvalidOperationException("No layout Resources/layout/" + name + ".xml in the app")).Root;
            if (e.Name.LocalName == "merge")
            {
                if (root == null || !attach) throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                Children(e, root, name);
                return root;
            }
            var view = Create(e, name);
            if (attach && root != null) { root.AddView(view); return root; }
            return view;
        }

        /// <summary>
        /// Views are built with their Context-only constructor and get their attributes afterwards,
        /// where Android calls the Context and AttributeSet constructor; failures throw
        /// InvalidOperationException or the constructor's own exception instead of Android's
        /// InflateException.
        /// </summary>
        View Create(XElement e, string layout)
        {
            var type = ViewType(e.Name.LocalName) ?? throw new InvalidOperationException("layout/" + layout + ": no view class " + e.Name.LocalName);
            View view;
            try { view = (View)Activator.CreateInstance(type, Context); }
            catch (TargetInvocationException x) when (x.InnerException != null) { throw x.InnerException; }
            Apply(view, e, layout);
            if (view is ViewGroup group) Children(e, group, layout);
            return view;
        }

        void Children(XElement e, ViewGroup parent, string layout)
        {
            foreach (var c in e.Elements())
            {
                var tag = c.Name.LocalName;
                if (tag == "requestFocus") parent.RequestFocus();
                else if (tag != "include") parent.AddView(Create(c, layout));
                else
                {
                    var name = Reference((string)c.Attribute("layout"), "layout") ?? throw new InvalidOperationException("layout/" + layout + ": <include> without a layout");
                    var root = (Read("layout", name) ?? throw new InvalidOperationException("layout/" + layout + ": no layout " + name + " to include")).Root;
                    if (root.Name.LocalName == "merge") { Children(root, parent, name); continue; }
                    var view = Create(root, name);
                    if (c.Attribute(android + "id") is XAttribute id) view.Id = IdOf(id.Value, layout);
                    if (c.Attribute(android + "visibility") is XAttribute visibility) view.Visibility = Visibility(visibility.Value);
                    parent.AddView(view);
                }
            }
        }

        void Apply(View view, XElement e, string layout)
        {
            foreach (var a in e.Attributes())
            {
                var v = a.Value;
                if (a.Name.Namespace == app)
                {
                    if (a.Name.LocalName == "menu" && view is BottomNavigationView nav) LoadMenu(Reference(v, "menu"), nav.Menu);
                    else if (a.Name.LocalName == "srcCompat" && view is ImageView img) Image(img, v);
                    continue;
                }
                if (a.Name.Namespace != android) continue;
                switch (a.Name.LocalName)
                {
                    case "id": view.Id = IdOf(v, layout); break;
                    case "text": if (view is TextView t) t.Text = Text(v); break;
                    case "hint":
                        if (view is TextView h) h.Hint = Text(v);
                        else if (view is TextInputLayout til) til.Hint = Text(v);
                        break;
                    case "visibility": view.Visibility = Visibility(v); break;
                    case "enabled": view.Enabled = v != "false"; break;
                    case "tag": view.Tag = new Java.Lang.String(Text(v)); break;
                    case "orientation": if (view is LinearLayout l) l.Orientation = v == "vertical" ? Orientation.Vertical : Orientation.Horizontal; break;
                    case "checked": if (view is CompoundButton c) c.Checked = v == "true"; break;
                    case "src": if (view is ImageView i) Image(i, v); break;
                    case "max": if (view is ProgressBar pm && int.TryParse(v, out var max)) pm.Max = max; break;
                    case "progress": if (view is ProgressBar pp && int.TryParse(v, out var progress)) pp.Progress = progress; break;
                    case "numColumns": if (view is GridView g && int.TryParse(v, out var columns)) g.NumColumns = columns; break;
                    case "inputType": if (view is TextView it) it.InputType = InputType(v); break;
                    case "imeOptions":
                        // Only the first part of a list is kept, as actionDone|flagNoExtractUi
                        // gives Done, so flags are dropped, unlike Android.
                        if (view is TextView ime && Enum.TryParse<ImeAction>(v.Split('|')[0].Replace("action", ""), true, out var action)) ime.ImeOptions = action;
                        break;
                }
            }
        }

        static ViewStates Visibility(string v) => v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;

        /// <summary>
        /// date and time map to the datetime class alone, where Android adds their variation bits
        /// (date is 0x14 on Android, 0x4 here).
        /// </summary>
        static InputTypes InputType(string v)
        {
            var map = new Dictionary<string, InputTypes>
            {
                { "text", InputTypes.ClassText }, { "textPassword", InputTypes.ClassText | InputTypes.TextVariationPassword },
                { "textVisiblePassword", InputTypes.ClassText | InputTypes.TextVariationVisiblePassword },
                { "textEmailAddress", InputTypes.ClassText | InputTypes.TextVariationEmailAddress },
                { "textCapCharacters", InputTypes.ClassText | InputTypes.TextFlagCapCharacters }, { "textCapWords", InputTypes.ClassText | InputTypes.TextFlagCapWords },
                { "textCapSentences", InputTypes.ClassText | InputTypes.TextFlagCapSentences }, { "textMultiLine", InputTypes.ClassText | InputTypes.TextFlagMultiLine },
                { "number", InputTypes.ClassNumber }, { "numberDecimal", InputTypes.ClassNumber | InputTypes.NumberFlagDecimal },
                { "numberSigned", InputTypes.ClassNumber | InputTypes.NumberFlagSigned }, { "numberPassword", InputTypes.ClassNumber | InputTypes.NumberVariationPassword },
                { "phone", InputTypes.ClassPhone }, { "date", InputTypes.ClassDatetime }, { "time", InputTypes.ClassDatetime }, { "datetime", InputTypes.ClassDatetime },
            };
            return v.Split('|').Aggregate(InputTypes.Null, (all, part) => all | (map.TryGetValue(part.Trim(), out var t) ? t : InputTypes.Null));
        }

        static void Image(ImageView view, string v)
        {
            var name = Reference(v, "drawable") ?? Reference(v, "mipmap");
            var id = name == null ? null : ResourceId("Drawable", name) ?? ResourceId("Mipmap", name);
            view.SetImage(id.HasValue ? (object)id.Value : v);
        }

        // "@+id/x" and "@id/x" are Resource.Id.x, which must exist; "@android:id/x" is Android's.
        static int IdOf(string v, string layout)
        {
            var name = Reference(v, "id") ?? Reference(v, "+id");
            if (name != null) return ResourceId("Id", name) ?? throw new InvalidOperationException("layout/" + layout + ": id " + name + " is not in Resource.Id");
            var framework = Reference(v, "android:id");
            var field = framework == null ? null : typeof(Resource.Id).GetFields().FirstOrDefault(f => string.Equals(f.Name, framework.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
            return field != null ? (int)field.GetValue(null) : throw new InvalidOperationException("layout/" + layout + ": bad id " + v);
        }

        static string Reference(string v, string kind) => v != null && v.StartsWith("@" + kind + "/") ? v.Substring(kind.Length + 2) : null;

        // A literal (with Android's escapes) or @string/x from values/*.xml.
        internal static string Text(string v)
        {
            var name = Reference(v, "string");
            if (name != null)
            {
                lock (types)
                {
                    Load();
                    if (strings == null)
                    {
                        strings = new Dictionary<string, string>();
                        // Only the default values folder is read, so qualified folders such as
                        // values-fr never apply, unlike Android's choice by locale; a name found
                        // in two files keeps the later one.
                        foreach (var res in Device.App.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/") && n.EndsWith(".xml")))
                            using (var s = Device.App.GetManifestResourceStream(res))
                                foreach (var e in XDocument.Load(s).Root.Elements("string")) strings[(string)e.Attribute("name")] = Unescape(e.Value.Trim());
                    }
                    return strings.TryGetValue(name, out var text) ? text : throw new InvalidOperationException("No string resource " + name + " in values/strings.xml");
                }
            }
            var framework = Reference(v, "android:string");
            // A framework string becomes its name title-cased (ok gives OK) rather than Android's
            // localized framework text.
            if (framework != null) return framework == "ok" ? "OK" : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(framework);
            return Unescape(v);
        }

        static string Unescape(string v)
        {
            if (v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"') v = v.Substring(1, v.Length - 2);
            var sb = new StringBuilder();
            for (var i = 0; i < v.Length; i++)
            {
                if (v[i] != '\\' || i == v.Length - 1) { sb.Append(v[i]); continue; }
                var c = v[++i];
                sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
            }
            return sb.ToString();
        }

        // The menu's items (android:id, android:title), groups included.
        internal static void LoadMenu(string name, IMenu menu)
        {
            // Items are flattened in document order with group 0, so nested submenus join the top
            // list and orderInCategory, icons and checkable states are ignored, unlike Android.
            var doc = Read("menu", name) ?? throw new InvalidOperationException("No menu Resources/menu/" + name + ".xml in the app");
            foreach (var item in doc.Root.Descendants("item"))
            {
                var id = (string)item.Attribute(android + "id");
                menu.Add(0, id == null ? View.NoId : IdOf(id, "menu/" + name), menu.Size(), Text((string)item.Attribute(android + "title") ?? ""));
            }
        }

        internal static XDocument Read(string folder, string name)
        {
            var prefix = "Resources/" + folder + "/" + name + ".";
            var res = Device.App.GetManifestResourceNames().FirstOrDefault(n => n == prefix + "xml")
                ?? Device.App.GetManifestResourceNames().FirstOrDefault(n => n.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && (n.EndsWith(".xml") || n.EndsWith(".axml")));
            if (res == null) return null;
            using (var s = Device.App.GetManifestResourceStream(res)) return XDocument.Load(s);
        }

        // The value of Resource.<kind>.<name> in the app, or null.
        internal static int? ResourceId(string kind, string name)
        {
            lock (types)
            {
                Load();
                if (!ids.TryGetValue(kind, out var map))
                {
                    map = ids[kind] = new Dictionary<string, int>();
                    var type = Device.App.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested)?.GetNestedType(kind);
                    if (type != null)
                        foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                            map[f.Name] = (int)f.GetValue(null);
                }
                return map.TryGetValue(name, out var id) ? id : (int?)null;
            }
        }

        static void Load()
        {
            if (cached == Device.App) return;
            cached = Device.App;
            types.Clear(); ids.Clear(); strings = null;
            foreach (var r in cached.GetReferencedAssemblies())
                try { Assembly.Load(r); } catch (IOException) { }
        }

        // A widget of Android.Widget, Android.Views, Android.Webkit; else a full class name (any case of its
        // namespace, as android.support.v7.widget.CardView); else a view class of that simple name in any assembly.
        static Type ViewType(string tag)
        {
            lock (types)
            {
                Load();
                if (types.TryGetValue(tag, out var type)) return type;
                var views = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
                {
                    try { return a.GetTypes(); } catch (ReflectionTypeLoadException x) { return x.Types.Where(t => t != null).ToArray(); }
                }).Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract).ToList();
                var simple = tag.Substring(tag.LastIndexOf('.') + 1);
                // Besides Android's prefixes, an unqualified tag falls back to any view class with
                // that simple name, and a qualified one matches case-insensitively; Android would
                // throw InflateException for both.
                type = tag.Contains('.')
                    ? views.FirstOrDefault(t => t.FullName == tag) ?? views.FirstOrDefault(t => string.Equals(t.FullName, tag, StringComparison.OrdinalIgnoreCase))
                    : new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => views.FirstOrDefault(t => t.FullName == ns + tag)).FirstOrDefault(t => t != null);
                type = type ?? views.FirstOrDefault(t => t.Name == simple);
                return types[tag] = type;
            }
        }
    }
}
