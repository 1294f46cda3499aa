/*
 * Status codes for purchase orders, which share the class from SStatutClasse.CL_CMDA. Each ObjXxx
 * property calls StatutHelper.GetObject with the matching code on every read. The codes run from
 * created and signed, through awaiting acknowledgement and in progress, to closed either by
 * receipt or by hand.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        public class CStatutsCommandeAchat
        {
            internal CStatutsCommandeAchat() { }

            public string Classe { get { return SStatutClasse.CL_CMDA; } }
            public string CodeCreee { get { return "CMDACREEE"; } }
            public string CodeSignee { get { return "CMDASIGNEE"; } }
            public string CodeAttenteAR { get { return "CMDAAR"; } }
            public string CodeEnCours { get { return "CMDAENCOUR"; } }
            public string CodeSoldeeReceptionnee { get { return "CMDASR"; } }
            public string CodeSoldeeManuel { get { return "CMDASM"; } }

            public Statut ObjCreee { get { return StatutHelper.GetObject(CodeCreee); } }
            public Statut ObjSignee { get { return StatutHelper.GetObject(CodeSignee); } }
            public Statut ObjAttenteAR { get { return StatutHelper.GetObject(CodeAttenteAR); } }
            public Statut ObjEnCours { get { return StatutHelper.GetObject(CodeEnCours); } }
            public Statut ObjSoldeeReceptionnee { get { return StatutHelper.GetObject(CodeSoldeeReceptionnee); } }
            public Statut ObjSoldeeManuel { get { return StatutHelper.GetObject(CodeSoldeeManuel); } }

        }
    }
}
