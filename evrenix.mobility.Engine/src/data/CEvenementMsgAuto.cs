/*
 * Names the status events that can trigger automatic messages, with one fixed code string per
 * entity and state, and resolves some of them into CodeLibelle entries. Most event codes are an
 * entity stem from CEntiteMsgAuto followed by a state suffix. The Obj properties pass
 * SCodeClasse.CL_EVT_MSG_AUTO.Code and the matching code to CodeLibelleHelper.GetObject, and they
 * exist only for intervention and demande intervention events. Nothing is cached, so each read
 * repeats the lookup, and the instance holds no state.
 */
namespace data
{
    using dao;

    public partial class Referentiel
    {
    public partial class CCodeLibelle
    {
        public partial class CEvenementMsgAuto
        {
            #region Constructeur

            /// <summary>
            /// Being internal, the constructor lets only this assembly create instances.
            /// </summary>
            internal CEvenementMsgAuto()
			{
			}

            #endregion

            #region Variables

            #endregion

            #region Codes
			
			/// <summary>
			/// Intervention events are the MSGITV stem of CEntiteMsgAuto.CodeIntervention plus a
			/// state suffix, for example MSGITV + TERM = MSGITVTERM for CodeInterventionTerminee.
			/// Codes in this class run from 8 characters (MSGDIENV) to 15 (MSGDEVCPARTSOLD), so
			/// anything that stores or compares them must not assume a fixed length.
			/// </summary>
			public string CodeInterventionAFaire
			{
                get { return "MSGITVAFR"; }
			}			
			public string CodeInterventionPreparee
			{
                get { return "MSGITVPREP"; }
			}			
			public string CodeInterventionEnCours
			{
                get { return "MSGITVECRS"; }
			}			
			public string CodeInterventionAbandonnee
			{
                get { return "MSGITVABD"; }
			}			
			public string CodeInterventionTerminee
			{
                get { return "MSGITVTERM"; }
			}			
			public string CodeInterventionHistorisee
			{
                get { return "MSGITVHIST"; }
			}			
			/// <summary>
			/// Demande intervention events use the MSGDI stem; nine are listed here, from
			/// MSGDICREEE to MSGDIHISTO.
			/// </summary>
			public string CodeDemandeInterventionCreee
			{
                get { return "MSGDICREEE"; }
			}			
			public string CodeDemandeInterventionEnvoyee
			{
                get { return "MSGDIENV"; }
			}			
			public string CodeDemandeInterventionAValider
			{
                get { return "MSGDIAVALD"; }
			}			
			public string CodeDemandeInterventionValidee
			{
                get { return "MSGDIVALD"; }
			}			
			public string CodeDemandeInterventionPriseEnCompte
			{
                get { return "MSGDIPECPT"; }
			}			
			public string CodeDemandeInterventionRefusee
			{
                get { return "MSGDIREFUS"; }
			}			
			public string CodeDemandeInterventionEnCours
			{
                get { return "MSGDIECRS"; }
			}			
			public string CodeDemandeInterventionTerminee
			{
                get { return "MSGDITERM"; }
			}			
			public string CodeDemandeInterventionHistorisee
			{
                get { return "MSGDIHISTO"; }
			}			
			/// <summary>
			/// Main oeuvre events reuse MSGMO from CEntiteMsgAuto.CodeMainOeuvre, for example MSGMO
			/// + SUPP = MSGMOSUPP.
			/// </summary>
			public string CodeMainOeuvreCreationPrevu
			{
                get { return "MSGMOCREEE"; }
			}			
			public string CodeMainOeuvreSuppressionPrevu
			{
                get { return "MSGMOSUPP"; }
			}			
			/// <summary>
			/// Demande sortie events use MSGDSM, the stem of CEntiteMsgAuto.CodeDemandeSortie. The
			/// two soldee variants differ only in their last letter (MSGDSMSLDS for Servie,
			/// MSGDSMSLDM for Manuel), so a one-character slip swaps them.
			/// </summary>
			public string CodeDemandeSortieEnDemande
			{
                get { return "MSGDSMEDEM"; }
			}			
			public string CodeDemandeSortieValidee
			{
                get { return "MSGDSMVALD"; }
			}			
			public string CodeDemandeSortieEnCours
			{
                get { return "MSGDSMECRS"; }
			}			
			public string CodeDemandeSortieSoldeeServie
			{
                get { return "MSGDSMSLDS"; }
			}			
			public string CodeDemandeSortieSoldeeManuel
			{
                get { return "MSGDSMSLDM"; }
			}			
			/// <summary>
			/// Demande prix events use the MSGDP stem, for example MSGDP + NRET = MSGDPNRET for
			/// CodeDemandePrixNonRetournee, next to MSGDPRET for the returned case.
			/// </summary>
			public string CodeDemandePrixCreee
			{
                get { return "MSGDPCREEE"; }
			}			
			public string CodeDemandePrixEnvoyee
			{
                get { return "MSGDPENV"; }
			}			
			public string CodeDemandePrixRetournee
			{
                get { return "MSGDPRET"; }
			}			
			public string CodeDemandePrixNonRetournee
			{
                get { return "MSGDPNRET"; }
			}			
			/// <summary>
			/// Demande achat events use MSGDA. CodeDemandeAchatValideePartielle (MSGDAVALDP)
			/// extends CodeDemandeAchatValidee (MSGDAVALD) by one letter, so a prefix test on
			/// MSGDAVALD would match both.
			/// </summary>
			public string CodeDemandeAchatCreee
			{
                get { return "MSGDACREEE"; }
			}			
			public string CodeDemandeAchatEnvoyee
			{
                get { return "MSGDAENV"; }
			}			
			public string CodeDemandeAchatValideePartielle
			{
                get { return "MSGDAVALDP"; }
			}			
			public string CodeDemandeAchatValidee
			{
                get { return "MSGDAVALD"; }
			}			
			public string CodeDemandeAchatPriseEnCompte
			{
                get { return "MSGDAPECPT"; }
			}			
			public string CodeDemandeAchatEnCommande
			{
                get { return "MSGDAECMD"; }
			}			
			public string CodeDemandeAchatSoldeeReceptionnee
			{
                get { return "MSGDASLDR"; }
			}			
			public string CodeDemandeAchatSoldeeManuel
			{
                get { return "MSGDASLDM"; }
			}			
			/// <summary>
			/// Commande achat events use MSGCMDA and their line events use MSGLCMDA. Since MSGLCMDA
			/// does not start with MSGCMDA, a prefix test keeps order events apart from line
			/// events.
			/// </summary>
			public string CodeCommandeAchatCreee
			{
                get { return "MSGCMDACRE"; }
			}			
			public string CodeCommandeAchatSignee
			{
                get { return "MSGCMDASIG"; }
			}			
			public string CodeCommandeAchatAttenteAR
			{
                get { return "MSGCMDAAAR"; }
			}			
			public string CodeCommandeAchatEnCours
			{
                get { return "MSGCMDAECR"; }
			}			
			public string CodeCommandeAchatSoldeeReceptionnee
			{
                get { return "MSGCMDASDR"; }
			}			
			public string CodeCommandeAchatSoldeeManuel
			{
                get { return "MSGCMDASDM"; }
			}			
			public string CodeLigneCommandeAchatNonReceptionnee
			{
                get { return "MSGLCMDANR"; }
			}			
			public string CodeLigneCommandeAchatSoldeeReceptionnee
			{
                get { return "MSGLCMDASR"; }
			}			
			public string CodeLigneCommandeAchatSoldeeManuel
			{
                get { return "MSGLCMDASM"; }
			}			
			/// <summary>
			/// Livraison achat events (MSGLIVA) and their line events (MSGLLIVA) follow the same
			/// stem-plus-suffix pattern; the line set adds a bloquee state, MSGLLIVABQ.
			/// </summary>
			public string CodeLivraisonAchatCreee
			{
                get { return "MSGLIVACRE"; }
			}			
			public string CodeLivraisonAchatValidee
			{
                get { return "MSGLIVAVAL"; }
			}			
			public string CodeLivraisonAchatSoldeeFacturee
			{
                get { return "MSGLIVASDF"; }
			}			
			public string CodeLivraisonAchatSoldeeManuel
			{
                get { return "MSGLIVASDM"; }
			}			
			public string CodeLigneLivraisonAchatCreee
			{
                get { return "MSGLLIVACR"; }
			}			
			public string CodeLigneLivraisonAchatValidee
			{
                get { return "MSGLLIVAVA"; }
			}			
			public string CodeLigneLivraisonAchatBloquee
			{
                get { return "MSGLLIVABQ"; }
			}			
			public string CodeLigneLivraisonAchatSoldeeFacturee
			{
                get { return "MSGLLIVASF"; }
			}			
			public string CodeLigneLivraisonAchatSoldeeManuel
			{
                get { return "MSGLLIVASM"; }
			}			
			/// <summary>
			/// Facture achat events use MSGFCTA with a three-letter suffix each, for example
			/// MSGFCTA + BAP = MSGFCTABAP for CodeFactureAchatBonAPayer.
			/// </summary>
			public string CodeFactureAchatCreee
			{
                get { return "MSGFCTACRE"; }
			}			
			public string CodeFactureAchatEnAnomalie
			{
                get { return "MSGFCTAANO"; }
			}			
			public string CodeFactureAchatLiberee
			{
                get { return "MSGFCTALIB"; }
			}			
			public string CodeFactureAchatBonAPayer
			{
                get { return "MSGFCTABAP"; }
			}			
			public string CodeFactureAchatValidee
			{
                get { return "MSGFCTAVLD"; }
			}			
			public string CodeFactureAchatPayee
			{
                get { return "MSGFCTAPAY"; }
			}			
			/// <summary>
			/// Devis events use the stem MSGDEV and their line events MSGLDEV, not the full entity
			/// codes MSGDEVIS and MSGLDEVIS of CEntiteMsgAuto, so the full entity code cannot serve
			/// as their prefix. CodeDevisCommandePartielleSolde (MSGDEVCPARTSOLD) itself begins
			/// with CodeDevisCommandePartielle (MSGDEVCPART).
			/// </summary>
			public string CodeDevisCree
			{
                get { return "MSGDEVCREE"; }
			}			
			public string CodeDevisEnvoye
			{
                get { return "MSGDEVENV"; }
			}			
			public string CodeDevisAccepte
			{
                get { return "MSGDEVACCE"; }
			}			
			public string CodeDevisRefuse
			{
                get { return "MSGDEVREFU"; }
			}			
			public string CodeDevisRemplace
			{
                get { return "MSGDEVREMPL"; }
			}			
			public string CodeDevisCommandePartielle
			{
                get { return "MSGDEVCPART"; }
			}			
			public string CodeDevisCommandePartielleSolde
			{
                get { return "MSGDEVCPARTSOLD"; }
			}			
			public string CodeDevisCommandeTotale
			{
                get { return "MSGDEVCTOT"; }
			}			
			public string CodeLigneDevisCree
			{
                get { return "MSGLDEVCREE"; }
			}			
			public string CodeLigneDevisCommande
			{
                get { return "MSGLDEVCMD"; }
			}			
			public string CodeLigneDevisNonCommande
			{
                get { return "MSGLDEVNC"; }
			}			
			public string CodeLigneDevisCommandePartielle
			{
                get { return "MSGLDEVCP"; }
			}			
			/// <summary>
			/// Commande vente events mirror the purchase ones with MSGCMDV and MSGLCMDV, for
			/// example MSGCMDV + SDM = MSGCMDVSDM for CodeCommandeVenteSoldeeManuel.
			/// </summary>
			public string CodeCommandeVenteCreee
			{
                get { return "MSGCMDVCRE"; }
			}			
			public string CodeCommandeVenteAREnvoye
			{
                get { return "MSGCMDVARE"; }
			}			
			public string CodeCommandeVenteEnCours
			{
                get { return "MSGCMDVECR"; }
			}			
			public string CodeCommandeVenteSoldeeReceptionnee
			{
                get { return "MSGCMDVSDR"; }
			}			
			public string CodeCommandeVenteSoldeeManuel
			{
                get { return "MSGCMDVSDM"; }
			}			
			public string CodeLigneCommandeVenteNonReceptionnee
			{
                get { return "MSGLCMDVNR"; }
			}			
			public string CodeLigneCommandeVenteSoldeeReceptionnee
			{
                get { return "MSGLCMDVSR"; }
			}			
			public string CodeLigneCommandeVenteSoldeeManuel
			{
                get { return "MSGLCMDVSM"; }
			}			
			/// <summary>
			/// Livraison vente events use MSGLIVV. MSGLIVVFACTP is MSGLIVVFACT plus a trailing P,
			/// so only an exact comparison tells the partial case apart.
			/// </summary>
			public string CodeLivraisonVenteCreee
			{
                get { return "MSGLIVVCRE"; }
			}			
			public string CodeLivraisonVenteValidee
			{
                get { return "MSGLIVVVAL"; }
			}			
			public string CodeLivraisonVenteSoldeeManuel
			{
                get { return "MSGLIVVSDM"; }
			}			
			public string CodeLivraisonVenteFacturee
			{
                get { return "MSGLIVVFACT"; }
			}			
			public string CodeLivraisonVenteFactureePartiel
			{
                get { return "MSGLIVVFACTP"; }
			}			
			/// <summary>
			/// Facture vente has two events here, creee and validee, both on the MSGFCTV stem.
			/// </summary>
			public string CodeFactureVenteCreee
			{
                get { return "MSGFCTVCRE"; }
			}			
			public string CodeFactureVenteValidee
			{
                get { return "MSGFCTVVLD"; }
			}

