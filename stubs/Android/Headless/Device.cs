// Stand-in for an Android phone: the headless device that runs the app's activities on one UI thread.
// Not part of Mono.Android; the console (stubs/Device), the plug-in stand-ins and the tests drive the app through it.
using System.Collections.Generic;

namespace Android.Headless
{
    // Something shown over the top activity: an alert, a bottom sheet, a snackbar, a UserDialogs prompt or loading.
    public interface IOverlay
    {
        // The line printed for it (kind, title, message).
        string Title { get; }
        // Its own view tree (a dialog's content view), or null.
        Android.Views.View Content { get; }
        // The texts of its buttons.
        IEnumerable<string> Buttons { get; }
        // A prompt (date, time, text) that a handler awaits: the device counts such a wait as idle.
        bool IsPrompt { get; }
        // Presses the button with that text; false when it has none.
        bool Tap(string button);
        // Answers a prompt (text, yyyy-MM-dd, HH:mm or cancel); false when it is no prompt.
        bool Answer(string text);
    }

    public static partial class Device
    {
        // The GPS stand-in's fix; null is no fix.
        public static (double Latitude, double Longitude)? GpsFix { get; set; }
    }
}
