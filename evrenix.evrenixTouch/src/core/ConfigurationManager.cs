/*
 * Keeps the device settings in two in-memory maps: configuration values looked up
 * case-insensitively, and personalisation options stored under lowercased keys. Both are filled
 * from "key=value" lines or from DataManager.AppData by LoadConf. Typed getters read them back,
 * parse with the invariant culture and fall back to a default when the text is missing or does not
 * parse. Save persists both maps and then raises Saved, while SaveCommon persists the
 * configuration values alone. ApplyCulture sets the culture for the whole process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using data;
using tools;

namespace core
{
    /// <summary>
    /// The settings of the device: the configuration properties and the personalisation options
    /// the server sends at sign-in, kept in the app's files through DataManager.AppData.
    /// </summary>
    public class ConfigurationManager : IConfigurationManager
    {
        /// <summary>
        /// With the OrdinalIgnoreCase comparer, "Url" and "URL" are one entry, whatever case the
        /// server or the store uses. The concurrent map lets other threads read settings while they
        /// are being written.
        /// </summary>
        readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Uses the default, case-sensitive comparer: matching without case comes only from the
        /// lowercasing in SetPersonnalisation and GetPersonnalisation. A lookup through the raw
        /// Personnalisations view with a mixed-case key therefore misses.
        /// </summary>
        readonly ConcurrentDictionary<string, string> personnalisations = new ConcurrentDictionary<string, string>();

        public event EventHandler Saved;

        public IDictionary<string, string> Personnalisations => personnalisations;

        public bool SetPersonnalisation(string key, string value)
        {
            // A later value for the same key, in any case, overwrites the earlier one. A null key
            // throws on ToLowerInvariant.
            personnalisations[key.ToLowerInvariant()] = value;
            return true;
        }

        /// <summary>
        /// Null when the option is absent.
        /// </summary>
        public string GetPersonnalisation(string key)
        {
            return personnalisations.TryGetValue(key.ToLowerInvariant(), out var value) ? value : null;
        }

        public bool GetBoolPersonnalisation(string key, bool defaultValue = false)
        {
            return ToBool(GetPersonnalisation(key), defaultValue);
        }

        public decimal GetDecimalPersonnalisation(string key, decimal defaultValue = 0)
        {
            // With the invariant culture the decimal point is '.'. NumberStyles.Number also allows
            // ',' as a thousands separator, so "1,5" reads as 15 rather than failing, and "1.5"
            // reads as 1.5.
            return decimal.TryParse(GetPersonnalisation(key), NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public int GetIntPersonnalisation(string key, int defaultValue = 0)
        {
            // A missing key passes null to TryParse, which fails and yields defaultValue; "12.0"
            // also fails, since NumberStyles.Integer allows no decimal point.
            return int.TryParse(GetPersonnalisation(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public bool SetValue(string key, string value)
        {
            values[key] = value;
            return true;
        }

        public string GetValue(string key, string defaultValue = "")
        {
            // The typed getters below pass null as the default, so a missing key reaches their
            // parser as null and gives their own default rather than "".
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public int GetIntValue(string key)
        {
            return GetIntValue(key, 0);
        }

        public int GetIntValue(string key, int defaultValue)
        {
            return int.TryParse(GetValue(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public T GetEnumValue<T>(string key, T defaultValue) where T : struct
        {
            // Enum.TryParse ignores case here and also accepts a numeric string, e.g. "2" parses
            // to the value 2 even when no member is defined with it.
            return Enum.TryParse(GetValue(key, null), true, out T value) ? value : defaultValue;
        }

        public bool GetBoolValue(string key)
        {
            return GetBoolValue(key, false);
        }

        public bool GetBoolValue(string key, bool defaultValue)
        {
            return ToBool(GetValue(key, null), defaultValue);
        }

        /// <summary>
        /// Each property is "key=value", as the synchronisation hands them over.
        /// </summary>
        public void ApplyConfiguration(string[] properties)
        {
            foreach (var property in properties)
            {
                // Splits at the first '=' only, so "a=b=c" stores key "a" with value "b=c". Lines
                // with no '=' or that start with '=' give index -1 or 0 and are skipped, and a
                // later line with the same key overwrites an earlier one.
                var index = property.IndexOf('=');
                if (index > 0)
                    SetValue(property.Substring(0, index), property.Substring(index + 1));
            }
        }

        public void ClearPersonnalisation()
        {
            personnalisations.Clear();
        }

        public void ApplyCulture(string culture)
        {
            // Returns before constructing, because new CultureInfo would otherwise be given an
            // empty or null name; an unknown name still throws CultureNotFoundException.
            if (string.IsNullOrEmpty(culture))
                return;
            var cultureInfo = new CultureInfo(culture);
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            // The default thread cultures cover threads created later and pool threads that have
            // no culture of their own, which setting the current thread alone would miss.
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            EvrenixUtils.CurrentCulture = cultureInfo;
            // The screens read the main thread's culture, which InitPortable set to the device's.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => { Thread.CurrentThread.CurrentCulture = cultureInfo; Thread.CurrentThread.CurrentUICulture = cultureInfo; });
        }

        public void ApplyPersonnalisation(string[] properties)
        {
            foreach (var property in properties)
            {
                // Follows the same parsing rules as ApplyConfiguration; keys are lowercased by
                // SetPersonnalisation.
                var index = property.IndexOf('=');
                if (index > 0)
                    SetPersonnalisation(property.Substring(0, index), property.Substring(index + 1));
            }
        }

        public void Save()
        {
            // Both maps are written before Saved is raised, so handlers see persisted settings; if
            // a write throws, the event is not raised.
            DataManager.AppData.SaveConfig(values);
            DataManager.AppData.SaveOptions(personnalisations);
            Saved?.Invoke(this, EventArgs.Empty);
        }

        public void SaveCommon()
        {
            DataManager.AppData.SaveCommonConfig(values);
        }

        public void LoadConf()
        {
            // Clearing first drops any key the store no longer holds, instead of keeping stale
            // entries.
            values.Clear();
            foreach (var entry in DataManager.AppData.GetConfigProperties())
                values[entry.Key] = entry.Value;
            personnalisations.Clear();
            // Options go through SetPersonnalisation so their keys are lowercased as stored
            // entries are read back, whereas configuration values rely on their case-insensitive
            // comparer.
            foreach (var entry in DataManager.AppData.GetOptions())
                SetPersonnalisation(entry.Key, entry.Value);
        }

        /// <summary>
        /// "true"/"false" in any case, or a number (0 is false).
        /// </summary>
        static bool ToBool(string value, bool defaultValue)
        {
            // bool.TryParse takes "true"/"FALSE" in any case. Otherwise the value is read as an
            // integer, so "2" gives true and "0" gives false, while "yes", "" or null give
            // defaultValue.
            if (bool.TryParse(value, out var result))
                return result;
            if (int.TryParse(value, out var number))
                return number != 0;
            return defaultValue;
        }
    }
}
