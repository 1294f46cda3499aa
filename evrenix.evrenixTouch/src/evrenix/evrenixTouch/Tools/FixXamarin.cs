/*
 * Overwrites Device.Idiom in Xamarin.Forms by reflection, using the idiom that Xamarin.Essentials
 * DeviceInfo reports, mapped through a fixed table. FixDevice has to run before any code that
 * reads Device.Idiom.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;

namespace evrenix.evrenixTouch.Tools
{
    public class FixXamarin
    {
        public static void FixDevice()
        {
            // Unknown maps to Unsupported; an idiom outside these six makes the lookup below throw
            // KeyNotFoundException.
            Dictionary<DeviceIdiom, TargetIdiom> DeviceIdiomConversion = new Dictionary<DeviceIdiom, TargetIdiom> {
        { DeviceIdiom.Desktop, TargetIdiom.Desktop },
        { DeviceIdiom.Phone, TargetIdiom.Phone },
        { DeviceIdiom.Tablet, TargetIdiom.Tablet },
        { DeviceIdiom.Unknown, TargetIdiom.Unsupported },
        { DeviceIdiom.Watch, TargetIdiom.Watch },
        { DeviceIdiom.TV, TargetIdiom.TV }
    };
            var Prop = typeof(Device).GetProperty("Idiom", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            // The lookup runs before the null check, so an unmapped idiom throws even when the
            // property cannot be found.
            var ConvProp = DeviceIdiomConversion[DeviceInfo.Idiom];
            if (Prop == null)
                return;
            // A null target works because the property is static; the property needs a setter or
            // SetValue throws.
            Prop.SetValue(null, ConvProp);
        }

    }
}
