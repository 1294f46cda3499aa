/*
 * Wraps a status class code string in a value type with one static property per known class. Each
 * property builds a new instance on every read, and equality compares only the codes. The implicit
 * conversion to string lets the Referentiel status groups return a class directly as its code.
 * Reflection lets callers find a class by property name (FromName) or list all of them
 * (GetClasses).
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace data
{
    public struct SStatutClasse
    {
        #region Propriétés représentant chaque classe de statut

        /// <summary>
        /// The default struct value has a null code, so it is not equal to this empty-code class.
        /// </summary>
        public static SStatutClasse CL_EMPTY { get { return new SStatutClasse(""); } }
        public static SStatutClasse CL_CMDA { get { return new SStatutClasse("CMDA"); } }
        public static SStatutClasse CL_DP { get { return new SStatutClasse("DP"); } }
        public static SStatutClasse CL_DA { get { return new SStatutClasse("DA"); } }
        public static SStatutClasse CL_DSM { get { return new SStatutClasse("DSM"); } }
        public static SStatutClasse CL_ITV { get { return new SStatutClasse("ITV"); } }
        public static SStatutClasse CL_LCMDA { get { return new SStatutClasse("LCMDA"); } }
        public static SStatutClasse CL_LIVA { get { return new SStatutClasse("LIVA"); } }
        public static SStatutClasse CL_LLIVA { get { return new SStatutClasse("LLIVA"); } }
        public static SStatutClasse CL_FCTA { get { return new SStatutClasse("FCTA"); } }
        public static SStatutClasse CL_DI { get { return new SStatutClasse("DI"); } }
        /// <summary>
        /// The property name and the stored code differ: CL_ITVTASK holds "ITVTA".
        /// </summary>
        public static SStatutClasse CL_ITVTASK { get { return new SStatutClasse("ITVTA"); } }
        public static SStatutClasse CL_INV { get { return new SStatutClasse("INV"); } }
        public static SStatutClasse CL_PARTS { get { return new SStatutClasse("PARTS"); } }
        /// <summary>
        /// Holds "DEV", not "DEVIS".
        /// </summary>
        public static SStatutClasse CL_DEVIS { get { return new SStatutClasse("DEV"); } }
        public static SStatutClasse CL_LDEVIS { get { return new SStatutClasse("LDEV"); } }
        public static SStatutClasse CL_CMDV { get { return new SStatutClasse("CMDV"); } }
        public static SStatutClasse CL_LCMDV { get { return new SStatutClasse("LCMDV"); } }
        public static SStatutClasse CL_LIVV { get { return new SStatutClasse("LIVV"); } }
        public static SStatutClasse CL_LLIVV { get { return new SStatutClasse("LLIVV"); } }
        public static SStatutClasse CL_FCTV { get { return new SStatutClasse("FCTV"); } }
        public static SStatutClasse CL_SP { get { return new SStatutClasse("SP"); } }

        #endregion

        string _code;

        public string Code { get { return _code; } }

        public SStatutClasse(string s)
        {
            _code = s;
        }

        public override string ToString()
        {
            return _code;
        }

        /// <summary>
        /// Removes every occurrence of the type's full name from the input, trims it, and reads the
        /// static property with the rest. For example, "CL_DI" returns the class with code "DI". A
        /// name with no matching property leaves pi null and GetValue throws
        /// NullReferenceException; a null name throws on Replace.
        /// </summary>
        public static SStatutClasse FromName(string name)
        {
            Type type = typeof(SStatutClasse);
            name = name.Replace(type.FullName, "").Trim();
            PropertyInfo pi = type.GetRuntimeProperty(name);
            return (SStatutClasse)pi.GetValue(null);
        }

        /// <summary>
        /// Lets a class be used wherever a string is expected, such as the Classe properties that
        /// return string.
        /// </summary>
        public static implicit operator string(SStatutClasse m)
        { return m.Code; }

        public override bool Equals(Object obj)
        {
            // Anything that is not an SStatutClasse, null included, compares unequal.
            if (!(obj is SStatutClasse))
                return false;
            SStatutClasse o = (SStatutClasse)obj;
            return this == o;
        }
        public static bool operator ==(SStatutClasse a, SStatutClasse b)
        {
            // An ordinal string comparison of the codes, so two separately built instances with
            // the same code are equal.
            return a.Code == b.Code;
        }

        public static bool operator !=(SStatutClasse a, SStatutClasse b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Collects the value of every property with a static getter, so CL_EMPTY is included and
        /// the instance property Code is left out.
        /// </summary>
        public static SStatutClasse[] GetClasses()
        {
            IEnumerable<PropertyInfo> props = typeof(SStatutClasse).GetRuntimeProperties().Where(p => p.GetMethod != null && p.GetMethod.IsStatic);
            // The query is enumerated twice, once to size the array and once to fill it.
            SStatutClasse[] res = new SStatutClasse[props.Count()];
            int i = 0;
            foreach (PropertyInfo p in props)
                res[i++] = (SStatutClasse)p.GetValue(null);
            return res;
        }
    }
}
