// Stand-in for Android.Support.V4.View (Xamarin.Android.Support.Core.UI): ViewPager and PagerAdapter. The pager
// instantiates every page from its adapter when the adapter is set.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => InstantiateItem((Android.Views.View)container, position);
        public virtual Java.Lang.Object InstantiateItem(Android.Views.View container, int position) => throw new InvalidOperationException("Required method InstantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => DestroyItem((Android.Views.View)container, position, @object);
        public virtual void DestroyItem(Android.Views.View container, int position, Java.Lang.Object @object) => throw new InvalidOperationException("Required method DestroyItem was not overridden");
    }

    public class ViewPager : ViewGroup
    {
        readonly List<Java.Lang.Object> pages = new List<Java.Lang.Object>();
        PagerAdapter adapter;
        int current;

        public ViewPager(Context context) : base(context) { }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null) { Clear(); }
                adapter = value;
                current = 0;
                if (adapter != null) { Populate(); }
            }
        }

        public int CurrentItem
        {
            get => current;
            set => SetCurrentItem(value, true);
        }

        /// <summary>
        /// smoothScroll is ignored and no page is created or destroyed here, since every page stays
        /// instantiated, where Android keeps only the pages within the offscreen page limit of the
        /// current one.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) return;
            item = Math.Max(0, Math.Min(adapter.Count - 1, item));
            if (item == current) return;
            current = item;
        }

        // The view of each page, in page order (the adapter may add them at any index).
        internal IReadOnlyList<Android.Views.View> Pages =>
            pages.Select(p => Children.FirstOrDefault(c => adapter.IsViewFromObject(c, p))).ToList();

        void Clear()
        {
            for (var i = 0; i < pages.Count; i++) adapter.DestroyItem(this, i, pages[i]);
            pages.Clear();
        }

        void Populate()
        {
            Clear();
            for (var i = 0; i < adapter.Count; i++) pages.Add(adapter.InstantiateItem(this, i));
            current = Math.Max(0, Math.Min(current, adapter.Count - 1));
        }
    }
}
