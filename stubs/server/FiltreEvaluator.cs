// Stands in for the back-end's query engine: answers a Filtre, as the client sends it in JSON, by
// evaluating it on the stored models (shape type, attributes with Value/InfValue/SupValue/Reverse
// and sorting, joins, Select, NumRow or RowNum and the ${Utilisateur}, ${Site}, ${Site.X} placeholders).
//
// Value syntax, as the client writes it: terms joined by '|' are alternatives; a term ending in
// '!' must match exactly, otherwise it matches the start of the value; '%' is a wildcard; "()"
// means no value. A reference to a code (stored "CLASSE#CODE") also matches its code part. A date
// in Value means "from that date on"; InfValue/SupValue bound the value (a midnight SupValue takes
// its whole day). Without an Actif attribute only active models are returned; an attribute naming
// a property the model lacks matches nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using data;
using Newtonsoft.Json.Linq;

namespace BinarySyncServer
{
    public class Critere
    {
        public string Nom;
        public string InfValue;
        public string Value;
        public string SupValue;
        public bool Reverse;
        public int Tri; // 0 none, 1 ascending, -1 descending
        public string CodeStatut;
    }

    public class Jointure
    {
        public string Property;
        public bool ForeignKey;
        public Requete Filtre;
    }

    /// <summary>The parts of a Filtre the server uses, read from the client's JSON.</summary>
    public class Requete
    {
        public string Shape;
        public string Facette;
        public List<Critere> Criteres = new List<Critere>();
        public List<Jointure> Joins = new List<Jointure>();
        public string[] Select;
        public int NumRow;

