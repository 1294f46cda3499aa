/*
 * Exposes automatic-message reference entries as typed properties on two nested partial classes of
 * Referentiel.CCodeLibelle. Each Obj property in CEvenementMsgAuto passes
 * SCodeClasse.CL_EVT_MSG_AUTO.Code and the matching Code-prefixed member of its class to
 * CodeLibelleHelper.GetObject, then returns the dao.CodeLibelle that call gives back.
 * CDestinataireMsgAuto defines its Code properties as fixed string literals, and its Obj
 * properties pair those literals with SCodeClasse.CL_DEST_MSG_AUTO.Code in the same way. Every
 * property is expression-bodied, so each read runs the lookup again and nothing here caches a
 * result. Editing a literal changes which entry the matching Obj property resolves.
 */
using dao;
using SQLite;

namespace data
{
    public partial class Referentiel
    {

        public partial class CCodeLibelle
        {


            public partial class CEvenementMsgAuto
            {

                /// DemandeInterventionHistorisee
                public dao.CodeLibelle ObjDemandeInterventionHistorisee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeInterventionHistorisee);

                /// MainOeuvreCreationPrevu
                public dao.CodeLibelle ObjMainOeuvreCreationPrevu => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeMainOeuvreCreationPrevu);

                /// MainOeuvreSuppressionPrevu
                public dao.CodeLibelle ObjMainOeuvreSuppressionPrevu => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeMainOeuvreSuppressionPrevu);

