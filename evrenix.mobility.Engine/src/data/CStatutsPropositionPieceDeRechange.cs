/*
 * Holds the spare-part proposal status codes of class PARTS: proposed, validated, validated as
 * model, refused and error. Each Obj property resolves its code through StatutHelper.GetObject on
 * every read and returns null when the offline store does not contain it.
 */
namespace data
{
    public partial class Referentiel
    {
        public class CStatutsPropositionPieceDeRechange
        {
            internal CStatutsPropositionPieceDeRechange() { }

            /// <summary>
            /// Converted implicitly to "PARTS".
            /// </summary>
            public string Classe { get { return SStatutClasse.CL_PARTS; } }

            public string CodePropose { get { return "PARTSPROPOSE"; } }                // Classe PARTS
            public string CodeValide { get { return "PARTSVALIDE"; } }                  // Classe PARTS
            public string CodeValideModele { get { return "PARTSVALIDMODEL"; } }        // Classe PARTS
            public string CodeRefuse { get { return "PARTSREFUSE"; } }                  // Classe PARTS
            public string CodeErreur { get { return "PARTSERREUR"; } }                  // Classe PARTS

            /// <summary>
            /// The lookup is repeated on each access.
            /// </summary>
            public dao.Statut ObjPropose { get { return data.StatutHelper.GetObject(CodePropose); } }
            public dao.Statut ObjValide { get { return data.StatutHelper.GetObject(CodeValide); } }
            public dao.Statut ObjValideModele { get { return data.StatutHelper.GetObject(CodeValideModele); } }
            public dao.Statut ObjRefuse { get { return data.StatutHelper.GetObject(CodeRefuse); } }
            public dao.Statut ObjErreur { get { return data.StatutHelper.GetObject(CodeErreur); } }
        }

    }
}
