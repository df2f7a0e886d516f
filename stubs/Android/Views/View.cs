// Stand-in for Android.Views (Mono.Android): View and ViewGroup keeping their state in memory, raising their events,
// the layout params, menus (IMenu as BottomNavigationView shows one) and the surface a VideoView draws on.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Headless;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1, Center = 17
    }

    public interface IViewParent { }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;
        static int nextId;
        static readonly Java.Lang.Object windowToken = new Java.Lang.Object();
        IOnClickListener clickListener;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; } = NoId;
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        /// <summary>
        /// One token shared by every view, attached or not; on Android a view gives a null window
        /// token until it is attached to a window.
        /// </summary>
        public Java.Lang.Object WindowToken => windowToken;

        public event EventHandler Click;

        public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref nextId);

        public bool HasOnClickListeners => Click != null || clickListener != null;
        public void SetOnClickListener(IOnClickListener l) => clickListener = l;

        // Its own click: the listener and the Click handlers; false when it has none.
        internal virtual bool OnClick()
        {
            if (!HasOnClickListeners) return false;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        // A tap on the view: the nearest view up the tree that takes a click gets it (a row of a list without one
        // becomes the list's item click), as a touch goes to the view that consumes it. A clickable view (a button)
        // without a listener, or a disabled one, takes it and does nothing.
        public virtual bool PerformClick()
        {
            // Android's performClick runs only this view's own listener, without the enabled check
            // or the climb to parents done here.
            for (var v = this; v != null; v = v.Parent as View)
            {
                if (!v.Enabled && (v.HasOnClickListeners || v.Clickable)) return false;
                if (v.OnClick()) return true;
                if (v.Clickable) return false;
                if (v.Parent is Android.Widget.AdapterView list && !(list is Android.Widget.Spinner))
                    return list.ClickRow(v);
            }
            return false;
        }

        public View FindViewById(int id) => id == NoId ? null : Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;

        public T FindViewById<T>(int id) where T : View
        {
            var v = FindViewById(id);
            if (v == null || v is T) return (T)v;
            throw new InvalidCastException("view #" + (Device.ResourceName("Id", id) ?? id.ToString()) + " is a " + v.GetType().Name + ", not a " + typeof(T).Name);
        }

        /// <summary>
        /// Always true here and focus is not tracked; Android returns false when the view cannot
        /// take focus, such as when it is not focusable.
        /// </summary>
        public bool RequestFocus() { return true; }
        public bool Post(Action action) { Device.Post(action); return true; }

        /// <summary>
        /// These three keep nothing, whereas Android applies the background and padding to the
        /// view.
        /// </summary>
        public void SetBackgroundColor(Color color) { }
        public void SetBackgroundResource(int resid) { }
        public void SetPadding(int left, int top, int right, int bottom) { }

        public interface IOnClickListener { void OnClick(View v); }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child) => AddView(child, -1);
        public void AddView(View child, LayoutParams @params) { child.LayoutParameters = @params; AddView(child, -1); }

        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call RemoveView() on the child's parent first.");
            children.Insert(index < 0 || index > children.Count ? children.Count : index, child);
            child.Parent = this;
            OnChildAdded(child);
        }

        internal virtual void OnChildAdded(View child) { }

        public void RemoveView(View view)
        {
            if (children.Remove(view)) view.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var c in children) c.Parent = null;
            children.Clear();
        }

        internal IReadOnlyList<View> Children => children;

        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, WrapContent = -2;
            /// <summary>
            /// Width, height and, below, the margins are dropped; Android keeps them in the params,
            /// which have no such fields here.
            /// </summary>
            public LayoutParams(int width, int height) { }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public void SetMargins(int left, int top, int right, int bottom) { }
        }
    }

    public class Surface : Java.Lang.Object { }

    public interface ISurfaceHolder { Surface Surface { get; } }

    public class SurfaceView : View
    {
        sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder { public Surface Surface { get; } = new Surface(); }

        public SurfaceView(Context context) : base(context) { }
        public ISurfaceHolder Holder { get; } = new SurfaceHolder();
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        bool IsChecked { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetChecked(bool @checked);
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    // A menu in memory: the items in their order; checking one item unchecks the others (a single-choice group).
    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<Item> Items = new List<Item>();

        public int Size() => Items.Count;
        public IMenuItem GetItem(int index) => Items[index];
        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new Item(this, itemId, title);
            Items.Add(item);
            return item;
        }

        internal sealed class Item : Java.Lang.Object, IMenuItem
        {
            readonly Menu menu;
            string title;
            public Item(Menu menu, int id, string title) { this.menu = menu; ItemId = id; this.title = title ?? ""; }

            public int ItemId { get; }
            public string Title => title;
            public bool IsChecked { get; private set; }
            public bool IsVisible { get; private set; } = true;
            public bool IsEnabled { get; private set; } = true;

            public IMenuItem SetChecked(bool @checked)
            {
                if (@checked) foreach (var i in menu.Items) i.IsChecked = false;
                IsChecked = @checked;
                return this;
            }

            public override string ToString() => title;
        }
    }
}
