/*
 * Maps six task type codes, CTRL, RELEVE, NETTOYAGE, RPLCMT, GRAISSAGE and VIDANGE, to CodeLibelle
 * entries through CodeLibelleHelper.GetObject, passing SCodeClasse.CL_TYPE_TACHE as the class
 * argument. The getters here are named Objet rather than Obj, and each one repeats the lookup on
 * every read. The internal constructor limits creation to this assembly.
 */
using dao;



namespace data
{
    public partial class Referentiel : ObjetReferenceBase
    {
        public partial class CCodeLibelle
        {
            /// <summary>
            /// Cette classe contient le service de cl_code
            /// </summary>
            public class CTypeTache
            {
                internal CTypeTache()
                {
                }

                /// <summary>
                /// Two codes, CTRL and RPLCMT, are abbreviations, while the other four are whole
                /// words of up to nine letters, such as NETTOYAGE and GRAISSAGE. Match on these
                /// property values, not on the spelled-out word.
                /// </summary>
                public string CodeControle { get { return "CTRL"; } }
                public string CodeReleve { get { return "RELEVE"; } }
                public string CodeNettoyage { get { return "NETTOYAGE"; } }
                public string CodeRemplacement { get { return "RPLCMT"; } }
                public string CodeGraissage { get { return "GRAISSAGE"; } }
                public string CodeVidange { get { return "VIDANGE"; } }

                public CodeLibelle ObjetControle
                {
                    // Every getter here passes the same class argument, so a new task type needs
                    // only a code property and a getter written in this same form.
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_TACHE, CodeControle); }
                }
                public CodeLibelle ObjetReleve
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_TACHE, CodeReleve); }
                }
                public CodeLibelle ObjetNettoyage
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_TACHE, CodeNettoyage); }
                }
                public CodeLibelle ObjetRemplacement
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_TACHE, CodeRemplacement); }
                }
                public CodeLibelle ObjetGraissage
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_TACHE, CodeGraissage); }
                }
                public CodeLibelle ObjetVidange
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_TACHE, CodeVidange); }
                }
            }


        }
    }
}
