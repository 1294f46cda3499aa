/*
 * Nested holder classes under Referentiel.CCodeLibelle supply fixed code strings for several
 * reference lists and turn those codes into dao.CodeLibelle records. Each holder ties one
 * SCodeClasse entry, which names the list, to string properties that return item codes; each Obj
 * property passes that list code and one item code to CodeLibelleHelper.GetObject. Nothing is
 * stored: every Code read returns a literal, and every Obj read calls the lookup again, so reading
 * the same Obj property repeatedly makes one lookup per read. Every holder except
 * CDestinataireMsgAuto declares an internal constructor, so code outside this assembly cannot
 * create those holders.
 */
namespace data
{
    using System.Xml.Serialization;

    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using dao;

    

    public partial class Referentiel
    {

        public partial class CCodeLibelle
        {
            #region destinataire
            public partial class CDestinataireMsgAuto
            {
                #region Objet

                /// <summary>
                /// Looks up a recipient in the CL_DEST_MSG_AUTO list. It reads
                /// CodeLigneLivraisonAchatCommandeAcheteur through this at call time, so the result
                /// follows whatever that property returns when the getter runs. No value is kept
                /// between reads.
                /// </summary>
                public dao.CodeLibelle ObjLigneLivraisonAchatCommandeAcheteur
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLigneLivraisonAchatCommandeAcheteur); }
                }