                /// DemandeSortieEnDemande
                public dao.CodeLibelle ObjDemandeSortieEnDemande => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeSortieEnDemande);

                /// DemandeSortieValidee
                public dao.CodeLibelle ObjDemandeSortieValidee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeSortieValidee);

                /// DemandeSortieEnCours
                public dao.CodeLibelle ObjDemandeSortieEnCours => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeSortieEnCours);

                /// DemandeSortieSoldeeServie
                public dao.CodeLibelle ObjDemandeSortieSoldeeServie => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeSortieSoldeeServie);

                /// DemandeSortieSoldeeManuel
                public dao.CodeLibelle ObjDemandeSortieSoldeeManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeSortieSoldeeManuel);

                /// DemandePrixCreee
                public dao.CodeLibelle ObjDemandePrixCreee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandePrixCreee);

                /// DemandePrixEnvoyee
                public dao.CodeLibelle ObjDemandePrixEnvoyee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandePrixEnvoyee);

                /// DemandePrixRetournee
                public dao.CodeLibelle ObjDemandePrixRetournee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandePrixRetournee);

                /// DemandePrixNonRetournee
                public dao.CodeLibelle ObjDemandePrixNonRetournee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandePrixNonRetournee);

                /// DemandeAchatCreee
                public dao.CodeLibelle ObjDemandeAchatCreee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeAchatCreee);

                /// DemandeAchatEnvoyee
                public dao.CodeLibelle ObjDemandeAchatEnvoyee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeAchatEnvoyee);

                /// DemandeAchatValideePartielle
                public dao.CodeLibelle ObjDemandeAchatValideePartielle => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeAchatValideePartielle);

                /// DemandeAchatValidee
                public dao.CodeLibelle ObjDemandeAchatValidee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeAchatValidee);

                /// DemandeAchatPriseEnCompte
                public dao.CodeLibelle ObjDemandeAchatPriseEnCompte => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeAchatPriseEnCompte);

                /// DemandeAchatEnCommande
                public dao.CodeLibelle ObjDemandeAchatEnCommande => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeAchatEnCommande);

                /// DemandeAchatSoldeeReceptionnee
                public dao.CodeLibelle ObjDemandeAchatSoldeeReceptionnee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeAchatSoldeeReceptionnee);

                /// DemandeAchatSoldeeManuel
                public dao.CodeLibelle ObjDemandeAchatSoldeeManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDemandeAchatSoldeeManuel);

                /// CommandeAchatCreee
                public dao.CodeLibelle ObjCommandeAchatCreee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeAchatCreee);

                /// CommandeAchatSignee
                public dao.CodeLibelle ObjCommandeAchatSignee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeAchatSignee);

                /// CommandeAchatAttenteAR
                public dao.CodeLibelle ObjCommandeAchatAttenteAR => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeAchatAttenteAR);

                /// CommandeAchatEnCours
                public dao.CodeLibelle ObjCommandeAchatEnCours => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeAchatEnCours);

                /// CommandeAchatSoldeeReceptionnee
                public dao.CodeLibelle ObjCommandeAchatSoldeeReceptionnee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeAchatSoldeeReceptionnee);

                /// CommandeAchatSoldeeManuel
                public dao.CodeLibelle ObjCommandeAchatSoldeeManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeAchatSoldeeManuel);

                /// LigneCommandeAchatNonReceptionnee
                public dao.CodeLibelle ObjLigneCommandeAchatNonReceptionnee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneCommandeAchatNonReceptionnee);

                /// LigneCommandeAchatSoldeeReceptionnee
                public dao.CodeLibelle ObjLigneCommandeAchatSoldeeReceptionnee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneCommandeAchatSoldeeReceptionnee);

                /// LigneCommandeAchatSoldeeManuel
                public dao.CodeLibelle ObjLigneCommandeAchatSoldeeManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneCommandeAchatSoldeeManuel);

                /// LivraisonAchatCreee
                public dao.CodeLibelle ObjLivraisonAchatCreee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLivraisonAchatCreee);

                /// LivraisonAchatValidee
                public dao.CodeLibelle ObjLivraisonAchatValidee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLivraisonAchatValidee);

                /// LivraisonAchatSoldeeFacturee
                public dao.CodeLibelle ObjLivraisonAchatSoldeeFacturee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLivraisonAchatSoldeeFacturee);

                /// LivraisonAchatSoldeeManuel
                public dao.CodeLibelle ObjLivraisonAchatSoldeeManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLivraisonAchatSoldeeManuel);

                /// LigneLivraisonAchatCreee
                public dao.CodeLibelle ObjLigneLivraisonAchatCreee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneLivraisonAchatCreee);

                /// LigneLivraisonAchatValidee
                public dao.CodeLibelle ObjLigneLivraisonAchatValidee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneLivraisonAchatValidee);

                /// LigneLivraisonAchatBloquee
                public dao.CodeLibelle ObjLigneLivraisonAchatBloquee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneLivraisonAchatBloquee);

                /// LigneLivraisonAchatSoldeeFacturee
                public dao.CodeLibelle ObjLigneLivraisonAchatSoldeeFacturee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneLivraisonAchatSoldeeFacturee);

                /// LigneLivraisonAchatSoldeeManuel
                public dao.CodeLibelle ObjLigneLivraisonAchatSoldeeManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneLivraisonAchatSoldeeManuel);

                /// FactureAchatCreee
                public dao.CodeLibelle ObjFactureAchatCreee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeFactureAchatCreee);

                /// FactureAchatEnAnomalie
                public dao.CodeLibelle ObjFactureAchatEnAnomalie => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeFactureAchatEnAnomalie);

                /// FactureAchatLiberee
                public dao.CodeLibelle ObjFactureAchatLiberee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeFactureAchatLiberee);

                /// FactureAchatBonAPayer
                public dao.CodeLibelle ObjFactureAchatBonAPayer => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeFactureAchatBonAPayer);

                /// FactureAchatValidee
                public dao.CodeLibelle ObjFactureAchatValidee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeFactureAchatValidee);

                /// FactureAchatPayee
                public dao.CodeLibelle ObjFactureAchatPayee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeFactureAchatPayee);

                /// DevisCree
                public dao.CodeLibelle ObjDevisCree => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDevisCree);

                /// DevisEnvoye
                public dao.CodeLibelle ObjDevisEnvoye => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDevisEnvoye);

                /// DevisAccepte
                public dao.CodeLibelle ObjDevisAccepte => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDevisAccepte);

                /// DevisRefuse
                public dao.CodeLibelle ObjDevisRefuse => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDevisRefuse);

                /// DevisRemplace
                public dao.CodeLibelle ObjDevisRemplace => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDevisRemplace);

                /// DevisCommandePartielle
                public dao.CodeLibelle ObjDevisCommandePartielle => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDevisCommandePartielle);

                /// DevisCommandePartielleSolde
                public dao.CodeLibelle ObjDevisCommandePartielleSolde => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDevisCommandePartielleSolde);

                /// DevisCommandeTotale
                public dao.CodeLibelle ObjDevisCommandeTotale => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeDevisCommandeTotale);

                /// ligneDevisCree
                public dao.CodeLibelle ObjligneDevisCree => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneDevisCree);

                /// ligneDevisCommande
                public dao.CodeLibelle ObjligneDevisCommande => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneDevisCommande);

                /// ligneDevisNonCommande
                public dao.CodeLibelle ObjligneDevisNonCommande => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneDevisNonCommande);

                /// ligneDevisCommandePartielle
                public dao.CodeLibelle ObjligneDevisCommandePartielle => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneDevisCommandePartielle);

                /// CommandeVenteCreee
                public dao.CodeLibelle ObjCommandeVenteCreee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeVenteCreee);

                /// CommandeVenteAREnvoye
                public dao.CodeLibelle ObjCommandeVenteAREnvoye => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeVenteAREnvoye);

                /// CommandeVenteEnCours
                public dao.CodeLibelle ObjCommandeVenteEnCours => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeVenteEnCours);

                /// CommandeVenteSoldeeReceptionnee
                public dao.CodeLibelle ObjCommandeVenteSoldeeReceptionnee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeVenteSoldeeReceptionnee);

                /// CommandeVenteSoldeeManuel
                public dao.CodeLibelle ObjCommandeVenteSoldeeManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeCommandeVenteSoldeeManuel);

                /// LigneCommandeVenteNonReceptionnee
                public dao.CodeLibelle ObjLigneCommandeVenteNonReceptionnee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneCommandeVenteNonReceptionnee);

                /// LigneCommandeVenteSoldeeReceptionnee
                public dao.CodeLibelle ObjLigneCommandeVenteSoldeeReceptionnee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneCommandeVenteSoldeeReceptionnee);

                /// LigneCommandeVenteSoldeeManuel
                public dao.CodeLibelle ObjLigneCommandeVenteSoldeeManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLigneCommandeVenteSoldeeManuel);

                /// LivraisonVenteCreee
                public dao.CodeLibelle ObjLivraisonVenteCreee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLivraisonVenteCreee);

                /// LivraisonVenteValidee
                public dao.CodeLibelle ObjLivraisonVenteValidee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLivraisonVenteValidee);

                /// LivraisonVenteSoldeeManuel
                public dao.CodeLibelle ObjLivraisonVenteSoldeeManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLivraisonVenteSoldeeManuel);

                /// LivraisonVenteFacturee
                public dao.CodeLibelle ObjLivraisonVenteFacturee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLivraisonVenteFacturee);

                /// LivraisonVenteFactureePartiel
                public dao.CodeLibelle ObjLivraisonVenteFactureePartiel => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeLivraisonVenteFactureePartiel);

                /// FactureVenteCreee
                public dao.CodeLibelle ObjFactureVenteCreee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeFactureVenteCreee);

                /// FactureVenteValidee
                public dao.CodeLibelle ObjFactureVenteValidee => CodeLibelleHelper.GetObject(SCodeClasse.CL_EVT_MSG_AUTO.Code, CodeFactureVenteValidee);

            }


            public partial class CDestinataireMsgAuto
            {

                /// <summary>
                /// This internal constructor replaces the implicit public one, so only code in the
                /// same assembly can create an instance. The body is empty because the class keeps
                /// no per-instance state. Each member computes its value when read, either from a
                /// literal or through a GetObject lookup.
                /// </summary>
                internal CDestinataireMsgAuto()
                {
                }

                // InterventionDemandeur
                public string CodeInterventionDemandeur => "MSGITVDEM";

                /// InterventionResponsable
                public string CodeInterventionResponsable => "MSGITVRESP";

                /// InterventionResponsableSection
                public string CodeInterventionResponsableSection => "MSGITVRSEC";

                /// DemandeInterventionDemandeur
                public string CodeDemandeInterventionDemandeur => "MSGDIDEM";

                /// DemandeInterventionDestinataire
                public string CodeDemandeInterventionDestinataire => "MSGDIDEST";

                /// DemandeInterventionResponsableSection
                public string CodeDemandeInterventionResponsableSection => "MSGDIRSEC";

                /// MainOeuvreResponsableContrepartieSection
                public string CodeMainOeuvreResponsableContrepartieSection => "MSGMORCSEC";

                /// MainOeuvreResponsableSection
                public string CodeMainOeuvreResponsableSection => "MSGMORSEC";

                /// MainOeuvreImputationPersonne
                public string CodeMainOeuvreImputationPersonne => "MSGMOPERS";

                /// MainOeuvreContrepartiePersonne
                public string CodeMainOeuvreContrepartiePersonne => "MSGMOCPERS";

                /// MainOeuvreInterventionDemandeur
                public string CodeMainOeuvreInterventionDemandeur => "MSGMOITDEM";

                /// MainOeuvreInterventionResponsable
                public string CodeMainOeuvreInterventionResponsable => "MSGMOITRSP";

                /// DemandeSortieImputationPersonne
                public string CodeDemandeSortieImputationPersonne => "MSGDSMPERS";

                /// DemandeSortieResponsableSection
                public string CodeDemandeSortieResponsableSection => "MSGDSMRSEC";

                /// DemandePrixDemandeur
                public string CodeDemandePrixDemandeur => "MSGDPDEM";

                /// DemandeAchatAcheteur
                public string CodeDemandeAchatAcheteur => "MSGDAACH";

                /// DemandeAchatImputationPersonne
                public string CodeDemandeAchatImputationPersonne => "MSGDAPERS";

                /// DemandeAchatResponsableSection
                public string CodeDemandeAchatResponsableSection => "MSGDARSEC";

                /// CommandeAchatInterlocuteur
                public string CodeCommandeAchatInterlocuteur => "MSGCMDAINT";

                /// CommandeAchatAcheteur
                public string CodeCommandeAchatAcheteur => "MSGCMDAACH";

                /// CommandeAchatSignataire
                public string CodeCommandeAchatSignataire => "MSGCMDASIG";

                /// LigneCommandeAchatCommandeInterlocuteur
                public string CodeLigneCommandeAchatCommandeInterlocuteur => "MSGLCMDACI";

                /// LigneCommandeAchatCommandeAcheteur
                public string CodeLigneCommandeAchatCommandeAcheteur => "MSGLCMDACA";

                /// LigneCommandeAchatCommandeSignataire
                public string CodeLigneCommandeAchatCommandeSignataire => "MSGLCMDACS";

                /// LigneCommandeAchatImputationPersonne
                public string CodeLigneCommandeAchatImputationPersonne => "MSGLCMDADP";

                /// LivraisonAchatReceptionneur
                public string CodeLivraisonAchatReceptionneur => "MSGLIVAREC";

                /// LigneLivraisonAchatImputationPersonne
                public string CodeLigneLivraisonAchatImputationPersonne => "MSGLLIVAPR";

                /// LigneLivraisonAchatControleurQualite
                public string CodeLigneLivraisonAchatControleurQualite => "MSGLLIVACQ";

                /// LigneLivraisonAchatCommandeInterlocuteur
                public string CodeLigneLivraisonAchatCommandeInterlocuteur => "MSGLLIVACI";

                /// LigneLivraisonAchatCommandeAcheteur
                public string CodeLigneLivraisonAchatCommandeAcheteur => "MSGLLIVACA";

                /// LigneLivraisonAchatCommandeSignataire
                public string CodeLigneLivraisonAchatCommandeSignataire => "MSGLLIVACS";

                /// FactureAchatCreateur
                public string CodeFactureAchatCreateur => "MSGFCTACRE";

                /// DevisVendeur
                public string CodeDevisVendeur => "MSGDEVVEND";

                /// DevisInterlocuteur
                public string CodeDevisInterlocuteur => "MSGDEVCONT";

                /// LigneDevisVendeurDevis
                public string CodeLigneDevisVendeurDevis => "MSGLDEVVD";

                /// LigneDevisInterlocuteurDevis
                public string CodeLigneDevisInterlocuteurDevis => "MSGLDEVCD";

                /// CommandeVenteCommercial
                public string CodeCommandeVenteCommercial => "MSGCMDVCOM";

                /// CommandeVenteRespAffaire
                public string CodeCommandeVenteRespAffaire => "MSGCMDVRA";

                /// CommandeVenteInterlocuteurCommercial
                public string CodeCommandeVenteInterlocuteurCommercial => "MSGCMDVIC";

                /// CommandeVenteInterlocuteurTechnique
                public string CodeCommandeVenteInterlocuteurTechnique => "MSGCMDVIT";

                /// LigneCommandeVenteRespSection
                public string CodeLigneCommandeVenteRespSection => "MSGLCMDVRESSEC";

                /// LigneCommandeVenteCommandeCommercial
                public string CodeLigneCommandeVenteCommandeCommercial => "MSGLCMDVCOM";

                /// LigneCommandeVenteCommandeRespAffaire
                public string CodeLigneCommandeVenteCommandeRespAffaire => "MSGLCMDVRA";

                /// LigneCommandeVenteCommandeInterlocuteurAchat
                public string CodeLigneCommandeVenteCommandeInterlocuteurAchat => "MSGLCMDVIC";

                /// LigneCommandeVenteCommandeInterlocuteurTechnique
                public string CodeLigneCommandeVenteCommandeInterlocuteurTechnique => "MSGLCMDVIT";

                /// LivraisonVenteRespAffaire
                public string CodeLivraisonVenteRespAffaire => "MSGLIVVRA";

                /// LivraisonVenteRespGeneralAffaire
                public string CodeLivraisonVenteRespGeneralAffaire => "MSGLIVVRGA";

                /// FactureVenteRespAffaire
                public string CodeFactureVenteRespAffaire => "MSGFCTVRA";

                /// FactureVenteRespGeneralAffaire
                public string CodeFactureVenteRespGeneralAffaire => "MSGFCTVRGA";

                /// InterventionDemandeur
                public dao.CodeLibelle ObjInterventionDemandeur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeInterventionDemandeur);

                /// InterventionResponsable
                public dao.CodeLibelle ObjInterventionResponsable => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeInterventionResponsable);

                /// InterventionResponsableSection
                public dao.CodeLibelle ObjInterventionResponsableSection => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeInterventionResponsableSection);

                /// DemandeInterventionDemandeur
                public dao.CodeLibelle ObjDemandeInterventionDemandeur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeDemandeInterventionDemandeur);

                /// DemandeInterventionDestinataire
                public dao.CodeLibelle ObjDemandeInterventionDestinataire => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeDemandeInterventionDestinataire);

                /// DemandeInterventionResponsableSection
                public dao.CodeLibelle ObjDemandeInterventionResponsableSection => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeDemandeInterventionResponsableSection);

                /// MainOeuvreResponsableContrepartieSection
                public dao.CodeLibelle ObjMainOeuvreResponsableContrepartieSection => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeMainOeuvreResponsableContrepartieSection);

                /// MainOeuvreResponsableSection
                public dao.CodeLibelle ObjMainOeuvreResponsableSection => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeMainOeuvreResponsableSection);

                /// MainOeuvreImputationPersonne
                public dao.CodeLibelle ObjMainOeuvreImputationPersonne => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeMainOeuvreImputationPersonne);

                /// MainOeuvreContrepartiePersonne
                public dao.CodeLibelle ObjMainOeuvreContrepartiePersonne => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeMainOeuvreContrepartiePersonne);

                /// MainOeuvreInterventionDemandeur
                public dao.CodeLibelle ObjMainOeuvreInterventionDemandeur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeMainOeuvreInterventionDemandeur);

                /// MainOeuvreInterventionResponsable
                public dao.CodeLibelle ObjMainOeuvreInterventionResponsable => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeMainOeuvreInterventionResponsable);

                /// DemandeSortieImputationPersonne
                public dao.CodeLibelle ObjDemandeSortieImputationPersonne => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeDemandeSortieImputationPersonne);

                /// DemandeSortieResponsableSection
                public dao.CodeLibelle ObjDemandeSortieResponsableSection => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeDemandeSortieResponsableSection);

                /// DemandePrixDemandeur
                public dao.CodeLibelle ObjDemandePrixDemandeur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeDemandePrixDemandeur);

                /// DemandeAchatAcheteur
                public dao.CodeLibelle ObjDemandeAchatAcheteur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeDemandeAchatAcheteur);

                /// DemandeAchatImputationPersonne
                public dao.CodeLibelle ObjDemandeAchatImputationPersonne => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeDemandeAchatImputationPersonne);

                /// DemandeAchatResponsableSection
                public dao.CodeLibelle ObjDemandeAchatResponsableSection => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeDemandeAchatResponsableSection);

                /// CommandeAchatInterlocuteur
                public dao.CodeLibelle ObjCommandeAchatInterlocuteur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeCommandeAchatInterlocuteur);

                /// CommandeAchatAcheteur
                public dao.CodeLibelle ObjCommandeAchatAcheteur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeCommandeAchatAcheteur);

                /// CommandeAchatSignataire
                public dao.CodeLibelle ObjCommandeAchatSignataire => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeCommandeAchatSignataire);

                /// LigneCommandeAchatCommandeInterlocuteur
                public dao.CodeLibelle ObjLigneCommandeAchatCommandeInterlocuteur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeLigneCommandeAchatCommandeInterlocuteur);

                /// LigneCommandeAchatCommandeAcheteur
                public dao.CodeLibelle ObjLigneCommandeAchatCommandeAcheteur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeLigneCommandeAchatCommandeAcheteur);

                /// LigneCommandeAchatCommandeSignataire
                public dao.CodeLibelle ObjLigneCommandeAchatCommandeSignataire => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeLigneCommandeAchatCommandeSignataire);

                /// LigneCommandeAchatImputationPersonne
                public dao.CodeLibelle ObjLigneCommandeAchatImputationPersonne => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeLigneCommandeAchatImputationPersonne);

                /// LivraisonAchatReceptionneur
                public dao.CodeLibelle ObjLivraisonAchatReceptionneur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeLivraisonAchatReceptionneur);

                /// LigneLivraisonAchatImputationPersonne
                public dao.CodeLibelle ObjLigneLivraisonAchatImputationPersonne => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeLigneLivraisonAchatImputationPersonne);

                /// LigneLivraisonAchatControleurQualite
                public dao.CodeLibelle ObjLigneLivraisonAchatControleurQualite => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeLigneLivraisonAchatControleurQualite);

                /// LigneLivraisonAchatCommandeInterlocuteur
                public dao.CodeLibelle ObjLigneLivraisonAchatCommandeInterlocuteur => CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, CodeLigneLivraisonAchatCommandeInterlocuteur);
            }

        }

    }

}
