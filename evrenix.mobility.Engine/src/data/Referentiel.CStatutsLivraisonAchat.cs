/*
 * Status codes for the class SStatutClasse.CL_LIVA: created, validated, and closed either by
 * invoice or by hand. Each ObjXxx property looks up its Statut through StatutHelper.GetObject on
 * every read.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        public class CStatutsLivraisonAchat
        {
            internal CStatutsLivraisonAchat() { }

            public string Classe { get { return SStatutClasse.CL_LIVA; } }
            public string CodeCreee { get { return "LIVACREEE"; } }
            public string CodeValidee { get { return "LIVAVALIDEE"; } }
            public string CodeSoldeeFacturee { get { return "LIVASOLDF"; } }
            public string CodeSoldeeManuel { get { return "LIVASOLDM"; } }

            public Statut ObjCreee { get { return StatutHelper.GetObject(CodeCreee); } }
            public Statut ObjValidee { get { return StatutHelper.GetObject(CodeValidee); } }
            public Statut ObjSoldeeFacturee { get { return StatutHelper.GetObject(CodeSoldeeFacturee); } }
            public Statut ObjSoldeeManuel { get { return StatutHelper.GetObject(CodeSoldeeManuel); } }
        }
    }
}
