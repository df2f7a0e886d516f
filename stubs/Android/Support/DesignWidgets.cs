// Stand-in for Android.Support.Design.Widget's views (Xamarin.Android.Support.Design): BottomNavigationView with its
// menu, and TextInputLayout. (The app's FloatingActionButton is Refractored.Fab's, in stubs/Plugins.)
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class BottomNavigationView : FrameLayout
    {
        readonly Menu menu = new Menu();

        public BottomNavigationView(Context context) : base(context) { }

        public IMenu Menu => menu;

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        // The checked item (the first one until another is selected).
        public int SelectedItemId
        {
            get => (Checked ?? (menu.Size() > 0 ? menu.GetItem(0) : null))?.ItemId ?? NoId;
            set { if (menu.FindItem(value) is IMenuItem item) Select(item); }
        }

        IMenuItem Checked => menu.Items.Find(i => i.IsChecked);

        // An item a person tapped (ViewTree.Find remembers it; the tap selects it).
        internal IMenuItem Tapped { get; set; }

        // The listener runs; when it handles the selection the item becomes the checked one.
        internal void Select(IMenuItem item)
        {
            var e = new NavigationItemSelectedEventArgs(true, item);
            NavigationItemSelected?.Invoke(this, e);
            if (e.Handled) item.SetChecked(true);
        }

        internal override bool OnClick()
        {
            var item = Tapped;
            Tapped = null;
            if (item == null) return base.OnClick();
            if (item.IsEnabled) Select(item);
            return true;
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }

    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public string Hint { get; set; }
        public string Error { get; set; }
    }
}
