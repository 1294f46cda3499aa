/*
 * Maps four calendar units to the single letters J, S, M and A, and resolves each one to a
 * CodeLibelle entry of the CL_UNITE_CALENDAIRE class. Each Obj getter passes that class's Code and
 * the letter to CodeLibelleHelper.GetObject on every read.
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
            public class CUniteCalendaire
            {
                internal CUniteCalendaire()
                {
                }

                /// <summary>
                /// Year is A and day is J, not Y and D. M here is a whole unit code on its own,
                /// unlike the two-digit M01 to M12 codes in CMois.
                /// </summary>
                public string CodeJour { get { return "J"; } }
                public string CodeSemaine { get { return "S"; } }
                public string CodeMois { get { return "M"; } }
                public string CodeAnnee { get { return "A"; } }
                
                public CodeLibelle ObjJour
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_CALENDAIRE.Code, CodeJour); }
                }
                public CodeLibelle ObjSemaine
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_CALENDAIRE.Code, CodeSemaine); }
                }
                public CodeLibelle ObjMois
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_CALENDAIRE.Code, CodeMois); }
                }
                public CodeLibelle ObjAnnee
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_UNITE_CALENDAIRE.Code, CodeAnnee); }
                }
            }

            
        }
    }
}
