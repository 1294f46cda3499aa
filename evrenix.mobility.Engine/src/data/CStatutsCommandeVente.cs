/*
 * Groups the sales-order status codes with their status class. Each Obj property looks its code up
 * through StatutHelper.GetObject on every access, so it returns null when the offline store has no
 * such status.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsCommandeVente
        {
            /// <summary>
            /// The internal constructor keeps instances inside this assembly.
            /// </summary>
            internal CStatutsCommandeVente() { }

            /// <summary>
            /// SStatutClasse converts implicitly to its code string, so this returns "CMDV".
            /// </summary>
            public string Classe { get { return SStatutClasse.CL_CMDV; } }

            public string CodeCreee { get { return "CMDVCREEE"; } }                     // Classe CMDV
            public string CodeAREnvoye { get { return "CMDVARE"; } }                    // Classe CMDV
            public string CodeEncours { get { return "CMDVENCOUR"; } }                  // Classe CMDV
            public string CodeSoldeeManuel { get { return "CMDVSM"; } }                 // Classe CMDV
            public string CodeSoldeeReceptionnee { get { return "CMDVSR"; } }           // Classe CMDV

            /// <summary>
            /// No caching here: each read runs a fresh StatutHelper lookup.
            /// </summary>
            public dao.Statut ObjCreee { get { return data.StatutHelper.GetObject(CodeCreee); } }
            public dao.Statut ObjAREnvoye { get { return data.StatutHelper.GetObject(CodeAREnvoye); } }
            public dao.Statut ObjEncours { get { return data.StatutHelper.GetObject(CodeEncours); } }
            public dao.Statut ObjSoldeeManuel { get { return data.StatutHelper.GetObject(CodeSoldeeManuel); } }
            public dao.Statut ObjSoldeeReceptionnee { get { return data.StatutHelper.GetObject(CodeSoldeeReceptionnee); } }
        }
    }
}
