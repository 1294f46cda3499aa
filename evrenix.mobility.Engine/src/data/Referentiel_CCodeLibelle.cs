/*
 * Maps business concepts to the fixed string codes and lookup entries of the shared code/label
 * reference. Each nested class covers one code class: string properties return literal codes, and
 * the matching Obj properties pass the pair (class code from SCodeClasse, entry code) to
 * CodeLibelleHelper.GetObject. No state is stored; every Obj read makes a new GetObject call, so
 * callers that need the entry several times can keep the returned CodeLibelle in a local.
 * Identical code strings recur across classes, so a code is only meaningful together with its
 * class code.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        public partial class CCodeLibelle
        {
            /// <summary>
            ///Wrapper class providing easy access to `CodeLibelle` objects for intervention type
            /// </summary>
            public partial class CTypeIntervention
            {

                /// <summary>
                /// The codes are instance properties rather than const fields, so they are not
                /// compile-time constants: they cannot appear as switch case labels or attribute
                /// arguments and must be read through an instance.
                /// </summary>
                public string CodeAdministrative => "ADM";


                public string CodeCommerciale => "COM";


                public string CodeActiviteInterne => "ACT";


                /// <summary>
                /// Unlike its siblings, the code string here comes from CodeTechnique rather than
                /// from a literal in this block; the lookup still uses the intervention-type class
                /// code like the other three Obj properties.
                /// </summary>
                public CodeLibelle ObjTechnique => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_INTERVENTION.Code, CodeTechnique);


                public CodeLibelle ObjAdministrative => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_INTERVENTION.Code, CodeAdministrative);


                public CodeLibelle ObjCommerciale => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_INTERVENTION.Code, CodeCommerciale);


                public CodeLibelle ObjActiviteInterne => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_INTERVENTION.Code, CodeActiviteInterne);
            }

            /// <summary>
            /// Account-type codes, resolved against SCodeClasse.CL_TYPE_COMPTE; each CodeX property
            /// pairs with an ObjX property that looks up the same literal.
            /// </summary>
            public class CTypeCompte
            {
                /// <summary>
                /// The internal constructor means only code in this assembly can create an
                /// instance; callers elsewhere reach these codes through an instance that this
                /// assembly creates.
                /// </summary>
                internal CTypeCompte()
                {
                }

                /// <summary>
                /// These literals must match the codes stored in the reference data exactly,
                /// because GetObject receives them unchanged; editing one here without the stored
                /// entry changes what the Obj property resolves.
                /// </summary>
                public string CodeCharge => "CHARGE";


                public string CodeProduit => "PROD";


                public string CodeInvestissement => "INV";


                public string CodeStock => "STOCK";


                public string CodeVariationStock => "VARSTOCK";


                public string CodeTVAPayee => "TVAPAY";


                public string CodeTVACollectee => "TVACOL";


                public string CodeFournisseur => "FOURN";


                public string CodeClient => "CLIENT";

                /// <summary>
                /// The property name and the literal differ: CodePersonnel returns "SALAIRES", so
                /// searches for a "PERSONNEL" code will not find it.
                /// </summary>
                public string CodePersonnel => "SALAIRES";


                public string CodeAnalyse => "ANALYSE";


                /// <summary>
                /// Each read calls GetObject again with (CL_TYPE_COMPTE.Code, "CHARGE"); the result
                /// is whatever the helper returns for that pair, and nothing is cached in this
                /// class.
                /// </summary>
                public CodeLibelle ObjCharge => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeCharge);


                public CodeLibelle ObjProduit => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeProduit);


                public CodeLibelle ObjInvestissement => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeInvestissement);


                public CodeLibelle ObjStock => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeStock);


                public CodeLibelle ObjVariationStock => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeVariationStock);


                public CodeLibelle ObjTVAPayee => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeTVAPayee);


                public CodeLibelle ObjTVACollectee => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeTVACollectee);


                public CodeLibelle ObjFournisseur => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeFournisseur);


                public CodeLibelle ObjClient => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeClient);

                /// <summary>
                /// Resolves the "SALAIRES" code from CodePersonnel in the account-type class.
                /// </summary>
                public CodeLibelle ObjPersonnel => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodePersonnel);


                public CodeLibelle ObjAnalyse => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTE.Code, CodeAnalyse);
            }

            /// <summary>
            /// Pay-element type codes, looked up under SCodeClasse.CL_TYPE_ELEMENT_PAYE.
            /// </summary>
            public class CTypeElementPaye
            {
                internal CTypeElementPaye()
                {
                }

                public string CodePrime => "PRIME";


                public string CodeHeureSpeciale => "HEURESPECIALE";

                public string CodeHeureAstreinte => "HEUREASTREINTE";

                /// <summary>
                /// The literal "FRAIS" also appears in CTypeArticle.CodeFrais; the two resolve to
                /// different entries only because each passes its own class code to GetObject.
                /// </summary>
                public string CodeFrais => "FRAIS";

                /// <summary>
                /// Pairs CL_TYPE_ELEMENT_PAYE.Code with "PRIME"; the three properties below follow
                /// the same pattern with their own codes.
                /// </summary>
                public CodeLibelle ObjPrime => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PAYE.Code, CodePrime);


                public CodeLibelle ObjHeureSpeciale => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PAYE.Code, CodeHeureSpeciale);

                public CodeLibelle ObjHeureAstreinte => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PAYE.Code, CodeHeureAstreinte);

                public CodeLibelle ObjFrais => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ELEMENT_PAYE.Code, CodeFrais);

            }

            /// <summary>
            /// Comment-type codes resolved under SCodeClasse.CL_TYPE_COMMENTAIRE, with two entries:
            /// "DEM" and "CR".
            /// </summary>
            public class CTypeCommentaire
            {
                internal CTypeCommentaire()
                {
                }

                public string CodeDemande => "DEM";


                public string CodeCompteRendu => "CR";


                /// <summary>
                /// A fresh lookup on every access, keyed by the comment-type class code and "DEM".
                /// </summary>
                public CodeLibelle ObjDemande => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMMENTAIRE.Code, CodeDemande);


                public CodeLibelle ObjCompteRendu => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMMENTAIRE.Code, CodeCompteRendu);
            }

            /// <summary>
            /// Movement-type codes for the CL_TYPE_MOUVEMENT class; the literals are grouped by
            /// their leading digit, from T20 up to T60.
            /// </summary>
            public class CTypeMouvement
            {
                internal CTypeMouvement()
                {
                }

                /// <summary>
                /// T20 to T26 are the stock and inventory movements: outgoing, reintegration,
                /// inventory in and out, direct entries and article transfer.
                /// </summary>
                public string CodeT20SortieDeStock => "T20";


                public string CodeT21ReintegrationEnStock => "T21";


                public string CodeT22SortieEnInventaire => "T22";


                public string CodeT23EntreeEnInventaire => "T23";


                public string CodeT24EntreeDirecteEnStock => "T24";


                public string CodeT25EntreeDirecteReparation => "T25";


                public string CodeT26TransfertArticle => "T26";


                /// <summary>
                /// T30 to T35 cover receipts, their cancellation, invoice intake, credit notes and
                /// the breakdown of invoices and credit notes.
                /// </summary>
                public string CodeT30Reception => "T30";


                public string CodeT31AnnulationReception => "T31";


                public string CodeT32PriseEnChargeFacture => "T32";

                /// <summary>
                /// Avoir reçu
                /// </summary>
                public string CodeT33Avoir => "T33";

                /// <summary>
                /// Ventilation facture reçu
                /// </summary>
                public string CodeT34VentilationFacture => "T34";

                /// <summary>
                /// Ventilation avoir reçu
                /// </summary>
                public string CodeT35VentilationAvoir => "T35";


                /// <summary>
                /// T40 to T43 cover time entries, pay elements and personal expense movements.
                /// </summary>
                public string CodeT40PointageHeures => "T40";


                public string CodeT41ElementPaye => "T41";

                /// <summary>
                /// Remboursement de frais personnels
                /// </summary>
                public string CodeT42Frais => "T42";

                /// <summary>
                /// Avance sur remboursement de frais personnels
                /// </summary>
                public string CodeT43AvancesFrais => "T43";


                /// <summary>
                /// T50 and T60 each stand alone in their numeric group, for miscellaneous
                /// operations and material resources.
                /// </summary>
                public string CodeT50OperationDiverse => "T50";


                public string CodeT60RessourceMaterielle => "T60";


                /// <summary>
                /// Each Obj property in this class pairs CL_TYPE_MOUVEMENT.Code with the code
                /// property of the same suffix, so renaming a code property requires renaming its
                /// Obj counterpart's argument too.
                /// </summary>
                public CodeLibelle ObjT20SortieDeStock => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT20SortieDeStock);


                public CodeLibelle ObjT21ReintegrationEnStock => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT21ReintegrationEnStock);


                public CodeLibelle ObjT22SortieEnInventaire => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT22SortieEnInventaire);


                public CodeLibelle ObjT23EntreeEnInventaire => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT23EntreeEnInventaire);


                public CodeLibelle ObjT24EntreeDirecteEnStock => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT24EntreeDirecteEnStock);


                public CodeLibelle ObjT25EntreeDirecteReparation => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT25EntreeDirecteReparation);


                public CodeLibelle ObjT26TransfertArticle => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT26TransfertArticle);


                public CodeLibelle ObjT30Reception => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT30Reception);


                public CodeLibelle ObjT31AnnulationReception => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT31AnnulationReception);


                public CodeLibelle ObjT32PriseEnChargeFacture => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT32PriseEnChargeFacture);


                /// <summary>
                /// The sales-side counterpart of this code is T133 in CTypeMouvVente, looked up
                /// under a different class code.
                /// </summary>
                public CodeLibelle ObjT33Avoir => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT33Avoir);


                public CodeLibelle ObjT34VentilationFacture => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT34VentilationFacture);


                public CodeLibelle ObjT35VentilationAvoir => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT35VentilationAvoir);


                public CodeLibelle ObjT40PointageHeures => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT40PointageHeures);


                public CodeLibelle ObjT41ElementPaye => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT41ElementPaye);


                public CodeLibelle ObjT42Frais => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT42Frais);


                public CodeLibelle ObjT43AvancesFrais => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT43AvancesFrais);


                public CodeLibelle ObjT50OperationDiverse => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT50OperationDiverse);


                public CodeLibelle ObjT60RessourceMaterielle => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUVEMENT.Code, CodeT60RessourceMaterielle);
            }

            /// <summary>
            /// Sales movement codes, resolved under SCodeClasse.CL_TYPE_MOUV_VENTE. Their numbers
            /// follow CTypeMouvement's with 100 added, for example T33 becomes T133 and T50 becomes
            /// T150, but they belong to a separate code class.
            /// </summary>
            public class CTypeMouvVente
            {
                internal CTypeMouvVente()
                {
                }

                /// <summary>
                /// T130 to T135 mirror the T30 to T35 receipt and invoice codes; no sales
                /// counterparts of the T2x or T4x codes are defined in this class.
                /// </summary>
                public string CodeT130Livraison => "T130";


                public string CodeT131AnnulationLivraison => "T131";


                public string CodeT132EmissionFacture => "T132";

                /// <summary>
                /// Avoir émis
                /// </summary>
                public string CodeT133Avoir => "T133";

                /// <summary>
                /// Ventilation facture émis
                /// </summary>
                public string CodeT134VentilationFacture => "T134";

                /// <summary>
                /// Ventilation avoir émis
                /// </summary>
                public string CodeT135VentilationAvoir => "T135";


                public string CodeT150OperationDiverse => "T150";


                /// <summary>
                /// Looks up (CL_TYPE_MOUV_VENTE.Code, "T130"); the other Obj properties below
                /// differ only in the code they pass.
                /// </summary>
                public CodeLibelle ObjT130Livraison => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUV_VENTE.Code, CodeT130Livraison);


                public CodeLibelle ObjT131AnnulationLivraison => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUV_VENTE.Code, CodeT131AnnulationLivraison);


                public CodeLibelle ObjT132EmissionFacture => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUV_VENTE.Code, CodeT132EmissionFacture);


                public CodeLibelle ObjT133Avoir => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUV_VENTE.Code, CodeT133Avoir);


                public CodeLibelle ObjT134VentilationFacture => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUV_VENTE.Code, CodeT134VentilationFacture);


                public CodeLibelle ObjT135VentilationAvoir => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUV_VENTE.Code, CodeT135VentilationAvoir);


                public CodeLibelle ObjT150OperationDiverse => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MOUV_VENTE.Code, CodeT150OperationDiverse);
            }

            /// <summary>
            /// Article situation codes resolved under SCodeClasse.CL_SITUATION_ARTICLE: in stock,
            /// on order, or to be ordered.
            /// </summary>
            public class CSituationArticle
            {
                internal CSituationArticle()
                {
                }

                /// <summary>
                /// "STOCK" is also CTypeCompte.CodeStock; comparing the string alone does not tell
                /// which code class a stored value came from.
                /// </summary>
                public string CodeEnStock => "STOCK";


                public string CodeEnCommande => "ENCMD";


                public string CodeACommander => "ACMD";



                /// <summary>
                /// Resolves (CL_SITUATION_ARTICLE.Code, "STOCK"), a different pair from
                /// CTypeCompte.ObjStock even though the code string is the same.
                /// </summary>
                public CodeLibelle ObjEnStock => CodeLibelleHelper.GetObject(SCodeClasse.CL_SITUATION_ARTICLE.Code, CodeEnStock);




                public CodeLibelle ObjEnCommande => CodeLibelleHelper.GetObject(SCodeClasse.CL_SITUATION_ARTICLE.Code, CodeEnCommande);




                public CodeLibelle ObjACommander => CodeLibelleHelper.GetObject(SCodeClasse.CL_SITUATION_ARTICLE.Code, CodeACommander);
            }

            /// <summary>
            /// Dispatch mode codes resolved under SCodeClasse.CL_MODE_EXPEDITION: postal mail,
            /// e-mail, fax, carrier and web service.
            /// </summary>
            public class CModeExpedition
            {
                internal CModeExpedition()
                {
                }

                public string CodeCourrierPostal => "COURRIER";

                public string CodeEMail => "EMAIL";

                public string CodeFax => "FAX";

                public string CodeTransporteur => "TRANSP";

                public string CodeWebService => "WEBSERV";

                /// <summary>
                /// Same pattern for all five modes: CL_MODE_EXPEDITION.Code plus the code returned
                /// by the property of the same suffix.
                /// </summary>
                public CodeLibelle ObjCourrierPostal => CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_EXPEDITION.Code, CodeCourrierPostal);

                public CodeLibelle ObjEMail => CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_EXPEDITION.Code, CodeEMail);

                public CodeLibelle ObjFax => CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_EXPEDITION.Code, CodeFax);

                public CodeLibelle ObjTransporteur => CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_EXPEDITION.Code, CodeTransporteur);

                public CodeLibelle ObjWebService => CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_EXPEDITION.Code, CodeWebService);
            }

            /// <summary>
            /// Origin codes for the DSM class, resolved under SCodeClasse.CL_ORIGINE_DSM.
            /// </summary>
            public class COrigineDSM
            {
                internal COrigineDSM()
                {
                }

                /// <summary>
                /// "MANU" is shared with COrigineDP, COrigineDA and CModeReapprovisionnement; each
                /// resolves under its own class code.
                /// </summary>
                public string CodeManuelle => "MANU";

                public string CodeFabrication => "FAB";

                public string CodePreventif => "PREV";

                /// <summary>
                /// In this class the replenishment origin is "REAPPRO", whereas
                /// COrigineDA.CodeReappro returns "AUTO", so properties with the same name do not
                /// share a value across classes.
                /// </summary>
                public string CodeReappro => "REAPPRO";

                public CodeLibelle ObjManuelle => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DSM.Code, CodeManuelle);


                public CodeLibelle ObjFabrication => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DSM.Code, CodeFabrication);


                public CodeLibelle ObjPreventif => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DSM.Code, CodePreventif);

                public CodeLibelle ObjReappro => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DSM.Code, CodeReappro);
            }

            /// <summary>
            /// Article type codes resolved under SCodeClasse.CL_TYPE_ARTICLE, eight in total from
            /// "MP" to "FRAIS".
            /// </summary>
            public class CTypeArticle
            {
                internal CTypeArticle()
                {
                }

                public string CodeMP => "MP";


                public string CodePF => "PF";


                public string CodePrestation => "PREST";


                public string CodeConsommable => "CONSO";


                public string CodeOutil => "OUTIL";


                public string CodeReparable => "REP";


                public string CodeOuvrage => "OUV";


                /// <summary>
                /// Same literal as CTypeElementPaye.CodeFrais; it is distinguished only by being
                /// looked up under CL_TYPE_ARTICLE.
                /// </summary>
                public string CodeFrais => "FRAIS";


                /// <summary>
                /// Every Obj property in this class passes CL_TYPE_ARTICLE.Code and the matching
                /// code property, so a changed literal above changes the looked-up entry.
                /// </summary>
                public CodeLibelle ObjMP => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ARTICLE.Code, CodeMP);


                public CodeLibelle ObjPF => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ARTICLE.Code, CodePF);


                public CodeLibelle ObjPrestation => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ARTICLE.Code, CodePrestation);


                public CodeLibelle ObjConsommable => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ARTICLE.Code, CodeConsommable);


                public CodeLibelle ObjOutil => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ARTICLE.Code, CodeOutil);


                public CodeLibelle ObjReparable => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ARTICLE.Code, CodeReparable);


                public CodeLibelle ObjOuvrage => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ARTICLE.Code, CodeOuvrage);


                public CodeLibelle ObjFrais => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ARTICLE.Code, CodeFrais);
            }

            /// <summary>
            /// Counter type codes resolved under SCodeClasse.CL_TYPE_COMPTEUR: counter, measure and
            /// state.
            /// </summary>
            public class CTypeCompteur
            {
                internal CTypeCompteur()
                {
                }

                public string CodeCompteur => "CPT";


                public string CodeMesure => "MES";


                public string CodeEtat => "ETAT";


                /// <summary>
                /// A new GetObject call on each read, keyed by (CL_TYPE_COMPTEUR.Code, "CPT").
                /// </summary>
                public CodeLibelle ObjCompteur => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTEUR.Code, CodeCompteur);


                public CodeLibelle ObjMesure => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTEUR.Code, CodeMesure);


                public CodeLibelle ObjEtat => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_COMPTEUR.Code, CodeEtat);
            }

            /// <summary>
            /// Counter subtypes live in their own code class, SCodeClasse.CL_SUB_TYPE_COMPTEUR,
            /// separate from the counter types above.
            /// </summary>
            public class CSousTypeCompteur
            {
                internal CSousTypeCompteur()
                {
                }

                public string CodeTauxMarche => "TAUXMARCHE";

                public string CodeTpsOuverture => "TPSOUVERT";

                /// <summary>
                /// Looks up "TAUXMARCHE" under the subtype class; ObjTpsOuverture does the same for
                /// "TPSOUVERT".
                /// </summary>
                public CodeLibelle ObjTauxMarche => CodeLibelleHelper.GetObject(SCodeClasse.CL_SUB_TYPE_COMPTEUR.Code, CodeTauxMarche);

                public CodeLibelle ObjTpsOuverture => CodeLibelleHelper.GetObject(SCodeClasse.CL_SUB_TYPE_COMPTEUR.Code, CodeTpsOuverture);
            }

            /// <summary>
            /// Origin codes for the DP class, resolved under SCodeClasse.CL_ORIGINE_DP.
            /// </summary>
            public class COrigineDP
            {
                internal COrigineDP()
                {
                }

                public string CodeManuelle => "MANU";

                /// <summary>
                /// "DA" and "CMDA" mark an origin from a DA or a CMDA; "GRP" marks an origin from
                /// an article group.
                /// </summary>
                public string CodeDemandeAchat => "DA";

                public string CodeCommandeAchat => "CMDA";

                public string CodeGroupeArticles => "GRP";

                /// <summary>
                /// Pairs CL_ORIGINE_DP.Code with "MANU"; the other three properties follow the same
                /// pattern.
                /// </summary>
                public CodeLibelle ObjManuelle => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DP.Code, CodeManuelle);

                public CodeLibelle ObjDemandeAchat => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DP.Code, CodeDemandeAchat);

                public CodeLibelle ObjCommandeAchat => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DP.Code, CodeCommandeAchat);

                public CodeLibelle ObjGroupeArticles => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DP.Code, CodeGroupeArticles);
            }

            /// <summary>
            /// Origin codes for the DA class, resolved under SCodeClasse.CL_ORIGINE_DA.
            /// </summary>
            public class COrigineDA
            {
                internal COrigineDA()
                {
                }

                public string CodeManuelle => "MANU";

                /// <summary>
                /// CodeReappro returns "AUTO", not "REAPPRO"; code that compares stored DA origins
                /// must use this property rather than COrigineDSM's value.
                /// </summary>
                public string CodeReappro => "AUTO";

                public string CodePreventif => "PREVEN";

                public string CodeContrat => "CONTRAT";

                /// <summary>
                /// "DP" marks a DA whose origin is a DP, the reverse direction of
                /// COrigineDP.CodeDemandeAchat.
                /// </summary>
                public string CodeDP => "DP";

                /// <summary>
                /// Each property here resolves one of the five codes above under
                /// CL_ORIGINE_DA.Code.
                /// </summary>
                public CodeLibelle ObjManuelle => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DA.Code, CodeManuelle);

                public CodeLibelle ObjReappro => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DA.Code, CodeReappro);

                public CodeLibelle ObjPreventif => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DA.Code, CodePreventif);

                public CodeLibelle ObjContrat => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DA.Code, CodeContrat);

                public CodeLibelle ObjDP => CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_DA.Code, CodeDP);
            }

            public class CTypeAchatVente
            {
                internal CTypeAchatVente()
                {
                }

                public string CodeAchatMagasin => "AMAG";

                public string CodeAchatDirect => "ADI";


                public string CodeAchatMO => "AMO";


                public string CodeVentePiece => "VPI";


                public string CodeVenteService => "VMO";


                public string CodeVenteFrais => "VFR";


                public string CodeInterneMagasin => "IMAG";


                public string CodeInterneMO => "IMO";

                public string CodeExterneMO => "EMO";


                public string CodeDescriptionVente => "DESCV";


                /// <summary>
                /// The literal starts with "I" like the internal codes, but the property name
                /// groups it with material resources.
                /// </summary>
                public string CodeRessourceMaterielle => "IRES";



                /// <summary>
                /// All Obj properties in this class follow one pattern: CL_TYPE_ACHAT_VENTE.Code
                /// plus the code of the matching property.
                /// </summary>
                public CodeLibelle ObjAchatMagasin => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeAchatMagasin);

                public CodeLibelle ObjAchatDirect => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeAchatDirect);


                public CodeLibelle ObjAchatMO => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeAchatMO);


                public CodeLibelle ObjVentePiece => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeVentePiece);


                public CodeLibelle ObjVenteService => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeVenteService);


                /// <summary>
                /// The Obj name ends in "FR" while the code property is CodeVenteFrais; both refer
                /// to "VFR".
                /// </summary>
                public CodeLibelle ObjVenteFR => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeVenteFrais);


                public CodeLibelle ObjInterneMagasin => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeInterneMagasin);


                public CodeLibelle ObjInterneMO => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeInterneMO);


                public CodeLibelle ObjExterneMO => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeExterneMO);


                public CodeLibelle ObjDescriptionVente => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeDescriptionVente);


                public CodeLibelle ObjRessourceMaterielle => CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ACHAT_VENTE.Code, CodeRessourceMaterielle);
            }

            /// <summary>
            /// Replenishment mode codes resolved under SCodeClasse.CL_MODE_REAPPRO: manual, none,
            /// automatic and automatic up to a maximum.
            /// </summary>
            public class CModeReapprovisionnement
            {
                internal CModeReapprovisionnement()
                {
                }

                public string CodeManuel => "MANU";

                public string CodeAucun => "AUCUN";

                /// <summary>
                /// "AUTO" is also COrigineDA.CodeReappro; the two are kept apart by their class
                /// codes.
                /// </summary>
                public string CodeAuto => "AUTO";

                public string CodeAutoMaxi => "AUTOMAX";

                /// <summary>
                /// Looks up (CL_MODE_REAPPRO.Code, "MANU"); the three properties below differ only
                /// in the code string.
                /// </summary>
                public CodeLibelle ObjManuel => CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_REAPPRO.Code, CodeManuel);

                public CodeLibelle ObjAucun => CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_REAPPRO.Code, CodeAucun);

                public CodeLibelle ObjAuto => CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_REAPPRO.Code, CodeAuto);

                public CodeLibelle ObjAutoMaxi => CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_REAPPRO.Code, CodeAutoMaxi);
            }

            /// <summary>
            /// Replenishment source codes resolved under SCodeClasse.CL_SOURCE_REAPPRO: the
            /// application's central store, the establishment's central store, or a supplier.
            /// </summary>
            public class CSourceReapprovisionnement
            {
                internal CSourceReapprovisionnement()
                {
                }

                public string CodeMagasinCentralApplication => "APP";

                public string CodeMagasinCentralEtablissement => "ETAB";

                /// <summary>
                /// Same literal as CTypeCompte.CodeFournisseur, resolved here under
                /// CL_SOURCE_REAPPRO.
                /// </summary>
                public string CodeFournisseur => "FOURN";

                /// <summary>
                /// Each of the three Obj properties pairs CL_SOURCE_REAPPRO.Code with its matching
                /// code.
                /// </summary>
                public CodeLibelle ObjMagasinCentralApplication => CodeLibelleHelper.GetObject(SCodeClasse.CL_SOURCE_REAPPRO.Code, CodeMagasinCentralApplication);

                public CodeLibelle ObjMagasinCentralEtablissement => CodeLibelleHelper.GetObject(SCodeClasse.CL_SOURCE_REAPPRO.Code, CodeMagasinCentralEtablissement);

                public CodeLibelle ObjFournisseur => CodeLibelleHelper.GetObject(SCodeClasse.CL_SOURCE_REAPPRO.Code, CodeFournisseur);
            }

            public partial class CSensStock
            {
                /// <summary>
                /// Stock direction codes; this class exposes only raw codes and resolves no
                /// CodeLibelle lookup objects.
                /// </summary>
                internal CSensStock()
                {
                }

                /// <summary>
                /// Single-letter codes: "E" for entry, "S" for exit, and "X" for no stock movement,
                /// as returned by CodeAucun.
                /// </summary>
                public string CodeEntree => "E";

                public string CodeSortie => "S";

                public string CodeAucun => "X";
            }
        }
    }
}
