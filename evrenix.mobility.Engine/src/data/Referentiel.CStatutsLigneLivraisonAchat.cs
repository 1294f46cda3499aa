/*
 * Status codes for the class SStatutClasse.CL_LLIVA: created, validated, blocked, and closed
 * either by invoice or by hand. Each ObjXxx property gets its Statut from StatutHelper.GetObject
 * with the matching code.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        public class CStatutsLigneLivraisonAchat
        {
            internal CStatutsLigneLivraisonAchat() { }

            public string Classe { get { return SStatutClasse.CL_LLIVA; } }
            public string CodeCreee { get { return "LLIVACREEE"; } }
            public string CodeValidee { get { return "LLIVAVALIDEE"; } }
            public string CodeBloquee { get { return "LLIVABLOQ"; } }
            public string CodeSoldeeFacturee { get { return "LLIVASOLFA"; } }
            public string CodeSoldeeManuel { get { return "LLIVASOLMA"; } }

            public Statut ObjCreee { get { return StatutHelper.GetObject(CodeCreee); } }
            public Statut ObjValidee { get { return StatutHelper.GetObject(CodeValidee); } }
            public Statut ObjBloquee { get { return StatutHelper.GetObject(CodeBloquee); } }
            public Statut ObjSoldeeFacturee { get { return StatutHelper.GetObject(CodeSoldeeFacturee); } }
            public Statut ObjSoldeeManuel { get { return StatutHelper.GetObject(CodeSoldeeManuel); } }

        }
    }
}
