// Stand-in for Android.Views.InputMethods (Mono.Android): IME actions and the input method manager; the headless
// device has no soft keyboard, so the manager only remembers whether one would be shown.
using Android.Views;

namespace Android.Views.InputMethods
{
    public enum ImeAction { Send = 4, Done = 6 }

    [System.Flags]
    public enum HideSoftInputFlags { None = 0, NotAlways = 2 }

    [System.Flags]
    public enum ShowFlags { Forced = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        InputMethodManager() { }

        public bool IsKeyboardShown { get; private set; }

        /// <summary>
        /// Hides whatever token comes; Android hides only for the focused window's token.
        /// </summary>
        public bool HideSoftInputFromWindow(Java.Lang.Object windowToken, HideSoftInputFlags flags)
        {
            var was = IsKeyboardShown;
            IsKeyboardShown = false;
            return was;
        }

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsKeyboardShown = !IsKeyboardShown;
    }
}
