/*
 * Status codes for the class SStatutClasse.CL_LCMDA, with Obj properties that look them up through
 * StatutHelper.GetObject. The first group holds not received, closed by receipt and closed by
 * hand.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        public class CStatutsLigneCommandeAchat
        {
            internal CStatutsLigneCommandeAchat() { }

            public string Classe { get { return SStatutClasse.CL_LCMDA; } }
            public string CodeNonReceptionnee { get { return "LCMDANREC"; } }
            public string CodeSoldeeReceptionnee { get { return "LCMDASREC"; } }
            public string CodeSoldeeManuel { get { return "LCMDASOLD"; } }

            /// <summary>
            /// This second group uses the LCMDV prefix but is exposed by the same holder. The order
            /// here is not delivered, closed by hand, delivered, which differs from the order of
            /// the first group's codes.
            /// </summary>
            public string CodeNonLivree { get { return "LCMDVNREC"; } }
            public string CodeClotureeManu { get { return "LCMDVSOLD"; } }
            public string CodeLivree { get { return "LCMDVSREC"; } }

            public Statut ObjNonReceptionnee { get { return StatutHelper.GetObject(CodeNonReceptionnee); } }
            public Statut ObjSoldeeReceptionnee { get { return StatutHelper.GetObject(CodeSoldeeReceptionnee); } }
            public Statut ObjSoldeeManuel { get { return StatutHelper.GetObject(CodeSoldeeManuel); } }

            public Statut ObjNonLivree { get { return StatutHelper.GetObject(CodeNonLivree); } }
            public Statut ObjClotureeManu { get { return StatutHelper.GetObject(CodeClotureeManu); } }
            public Statut ObjLivree { get { return StatutHelper.GetObject(CodeLivree); } }
        }
    }
}
