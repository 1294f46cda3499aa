/*
 * Holds the sales-order line status codes of class LCMDV. The matching Obj properties resolve them
 * through StatutHelper.GetObject each time they are read, returning null for codes the offline
 * store lacks.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsLigneCommandeVente
        {
            internal CStatutsLigneCommandeVente() { }

            public string Classe { get { return SStatutClasse.CL_LCMDV; } }

            public string CodeNonReceptionnee { get { return "LCMDVNREC"; } }           // Classe LCMDV
            public string CodeSoldeeReceptionnee { get { return "LCMDVSREC"; } }        // Classe LCMDV
            public string CodeSoldeeManuel { get { return "LCMDVSOLD"; } }              // Classe LCMDV

            /// <summary>
            /// No caching: every read runs a fresh lookup.
            /// </summary>
            public dao.Statut ObjNonReceptionnee { get { return data.StatutHelper.GetObject(CodeNonReceptionnee); } }
            public dao.Statut ObjSoldeeReceptionnee { get { return data.StatutHelper.GetObject(CodeSoldeeReceptionnee); } }
            public dao.Statut ObjSoldeeManuel { get { return data.StatutHelper.GetObject(CodeSoldeeManuel); } }
        }
    }
}
