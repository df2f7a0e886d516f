// Stand-in for Microsoft.AppCenter.Crashes: TrackError writes a line to stderr.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// Nothing reaches the App Center service; each error is only printed.
    /// </summary>
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var props = properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            Console.Error.WriteLine("AppCenter Crashes.TrackError: " + exception?.GetType().Name + ": " + exception?.Message + props);
        }
    }
}
