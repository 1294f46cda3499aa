/*
 * Lists the inventory status codes of class INV, from created to finished. The Obj properties
 * resolve each code through StatutHelper.GetObject on every read and return null when the store
 * lacks it.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsInventaire
        {
            internal CStatutsInventaire() { }

            public string Classe { get { return SStatutClasse.CL_INV; } }

            public string CodeCree { get { return "INVCREE"; } }            // Classe INV
            public string CodePrepare { get { return "INVPREPARE"; } }      // Classe INV
            public string CodeEnCours { get { return "INVENCOURS"; } }      // Classe INV
            public string CodeTermine { get { return "INVTERMINE"; } }      // Classe INV

            /// <summary>
            /// Null means the offline store holds no status with this code.
            /// </summary>
            public dao.Statut ObjCree { get { return data.StatutHelper.GetObject(CodeCree); } }
            public dao.Statut ObjPrepare { get { return data.StatutHelper.GetObject(CodePrepare); } }
            public dao.Statut ObjEnCours { get { return data.StatutHelper.GetObject(CodeEnCours); } }
            public dao.Statut ObjTermine { get { return data.StatutHelper.GetObject(CodeTermine); } }
        }

    }
}
