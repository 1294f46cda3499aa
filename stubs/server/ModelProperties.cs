// Stands in for the back-end's object update: writes the ModifiedProperties of a
// ModificationState (property name -> value as text) onto a stored model, converting each value
// to the property's type. A name without its own property may be a reference whose property ends
// in "Id" (ImputationPersonne -> ImputationPersonneId).
using System;
using System.Globalization;
using System.Reflection;
using data;
using Newtonsoft.Json.Linq;

namespace BinarySyncServer
{
    public static class ModelProperties
    {
        public static void Apply(ModelBase model, JObject properties)
        {
            if (properties == null) return;
            foreach (var p in properties.Properties())
            {
                if (p.Name == "Id" || p.Name == "UniqueId") continue;
                PropertyInfo prop = FiltreEvaluator.Property(model.GetType(), p.Name);
                if (prop == null || !prop.CanWrite)
                {
                    Console.WriteLine($"{model.GetType().Name}: propriété inconnue {p.Name}, ignorée");
                    continue;
                }
                string text = p.Value.Type == JTokenType.Null ? null : p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString();
                if (TryConvert(text, prop.PropertyType, out object value)) prop.SetValue(model, value);
                else Console.WriteLine($"{model.GetType().Name}.{prop.Name}: valeur '{text}' illisible, ignorée");
            }
        }

        static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            Type inner = Nullable.GetUnderlyingType(type);
            if (text == null) return !type.IsValueType || inner != null;
            if (inner != null)
            {
                if (text.Length == 0) return true;
                type = inner;
            }
            if (type == typeof(string)) { value = text; return true; }
            if (type == typeof(bool))
            {
                if (text == "1" || text == "0") { value = text == "1"; return true; }
                if (bool.TryParse(text, out bool b)) { value = b; return true; }
                return false;
            }
            if (type == typeof(DateTime))
            {
                if (text.Length == 0) { value = DateTime.MinValue; return true; }
                if (FiltreEvaluator.TryDate(text, out DateTime d)) { value = d; return true; }
                return false;
            }
            if (type == typeof(TimeSpan))
            {
                if (TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out TimeSpan t)) { value = t; return true; }
                return false;
            }
            if (type == typeof(byte[]))
            {
                try { value = Convert.FromBase64String(text); return true; } catch (FormatException) { return false; }
            }
            if (type.IsEnum)
            {
                if (Enum.TryParse(type, text, true, out object e)) { value = e; return true; }
                return false;
            }
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(decimal) || type == typeof(double) || type == typeof(float))
            {
                if (text.Length == 0) { value = Convert.ChangeType(0, type); return true; }
                if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal n)
                    || decimal.TryParse(text, NumberStyles.Float, CultureInfo.GetCultureInfo("fr-FR"), out n))
                {
                    value = Convert.ChangeType(n, type, CultureInfo.InvariantCulture);
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
