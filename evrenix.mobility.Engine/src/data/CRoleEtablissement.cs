/*
 * Lists the roles an establishment can hold, such as CodeSite, CodeFournisseur or CodeClient, as
 * code strings, and resolves each one to its CodeLibelle entry through CodeLibelleHelper.GetObject
 * under SCodeClasse.CL_ROLE_ETAB.Code. Every read of an Obj property repeats the lookup, and the
 * instance keeps no state.
 */
namespace data
{
    using dao;

    public partial class Referentiel
    {
    public partial class CCodeLibelle
	{
		public class CRoleEtablissement
		{
            #region Constructeur

            /// <summary>
            /// Being internal, the constructor lets only this assembly create instances.
            /// </summary>
            internal CRoleEtablissement()
			{
			}

            #endregion

            #region Variables

            #endregion
			
            #region Codes

			/// <summary>
			/// GetObject matches the literal, not the property name. For example CodeAdrFacturation
			/// returns "ADRFAB", so renaming a property leaves lookups unchanged while editing its
			/// string changes them.
			/// </summary>
			public string CodeSite
			{
                get { return "SITE"; }
			}			
			public string CodeGroupe
			{
                get { return "GROUPE"; }
			}			
			public string CodeSociete
			{
                get { return "SOCIETE"; }
			}			
			public string CodeFournisseur
			{
                get { return "FOUR"; }
			}			
			public string CodeFabricant
			{
                get { return "FAB"; }
			}			
			public string CodeAdrLivraisonIntervention
			{
                get { return "ADRLIVITV"; }
			}			
			public string CodeAdrFacturation
			{
                get { return "ADRFAB"; }
			}			
			public string CodeAdrReglement
			{
                get { return "ADRREG"; }
			}			
			public string CodeAutre
			{
                get { return "AUTRE"; }
			}			
			public string CodeClient
			{
                get { return "CLIENT"; }
			}			
			public string CodeCentreProfit
			{
                get { return "CPROFIT"; }
			}
			
            #endregion

            #region Propriétés

			/// <summary>
			/// Example: ObjFournisseur calls GetObject(CL_ROLE_ETAB.Code, "FOUR"). The eleven Obj
			/// properties each pair with the Code property that has the same suffix.
			/// </summary>
			public CodeLibelle ObjSite
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeSite); }
			}
			public CodeLibelle ObjGroupe
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeGroupe); }
			}
			public CodeLibelle ObjSociete
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeSociete); }
			}
			public CodeLibelle ObjFournisseur
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeFournisseur); }
			}
			public CodeLibelle ObjFabricant
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeFabricant); }
			}
			public CodeLibelle ObjAdrLivraisonIntervention
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeAdrLivraisonIntervention); }
			}
			public CodeLibelle ObjAdrFacturation
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeAdrFacturation); }
			}
			public CodeLibelle ObjAdrReglement
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeAdrReglement); }
			}
			public CodeLibelle ObjAutre
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeAutre); }
			}
			public CodeLibelle ObjClient
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeClient); }
			}
			/// <summary>
			/// A new role needs both a code and an Obj property that uses CL_ROLE_ETAB; otherwise
			/// its code is looked up in another list.
			/// </summary>
			public CodeLibelle ObjCentreProfit
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ROLE_ETAB.Code, CodeCentreProfit); }
			}

            #endregion
		}
	}
    }
}
