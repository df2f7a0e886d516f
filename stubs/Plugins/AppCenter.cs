// Stand-in for Microsoft.AppCenter.Crashes: TrackError keeps the error in a list and writes a line to stderr.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static readonly List<KeyValuePair<Exception, IDictionary<string, string>>> TrackedErrors = new List<KeyValuePair<Exception, IDictionary<string, string>>>();

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (TrackedErrors) TrackedErrors.Add(new KeyValuePair<Exception, IDictionary<string, string>>(exception, properties));
            var props = properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            Console.Error.WriteLine("AppCenter Crashes.TrackError: " + exception?.GetType().Name + ": " + exception?.Message + props);
        }
    }
}
