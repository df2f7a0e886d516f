// Stand-in for Android.Views.InputMethods (Mono.Android): IME actions and the input method manager; the headless
// device has no soft keyboard, so the manager only remembers whether one would be shown.
using Android.Views;

namespace Android.Views.InputMethods
{
    public enum ImeAction { ImeNull = 0, Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }

    [System.Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    [System.Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        InputMethodManager() { }

        public bool IsKeyboardShown { get; private set; }

        public bool HideSoftInputFromWindow(Java.Lang.Object windowToken, HideSoftInputFlags flags)
        {
            var was = IsKeyboardShown;
            IsKeyboardShown = false;
            return was;
        }

        public bool ShowSoftInput(View view, ShowFlags flags) => IsKeyboardShown = true;
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsKeyboardShown = !IsKeyboardShown;
    }
}
