/*
 * Maps the ordinal positions first through fourth, plus last, to fixed code strings and resolves
 * each one to a CodeLibelle entry of the CL_COMBIENTIEME class. Each Obj getter passes that
 * class's Code together with the matching Code property to CodeLibelleHelper.GetObject, so a
 * lookup always uses the same string its Code property returns. Only code inside this assembly can
 * create an instance.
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
            public class CCombientieme
            {
                /// <summary>
                /// The constructor is internal, so only code in this assembly can create an
                /// instance.
                /// </summary>
                internal CCombientieme()
                {
                }

                public string CodePremier { get { return "X1"; } }
                public string CodeDeuxieme { get { return "X2"; } }
                public string CodeTroisieme { get { return "X3"; } }
                public string CodeQuatrieme { get { return "X4"; } }
                /// <summary>
                /// Last is XX rather than X5, so the code for last can't be built by appending a
                /// position number to X.
                /// </summary>
                public string CodeDernier { get { return "XX"; } }
                
                public CodeLibelle ObjPremier
                {
                    // The lookup runs again on every read, and nothing in this class caches its
                    // result.
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_COMBIENTIEME.Code, CodePremier); }
                }
                public CodeLibelle ObjDeuxieme
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_COMBIENTIEME.Code, CodeDeuxieme); }
                }
                public CodeLibelle ObjTroisieme
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_COMBIENTIEME.Code, CodeTroisieme); }
                }
                public CodeLibelle ObjQuatrieme
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_COMBIENTIEME.Code, CodeQuatrieme); }
                }
                public CodeLibelle ObjDernier
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_COMBIENTIEME.Code, CodeDernier); }
                }
            }

            
        }
    }
}
