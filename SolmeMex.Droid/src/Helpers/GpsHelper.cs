/*
 * Returns the device position and prefers the cached last-known fix. Otherwise it requests a fresh
 * fix for up to ten seconds. Null means there is no fix, geolocation is off or unavailable, or an
 * error occurred.
 */
using System;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace SolmeMex.Droid.Helpers
{
    public class GpsHelper
    {
        public static async Task<Position> GetCurrentPosition()
        {
            Position position = null;
            try
            {
                var locator = CrossGeolocator.Current;
                // Accuracy is in metres, so 300 accepts a coarse fix.
                locator.DesiredAccuracy = 300;

                position = await locator.GetLastKnownLocationAsync();

                if (position != null)
                {
                    return position;
                }

                if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
                    return null;
                position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10), null, true);
            }
            catch (Exception)
            {
            }

            return position;
        }
    }
}
