/*
 * Lists the sales-delivery status codes of class LIVV: created, validated, manually settled,
 * invoiced and partly invoiced. The Obj properties look up each code through
 * StatutHelper.GetObject on every access and return null when it is missing from the offline
 * store.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsLivraisonVente
        {
            internal CStatutsLivraisonVente() { }

            /// <summary>
            /// Converted implicitly to "LIVV".
            /// </summary>
            public string Classe { get { return SStatutClasse.CL_LIVV; } }

            public string CodeCreee { get { return "LIVVCREEE"; } }                 // Classe LIVV
            public string CodeValidee { get { return "LIVVVALIDEE"; } }             // Classe LIVV
            public string CodeSoldeeManuel { get { return "LIVVSOLDM"; } }          // Classe LIVV
            public string CodeFacturee { get { return "LIVVFACT"; } }               // Classe LIVV
            public string CodeFactureePartiel { get { return "LIVVFACTPAR"; } }     // Classe LIVV

            /// <summary>
            /// A missing status comes back as null, not as an exception.
            /// </summary>
            public dao.Statut ObjCreee { get { return data.StatutHelper.GetObject(CodeCreee); } }
            public dao.Statut ObjValidee { get { return data.StatutHelper.GetObject(CodeValidee); } }
            public dao.Statut ObjSoldeeManuel { get { return data.StatutHelper.GetObject(CodeSoldeeManuel); } }
            public dao.Statut ObjFacturee { get { return data.StatutHelper.GetObject(CodeFacturee); } }
            public dao.Statut ObjFactureePartiel { get { return data.StatutHelper.GetObject(CodeFactureePartiel); } }

        }
    }
}
