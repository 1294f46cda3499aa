/*
 * Holds the two sales-invoice status codes of class FCTV and resolves each to a Statut through
 * StatutHelper, with null when it is absent.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsFactureVente
        {
            internal CStatutsFactureVente() { }

            public string Classe { get { return SStatutClasse.CL_FCTV; } }

            public string CodeCreee { get { return "FCTVCREEE"; } }                 // Classe FCTV
            public string CodeValidee { get { return "FCTVVALIDEE"; } }             // Classe FCTV

            /// <summary>
            /// Looked up again on every read.
            /// </summary>
            public dao.Statut ObjCreee { get { return data.StatutHelper.GetObject(CodeCreee); } }
            public dao.Statut ObjValidee { get { return data.StatutHelper.GetObject(CodeValidee); } }
        }
    }
}
