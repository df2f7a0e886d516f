using System;

namespace SolmeMex.Droid.Constants
{
    // The app's settings, from the environment with this machine as default.
    public static class AppSettings
    {
        public static string ApiUrl => Read("SOLMEMEX_API", "http://127.0.0.1:5080/");

        public static string StorageConnectionString => Read("SOLMEMEX_STORAGE", "UseDevelopmentStorage=true");

        /// <summary>
        /// An unset or empty variable gives the default. The variable is read on every access, so a
        /// change applies on the next read.
        /// </summary>
        private static string Read(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
