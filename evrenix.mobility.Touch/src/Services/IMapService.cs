/*
 * Declares four overloads that open a map for a destination given as coordinates, an address, a
 * GeoPositionnement or an Etablissement. Each overload takes an optional destination name and a
 * navigation mode that defaults to None.
 */
using core;
using dao;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.Services
{
    public interface IMapService
    {
        Task OpenMapAsync(decimal lat, decimal lng, string destName = "", NavigationMode mode = NavigationMode.None);
        /// <summary>
        /// Returns Task&lt;Task&gt;, so awaiting once only yields the inner task. That inner task
        /// must also be awaited to see completion or errors.
        /// </summary>
        Task<Task> OpenMapAsync(string address, string destName = "", NavigationMode mode = NavigationMode.None);
        Task OpenMapAsync(GeoPositionnement geoPositionnement, string destName = "", NavigationMode mode = NavigationMode.None);
        Task OpenMapAsync(Etablissement etablissement, string destName = "", NavigationMode mode = NavigationMode.None);
    }
}
