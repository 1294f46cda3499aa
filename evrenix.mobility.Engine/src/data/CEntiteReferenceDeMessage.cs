/*
 * Lists the kinds of entity a message can reference, as short code strings, and resolves each one
 * to its CodeLibelle entry through CodeLibelleHelper.GetObject under the class code
 * SCodeClasse.CL_ENTITE_REF_MSG.Code. Every read of an Obj property repeats the lookup, and the
 * instance keeps no state.
 */
namespace data
{
    using dao;

    public partial class Referentiel
    {
    public partial class CCodeLibelle
	{
		public class CEntiteReferenceDeMessage
		{
            #region Constructeur

            internal CEntiteReferenceDeMessage()
			{
			}

            #endregion

            #region Variables

            #endregion

            #region Codes                  

			/// <summary>
			/// These codes have no MSG prefix, unlike those in CEntiteMsgAuto, and are looked up
			/// under a different class. So the same entity, such as intervention (ITV here, MSGITV
			/// there), has a separate entry in each list.
			/// </summary>
			public string CodeIntervention
			{
                get { return "ITV"; }
			}			
			public string CodeArticle
			{
                get { return "ARTICLE"; }
			}			
			public string CodeDemandeIntervention
			{
                get { return "DI"; }
			}			
			public string CodeDemandeAchat
			{
                get { return "DA"; }
			}			
			public string CodeCommandeAchat
			{
                get { return "CMDA"; }
			}			
			public string CodeFactureAchat
			{
                get { return "FCTA"; }
			}			
			public string CodeLivraison
			{
                get { return "BL"; }
			}			
			public string CodeDevis
			{
                get { return "DEVIS"; }
			}			
			public string CodeCommandeVente
			{
                get { return "CMDV"; }
			}

            #endregion

            #region Propriétés

			/// <summary>
			/// Example: ObjDevis calls GetObject(CL_ENTITE_REF_MSG.Code, "DEVIS"). Each of the nine
			/// Obj properties pairs with the Code property that has the same suffix.
			/// </summary>
			public CodeLibelle ObjIntervention
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_MSG.Code, CodeIntervention); }
			}
			public CodeLibelle ObjArticle
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_MSG.Code, CodeArticle); }
			}
			public CodeLibelle ObjDemandeIntervention
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_MSG.Code, CodeDemandeIntervention); }
			}
			public CodeLibelle ObjDemandeAchat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_MSG.Code, CodeDemandeAchat); }
			}
			public CodeLibelle ObjCommandeAchat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_MSG.Code, CodeCommandeAchat); }
			}
			public CodeLibelle ObjFactureAchat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_MSG.Code, CodeFactureAchat); }
			}
			public CodeLibelle ObjLivraison
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_MSG.Code, CodeLivraison); }
			}
			public CodeLibelle ObjDevis
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_MSG.Code, CodeDevis); }
			}
			public CodeLibelle ObjCommandeVente
			{
                // When adding entries, keep the class code as CL_ENTITE_REF_MSG; otherwise the
                // code string is searched in another list.
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_REF_MSG.Code, CodeCommandeVente); }
			}

            #endregion
		}
	}
    }
}