        public static Requete Parse(JObject o)
        {
            var r = new Requete();
            string shape = (string)o["ShapeType"] ?? "";
            // ToDataServiceFiltre folds the facet name into the shape type: "Personne.personnesRessources".
            int dot = shape.IndexOf('.');
            r.Shape = dot >= 0 ? shape.Substring(0, dot) : shape;
            r.Facette = dot >= 0 ? shape.Substring(dot + 1) : (string)o["Name"];
            r.NumRow = (int?)o["NumRow"] ?? 0;
            r.Select = (o["Select"] as JArray)?.Select(x => (string)x).ToArray();
            foreach (var p in (o["Attributes"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var a = p.Value as JObject;
                if (a == null) continue;
                // RowNum names no field: its SupValue is the number of rows kept after sorting.
                if (p.Name == "RowNum")
                {
                    if (int.TryParse((string)a["SupValue"], out int rows)) r.NumRow = rows;
                    continue;
                }
                r.Criteres.Add(new Critere
                {
                    Nom = (string)a["PropertyName"] ?? p.Name,
                    InfValue = (string)a["InfValue"],
                    Value = (string)a["Value"],
                    SupValue = (string)a["SupValue"],
                    Reverse = (bool?)a["Reverse"] ?? false,
                    Tri = SortDirection(a["Sorting"]),
                    CodeStatut = (string)a["CodeStatut"],
                });
            }
            foreach (JObject j in (o["Joins"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
            {
                if (j["Filtre"] is JObject f)
                    r.Joins.Add(new Jointure { Property = (string)j["Property"], ForeignKey = (bool?)j["ForeignKey"] ?? true, Filtre = Parse(f) });
            }
            return r;
        }

        /// <summary>
        /// SortOrder travels as its number (or name): its name in ZenriVan tells the direction.
        /// </summary>
        static int SortDirection(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return 0;
            string name = token.Type == JTokenType.Integer && Enum.IsDefined(typeof(SortOrder), (int)token)
                ? Enum.GetName(typeof(SortOrder), (int)token) : token.ToString();
            if (string.IsNullOrEmpty(name) || name.StartsWith("Unknown", StringComparison.OrdinalIgnoreCase) || name == "None") return 0;
            if (name.StartsWith("Desc", StringComparison.OrdinalIgnoreCase) || name.Equals("Down", StringComparison.OrdinalIgnoreCase)) return -1;
            return 1;
        }
    }

    public class FiltreEvaluator
    {
        readonly DataStore _store;
        readonly string _user;
        ModelBase _personne;
        ModelBase _site;

        public FiltreEvaluator(DataStore store, string user)
        {
            _store = store;
            _user = user;
            _personne = store.Find("Personne", user);
            string siteId = Get(_personne, "EtablissementId") as string;
            _site = store.Find("Etablissement", siteId);
        }

        public List<ModelBase> Evaluate(Requete r)
        {
            var models = _store.All(r.Shape);
            if (DataStore.ModelType(r.Shape) == null) return models;
            IEnumerable<ModelBase> res = models;
            if (!r.Criteres.Any(c => c.Nom.Equals("Actif", StringComparison.OrdinalIgnoreCase)))
                res = res.Where(m => m.Actif);
            foreach (var c in r.Criteres)
            {
                var test = Condition(DataStore.ModelType(r.Shape), c);
                if (test != null) res = res.Where(test);
            }
            foreach (var j in r.Joins)
            {
                var joined = Evaluate(j.Filtre);
                if (j.ForeignKey)
                {
                    var ids = new HashSet<string>(joined.Select(m => m.Id), StringComparer.OrdinalIgnoreCase);
                    var prop = Property(DataStore.ModelType(r.Shape), j.Property);
                    if (prop != null) res = res.Where(m => prop.GetValue(m) is string v && ids.Contains(v));
                }
                else
                {
                    var prop = Property(DataStore.ModelType(j.Filtre.Shape), j.Property);
                    if (prop != null)
                    {
                        var ids = new HashSet<string>(joined.Select(m => prop.GetValue(m) as string).Where(x => x != null), StringComparer.OrdinalIgnoreCase);
                        res = res.Where(m => ids.Contains(m.Id));
                    }
                }
            }
            var list = res.ToList();
            var tris = r.Criteres.Where(c => c.Tri != 0).Select(c => (c, Property(DataStore.ModelType(r.Shape), c.Nom))).Where(x => x.Item2 != null).ToList();
            if (tris.Count > 0)
            {
                IOrderedEnumerable<ModelBase> ordered = null;
                foreach (var (c, p) in tris)
                {
                    Func<ModelBase, object> key = m => p.GetValue(m);
                    if (ordered == null) ordered = c.Tri > 0 ? list.OrderBy(key, Comparer.Instance) : list.OrderByDescending(key, Comparer.Instance);
                    else ordered = c.Tri > 0 ? ordered.ThenBy(key, Comparer.Instance) : ordered.ThenByDescending(key, Comparer.Instance);
                }
                list = ordered.ToList();
            }
            if (r.NumRow > 0) list = list.Take(r.NumRow).ToList();
            return list;
        }

        /// <summary>
        /// The values a GetObjectsIds answers: the first selected property when Select is given,
        /// the ids otherwise.
        /// </summary>
        public string[] Ids(Requete r, List<ModelBase> models)
        {
            var prop = r.Select?.Length > 0 ? Property(DataStore.ModelType(r.Shape), r.Select[0]) : null;
            if (prop == null) return models.Select(m => m.Id).ToArray();
            return models.Select(m => Convert.ToString(prop.GetValue(m), CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// A property of the model class named like the attribute, or the attribute plus "Id"
        /// (references), or Id itself for IdentifiantId.
        /// </summary>
        public static PropertyInfo Property(Type type, string name)
        {
            if (type == null || string.IsNullOrEmpty(name)) return null;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            var p = type.GetProperty(name, flags) ?? type.GetProperty(name + "Id", flags);
            if (p == null && (name.Equals("IdentifiantId", StringComparison.OrdinalIgnoreCase) || name.Equals("Identifiant", StringComparison.OrdinalIgnoreCase)))
                p = type.GetProperty("Id", flags);
            return p != null && p.GetIndexParameters().Length == 0 ? p : null;
        }

        static object Get(ModelBase m, string name)
        {
            return m == null ? null : Property(m.GetType(), name)?.GetValue(m);
        }

        Func<ModelBase, bool> Condition(Type type, Critere c)
        {
            string nom = c.Nom;
            if ((nom == "Quand" || nom == "Qui") && !string.IsNullOrEmpty(c.CodeStatut)) nom = c.CodeStatut + "_" + nom;
            if (Champs.TryGetValue(type.Name.Substring("Model".Length) + "." + nom, out string champ))
            {
                if (champ == null) return null;
                nom = champ;
            }
            var prop = Property(type, nom);
            Func<ModelBase, object> get = prop != null ? prop.GetValue : Calcule(type, nom);
            if (get == null)
            {
                // A condition on a property the model doesn't have: no stored model meets it.
                if (string.IsNullOrEmpty(c.Value) && string.IsNullOrEmpty(c.InfValue) && string.IsNullOrEmpty(c.SupValue)) return null;
                Console.WriteLine($"Filtre {type.Name}: attribut inconnu {c.Nom}");
                return m => c.Reverse;
            }
            string value = Resolve(c.Value), inf = Resolve(c.InfValue), sup = Resolve(c.SupValue);
            if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(inf) && string.IsNullOrEmpty(sup)) return null;
            string[] terms = string.IsNullOrEmpty(value) ? null : value.Split('|');
            return m =>
            {
                object v = get(m);
                bool ok = (terms == null || terms.Any(t => Matches(v, t)))
                          && (string.IsNullOrEmpty(inf) || Compare(v, inf) >= 0)
                          && (string.IsNullOrEmpty(sup) || AtMost(v, sup));
                return c.Reverse ? !ok : ok;
            };
        }

        /// <summary>
        /// Attributes the app names otherwise than the models hold them: the price catalogue's
        /// ImputationEtablissement is the site a price is for (ClientId; supplier prices have a
        /// FournisseurId instead); a Ressource holds no site (null), so a condition on one keeps
        /// them all, as the device's own store does with a column its table lacks.
        /// </summary>
        static readonly Dictionary<string, string> Champs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "RelArticleEtablissement.ImputationEtablissement", "ClientId" },
            { "Ressource.Etablissement", null },
        };

        /// <summary>
        /// Attributes the back-end computes from the stored models: a quote is current
        /// (DevisCourant) when no stored quote of its number (Code) has a higher index.
        /// </summary>
        Func<ModelBase, object> Calcule(Type type, string nom)
        {
            if (type != typeof(ModelDevis) || !nom.Equals("DevisCourant", StringComparison.OrdinalIgnoreCase)) return null;
            var indices = _store.All("Devis").OfType<ModelDevis>().GroupBy(d => d.Code ?? d.Id).ToDictionary(g => g.Key, g => g.Max(d => d.Indice));
            return m => ((ModelDevis)m).Indice >= indices[((ModelDevis)m).Code ?? m.Id];
        }

        static readonly Regex Placeholder = new Regex(@"\$\{(\w+)(?:\.(\w+))?\}");

        /// <summary>
        /// ${Utilisateur} is the signed-in user's code, ${Site} the user's site, ${X.Prop} a
        /// property of either; what can't be resolved matches nothing.
        /// </summary>
        string Resolve(string value)
        {
            if (string.IsNullOrEmpty(value) || !value.Contains("${")) return value;
            return Placeholder.Replace(value, match =>
            {
                string root = match.Groups[1].Value, prop = match.Groups[2].Success ? match.Groups[2].Value : null;
                object res = null;
                if (root == "Utilisateur") res = prop == null ? (_personne?.Id ?? _user) : Get(_personne, prop);
                else if (root == "Site") res = prop == null ? Get(_personne, "EtablissementId") : Get(_site, prop);
                string s = Convert.ToString(res, CultureInfo.InvariantCulture);
                return string.IsNullOrEmpty(s) ? "\u0001" : s;
            });
        }

        static bool Matches(object v, string term)
        {
            if (term == "()") return v == null || (v is string s0 && s0.Length == 0) || (v is DateTime d0 && d0 == DateTime.MinValue);
            bool strict = term.EndsWith("!");
            if (strict) term = term.Substring(0, term.Length - 1);
            if (term.Length == 0 || term == "\u0001") return false;
            switch (v)
            {
                case null:
                    return false;
                case string s:
                    return MatchesText(s, term, strict) || (s.Contains('#') && MatchesText(s.Substring(s.IndexOf('#') + 1), term, strict));
                case bool b:
                    return TryBool(term, out bool tb) && tb == b;
                case DateTime d:
                    return TryDate(term, out DateTime td) && (strict ? d == td : d >= td);
                case Enum e:
                    return e.ToString().Equals(term, StringComparison.OrdinalIgnoreCase) || Convert.ToInt64(e).ToString() == term;
                default:
                    if (TryNumber(v, out decimal n)) return decimal.TryParse(term, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal tn) && tn == n;
                    return MatchesText(Convert.ToString(v, CultureInfo.InvariantCulture), term, true);
            }
        }

        static bool MatchesText(string s, string term, bool strict)
        {
            if (term.Contains('%') || term.Contains('*'))
                return Regex.IsMatch(s, "^" + Regex.Escape(term).Replace("%", ".*").Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return strict ? s.Equals(term, StringComparison.OrdinalIgnoreCase) : s.StartsWith(term, StringComparison.OrdinalIgnoreCase);
        }

        static int Compare(object v, string bound)
        {
            if (v is DateTime d && TryDate(bound, out DateTime bd)) return d.CompareTo(bd);
            if (TryNumber(v, out decimal n) && decimal.TryParse(bound, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal bn)) return n.CompareTo(bn);
            return string.Compare(Convert.ToString(v, CultureInfo.InvariantCulture) ?? "", bound, StringComparison.OrdinalIgnoreCase);
        }

        static bool AtMost(object v, string bound)
        {
            if (v is DateTime d && TryDate(bound, out DateTime bd) && bd.TimeOfDay == TimeSpan.Zero) return d < bd.AddDays(1);
            return Compare(v, bound) <= 0;
        }

        static bool TryBool(string s, out bool b)
        {
            if (s == "1") { b = true; return true; }
            if (s == "0") { b = false; return true; }
            return bool.TryParse(s, out b);
        }

        public static bool TryDate(string s, out DateTime d)
        {
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d)
                || DateTime.TryParse(s, CultureInfo.GetCultureInfo("fr-FR"), DateTimeStyles.None, out d);
        }

        static bool TryNumber(object v, out decimal n)
        {
            n = 0;
            if (v is int || v is long || v is short || v is decimal || v is double || v is float || v is byte)
            {
                n = Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                return true;
            }
            return false;
        }

        class Comparer : IComparer<object>
        {
            public static readonly Comparer Instance = new Comparer();
            public int Compare(object x, object y)
            {
                if (x == null) return y == null ? 0 : -1;
                if (y == null) return 1;
                if (x is string sx && y is string sy) return string.Compare(sx, sy, StringComparison.OrdinalIgnoreCase);
                return x is IComparable cx && x.GetType() == y.GetType() ? cx.CompareTo(y) : 0;
            }
        }
    }
}
