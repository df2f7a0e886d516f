// Not part of Mono.Android: the headless device's eyes and fingers on a view tree. Render prints the visible views
// one a line; Find, Tap, Ime, Item and Seek are a person's look and touches, used by the device's console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.Headless
{
    public static class ViewTree
    {
        // Visible views, indented two spaces a depth: type, #id, text or hint, [x]/[ ], progress, (image, with its drawable's name); list rows
        // and pager pages with their index, a bottom navigation's items.
        public static void Render(View root, StringBuilder sb, int indent) => Render(root, sb, indent, null);

        static void Render(View view, StringBuilder sb, int indent, string prefix)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return;
            sb.Append(' ', indent * 2).Append(prefix).AppendLine(Describe(view));
            switch (view)
            {
                case AdapterView list:
                    for (var i = 0; i < list.Rows.Count; i++) Render(list.Rows[i], sb, indent + 1, i + ": ");
                    break;
                case ViewPager pager:
                    var pages = pager.Pages;
                    for (var i = 0; i < pages.Count; i++) Render(pages[i], sb, indent + 1, i + ": ");
                    break;
                case BottomNavigationView nav:
                    var menu = (Menu)nav.Menu;
                    foreach (var item in menu.Items.Where(m => m.IsVisible))
                        sb.Append(' ', (indent + 1) * 2).Append("item").Append(Id(item.ItemId)).Append(" \"").Append(Line(item.Title)).Append('"')
                            .AppendLine(item.ItemId == nav.SelectedItemId ? " *" : "");
                    break;
                case ViewGroup group:
                    foreach (var child in group.Children) Render(child, sb, indent + 1, null);
                    break;
            }
        }

        static string Describe(View v)
        {
            var sb = new StringBuilder(v.GetType().Name).Append(Id(v.Id));
            if (v is CompoundButton check) sb.Append(check.Checked ? " [x]" : " [ ]");
            if (v is TextView t)
            {
                if (t.Text.Length == 0 && !string.IsNullOrEmpty(t.Hint)) sb.Append(" hint:\"").Append(Line(t.Hint)).Append('"');
                else sb.Append(" \"").Append(Line(t.Text)).Append('"');
                if (!string.IsNullOrEmpty(t.Error)) sb.Append(" error:\"").Append(Line(t.Error)).Append('"');
            }
            if (v is ProgressBar p) sb.Append(p.Indeterminate ? " (busy)" : " " + p.Progress + "/" + p.Max);
            if (v is ImageView image && image.Image != null) sb.Append(image.Image is int res ? " (image " + Device.ResourceName("Drawable", res) + ")" : " (image)");
            if (v is TextInputLayout til && !string.IsNullOrEmpty(til.Error)) sb.Append(" error:\"").Append(Line(til.Error)).Append('"');
            if (v is Spinner spinner) sb.Append(" selected:").Append(spinner.SelectedItemPosition);
            if (v is ViewPager pager) sb.Append(" current:").Append(pager.CurrentItem);
            if (!v.Enabled) sb.Append(" (disabled)");
            return sb.ToString();
        }

        static string Line(string s) => s.Replace("\r", "").Replace("\n", "\\n");

        static string Id(int id)
        {
            if (id == View.NoId) return "";
            var name = Device.ResourceName("Id", id) ?? typeof(Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name.ToLowerInvariant();
            return name == null ? "" : "#" + name;
        }

        // The first visible view, depth first, whose id name is that; else whose text is that (exactly, then in any
        // case), a bottom navigation item's title counting as its view's text (the tap then selects that item).
        public static View Find(View root, string idOrText)
        {
            var all = Visible(root).ToList();
            var byId = all.FirstOrDefault(v => v.Id != View.NoId && Id(v.Id) == "#" + idOrText);
            if (byId != null) return byId;
            foreach (var comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
                foreach (var v in all)
                {
                    if (v is TextView t && t.Text.Length > 0 && string.Equals(t.Text, idOrText, comparison)) return v;
                    if (v is BottomNavigationView nav && ((Menu)nav.Menu).Items.FirstOrDefault(i => i.IsVisible && string.Equals(i.Title, idOrText, comparison)) is IMenuItem item)
                    {
                        nav.Tapped = item;
                        return nav;
                    }
                }
            return null;
        }

        static IEnumerable<View> Visible(View v)
        {
            if (v == null || v.Visibility != ViewStates.Visible) yield break;
            yield return v;
            var children = v is ViewPager pager ? pager.Pages : v is ViewGroup g ? g.Children : (IReadOnlyList<View>)new View[0];
            foreach (var c in children)
                foreach (var d in Visible(c)) yield return d;
        }

        // A finger on the view: the view that takes the click gets it (a check box toggles; a list row without a
        // click of its own is the list's item click; a remembered bottom navigation item is selected).
        public static void Tap(View v) => v.PerformClick();

        // The IME's Done key on a text field.
        public static void Ime(View v)
        {
            if (!(v is TextView t)) throw new ArgumentException(v.GetType().Name + " takes no IME action");
            t.OnEditorAction(ImeAction.Done);
        }

        // Picks item n: a list's row (the row's own click when it has one, else the list's ItemClick), a spinner's
        // selection, a pager's page, a bottom navigation's item.
        public static void Item(View v, int n)
        {
            switch (v)
            {
                case Spinner spinner:
                    Check(n, spinner.Count);
                    spinner.SetSelection(n);
                    break;
                case AdapterView list:
                    Check(n, list.Rows.Count);
                    var row = list.Rows[n];
                    if (row != null && row.HasOnClickListeners) row.PerformClick();
                    else list.PerformItemClick(row, n, list.GetItemIdAtPosition(n));
                    break;
                case ViewPager pager:
                    Check(n, pager.Adapter?.Count ?? 0);
                    pager.CurrentItem = n;
                    break;
                case BottomNavigationView nav:
                    var items = ((Menu)nav.Menu).Items.Where(i => i.IsVisible).ToList();
                    Check(n, items.Count);
                    nav.Select(items[n]);
                    break;
                default:
                    throw new ArgumentException(v.GetType().Name + " has no items");
            }
        }

        static void Check(int n, int count)
        {
            if (n < 0 || n >= count) throw new ArgumentOutOfRangeException(nameof(n), "item " + n + " of " + count);
        }

        // Drags a seek bar to n (ProgressChanged from the user); sets a progress bar's progress.
        public static void Seek(View v, int n)
        {
            if (v is SeekBar seek) seek.Drag(n);
            else if (v is ProgressBar p) p.Progress = n;
            else throw new ArgumentException(v.GetType().Name + " cannot seek");
        }
    }
}
