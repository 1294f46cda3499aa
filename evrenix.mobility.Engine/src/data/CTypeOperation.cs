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
            public class CTypeOperation
            {
                /// <summary>
                /// The internal constructor keeps creation inside this assembly.
                /// </summary>
                internal CTypeOperation()
                {
                }

                /// <summary>
                /// There are three operation kinds: Evrenix-typed, user-typed, and untyped
                /// (NONTYPE). An operation with no type still maps to its own stored entry rather
                /// than to null.
                /// </summary>
                public string CodeTypeEvrenix { get { return "EVRENIX"; } }
                public string CodeTypeUser { get { return "USER"; } }
                public string CodeNonType { get { return "NONTYPE"; } }
                
                /// <summary>
                /// Each read performs a fresh lookup under the operation type class code.
                /// </summary>
                public CodeLibelle ObjTypeEvrenix
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_OPERATION.Code, CodeTypeEvrenix); }
                }
                public CodeLibelle ObjTypeUser
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_OPERATION.Code, CodeTypeUser); }
                }
                public CodeLibelle ObjNonType
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_OPERATION.Code, CodeNonType); }
                }
                
            }

            
        }
    }
}
