// Stand-in for Plugin.Geolocator (Xam.Plugin.Geolocator): the GPS answers Android.Headless.Device.GpsFix; without a fix
// there is no last known position and GetPositionAsync fails at once with PositionUnavailable (the real one after its timeout).
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Headless;

namespace Plugin.Geolocator.Abstractions
{
    /// <summary>
    /// Only latitude and longitude are kept, where the plugin's Position also carries accuracy,
    /// altitude, heading, speed and timestamp.
    /// </summary>
    public class Position
    {
        public Position() { }
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public enum GeolocationError { PositionUnavailable }

    public class GeolocationException : Exception
    {
        public GeolocationException(GeolocationError error) : base("A geolocation error occured: " + error) { }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetLastKnownLocationAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }

    public class GeolocatorImplementation : IGeolocator
    {
        public double DesiredAccuracy { get; set; } = 100;
        /// <summary>
        /// Both are fixed true here, while the plugin asks the device's location hardware and
        /// settings.
        /// </summary>
        public bool IsGeolocationAvailable => true;
        public bool IsGeolocationEnabled => true;

        Position Fix()
        {
            var fix = Device.GpsFix;
            if (fix == null) return null;
            return new Position(fix.Value.Latitude, fix.Value.Longitude);
        }

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(Fix());

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            var position = Fix();
            return position != null ? Task.FromResult(position) : Task.FromException<Position>(new GeolocationException(GeolocationError.PositionUnavailable));
        }
    }
}
