// Stand-in for Android.Util (Mono.Android): Log, whose lines ("D/tag: message") go to stderr as logcat's would,
// and the units of TextView.SetTextSize.
using System;

namespace Android.Util
{
    public static class Log
    {
        static int Write(char level, string tag, string msg)
        {
            var line = level + "/" + tag + ": " + msg;
            Console.Error.WriteLine(line);
            return line.Length;
        }
        public static int Debug(string tag, string msg) => Write('D', tag, msg);
    }

    public enum ComplexUnitType { Dip = 1, Sp = 2 }
}
