/*
 * Resolves the codes CodeEntree, CodeSortie and CodeAucun to CodeLibelle entries of the
 * CL_SENS_MOUVEMENT class. Each getter passes that class's Code and one code string to
 * CodeLibelleHelper.GetObject.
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
            public partial class CSensStock
            {
                /// <summary>
                /// Each read repeats the lookup, and no result is cached in these getters.
                /// </summary>
                public CodeLibelle ObjEntree
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_SENS_MOUVEMENT.Code, CodeEntree); }
                }
                public CodeLibelle ObjSortie
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_SENS_MOUVEMENT.Code, CodeSortie); }
                }
                public CodeLibelle ObjAucun
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_SENS_MOUVEMENT.Code, CodeAucun); }
                }
            }

            
        }
    }
}
