// Stands in for the back-end's object update: writes the ModifiedProperties of a
// ModificationState (property name -> value as text) onto a stored model, converting each value
// to the property's type. A name without its own property may be a reference whose property ends
// in "Id" (ImputationPersonne -> ImputationPersonneId), or an id sent for a joined model that the
// model holds whole (SousLigneDepenseId -> SousLigneDepenseDB, the stored SousLigneDepense). A
// local id of an object created earlier in the same batch is read as its new server id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using data;
using Newtonsoft.Json.Linq;

namespace BinarySyncServer
{
    public static class ModelProperties
    {
        public static void Apply(ModelBase model, JObject properties, DataStore store, IDictionary<string, string> nouveauxIds)
        {
            if (properties == null) return;
            foreach (var p in properties.Properties())
            {
                if (p.Name == "Id" || p.Name == "UniqueId") continue;
                PropertyInfo prop = FiltreEvaluator.Property(model.GetType(), p.Name);
                string text = p.Value.Type == JTokenType.Null ? null : p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString();
                if (text != null && nouveauxIds.TryGetValue(text, out string nouvelId)) text = nouvelId;
                PropertyInfo joint = prop == null && p.Name.EndsWith("Id") ? Joint(model.GetType(), p.Name.Substring(0, p.Name.Length - 2)) : null;
                if (joint != null)
                {
                    ModelBase lie = string.IsNullOrEmpty(text) ? null : store.Find(joint.GetCustomAttribute<ModelDescAttribute>().ShapeType, text);
                    if (lie != null || string.IsNullOrEmpty(text)) joint.SetValue(model, lie);
                    else Console.WriteLine($"{model.GetType().Name}.{joint.Name}: {text} introuvable, ignoré");
                    continue;
                }
                if (prop == null || !prop.CanWrite)
                {
                    Console.WriteLine($"{model.GetType().Name}: propriété inconnue {p.Name}, ignorée");
                    continue;
                }
                if (TryConvert(text, prop.PropertyType, out object value)) prop.SetValue(model, value);
                else Console.WriteLine($"{model.GetType().Name}.{prop.Name}: valeur '{text}' illisible, ignorée");
            }
        }

        /// <summary>
        /// The joined model property ("SousLigneDepenseDB") that the model declares for a
        /// reference name ("SousLigneDepense"); null when it has none.
        /// </summary>
        public static PropertyInfo Joint(Type type, string nom)
        {
            return type.GetProperties().FirstOrDefault(q => q.Name.StartsWith(nom) && q.Name.EndsWith("DB") && q.GetCustomAttribute<ModelDescAttribute>()?.Joined == true);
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