                /// <summary>
                /// Uses the same list as the acheteur property above but passes the signataire
                /// code. If the two Code properties returned the same string, both getters would
                /// make identical GetObject calls.
                /// </summary>
                public dao.CodeLibelle ObjLigneLivraisonAchatCommandeSignataire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLigneLivraisonAchatCommandeSignataire); }
                }

                /// <summary>
                /// The only purchase-invoice recipient in this group. It pairs CL_DEST_MSG_AUTO
                /// with CodeFactureAchatCreateur in the same way as its neighbours.
                /// </summary>
                public dao.CodeLibelle ObjFactureAchatCreateur
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeFactureAchatCreateur); }
                }

                /// <summary>
                /// The quote recipients start here. ObjDevisVendeur and ObjDevisInterlocuteur cover
                /// the quote header, and the two Ligne properties that follow cover quote lines
                /// through separate item codes.
                /// </summary>
                public dao.CodeLibelle ObjDevisVendeur
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeDevisVendeur); }
                }

                public dao.CodeLibelle ObjDevisInterlocuteur
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeDevisInterlocuteur); }
                }

                /// <summary>
                /// Passes CodeLigneDevisVendeurDevis rather than CodeDevisVendeur. The line-level
                /// and header-level vendeur entries therefore go through distinct keys in one list,
                /// even though both name the quote's vendeur.
                /// </summary>
                public dao.CodeLibelle ObjLigneDevisVendeurDevis
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLigneDevisVendeurDevis); }
                }
                public dao.CodeLibelle ObjLigneDevisInterlocuteurDevis
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLigneDevisInterlocuteurDevis); }
                }

                /// <summary>
                /// The sales-order header recipients: Commercial, RespAffaire,
                /// InterlocuteurCommercial and InterlocuteurTechnique. Each one is a separate item
                /// code under CL_DEST_MSG_AUTO.
                /// </summary>
                public dao.CodeLibelle ObjCommandeVenteCommercial
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeCommandeVenteCommercial); }
                }

                public dao.CodeLibelle ObjCommandeVenteRespAffaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeCommandeVenteRespAffaire); }
                }

                public dao.CodeLibelle ObjCommandeVenteInterlocuteurCommercial
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeCommandeVenteInterlocuteurCommercial); }
                }

                public dao.CodeLibelle ObjCommandeVenteInterlocuteurTechnique
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeCommandeVenteInterlocuteurTechnique); }
                }

                /// <summary>
                /// The sales-order line recipients start here. RespSection is line-specific, and
                /// the next four reach the parent order's roles through their own Ligne... codes,
                /// not through the header codes above.
                /// </summary>
                public dao.CodeLibelle ObjLigneCommandeVenteRespSection
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLigneCommandeVenteRespSection); }
                }

                public dao.CodeLibelle ObjLigneCommandeVenteCommandeCommercial
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLigneCommandeVenteCommandeCommercial); }
                }

                public dao.CodeLibelle ObjLigneCommandeVenteCommandeRespAffaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLigneCommandeVenteCommandeRespAffaire); }
                }

                /// <summary>
                /// The line-level role is named InterlocuteurAchat, while the matching header
                /// property is named InterlocuteurCommercial. The two are different item codes, so
                /// a lookup for one never returns the other.
                /// </summary>
                public dao.CodeLibelle ObjLigneCommandeVenteCommandeInterlocuteurAchat
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLigneCommandeVenteCommandeInterlocuteurAchat); }
                }

                public dao.CodeLibelle ObjLigneCommandeVenteCommandeInterlocuteurTechnique
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLigneCommandeVenteCommandeInterlocuteurTechnique); }
                }

                /// <summary>
                /// Sales delivery and sales invoice each expose a RespAffaire and a
                /// RespGeneralAffaire recipient. All four resolve in CL_DEST_MSG_AUTO, each through
                /// its own Code property.
                /// </summary>
                public dao.CodeLibelle ObjLivraisonVenteRespAffaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLivraisonVenteRespAffaire); }
                }
                public dao.CodeLibelle ObjLivraisonVenteRespGeneralAffaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeLivraisonVenteRespGeneralAffaire); }
                }

                /// <summary>
                /// Uses the same pair of roles as the delivery properties above, but reads the
                /// FactureVente codes, so delivery and invoice recipients stay separately keyed.
                /// </summary>
                public dao.CodeLibelle ObjFactureVenteRespAffaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeFactureVenteRespAffaire); }
                }
                public dao.CodeLibelle ObjFactureVenteRespGeneralAffaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_DEST_MSG_AUTO.Code, this.CodeFactureVenteRespGeneralAffaire); }
                }


                #endregion Objet

            }
            #endregion destinataire



            #region condition



            /// <summary>
            /// Holds the condition codes for automatic messages. Each code joins a document kind
            /// (intervention, intervention request, labour, exit request, price request, purchase
            /// request, purchase order and line, purchase delivery line, purchase invoice, quote
            /// and line, sales order and line, sales delivery, sales invoice) with a qualifier such
            /// as CentreProfit, Adresse, Client or ImputationEtablissement. Every literal here
            /// begins with "MSG", and every one is resolved in the CL_CONDITION_MSG_AUTO list.
            /// </summary>
            public class CConditionMsgAuto
            {

                #region condition

                /// <summary>
                /// The internal constructor keeps other assemblies from creating this holder. Its
                /// members carry no instance state, so any instance returns the same values.
                /// </summary>
                internal CConditionMsgAuto() { }

                /// <summary>
                /// Each Code property returns a constant literal. C# interns literals, so repeated
                /// reads give the same string instance. The literal is also the key that the
                /// matching Obj property passes to GetObject, so editing one here changes which
                /// record that property resolves.
                /// </summary>
                public string CodeInterventionCentreProfit { get { return "MSGITVCP"; } }
                public string CodeInterventionAdresse { get { return "MSGITVADR"; } }
                public string CodeInterventionClient { get { return "MSGITVCLI"; } }

                public string CodeDemandeInterventionCentreProfit { get { return "MSGDICP"; } }
                public string CodeDemandeInterventionAdresse { get { return "MSGDIADR"; } }
                public string CodeDemandeInterventionClient { get { return "MSGDICLI"; } }

                public string CodeMainOeuvreCentreProfit { get { return "MSGMOCP"; } }
                public string CodeMainOeuvreAdresse { get { return "MSGMOADR"; } }
                public string CodeMainOeuvreClient { get { return "MSGMOCLI"; } }

                /// <summary>
                /// The exit-request conditions use ImputationEtablissement and Client. The
                /// price-request conditions below use the requesting site and the supplier site
                /// instead.
                /// </summary>
                public string CodeDemandeSortieImputationEtablissement { get { return "MSGDSMIE"; } }
                public string CodeDemandeSortieClient { get { return "MSGDSMCL"; } }

                public string CodeDemandePrixSiteDemandeur { get { return "MSGDPSD"; } }
                public string CodeDemandePrixSiteFournisseur { get { return "MSGDPSF"; } }

                public string CodeDemandeAchatImputationEtablissement { get { return "MSGDAIE"; } }
                public string CodeDemandeAchatSiteDemandeur { get { return "MSGDASD"; } }

                /// <summary>
                /// Purchase-order conditions test the managing site and the supplier at header
                /// level. The line conditions that follow test the imputation establishment and the
                /// delivery address.
                /// </summary>
                public string CodeCommandeAchatSiteGestionnaire { get { return "MSGCMDASG"; } }
                public string CodeCommandeAchatFournisseur { get { return "MSGCMDAFOU"; } }

                public string CodeLigneCommandeAchatImputationEtablissement { get { return "MSGLCMDAIE"; } }
                public string CodeLigneCommandeAchatAdresseLivraison { get { return "MSGLCMDAAL"; } }

                public string CodeLigneLivraisonAchatImputationEtablissement { get { return "MSGLLIVAIE"; } }
                public string CodeLigneLivraisonAchatSiteLivre { get { return "MSGLLIVASL"; } }

                /// <summary>
                /// A purchase invoice has a single condition, the imputation company, while a sales
                /// invoice has two, SiteGestionnaire and Client.
                /// </summary>
                public string CodeFactureAchatImputationSociete { get { return "MSGFCTAIS"; } }

                public string CodeDevisClient { get { return "MSGDEVCLI"; } }
                public string CodeDevisSiteGestionnaire { get { return "MSGDEVSITGES"; } }

                /// <summary>
                /// The property name puts EtablissementImputation in that order, while the other
                /// document kinds use ImputationEtablissement. Search for both orders when looking
                /// for the imputation condition of a document.
                /// </summary>
                public string CodeLigneDevisEtablissementImputation { get { return "MSGLDEVIS"; } }
                public string CodeLigneDevisClient { get { return "MSGLDEVCLI"; } }

                /// <summary>
                /// The sales-order header pairs SiteGestionnaire with AdresseClient, not with
                /// Client. The sales-order line conditions below use Client.
                /// </summary>
                public string CodeCommandeVenteSiteGestionnaire { get { return "MSGCMDVSG"; } }
                public string CodeCommandeVenteAdresseClient { get { return "MSGCMDVADR"; } }

                public string CodeLigneCommandeVenteImputationEtablissement { get { return "MSGLCMDVIE"; } }
                public string CodeLigneCommandeVenteClient { get { return "MSGLCMDVCL"; } }

                public string CodeLivraisonVenteSiteGestionnaire { get { return "MSGLIVVSG"; } }
                public string CodeLivraisonVenteClient { get { return "MSGLIVVCLI"; } }

                public string CodeFactureVenteSiteGestionnaire { get { return "MSGFCTVSG"; } }
                public string CodeFactureVenteClient { get { return "MSGFCTVCLI"; } }



                #region Objet

                /// <summary>
                /// Each Obj property below matches exactly one Code property above, reads it by
                /// name, and passes CL_CONDITION_MSG_AUTO.Code as the list. For example,
                /// ObjInterventionClient calls GetObject(CL_CONDITION_MSG_AUTO.Code, "MSGITVCLI").
                /// </summary>
                public dao.CodeLibelle ObjInterventionCentreProfit
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeInterventionCentreProfit); }
                }
                public dao.CodeLibelle ObjInterventionAdresse
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeInterventionAdresse); }
                }
                public dao.CodeLibelle ObjInterventionClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeInterventionClient); }
                }
                /// <summary>
                /// The intervention-request lookups repeat the intervention pattern above with the
                /// DI codes, so an intervention condition and an intervention-request condition
                /// never share a key.
                /// </summary>
                public dao.CodeLibelle ObjDemandeInterventionCentreProfit
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDemandeInterventionCentreProfit); }
                }

                public dao.CodeLibelle ObjDemandeInterventionAdresse
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDemandeInterventionAdresse); }
                }
                public dao.CodeLibelle ObjDemandeInterventionClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDemandeInterventionClient); }
                }

                /// <summary>
                /// The labour lookups use the same three qualifiers as interventions, namely centre
                /// de profit, adresse and client, each under its own MO code.
                /// </summary>
                public dao.CodeLibelle ObjMainOeuvreCentreProfit
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeMainOeuvreCentreProfit); }
                }
                public dao.CodeLibelle ObjMainOeuvreAdresse
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeMainOeuvreAdresse); }
                }
                public dao.CodeLibelle ObjMainOeuvreClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeMainOeuvreClient); }
                }

                /// <summary>
                /// The exit-request lookups cover only ImputationEtablissement and Client, matching
                /// the two exit-request codes declared above.
                /// </summary>
                public dao.CodeLibelle ObjDemandeSortieImputationEtablissement
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDemandeSortieImputationEtablissement); }
                }
                public dao.CodeLibelle ObjDemandeSortieClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDemandeSortieClient); }
                }

                public dao.CodeLibelle ObjDemandePrixSiteDemandeur
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDemandePrixSiteDemandeur); }
                }

                public dao.CodeLibelle ObjDemandePrixSiteFournisseur
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDemandePrixSiteFournisseur); }
                }

                /// <summary>
                /// The purchase-request lookups resolve the imputation-establishment and
                /// requesting-site conditions through the DA codes.
                /// </summary>
                public dao.CodeLibelle ObjDemandeAchatImputationEtablissement
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDemandeAchatImputationEtablissement); }
                }
                public dao.CodeLibelle ObjDemandeAchatSiteDemandeur
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDemandeAchatSiteDemandeur); }
                }

                public dao.CodeLibelle ObjCommandeAchatSiteGestionnaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeCommandeAchatSiteGestionnaire); }
                }
                public dao.CodeLibelle ObjCommandeAchatFournisseur
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeCommandeAchatFournisseur); }
                }

                /// <summary>
                /// The purchase-order line lookups are kept apart from the order-header lookups
                /// above, because each level passes its own code to GetObject.
                /// </summary>
                public dao.CodeLibelle ObjLigneCommandeAchatImputationEtablissement
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLigneCommandeAchatImputationEtablissement); }
                }
                public dao.CodeLibelle ObjLigneCommandeAchatAdresseLivraison
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLigneCommandeAchatAdresseLivraison); }
                }

                public dao.CodeLibelle ObjLigneLivraisonAchatImputationEtablissement
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLigneLivraisonAchatImputationEtablissement); }
                }
                public dao.CodeLibelle ObjLigneLivraisonAchatSiteLivre
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLigneLivraisonAchatSiteLivre); }
                }

                /// <summary>
                /// The lone purchase-invoice condition lookup, keyed by
                /// CodeFactureAchatImputationSociete.
                /// </summary>
                public dao.CodeLibelle ObjFactureAchatImputationSociete
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeFactureAchatImputationSociete); }
                }

                public dao.CodeLibelle ObjDevisClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDevisClient); }
                }
                public dao.CodeLibelle ObjDevisSiteGestionnaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeDevisSiteGestionnaire); }
                }

                /// <summary>
                /// Reads CodeLigneDevisEtablissementImputation. With "MSGLDEVIS", this call becomes
                /// GetObject(CL_CONDITION_MSG_AUTO.Code, "MSGLDEVIS").
                /// </summary>
                public dao.CodeLibelle ObjLigneDevisEtablissementImputation
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLigneDevisEtablissementImputation); }
                }

                public dao.CodeLibelle ObjLigneDevisClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLigneDevisClient); }
                }

                /// <summary>
                /// Sales-order header lookups. The site and the client address are resolved
                /// separately from the sales-order line conditions that follow.
                /// </summary>
                public dao.CodeLibelle ObjCommandeVenteSiteGestionnaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeCommandeVenteSiteGestionnaire); }
                }
                public dao.CodeLibelle ObjCommandeVenteAdresseClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeCommandeVenteAdresseClient); }
                }

                public dao.CodeLibelle ObjLigneCommandeVenteImputationEtablissement
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLigneCommandeVenteImputationEtablissement); }
                }
                public dao.CodeLibelle ObjLigneCommandeVenteClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLigneCommandeVenteClient); }
                }

                public dao.CodeLibelle ObjLivraisonVenteSiteGestionnaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLivraisonVenteSiteGestionnaire); }
                }
                public dao.CodeLibelle ObjLivraisonVenteClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeLivraisonVenteClient); }
                }

                /// <summary>
                /// The final pair resolves the sales-invoice conditions. As with every getter in
                /// this class, nothing is cached and each read repeats the lookup.
                /// </summary>
                public dao.CodeLibelle ObjFactureVenteSiteGestionnaire
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeFactureVenteSiteGestionnaire); }
                }
                public dao.CodeLibelle ObjFactureVenteClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_CONDITION_MSG_AUTO.Code, CodeFactureVenteClient); }
                }

                #endregion Objet

                #endregion condition


            }
            #endregion condition


            #region typeElementReseau
            /// <summary>
            /// Types of network element, SOURCE, TRANSPORT and CLIENT, looked up in the
            /// CL_TYPE_ELT_RESEAU list.
            /// </summary>
            public class CTypeElementReseau
            {
                /// <summary>
                /// The internal constructor limits instantiation to this assembly, the same rule
                /// the other holders apply.
                /// </summary>
                internal CTypeElementReseau() { }

                /// <summary>
                /// "CLIENT" here sits under CL_TYPE_ELT_RESEAU. GetObject always receives the list
                /// code together with the item code, so this value cannot collide with
                /// client-related codes in other lists.
                /// </summary>
                public string CodeSource { get { return "SOURCE"; } }
                public string CodeTransport { get { return "TRANSPORT"; } }
                public string CodeClient { get { return "CLIENT"; } }


                #region Objet

                /// <summary>
                /// For example, ObjSource calls GetObject(CL_TYPE_ELT_RESEAU.Code, "SOURCE"). It
                /// reads CodeSource through this, so both values come from this holder.
                /// </summary>
                public dao.CodeLibelle ObjSource
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELT_RESEAU.Code, this.CodeSource); }
                }

                public dao.CodeLibelle ObjTransport
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELT_RESEAU.Code, this.CodeTransport); }
                }

                public dao.CodeLibelle ObjClient
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELT_RESEAU.Code, this.CodeClient); }
                }


                #endregion Objet

            }
            #endregion typeElementReseau


            #region typeProduitReseau
            /// <summary>
            /// Types of product carried on a network, GAZ, LIQUIDE, ELEC and VIDE, resolved in
            /// CL_TYPE_PROD_RESEAU.
            /// </summary>
            public class CTypeProduitReseau
            {
                internal CTypeProduitReseau() { }

                /// <summary>
                /// The stored code for electricity is "ELEC", not the property name. Compare values
                /// against CodeElectricite rather than against a literal typed by hand.
                /// </summary>
                public string CodeGaz { get { return "GAZ"; } }
                public string CodeLiquide { get { return "LIQUIDE"; } }
                public string CodeElectricite { get { return "ELEC"; } }
                public string CodeVide { get { return "VIDE"; } }


                #region Objet

                /// <summary>
                /// ObjGaz becomes GetObject(CL_TYPE_PROD_RESEAU.Code, "GAZ"). The other three
                /// getters differ only in the item code they pass.
                /// </summary>
                public dao.CodeLibelle ObjGaz
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROD_RESEAU.Code, this.CodeGaz); }
                }

                public dao.CodeLibelle ObjLiquide
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROD_RESEAU.Code, this.CodeLiquide); }
                }

                public dao.CodeLibelle ObjElectricite
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROD_RESEAU.Code, this.CodeElectricite); }
                }

                /// <summary>
                /// ObjVide resolves "VIDE" like any other product type. It goes through the same
                /// lookup and gets no special handling in this class.
                /// </summary>
                public dao.CodeLibelle ObjVide
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROD_RESEAU.Code, this.CodeVide); }
                }


                #endregion Objet

            }
            #endregion typeProduitReseau




            #region typeActivationConsigne
            /// <summary>
            /// Activation types for a consigne, MSG and SIMPLE, resolved in CL_TYPE_ACTIV_CONSIGNE.
            /// </summary>
            public class CTypeActivationConsigne
            {
                internal CTypeActivationConsigne() { }
                /// <summary>
                /// "MSG" is also the prefix of every CConditionMsgAuto code. It belongs to a
                /// different list here, so a lookup with CL_TYPE_ACTIV_CONSIGNE cannot return one
                /// of those records.
                /// </summary>
                public string CodeMessage { get { return "MSG"; } }
                public string CodeSimple { get { return "SIMPLE"; } }

                #region Objet
                /// <summary>
                /// Pairs CL_TYPE_ACTIV_CONSIGNE.Code with "MSG". ObjSimple below does the same with
                /// "SIMPLE".
                /// </summary>
                public dao.CodeLibelle ObjMessage
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACTIV_CONSIGNE.Code, this.CodeMessage); }
                }
                public dao.CodeLibelle ObjSimple
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACTIV_CONSIGNE.Code, this.CodeSimple); }
                }
                #endregion Objet

            }
            #endregion typeActivationConsigne


            #region entiteAlerteeConsigne
            /// <summary>
            /// The entities a consigne alert can target: nine codes, each with a matching Obj
            /// property, all under CL_ENTITE_ALRT_CONSIGNE.
            /// </summary>
            public class CEntiteAlerteeConsigne
            {
                internal CEntiteAlerteeConsigne() { }
                /// <summary>
                /// Most codes are short abbreviations such as "ITV", "DI", "DA" and "CMDA", but
                /// "RAPPORT" and "DEVIS" are full words. Use the property rather than guessing the
                /// stored form.
                /// </summary>
                public string CodeIntervention { get { return "ITV"; } }
                public string CodeDemandeIntervention { get { return "DI"; } }
                public string CodeDemandeAchat { get { return "DA"; } }
                public string CodeRapport { get { return "RAPPORT"; } }
                public string CodeCommandeAchat { get { return "CMDA"; } }
                public string CodeLivraisonAchat { get { return "LIVA"; } }
                public string CodeFactureAchat { get { return "FCTA"; } }
                public string CodeDevis { get { return "DEVIS"; } }
                public string CodeCommandeVente { get { return "CMDV"; } }

                #region Objet
                /// <summary>
                /// For example, ObjIntervention calls GetObject(CL_ENTITE_ALRT_CONSIGNE.Code,
                /// "ITV"). Each of the nine getters follows this shape with its own code.
                /// </summary>
                public dao.CodeLibelle ObjIntervention
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_ALRT_CONSIGNE.Code, this.CodeIntervention); }
                }
                public dao.CodeLibelle ObjDemandeIntervention
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_ALRT_CONSIGNE.Code, this.CodeDemandeIntervention); }
                }
                public dao.CodeLibelle ObjDemandeAchat
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_ALRT_CONSIGNE.Code, this.CodeDemandeAchat); }
                }
                public dao.CodeLibelle ObjRapport
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_ALRT_CONSIGNE.Code, this.CodeRapport); }
                }
                public dao.CodeLibelle ObjCommandeAchat
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_ALRT_CONSIGNE.Code, this.CodeCommandeAchat); }
                }
                public dao.CodeLibelle ObjLivraisonAchat
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_ALRT_CONSIGNE.Code, this.CodeLivraisonAchat); }
                }
                public dao.CodeLibelle ObjFactureAchat
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_ALRT_CONSIGNE.Code, this.CodeFactureAchat); }
                }
                /// <summary>
                /// ObjDevis passes "DEVIS" and ObjCommandeVente passes "CMDV". These are the last
                /// two targets in this list.
                /// </summary>
                public dao.CodeLibelle ObjDevis
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_ALRT_CONSIGNE.Code, this.CodeDevis); }
                }
                public dao.CodeLibelle ObjCommandeVente
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_ALRT_CONSIGNE.Code, this.CodeCommandeVente); }
                }
                #endregion Objet

            }
            #endregion entiteAlerteeConsigne



            #region origineConsigneIntervention
            /// <summary>
            /// Possible origins of an intervention consigne, PARC, OM, MANUELLE and LOC, resolved
            /// in CL_ORIGINE_CONSIGNE_ITV.
            /// </summary>
            public class COrigineConsigneIntervention
            {
                internal COrigineConsigneIntervention() { }
                /// <summary>
                /// CodeOperationMaintenance returns "OM" and CodeLocalisation returns "LOC". In
                /// both cases the stored key is shorter than the property name.
                /// </summary>
                public string CodeParc { get { return "PARC"; } }
                public string CodeOperationMaintenance { get { return "OM"; } }
                public string CodeManuelle { get { return "MANUELLE"; } }
                public string CodeLocalisation { get { return "LOC"; } }

                #region Objet
                /// <summary>
                /// ObjParc becomes GetObject(CL_ORIGINE_CONSIGNE_ITV.Code, "PARC"). The three
                /// getters after it differ only in the code they pass.
                /// </summary>
                public dao.CodeLibelle ObjParc
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_CONSIGNE_ITV.Code, this.CodeParc); }
                }
                public dao.CodeLibelle ObjOperationMaintenance
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_CONSIGNE_ITV.Code, this.CodeOperationMaintenance); }
                }
                public dao.CodeLibelle ObjManuelle
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_CONSIGNE_ITV.Code, this.CodeManuelle); }
                }
                public dao.CodeLibelle ObjLocalisation
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_CONSIGNE_ITV.Code, this.CodeLocalisation); }
                }
                #endregion Objet

            }
            #endregion origineConsigneIntervention




            #region NiveauSeuilFiltre
            /// <summary>
            /// Threshold-filter levels looked up in CL_NIVEAU_SEUIL_FILTRE. The three codes are
            /// INFO, WARNING and ALERT.
            /// </summary>
            public class CNiveauSeuilFiltre
            {
                internal CNiveauSeuilFiltre() { }
                public string CodeInfo { get { return "INFO"; } }
                /// <summary>
                /// The literals are in English while the property names are in French:
                /// CodeAvertissement returns "WARNING" and CodeAlerte returns "ALERT".
                /// </summary>
                public string CodeAvertissement { get { return "WARNING"; } }
                public string CodeAlerte { get { return "ALERT"; } }

                #region Objet
                /// <summary>
                /// Reads CodeInfo through this, so ObjInfo resolves
                /// GetObject(CL_NIVEAU_SEUIL_FILTRE.Code, "INFO").
                /// </summary>
                public dao.CodeLibelle ObjInfo
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_NIVEAU_SEUIL_FILTRE.Code, this.CodeInfo); }
                }
                public dao.CodeLibelle ObjAvertissement
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_NIVEAU_SEUIL_FILTRE.Code, this.CodeAvertissement); }
                }
                public dao.CodeLibelle ObjAlerte
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_NIVEAU_SEUIL_FILTRE.Code, this.CodeAlerte); }
                }
                #endregion Objet

            }
            #endregion NiveauSeuilFiltre




            #region moyenSeuilFiltre
            /// <summary>
            /// Delivery means for a threshold filter: RECAP, APP, MAIL and SMS, all in
            /// CL_MOYEN_SEUIL_FILTRE.
            /// </summary>
            public class CMoyenSeuilFiltre
            {
                internal CMoyenSeuilFiltre() { }
                /// <summary>
                /// Each literal is the upper-case form of its property suffix, for example CodeMail
                /// returns "MAIL". Renaming a literal changes the lookup key of the matching Obj
                /// property.
                /// </summary>
                public string CodeRecap { get { return "RECAP"; } }
                public string CodeApp { get { return "APP"; } }
                public string CodeMail { get { return "MAIL"; } }
                public string CodeSMS { get { return "SMS"; } }

                #region Objet
                /// <summary>
                /// ObjRecap calls GetObject(CL_MOYEN_SEUIL_FILTRE.Code, "RECAP"). The App, Mail and
                /// SMS getters follow the same pattern.
                /// </summary>
                public dao.CodeLibelle ObjRecap
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOYEN_SEUIL_FILTRE.Code, this.CodeRecap); }
                }
                public dao.CodeLibelle ObjApp
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOYEN_SEUIL_FILTRE.Code, this.CodeApp); }
                }
                public dao.CodeLibelle ObjMail
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOYEN_SEUIL_FILTRE.Code, this.CodeMail); }
                }
                public dao.CodeLibelle ObjSMS
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MOYEN_SEUIL_FILTRE.Code, this.CodeSMS); }
                }
                #endregion Objet
            }
            #endregion moyenSeuilFiltre


            #region metriqueParc
            /// <summary>
            /// Fleet metric codes, eight in all, each with a matching Obj property resolved in
            /// CL_METRIQUE_PARC.
            /// </summary>
            public class CMetriqueParc
            {
                internal CMetriqueParc() { }
                /// <summary>
                /// Some codes keep the property name as is ("MTBF", "MTTR", "COUT"), while others
                /// shorten it ("TPSARRET", "REACT", "RETAB"). Use the properties instead of
                /// retyping the codes.
                /// </summary>
                public string CodeMTBF { get { return "MTBF"; } }
                public string CodeMTTR { get { return "MTTR"; } }
                public string CodeNbPannes { get { return "NBPANNES"; } }
                public string CodeTauxPannes { get { return "TAUXPANNES"; } }
                public string CodeTempsArret { get { return "TPSARRET"; } }
                public string CodeReactivite { get { return "REACT"; } }
                public string CodeRetablissement { get { return "RETAB"; } }
                public string CodeCout { get { return "COUT"; } }

                #region Objet
                /// <summary>
                /// For example, ObjMTBF calls GetObject(CL_METRIQUE_PARC.Code, "MTBF"). Each later
                /// getter swaps in its own Code property.
                /// </summary>
                public dao.CodeLibelle ObjMTBF
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_METRIQUE_PARC.Code, this.CodeMTBF); }
                }

                public dao.CodeLibelle ObjMTTR
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_METRIQUE_PARC.Code, this.CodeMTTR); }
                }

                public dao.CodeLibelle ObjNbPannes
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_METRIQUE_PARC.Code, this.CodeNbPannes); }
                }

                public dao.CodeLibelle ObjTauxPannes
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_METRIQUE_PARC.Code, this.CodeTauxPannes); }
                }

                public dao.CodeLibelle ObjTempsArret
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_METRIQUE_PARC.Code, this.CodeTempsArret); }
                }

                public dao.CodeLibelle ObjReactivite
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_METRIQUE_PARC.Code, this.CodeReactivite); }
                }

                public dao.CodeLibelle ObjRetablissement
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_METRIQUE_PARC.Code, this.CodeRetablissement); }
                }

                public dao.CodeLibelle ObjCout
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_METRIQUE_PARC.Code, this.CodeCout); }
                }
                #endregion Objet
            }
            #endregion metriqueParc


            #region typeDiagnostic
            /// <summary>
            /// Diagnostic entry types, SYMPTOME, CAUSE and REMEDE, resolved in CL_TYPE_DIAG.
            /// </summary>
            public class CTypeDiagnostic
            {
                internal CTypeDiagnostic() { }
                public string CodeSymptome { get { return "SYMPTOME"; } }
                public string CodeCause { get { return "CAUSE"; } }
                public string CodeRemede { get { return "REMEDE"; } }


                #region Objet

                /// <summary>
                /// ObjSymptome becomes GetObject(CL_TYPE_DIAG.Code, "SYMPTOME"). ObjCause and
                /// ObjRemede differ only in the code they pass.
                /// </summary>
                public dao.CodeLibelle ObjSymptome
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DIAG.Code, this.CodeSymptome); }
                }

                public dao.CodeLibelle ObjCause
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DIAG.Code, this.CodeCause); }
                }

                public dao.CodeLibelle ObjRemede
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DIAG.Code, this.CodeRemede); }
                }


                #endregion Objet

            }
            #endregion typeDiagnostic




            #region preferenceImpressionAutomatique
            public partial class CPreferenceImpressionAutomatique
            {
                /// <summary>
                /// Holds automatic-print preferences under CL_PREF_IMPR_AUTO. The internal
                /// constructor follows the same rule as the other holders.
                /// </summary>
                internal CPreferenceImpressionAutomatique() { }
                /// <summary>
                /// The preference codes are TOUJOURS, JAMAIS and PROPOSER, each returned as a
                /// constant literal.
                /// </summary>
                public string CodeToujours { get { return "TOUJOURS"; } }
                public string CodeJamais { get { return "JAMAIS"; } }
                public string CodeProposer { get { return "PROPOSER"; } }

                #region Objet
                /// <summary>
                /// ObjToujours calls GetObject(CL_PREF_IMPR_AUTO.Code, "TOUJOURS") and keeps
                /// nothing between reads.
                /// </summary>
                public dao.CodeLibelle ObjToujours
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_PREF_IMPR_AUTO.Code, this.CodeToujours); }
                }
                /// <summary>
                /// ObjJamais passes "JAMAIS" to the same list. Like every Obj getter in this file,
                /// it looks the record up again on each access.
                /// </summary>
                public dao.CodeLibelle ObjJamais
                {
                    get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_PREF_IMPR_AUTO.Code, this.CodeJamais); }
                }
                #endregion Objet

            }
            #endregion preferenceImpressionAutomatique
        }
    }
}
