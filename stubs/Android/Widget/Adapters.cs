// Stand-in for Android.Widget's adapters and adapter views (Mono.Android): BaseAdapter, ArrayAdapter, Filter, and
// ListView, GridView and Spinner, which build one row per item (GetView(position, null, this)) when their adapter is
// set or tells them its data changed.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Headless;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    // A .NET value handed out where Android hands out a Java object.
    sealed class Boxed : Java.Lang.Object
    {
        readonly object value;
        Boxed(object value) { this.value = value; }
        public override string ToString() => value.ToString();

        internal static Java.Lang.Object Box(object value) =>
            value == null ? null : value as Java.Lang.Object ?? (value is string s ? new Java.Lang.String(s) : new Boxed(value));
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        // The views showing this adapter rebuild their rows.
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => Boxed.Box(this[position]);
    }

    // Each row is the resource's text view (a TextView for Android's simple layouts) showing item.ToString().
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly IList<T> items;
        readonly int resource;

        /// <summary>
        /// Copies the array into a new list, so later writes to the array are not seen; Android's
        /// ArrayAdapter wraps the array itself.
        /// </summary>
        public ArrayAdapter(Context context, int resource, T[] objects) : this(context, resource, new List<T>(objects)) { }

        public ArrayAdapter(Context context, int resource, IList<T> objects)
        {
            Context = context;
            this.resource = resource;
            items = objects;
        }

        public Context Context { get; }
        public override int Count => items.Count;
        public override T this[int position] => items[position];
        public override long GetItemId(int position) => position;

        public void SetDropDownViewResource(int resource) { }

        // The drop-down resource is not kept: the headless spinner shows its rows as GetView makes them.
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).InflateRow(resource);
            var text = view as TextView ?? FirstText(view);
            if (text == null) throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            var item = items[position];
            text.Text = item == null ? "" : item.ToString();
            return view;
        }

        static TextView FirstText(View view)
        {
            if (view is TextView t) return t;
            if (view is ViewGroup g)
                foreach (var c in g.Children)
                    if (FirstText(c) is TextView found) return found;
            return null;
        }
    }

    // Filters at once on the calling thread: PerformFiltering, then PublishResults.
    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);
        protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);

        public void InvokeFilter(string constraint) => InvokeFilter(constraint == null ? null : new Java.Lang.String(constraint));

        public void InvokeFilter(Java.Lang.ICharSequence constraint)
        {
            var results = PerformFiltering(constraint);
            PublishResults(constraint, results);
        }

        public class FilterResults : Java.Lang.Object
        {
            public Java.Lang.Object Values { get; set; }
            public int Count { get; set; }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        public const long InvalidRowId = long.MinValue;
        readonly List<View> rows = new List<View>();

        protected AdapterView(Context context) : base(context) { }

        internal abstract IAdapter RawAdapter { get; }
        // The row built for each position (null when GetView gave none).
        internal IReadOnlyList<View> Rows => rows;

        public int Count => RawAdapter?.Count ?? 0;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public Java.Lang.Object GetItemAtPosition(int position) => position >= 0 && position < Count ? RawAdapter.GetItem(position) : null;
        public long GetItemIdAtPosition(int position) => position >= 0 && position < Count ? RawAdapter.GetItemId(position) : InvalidRowId;

        public override void AddView(View child, int index) => throw new NotSupportedException("AddView(View, int) is not supported in AdapterView");

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            // Only the position reaches handlers: the view and id arguments are dropped, whereas
            // Mono.Android's ItemClickEventArgs also carry Parent, View and Id.
            ItemClick(this, new ItemClickEventArgs(position));
            return true;
        }

        // A tap on a row without a click of its own.
        internal bool ClickRow(View row)
        {
            var position = rows.IndexOf(row);
            return position >= 0 && PerformItemClick(row, position, GetItemIdAtPosition(position));
        }

        internal void Attach(IAdapter old, IAdapter now)
        {
            if (old is BaseAdapter o) o.Changed -= Rebuild;
            if (now is BaseAdapter n) n.Changed += Rebuild;
            Rebuild();
        }

        internal void Rebuild()
        {
            RemoveAllViews();
            rows.Clear();
            var adapter = RawAdapter;
            for (var i = 0; adapter != null && i < adapter.Count; i++)
            {
                // Every position is built at once and convertView is always null; Android's
                // ListView builds only the rows on screen and hands scrapped rows back as
                // convertView for reuse.
                var row = adapter.GetView(i, null, this);
                rows.Add(row);
                if (row == null) continue;
                (row.Parent as ViewGroup)?.RemoveView(row);
                base.AddView(row, -1);
            }
            OnRebuilt();
        }

        internal virtual void OnRebuilt() { }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        T adapter;

        protected AdapterView(Context context) : base(context) { }

        public virtual T Adapter
        {
            get => adapter;
            set
            {
                var old = adapter;
                adapter = value;
                Attach(old, value);
            }
        }

        internal override IAdapter RawAdapter => adapter;
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context) { }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public int NumColumns { get; set; } = 1;
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context) : base(context) { }
    }

    // Shows its selected row; a new adapter selects the first item.
    public class Spinner : AbsSpinner
    {
        int selected = InvalidPosition;

        public Spinner(Context context) : base(context) { }

        public int SelectedItemPosition => selected;
        public Java.Lang.Object SelectedItem => GetItemAtPosition(selected);

        public void SetSelection(int position)
        {
            if (position < 0 || position >= Count) return;
            // No selection event is raised, whereas Android's Spinner reports a new selection to
            // its OnItemSelectedListener.
            selected = position;
        }

        internal override void OnRebuilt()
        {
            if (Count == 0) selected = InvalidPosition;
            else if (selected < 0 || selected >= Count) selected = 0;
        }
    }
}
