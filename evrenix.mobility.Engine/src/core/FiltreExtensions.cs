/*
 * Turns a Filtre into either an SQL text over the local SQLite tables or a predicate over models,
 * and both forms share the value helpers. Where maps each attribute to a column of the table's
 * generated model type. It ORs the attribute's terms, ANDs its bounds and nests one subquery per
 * join. The SQL text never holds a value, only parameter names from Parametre, which SQLiteToolbox
 * turns back into values with ValeurParametre. The predicate form builds one test per attribute
 * and per join, and a model must pass all of them. Each join test loads the joined objects from
 * the offline store once and caches their keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using dao;
using data;

namespace core
{
    /// <summary>
    /// Evaluates a Filtre on the local data, either as a predicate on models or as a SQLite query.
    /// Value syntax, as the callers write it: several values separated by "|" (any of them), "()"
    /// for an empty value, a trailing "!" for an exact value, "%" or "*" as wildcards, otherwise
    /// the text is a prefix (numbers and booleans compare exactly, a date means from that date
    /// on). A text term also matches the code of a code-list reference, stored "CLASSE#CODE"
    /// (CodeLibelleHelper): the part after the first "#". InfValue and SupValue
    /// are inclusive bounds; Reverse negates the attribute. A "Quand"/"Qui" attribute reads the
    /// column CodeStatut_Quand / CodeStatut_Qui. "${Utilisateur}" stands for the signed-in user.
    /// Joins keep the objects linked to at least one object of the joined filter: through this
    /// object's property (ForeignKey) or through the joined object's property.
    /// </summary>
    public static class FiltreExtensions
    {
        /// <summary>
        /// ValeurParametre returns null for any name that does not start with this prefix.
        /// </summary>
        private const string PARAM_PREFIX = "@p_";

        #region Valeurs
        private static string Substituer(string valeur)
        {
            if (valeur == null) return null;
            // Substitution runs before Termes splits on "|" and is also applied to both bounds, so
            // the placeholder works in every part of a value.
            return valeur.Replace("${Utilisateur}", service.EvrenixServices.Utilisateur ?? string.Empty);
        }

        private static string[] Termes(string valeur)
        {
            // A value with no "|" gives one term. An empty value gives one empty term, which as a
            // text prefix matches any non-null text.
            return Substituer(valeur).Split('|');
        }

        private static string ColonneAttribut(FilterAttribute attribut)
        {
            // A status code picks a column per status: Quand with CodeStatut "VAL" reads
            // "VAL_Quand". Without a code, the attribute reads PropertyName.
            if (attribut is QuandFilterAttribute quand && !string.IsNullOrEmpty(quand.CodeStatut)) return quand.CodeStatut + "_Quand";
            if (attribut is QuiFilterAttribute qui && !string.IsNullOrEmpty(qui.CodeStatut)) return qui.CodeStatut + "_Qui";
            return attribut.PropertyName;
        }

        /// <summary>
        /// Only string counts as text, so numbers, booleans and dates never get the prefix or "#"
        /// handling.
        /// </summary>
        private static bool EstTexte(Type t)
        {
            return t == typeof(string);
        }
        #endregion

        #region SQL
        /// <summary>
        /// Name of the SQL parameter carrying the value: the value's UTF-8 bytes in hexadecimal, so
        /// equal values give equal query texts and SQLiteToolbox binds the value back from the name.
        /// </summary>
        public static string Parametre(string valeur)
        {
            var sb = new StringBuilder(PARAM_PREFIX);
            // Each byte becomes two lowercase hex digits, so "A1" gives "@p_4131" and a null value
            // gives just the prefix.
            foreach (byte b in Encoding.UTF8.GetBytes(valeur ?? string.Empty)) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>
        /// The value a parameter name carries (see Parametre); null when the name is not one.
        /// </summary>
        public static string ValeurParametre(string nom)
        {
            if (nom == null || !nom.StartsWith(PARAM_PREFIX, StringComparison.Ordinal)) return null;
            string hex = nom.Substring(PARAM_PREFIX.Length);
            // Each pair of hex digits gives one byte. An odd trailing digit is dropped by the
            // integer division, and a pair that is not hex makes Convert.ToByte throw.
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return Encoding.UTF8.GetString(bytes);
        }

        private static string EchapperLike(string valeur)
        {
            // The backslash is escaped first, so the escapes added for % and _ are not doubled.
            // "a_b" becomes "a\_b", which matches literally under the ESCAPE clause below.
            return valeur.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
        }

        private static string ValeurSql(string valeur, Type type)
        {
            if (type == typeof(bool) || type == typeof(bool?))
            {
                bool b;
                // Booleans reach SQLite as 1 or 0, so "true" becomes "1". A value that does not
                // parse passes through unchanged.
                if (bool.TryParse(valeur, out b)) return b ? "1" : "0";
            }
            return valeur;
        }

        private static string ConditionTerme(string colonne, Type type, string terme)
        {
            // "()" matches NULL as well as an empty text.
            if (terme == "()")
                return "(" + colonne + " IS NULL OR " + colonne + " = '')";
            // A text term is also tested on the part after the first "#". instr returns 0 when
            // there is no "#", so substr starts at position 1 and the second test sees the whole
            // value. "CLASSE#CODE" matches the term "CO" through this part.
            if (EstTexte(type))
                return "(" + ConditionValeur(colonne, type, terme) + " OR " + ConditionValeur("substr(" + colonne + ", instr(" + colonne + ", '#') + 1)", type, terme) + ")";
            return ConditionValeur(colonne, type, terme);
        }

        private static string ConditionValeur(string colonne, Type type, string terme)
        {
            // "!" is checked before wildcards, so "A%!" is an exact match on "A%".
            if (terme.EndsWith("!"))
                return colonne + " = " + Parametre(ValeurSql(terme.Substring(0, terme.Length - 1), type));
            // "*" is rewritten to "%", so both wildcard spellings reach LIKE the same way. No
            // ESCAPE clause is added, so "%" stays a wildcard.
            if (terme.Contains("%") || terme.Contains("*"))
                return colonne + " LIKE " + Parametre(terme.Replace('*', '%'));
            if (EstTexte(type))
                return colonne + " LIKE " + Parametre(EchapperLike(terme) + "%") + " ESCAPE '\\'";
            // A date term is a lower bound: only rows on or after it are kept.
            if (type == typeof(DateTime) || type == typeof(DateTime?))
                return colonne + " >= " + Parametre(terme);
            return colonne + " = " + Parametre(ValeurSql(terme, type));
        }

        /// <summary>
        /// "SELECT * FROM table [WHERE …] [ORDER BY …]". The callers replace " * " to count or to
        /// read ids, so nested queries never hold " * ". Values are SQL parameters.
        /// </summary>
        public static string QueryStatementFromFiltre(this Filtre filtre, string table)
        {
            // Where fills orderBy as a side list. Only the top-level filter's attributes add
            // sorting, because joins pass a list that is then dropped.
            var orderBy = new List<string>();
            string where = Where(filtre, table, orderBy);
            string query = "SELECT * FROM " + table;
            if (!string.IsNullOrEmpty(where)) query += " WHERE " + where;
            if (orderBy.Count > 0) query += " ORDER BY " + string.Join(", ", orderBy);
            return query;
        }

        private static Dictionary<string, Type> Colonnes(string table)
        {
            // The "SQLiteModel" prefix is stripped before the model type is generated. If no type
            // comes back, the dictionary stays empty and every attribute is skipped.
            Type t = SQLite.SQLiteToolbox.Instance.GenerateSQLiteModelType(table.StartsWith("SQLiteModel") ? table.Substring("SQLiteModel".Length) : table);
            // Names are case-insensitive, so an attribute name matches its column whatever its
            // case.
            var colonnes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            if (t == null) return colonnes;
            foreach (PropertyInfo p in t.GetRuntimeProperties().Where(p => p.CanRead && p.CanWrite && p.GetCustomAttribute<SQLite.IgnoreAttribute>() == null))
                colonnes[p.Name] = p.PropertyType;
            return colonnes;
        }

        private static string Colonne(Dictionary<string, Type> colonnes, string nom, out Type type)
        {
            // A name that is not a column falls back to name + "Id", so "Client" reads "ClientId".
            if (nom != null && colonnes.TryGetValue(nom, out type)) return nom;
            if (nom != null && colonnes.TryGetValue(nom + "Id", out type)) return nom + "Id";
            type = null;
            return null;
        }

        private static string Where(Filtre filtre, string table, List<string> orderBy)
        {
            var colonnes = Colonnes(table);
            var conditions = new List<string>();

            if (!string.IsNullOrEmpty(filtre.Name))
            {
                string custom;
                // A named filter can add SQL registered under "ShapeType.Name". The parentheses
                // keep its ORs inside when the result is ANDed.
                if (evrenix.mobility.Engine.SQLite.SQLCustomProperties.Properties.TryGetValue(filtre.ShapeType + "." + filtre.Name, out custom))
                    conditions.Add("(" + custom + ")");
            }

            if (filtre.Attributes != null)
            {
                foreach (FilterAttribute attribut in filtre.Attributes.Values.Where(a => a != null))
                {
                    Type type;
                    string colonne = Colonne(colonnes, ColonneAttribut(attribut), out type);
                    // An unknown column is logged and skipped, so the query is looser instead of
                    // failing.
                    if (colonne == null)
                    {
                        tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Debug, "QueryStatementFromFiltre", table + " : " + attribut.PropertyName + " ignoré");
                        continue;
                    }
                    var parties = new List<string>();
                    // A null Value adds no term list. An empty Value still adds one term (see
                    // Termes).
                    if (attribut.Value != null)
                        parties.Add("(" + string.Join(" OR ", Termes(attribut.Value).Select(t => ConditionTerme(colonne, type, t))) + ")");
                    if (!string.IsNullOrEmpty(attribut.InfValue))
                        parties.Add(colonne + " >= " + Parametre(ValeurSql(Substituer(attribut.InfValue), type)));
                    if (!string.IsNullOrEmpty(attribut.SupValue))
                        parties.Add(colonne + " <= " + Parametre(ValeurSql(Substituer(attribut.SupValue), type)));
                    if (parties.Count > 0)
                    {
                        string condition = string.Join(" AND ", parties);
                        // Reverse negates the whole combination of terms and bounds, for example
                        // NOT ((terms) AND col >= inf).
                        conditions.Add(attribut.Reverse ? "NOT (" + condition + ")" : condition);
                    }
                    // Sorting is added even when the attribute has no value and no bounds, in the
                    // order of Attributes.Values.
                    if (attribut.Sorting == SortOrder.Ascending) orderBy.Add(colonne + " ASC");
                    else if (attribut.Sorting == SortOrder.Descending) orderBy.Add(colonne + " DESC");
                }
            }

            if (filtre.Joins != null)
            {
                foreach (Join join in filtre.Joins.Where(j => j?.Filtre != null && !string.IsNullOrEmpty(j.Property)))
                {
                    // Only the part of the joined ShapeType before its first "." names the table.
                    string shape = join.Filtre.ShapeType.Split('.')[0];
                    string tableJointe = "SQLiteModel" + shape;
                    // The joined filter nests its own custom SQL, attributes and joins
                    // recursively.
                    string sousWhere = Where(join.Filtre, tableJointe, new List<string>());
                    string suite = string.IsNullOrEmpty(sousWhere) ? string.Empty : " WHERE " + sousWhere;
                    Type type;
                    if (join.ForeignKey)
                    {
                        string colonne = Colonne(colonnes, join.Property, out type);
                        // With ForeignKey, this table's column holds ids of joined rows. If the
                        // property is not a column, the join adds no condition.
                        if (colonne != null) conditions.Add(colonne + " IN (SELECT Id FROM " + tableJointe + suite + ")");
                    }
                    else
                    {
                        string colonne = Colonne(Colonnes(tableJointe), join.Property, out type);
                        // Otherwise the joined table's column points back to this row's Id.
                        if (colonne != null) conditions.Add("Id IN (SELECT " + colonne + " FROM " + tableJointe + suite + ")");
                    }
                }
            }

            // With no conditions this is an empty string, and the caller then leaves out WHERE.
            return string.Join(" AND ", conditions);
        }
        #endregion

        #region Prédicat
        private static string Texte(object valeur)
        {
            if (valeur == null) return null;
            // Dates use the sortable "s" form and numbers the invariant culture, so terms must be
            // written in those forms to compare.
            if (valeur is DateTime d) return d.ToString("s", CultureInfo.InvariantCulture);
            if (valeur is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            return valeur.ToString();
        }

        private static bool Egal(object valeur, string terme)
        {
            string texte = Texte(valeur);
            // Booleans and dates are equal on text ignoring case, so true ("True") equals "true".
            if (valeur is bool || valeur is DateTime) return string.Equals(texte, terme, StringComparison.OrdinalIgnoreCase);
            if (valeur is decimal || valeur is int || valeur is long || valeur is double)
            {
                decimal a, b;
                // Numbers compare by decimal value, so 5.0 equals "5.00". If either side does not
                // parse, the test falls back to exact text equality.
                if (decimal.TryParse(texte, NumberStyles.Any, CultureInfo.InvariantCulture, out a) && decimal.TryParse(terme, NumberStyles.Any, CultureInfo.InvariantCulture, out b)) return a == b;
            }
            return texte == terme;
        }

        private static bool Like(string texte, string motif)
        {
            if (texte == null) return false;
            // Regex.Escape turns "*" into "\*" and leaves "%" alone, and both become ".*". "AB*"
            // gives "^AB.*$", and Singleline lets ".*" cross newlines.
            string regex = "^" + System.Text.RegularExpressions.Regex.Escape(motif).Replace("%", ".*").Replace("\\*", ".*") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(texte, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        }

        private static bool VerifieTerme(object valeur, string terme)
        {
            if (terme == "()") return valeur == null || Texte(valeur) == string.Empty;
            if (terme.EndsWith("!")) return Egal(valeur, terme.Substring(0, terme.Length - 1));
            if (terme.Contains("%") || terme.Contains("*")) return Like(Texte(valeur), terme);
            // A string matches as a prefix ignoring case, the same as LIKE 'term%'.
            if (valeur is string s) return s.StartsWith(terme, StringComparison.OrdinalIgnoreCase);
            // A date is compared through Comparer on its "s" text, ordinally, so the term has to
            // use that form.
            if (valeur is DateTime) return Comparer(valeur, terme) >= 0;
            // A null value fails every term except "()".
            return valeur != null && Egal(valeur, terme);
        }

        private static int Comparer(object valeur, string borne)
        {
            if (valeur is decimal || valeur is int || valeur is long || valeur is double)
            {
                decimal a, b;
                if (decimal.TryParse(Texte(valeur), NumberStyles.Any, CultureInfo.InvariantCulture, out a) && decimal.TryParse(borne, NumberStyles.Any, CultureInfo.InvariantCulture, out b)) return a.CompareTo(b);
            }
            // Non-numeric values, and numbers that fail to parse, compare ordinally as text.
            return string.CompareOrdinal(Texte(valeur), borne);
        }

        private static PropertyInfo Propriete(Type t, string nom)
        {
            if (nom == null) return null;
            // Uses the same "Id" fallback as Colonne in the SQL form.
            return t.GetRuntimeProperty(nom) ?? t.GetRuntimeProperty(nom + "Id");
        }

        /// <summary>
        /// The filter as a predicate on models (same rules as the SQL form).
        /// </summary>
        public static Func<ModelBase, bool> ExpressionFromFiltre(this Filtre filtre)
        {
            var tests = new List<Func<ModelBase, bool>>();

            if (filtre.Attributes != null)
            {
                foreach (FilterAttribute attribut in filtre.Attributes.Values.Where(a => a != null))
                {
                    string nom = ColonneAttribut(attribut);
                    // Terms and bounds are computed once, so "${Utilisateur}" takes the user at
                    // build time, not at each test.
                    string[] termes = attribut.Value != null ? Termes(attribut.Value) : null;
                    string inf = string.IsNullOrEmpty(attribut.InfValue) ? null : Substituer(attribut.InfValue);
                    string sup = string.IsNullOrEmpty(attribut.SupValue) ? null : Substituer(attribut.SupValue);
                    // An attribute with nothing to test adds no test. Sorting plays no part in the
                    // predicate.
                    if (termes == null && inf == null && sup == null) continue;
                    bool reverse = attribut.Reverse;
                    tests.Add(m =>
                    {
                        PropertyInfo p = Propriete(m.GetType(), nom);
                        // A model without the property passes, just as an unknown column is
                        // skipped in SQL.
                        if (p == null) return true;
                        object valeur = p.GetValue(m);
                        // Each term is tried on the whole value, then on a string's part after the
                        // first "#". When there is no "#", IndexOf gives -1 and Substring(0) gives
                        // the whole string. "()" is left out of the second try, so "A#" does not
                        // match as empty.
                        bool ok = (termes == null || termes.Any(t => VerifieTerme(valeur, t) || (t != "()" && valeur is string s && VerifieTerme(s.Substring(s.IndexOf('#') + 1), t))))
                            && (inf == null || (valeur != null && Comparer(valeur, inf) >= 0))
                            && (sup == null || (valeur != null && Comparer(valeur, sup) <= 0));
                        return reverse ? !ok : ok;
                    });
                }
            }

            if (filtre.Joins != null)
            {
                foreach (Join join in filtre.Joins.Where(j => j?.Filtre != null && !string.IsNullOrEmpty(j.Property)))
                {
                    Join j = join;
                    // The cache is filled on the first call, so the offline query runs once per
                    // predicate and later changes to offline data go unseen.
                    HashSet<string> valeurs = null;
                    tests.Add(m =>
                    {
                        if (valeurs == null)
                        {
                            var liees = DataManager.Offline.GetObjects<DomainObject>(j.Filtre).Select(o => o.Model).Where(x => x != null);
                            // With ForeignKey the cache keeps joined ids. Otherwise it keeps the
                            // joined property as text, matched against this model's Id.
                            valeurs = new HashSet<string>(j.ForeignKey
                                ? liees.Select(x => x.Id)
                                : liees.Select(x => Texte(Propriete(x.GetType(), j.Property)?.GetValue(x))));
                        }
                        if (j.ForeignKey)
                        {
                            PropertyInfo p = Propriete(m.GetType(), j.Property);
                            // This model's property value, as text, must be one of the joined ids.
                            return p != null && valeurs.Contains(Texte(p.GetValue(m)));
                        }
                        return valeurs.Contains(m.Id);
                    });
                }
            }

            // A null model never matches. With no tests, every non-null model matches.
            return m => m != null && tests.All(t => t(m));
        }
        #endregion
    }
}
