/*
 * Both lookups return a Location task. showMessage (default true) and propagateException (default
 * false) steer how the implementation reports failures.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.Services
{
    /// <summary>
    /// Reads the device's position (GeolocationService).
    /// </summary>
    public interface IGeolocationService
    {
        Task<Location> GetLocationAsync(GeolocationRequest request = null, bool showMessage = true, bool propagateException = false);

        Task<Location> GetLastKnownLocationAsync(bool showMessage = true, bool propagateException = false);
    }
}
