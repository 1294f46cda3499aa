/*
 * Provides two IComparer implementations for sorting lists. DefaultObjectComparer reads the named
 * properties by reflection on each object's own runtime type, and the first property that differs
 * decides the order. LibelleReleveComparer walks two labels side by side and treats each run of
 * digits as one number.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using dao;

namespace comparer
{
    /// <summary>
    /// Orders objects on the listed properties, in turn (ascending, or descending when asked).
    /// Values compare as IComparable, texts with the current culture; null comes first.
    /// </summary>
    public class DefaultObjectComparer<T> : IComparer<T>
    {
        private readonly bool _ascending;
        private readonly string[] _properties;

        public DefaultObjectComparer(bool ascending, string[] properties)
        {
            _ascending = ascending;
            // A null property list becomes an empty array, so Compare then only places nulls and
            // returns 0 for every other pair.
            _properties = properties ?? new string[0];
        }

        public int Compare(T x, T y)
        {
            // The same reference, including two nulls, counts as equal before any null test.
            if (ReferenceEquals(x, y)) return 0;
            // A null object sorts first when ascending and last when descending, matching how
            // CompareValues places null values once the sign is flipped.
            if (x == null) return _ascending ? -1 : 1;
            if (y == null) return _ascending ? 1 : -1;
            foreach (string name in _properties)
            {
                if (string.IsNullOrWhiteSpace(name)) continue;
                // The lookup uses each object's runtime type, so x and y may be different
                // subclasses. A property missing on either side gives a null value.
                PropertyInfo px = x.GetType().GetRuntimeProperty(name.Trim());
                PropertyInfo py = y.GetType().GetRuntimeProperty(name.Trim());
                object vx = px?.GetValue(x);
                object vy = py?.GetValue(y);
                int cmp = CompareValues(vx, vy);
                // The first property that differs decides the order. Descending negates it, so 1
                // becomes -1.
                if (cmp != 0) return _ascending ? cmp : -cmp;
            }
            return 0;
        }

        private static int CompareValues(object vx, object vy)
        {
            if (vx == null) return vy == null ? 0 : -1;
            if (vy == null) return 1;
            if (vx is string sx && vy is string sy) return string.Compare(sx, sy, StringComparison.CurrentCulture);
            // CompareTo is used only when both values have the same runtime type, because
            // CompareTo throws for an int against a long. Mixed types fall back to comparing their
            // ToString texts.
            if (vx is IComparable cx && vx.GetType() == vy.GetType()) return cx.CompareTo(vy);
            return string.Compare(vx.ToString(), vy.ToString(), StringComparison.CurrentCulture);
        }
    }

    /// <summary>
    /// Orders readings on their label, numbers inside it taken by value ("Compteur 2" before
    /// "Compteur 10").
    /// </summary>
    public class LibelleReleveComparer : IComparer<DomainObject>
    {
        public int Compare(DomainObject x, DomainObject y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            return CompareNatural(x.Libelle ?? string.Empty, y.Libelle ?? string.Empty);
        }

        private static int CompareNatural(string a, string b)
        {
            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int si = i, sj = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    // Leading zeros are dropped, so "007" equals "7". A longer digit run is then a
                    // larger number, and runs of equal length compare digit by digit. No parsing
                    // is done, so long runs cannot overflow. For "Compteur 2" against "Compteur
                    // 10", "2" has length 1 and "10" has length 2, which gives -1.
                    string na = a.Substring(si, i - si).TrimStart('0');
                    string nb = b.Substring(sj, j - sj).TrimStart('0');
                    int cmp = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
                    if (cmp != 0) return cmp;
                }
                else
                {
                    // Non-digit characters compare one at a time, ignoring case.
                    int cmp = string.Compare(a[i].ToString(), b[j].ToString(), StringComparison.CurrentCultureIgnoreCase);
                    if (cmp != 0) return cmp;
                    i++;
                    j++;
                }
            }
            // When one label runs out first, the one with fewer characters left comes first. For
            // "A1" against "A1b", 0 characters are left against 1, which gives -1.
            return (a.Length - i).CompareTo(b.Length - j);
        }
    }
}