            #endregion

            #region Propriétés

			/// <summary>
			/// Example: ObjInterventionAFaire calls GetObject(CL_EVT_MSG_AUTO.Code, "MSGITVAFR").
			/// Each Obj property below pairs with the Code property that has the same suffix.
			/// </summary>
			public CodeLibelle ObjInterventionAFaire
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeInterventionAFaire); }
			}
			public CodeLibelle ObjInterventionPreparee
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeInterventionPreparee); }
			}
			public CodeLibelle ObjInterventionEnCours
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeInterventionEnCours); }
			}
			public CodeLibelle ObjInterventionAbandonnee
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeInterventionAbandonnee); }
			}
			public CodeLibelle ObjInterventionTerminee
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeInterventionTerminee); }
			}
			public CodeLibelle ObjInterventionHistorisee
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeInterventionHistorisee); }
			}
			public CodeLibelle ObjDemandeInterventionCreee
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeInterventionCreee); }
			}
			public CodeLibelle ObjDemandeInterventionEnvoyee
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeInterventionEnvoyee); }
			}
			public CodeLibelle ObjDemandeInterventionAValider
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeInterventionAValider); }
			}
			public CodeLibelle ObjDemandeInterventionValidee
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeInterventionValidee); }
			}
			public CodeLibelle ObjDemandeInterventionPriseEnCompte
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeInterventionPriseEnCompte); }
			}
			public CodeLibelle ObjDemandeInterventionRefusee
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeInterventionRefusee); }
			}
			public CodeLibelle ObjDemandeInterventionEnCours
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeInterventionEnCours); }
			}
			/// <summary>
			/// The class code must remain CL_EVT_MSG_AUTO. CEntiteMsgAuto uses CL_ENTITE_MSG_AUTO,
			/// so the entity stem MSGDI and the event MSGDITERM live in separate lists.
			/// </summary>
			public CodeLibelle ObjDemandeInterventionTerminee
			{
                get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeInterventionTerminee); }
			}

            #endregion
        }
    }
    }
}
