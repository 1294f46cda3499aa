/*
 * Maps three codes, NUM, APP and LIB, to CodeLibelle entries of the CL_ORDONNANCEMENT_FILS class.
 * Each Obj getter calls CodeLibelleHelper.GetObject with that class's Code and the matching string
 * on every read.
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
            public class COrdonnancementFils
            {
                internal COrdonnancementFils()
                {
                }

                public string CodeNumeroOdre { get { return "NUM"; } }
                public string CodeAppellation { get { return "APP"; } }
                /// <summary>
                /// This string property has the same name as the CodeLibelle type. In ObjLibelle's
                /// declaration only types are considered, so CodeLibelle there still means the
                /// type, while the bare name in its getter means this property.
                /// </summary>
                public string CodeLibelle { get { return "LIB"; } }

                public CodeLibelle ObjNumeroOdre
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORDONNANCEMENT_FILS.Code, CodeNumeroOdre); }
                }
                public CodeLibelle ObjAppellation
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORDONNANCEMENT_FILS.Code, CodeAppellation); }
                }
                public CodeLibelle ObjLibelle
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORDONNANCEMENT_FILS.Code, CodeLibelle); }
                }
            }
        }
    }
}
