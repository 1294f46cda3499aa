/*
 * Lists the quote-line status codes of class LDEV, covering created, ordered, not ordered and
 * partly ordered. Each Obj property turns its code into a Statut through StatutHelper.GetObject on
 * each access; the result is null when the offline store has no match.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsLigneDevis
        {
            internal CStatutsLigneDevis() { }

            /// <summary>
            /// Through the implicit string conversion this yields "LDEV".
            /// </summary>
            public string Classe { get { return SStatutClasse.CL_LDEVIS; } }

            public string CodeCree { get { return "LDEVCREE"; } }                   // Classe LDEV
            public string CodeCommande { get { return "LDEVCOMMANDE"; } }           // Classe LDEV
            public string CodeNonCommande { get { return "LDEVNCOMMANDE"; } }       // Classe LDEV
            public string CodeCommandePartiel { get { return "LDEVCLDEPART"; } }    // Classe LDEV

            /// <summary>
            /// Returns null if the store lacks the code.
            /// </summary>
            public dao.Statut ObjCree { get { return data.StatutHelper.GetObject(CodeCree); } }
            public dao.Statut ObjCommande { get { return data.StatutHelper.GetObject(CodeCommande); } }
            public dao.Statut ObjNonCommande { get { return data.StatutHelper.GetObject(CodeNonCommande); } }
            public dao.Statut ObjCommandePartiel { get { return data.StatutHelper.GetObject(CodeCommandePartiel); } }
        }
    }
}
