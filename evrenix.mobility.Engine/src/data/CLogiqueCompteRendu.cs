/*
 * Maps three codes, IGNDEM, AVDEM and APDEM, to CodeLibelle entries of the CL_LOGIQUE_CPTR_OM
 * class. Each Obj getter passes that class's Code and the matching code string to
 * CodeLibelleHelper.GetObject on every read.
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
            public class CLogiqueCompteRendu
            {
                internal CLogiqueCompteRendu()
                {
                }

                /// <summary>
                /// The class code these entries are looked up under is CL_LOGIQUE_CPTR_OM, whose
                /// spelling differs from this class's name. Search by that SCodeClasse member when
                /// tracing the stored entries.
                /// </summary>
                public string CodeIgnorerDemande { get { return "IGNDEM"; } }
                public string CodeAvantDemande { get { return "AVDEM"; } }
                public string CodeApresDemande { get { return "APDEM"; } }
                
                public CodeLibelle ObjIgnorerDemande
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_LOGIQUE_CPTR_OM.Code, CodeIgnorerDemande); }
                }
                public CodeLibelle ObjAvantDemande
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_LOGIQUE_CPTR_OM.Code, CodeAvantDemande); }
                }
                public CodeLibelle ObjApresDemande
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_LOGIQUE_CPTR_OM.Code, CodeApresDemande); }
                }
            }

            
        }
    }
}
