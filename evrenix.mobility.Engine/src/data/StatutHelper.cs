/*
 * Resolves status codes to Statut objects through the offline data manager, and reads a marker
 * from a status note. An empty or null code short-circuits to null without a lookup. The
 * two-argument lookup falls back to a new Statut, so callers such as CStatutsPointage always get
 * an object for a non-empty code.
 */
using dao;
using System;
using System.Text.RegularExpressions;

namespace data
{
    public class StatutHelper
    {
        /// <summary>
        /// Searched for in Statut.Note by IsSousStatutObligatoire; its characters have no special
        /// regex meaning, so the match works as a plain substring search.
        /// </summary>
        public const string SOUSSTATUT_OBLIGATOIRE_KEYWORD = "<SousStatutObligatoire/>";

        public static Statut GetObject(string code)
        {
            if (String.IsNullOrEmpty(code))
            {
                return null;
            }

            // The offline store is queried with the type name "Statut" as the collection key and
            // the code as the key.
            return ((IDataManager)DataManager.Offline).GetObject<Statut>(typeof(Statut).Name, code);
        }


        public static Statut GetObject(string code, string libelle)
        {
            if (String.IsNullOrEmpty(code))
            {
                return null;
            }

            Statut statut = GetObject(code);
            if (statut == null)
            {
                // Built only in memory from the code and label when the store has no status for
                // the code.
                return new Statut(code, libelle);
            }
            else
            {
                return statut;
            }
        }

        public static bool IsSousStatutObligatoire(Statut statut)
        {
            // A null status or an empty note means no sub-status is required.
            if (statut != null && !string.IsNullOrEmpty(statut.Note))
            {
                // Matches anywhere in the note, ignoring case, so a note containing
                // "<soussTatutObligatoire/>" also returns true.
                var match = Regex.Match(statut.Note, SOUSSTATUT_OBLIGATOIRE_KEYWORD, RegexOptions.IgnoreCase);
                return match.Success;
            }

            return false;
        }
    }
}
