/*
 * Lists the purchase-invoice status codes under the FCTA class. Each Obj property turns its code
 * into a Statut through StatutHelper.GetObject when read, and gets null when the offline store
 * does not have it.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsFactureAchat
        {
            internal CStatutsFactureAchat() { }

            /// <summary>
            /// The implicit conversion from SStatutClasse makes this "FCTA".
            /// </summary>
            public string Classe { get { return SStatutClasse.CL_FCTA; } }

            public string CodeCreee { get { return "FCTACREEE"; } }         // Classe FCTA
            public string CodeAnomalie { get { return "FCTAANOMALIE"; } }   // Classe FCTA
            public string CodeLiberee { get { return "FCTALIBEREE"; } }     // Classe FCTA
            public string CodeAPayer { get { return "FCTAAPAYER"; } }       // Classe FCTA
            public string CodeValidee { get { return "FCTAVALIDEE"; } }     // Classe FCTA
            public string CodePayee { get { return "FCTAPAYEE"; } }         // Classe FCTA

            /// <summary>
            /// Each access repeats the store lookup; nothing is cached.
            /// </summary>
            public dao.Statut ObjCreee { get { return data.StatutHelper.GetObject(CodeCreee); } }
            public dao.Statut ObjAnomalie { get { return data.StatutHelper.GetObject(CodeAnomalie); } }
            public dao.Statut ObjLiberee { get { return data.StatutHelper.GetObject(CodeLiberee); } }
            public dao.Statut ObjAPayer { get { return data.StatutHelper.GetObject(CodeAPayer); } }
            public dao.Statut ObjValidee { get { return data.StatutHelper.GetObject(CodeValidee); } }
            public dao.Statut ObjPayee { get { return data.StatutHelper.GetObject(CodePayee); } }
        }
    }
}
