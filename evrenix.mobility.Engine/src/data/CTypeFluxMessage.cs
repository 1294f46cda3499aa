/*
 * Gives the two message flow types, CodeReponse ("RE") and CodeTransfert ("FWD"), and resolves
 * each to its CodeLibelle entry via CodeLibelleHelper.GetObject under
 * SCodeClasse.CL_TYPE_FLUX_MSG.Code, looking it up again on every read.
 */
namespace data
{
    using dao;

    public partial class Referentiel
    {
    public partial class CCodeLibelle
	{
		public class CTypeFluxMessage
		{
            #region Constructeur

            internal CTypeFluxMessage()
			{
			}

            #endregion

            #region Variables

            #endregion
			
            #region Codes

			public string CodeReponse
			{
                get { return "RE"; }
			}			
			public string CodeTransfert
			{
                get { return "FWD"; }
			}
			
            #endregion

            #region Propriétés

			public CodeLibelle ObjReponse
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_FLUX_MSG.Code, CodeReponse); }
			}
			public CodeLibelle ObjTransfert
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_FLUX_MSG.Code, CodeTransfert); }
			}

            #endregion
		}
	}
    }
}
