/*
 * Builds SQL WHERE fragments that filter current intervention requests and quotes, exposed through
 * a dictionary keyed by entity and property name. Each fragment keeps rows never closed, meaning
 * close dates are null or at the minimum, or rows closed recently.
 */
using System;
using System.Collections.Generic;

namespace evrenix.mobility.Engine.SQLite
{
    public static class SQLCustomProperties
    {
        /// <summary>
        /// Minimum date value usable in DateTime as string (SQL).
        /// </summary>
        private const string dateMinValueSQL = "1900-01-01T00:00:00";

        private static string DI_DemandeCourante_Query
        {
            get
            {
                DateTime dtLimit = DateTime.Today.AddDays(-15);
                // Same layout as dateMinValueSQL, so plain string comparison in SQL orders these
                // dates correctly.
                string dtLimitSQL = dtLimit.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                // Matches when all three close dates are unset, or when any of them falls within
                // the last 15 days.
                return " ((DITERMINEE_Quand <= '" + dateMinValueSQL + @"' OR DITERMINEE_Quand IS NULL) AND (DIABANDONNEE_Quand <= '" + dateMinValueSQL + @"' OR DIABANDONNEE_Quand IS NULL) AND (DIREFUSEE_Quand <= '" + dateMinValueSQL + @"' OR DIREFUSEE_Quand IS NULL)) OR (DITERMINEE_Quand >= '" + dtLimitSQL + @"' OR DIABANDONNEE_Quand >= '" + dtLimitSQL + @"' OR DIREFUSEE_Quand >= '" + dtLimitSQL + @"')";
            }
        }

        private static string Devis_DevisCourant_Query
        {
            get
            {
                DateTime dtLimit = DateTime.Today.AddDays(-20);
                string dtLimitSQL = dtLimit.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                return " ((DEVACCEPTE_Quand <= '" + dateMinValueSQL + @"' OR DEVACCEPTE_Quand IS NULL) AND (DEVREFUSE_Quand <= '" + dateMinValueSQL + @"' OR DEVREFUSE_Quand IS NULL)) OR (DEVACCEPTE_Quand >= '" + dtLimitSQL + @"' OR DEVREFUSE_Quand >= '" + dtLimitSQL + @"')";
            }
        }

        public static Dictionary<string, string> Properties
        {
            // A new dictionary is built on each read, so both cutoffs follow the current day.
            get => new Dictionary<string, string> { { "DemandeIntervention.DemandeCourante", DI_DemandeCourante_Query }, { "Devis.DevisCourant", Devis_DevisCourant_Query } };
        }
    }
}
