/*
 * Holds the sales-delivery line status codes of class LLIVV and resolves each through
 * StatutHelper.GetObject on read. The codes mirror those of CStatutsLivraisonVente, with an extra
 * leading "L". A code the offline store does not hold yields null.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsLigneLivraisonVente
        {
            internal CStatutsLigneLivraisonVente() { }

            /// <summary>
            /// The implicit SStatutClasse-to-string conversion returns "LLIVV".
            /// </summary>
            public string Classe { get { return SStatutClasse.CL_LLIVV; } }

            public string CodeCreee { get { return "LLIVVCREEE"; } }                // Classe LLIVV
            public string CodeValidee { get { return "LLIVVVALIDEE"; } }            // Classe LLIVV
            public string CodeSoldeeManuel { get { return "LLIVVSOLDM"; } }         // Classe LLIVV
            public string CodeFacturee { get { return "LLIVVFACT"; } }              // Classe LLIVV
            public string CodeFactureePartiel { get { return "LLIVVFACTPAR"; } }    // Classe LLIVV

            /// <summary>
            /// Each read performs a new lookup.
            /// </summary>
            public dao.Statut ObjCreee { get { return data.StatutHelper.GetObject(CodeCreee); } }
            public dao.Statut ObjValidee { get { return data.StatutHelper.GetObject(CodeValidee); } }
            public dao.Statut ObjSoldeeManuel { get { return data.StatutHelper.GetObject(CodeSoldeeManuel); } }
            public dao.Statut ObjFacturee { get { return data.StatutHelper.GetObject(CodeFacturee); } }
            public dao.Statut ObjFactureePartiel { get { return data.StatutHelper.GetObject(CodeFactureePartiel); } }
        }
    }
}
