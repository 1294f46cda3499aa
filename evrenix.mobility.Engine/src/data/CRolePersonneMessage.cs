/*
 * Gives the message roles CodeDestinataire, CodeCopie and CodeCopieCachée as the codes A, CC and
 * CCI. Each resolves to its CodeLibelle entry via CodeLibelleHelper.GetObject under
 * SCodeClasse.CL_ROLE_MSG.Code, with a fresh lookup on every read.
 */
namespace data
{
    using dao;

    public partial class Referentiel
    {
    public partial class CCodeLibelle
	{
		public class CRolePersonneMessage
		{
            #region Constructeur

            internal CRolePersonneMessage()
			{
			}

            #endregion

            #region Variables

            #endregion
			
            #region Codes

			public string CodeDestinataire
			{
                get { return "A"; }
			}			
			public string CodeCopie
			{
                get { return "CC"; }
			}
			/// <summary>
			/// The identifier contains the accented letter é, which C# accepts, so callers must
			/// spell it with that letter.
			/// </summary>
			public string CodeCopieCachée
			{
                get { return "CCI"; }
			}
			
            #endregion

            #region Propriétés

			public CodeLibelle ObjDestinataire
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_MSG.Code, CodeDestinataire); }
			}
			public CodeLibelle ObjCopie
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_MSG.Code, CodeCopie); }
			}
			public CodeLibelle ObjCopieCachée
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_MSG.Code, CodeCopieCachée); }
			}

            #endregion
		}
	}
    }
}
