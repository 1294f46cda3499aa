/*
 * Names the kinds of entity that automatic messages can concern, as fixed code strings, and turns
 * each code into its CodeLibelle reference entry. Each Obj property passes the class code
 * SCodeClasse.CL_ENTITE_MSG_AUTO.Code and the string of its matching Code property to
 * CodeLibelleHelper.GetObject, so that pair of strings is the lookup key. Nothing is cached on the
 * instance, so every read of an Obj property does a fresh lookup. The class holds no state, so any
 * instance behaves like any other.
 */
namespace data
{
    using dao;

    public partial class Referentiel
    {
    public partial class CCodeLibelle
    {
        public class CEntiteMsgAuto
        {
            #region Constructeur

            /// <summary>
            /// Being internal, the constructor lets only this assembly create instances.
            /// </summary>
            internal CEntiteMsgAuto()
			{
			}

            #endregion
			
            #region Codes

			/// <summary>
			/// GetObject matches the literal, not the property name, so editing a string changes
			/// which entry the paired Obj property resolves. Each code is MSG followed by an entity
			/// stem, and CEvenementMsgAuto builds most of its event codes on these stems, for
			/// example MSGDA here and MSGDAVALD there.
			/// </summary>
			public string CodeIntervention
			{
                get { return "MSGITV"; }
			}			
			public string CodeDemandeIntervention
			{
                get { return "MSGDI"; }
			}			
			public string CodeMainOeuvre
			{
                get { return "MSGMO"; }
			}			
			public string CodeDemandeSortie
			{
                get { return "MSGDSM"; }
			}			
			public string CodeDemandePrix
			{
                get { return "MSGDP"; }
			}			
			public string CodeDemandeAchat
			{
                get { return "MSGDA"; }
			}			
			public string CodeCommandeAchat
			{
                get { return "MSGCMDA"; }
			}			
			public string CodeLigneCommandeAchat
			{
                get { return "MSGLCMDA"; }
			}			
			public string CodeLivraisonAchat
			{
                get { return "MSGLIVA"; }
			}			
			public string CodeLigneLivraisonAchat
			{
                get { return "MSGLLIVA"; }
			}			
			public string CodeFactureAchat
			{
                get { return "MSGFCTA"; }
			}			
			public string CodeDevis
			{
                get { return "MSGDEVIS"; }
			}			
			public string CodeLigneDevis
			{
                get { return "MSGLDEVIS"; }
			}			
			public string CodeCommandeVente
			{
                get { return "MSGCMDV"; }
			}			
			public string CodeLigneCommandeVente
			{
                get { return "MSGLCMDV"; }
			}			
			public string CodeLivraisonVente
			{
                get { return "MSGLIVV"; }
			}			
			public string CodeFactureVente
			{
                get { return "MSGFCTV"; }
			}

            #endregion

            #region Propriétés

			/// <summary>
			/// Example: reading ObjIntervention calls GetObject(CL_ENTITE_MSG_AUTO.Code, "MSGITV").
			/// The 17 Obj properties pair one for one with the 17 Code properties above, so a new
			/// entity needs both a Code property and an Obj property that uses this class code.
			/// </summary>
			public CodeLibelle ObjIntervention
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeIntervention); }
			}
			public CodeLibelle ObjDemandeIntervention
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeDemandeIntervention); }
			}
			public CodeLibelle ObjMainOeuvre
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeMainOeuvre); }
			}
			public CodeLibelle ObjDemandeSortie
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeDemandeSortie); }
			}
			public CodeLibelle ObjDemandePrix
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeDemandePrix); }
			}
			public CodeLibelle ObjDemandeAchat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeDemandeAchat); }
			}
			public CodeLibelle ObjCommandeAchat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeCommandeAchat); }
			}
			public CodeLibelle ObjLigneCommandeAchat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeLigneCommandeAchat); }
			}
			public CodeLibelle ObjLivraisonAchat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeLivraisonAchat); }
			}
			public CodeLibelle ObjLigneLivraisonAchat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeLigneLivraisonAchat); }
			}
			public CodeLibelle ObjFactureAchat
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeFactureAchat); }
			}
			public CodeLibelle ObjDevis
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeDevis); }
			}
			public CodeLibelle ObjLigneDevis
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeLigneDevis); }
			}
			public CodeLibelle ObjCommandeVente
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeCommandeVente); }
			}
			public CodeLibelle ObjLigneCommandeVente
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeLigneCommandeVente); }
			}
			public CodeLibelle ObjLivraisonVente
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeLivraisonVente); }
			}
			/// <summary>
			/// The class code must stay CL_ENTITE_MSG_AUTO in every getter here; with another class
			/// the same code string would be searched in a different list.
			/// </summary>
			public CodeLibelle ObjFactureVente
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_MSG_AUTO.Code, CodeFactureVente); }
			}

            #endregion
        }
    }
    }
}
