/*
 * Maps four codes, ART, INT, LIB and MAT, to CodeLibelle entries of the CL_TYPE_RESSOURCE_OM
 * class. Each Obj getter passes that class's Code and the matching code string to
 * CodeLibelleHelper.GetObject on every read. The internal constructor keeps creation inside this
 * assembly.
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
            public class CTypeRessourceOM
            {
                internal CTypeRessourceOM()
                {
                }

                public string CodeArticle { get { return "ART"; } }
                public string CodeIntervenant { get { return "INT"; } }
                /// <summary>
                /// LIB is also the value of CodeLibelle in COrdonnancementFils. Only the class code
                /// passed to GetObject differs between the two lookups.
                /// </summary>
                public string CodeLibre { get { return "LIB"; } }
                public string CodeMateriel { get { return "MAT"; } }
                
                public CodeLibelle ObjArticle
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_RESSOURCE_OM.Code, CodeArticle); }
                }
                public CodeLibelle ObjIntervenant
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_RESSOURCE_OM.Code, CodeIntervenant); }
                }
                public CodeLibelle ObjLibre
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_RESSOURCE_OM.Code, CodeLibre); }
                }
                public CodeLibelle ObjMateriel
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_RESSOURCE_OM.Code, CodeMateriel); }
                }
            }

            
        }
    }
}
