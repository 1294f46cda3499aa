/*
 * Maps fixed code strings to code-list entries, grouped by the list they belong to. Each nested
 * class covers one code list. It exposes that list's codes as string properties and a matching Obj
 * property for each code. An Obj property calls CodeLibelleHelper.GetObject with the list's
 * SCodeClasse code and the item code, so a lookup is always scoped to one list. All the
 * constructors are internal, so code outside this assembly can read these holders but cannot
 * create them.
 */
namespace data
{
    public partial class Referentiel
    {
        public partial class CCodeLibelle
        {
            public partial class CPreferenceImpressionAutomatique
            {
                /// <summary>
                /// Resolves CodeProposer against the CL_PREF_IMPR_AUTO code list, in the same way
                /// as the Obj properties of the classes below.
                /// </summary>
                public dao.CodeLibelle ObjProposer { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_PREF_IMPR_AUTO.Code, CodeProposer); } }
            }

            /// <summary>
            /// Quote types. The three codes belong to the CL_TYPE_DEVIS list, and each ObjXxx
            /// property returns the matching dao.CodeLibelle.
            /// </summary>
            public class CTypeDevis
            {
                /// <summary>
                /// The codes are string literals returned on every read. Any stored code compared
                /// against them must match these exact strings, including case.
                /// </summary>
                public string CodeClassique { get { return "CLASSIQUE"; } }
                public string CodeRegul { get { return "REGUL"; } }
                public string CodeSuite { get { return "SUITE"; } }

                /// <summary>
                /// Nothing here keeps the lookup result, so every read of an Obj property makes a
                /// new GetObject call with the list code and the item code.
                /// </summary>
                public dao.CodeLibelle ObjClassique { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DEVIS.Code, CodeClassique); } }
                public dao.CodeLibelle ObjRegul { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DEVIS.Code, CodeRegul); } }
                public dao.CodeLibelle ObjSuite { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_DEVIS.Code, CodeSuite); } }

                /// <summary>
                /// Internal, so the holder is created only inside this assembly.
                /// </summary>
                internal CTypeDevis()
                {
                }
            }

            /// <summary>
            /// Quote line types in the CL_TYPE_LDEVIS list: free line, work item, lot and
            /// information.
            /// </summary>
            public class CTypeLigneDevis
            {
                /// <summary>
                /// The code "LIBRE" also appears in CModeSaisieMontant. The two never clash because
                /// each ObjLibre passes its own list code, CL_TYPE_LDEVIS here and
                /// CL_MODE_SAISIE_MONTANT there.
                /// </summary>
                public string CodeLibre { get { return "LIBRE"; } }
                public string CodeOuvrage { get { return "OUV"; } }
                public string CodeLot { get { return "LOT"; } }
                public string CodeInfo { get { return "INFO"; } }

                public dao.CodeLibelle ObjLibre { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_LDEVIS.Code, CodeLibre); } }
                public dao.CodeLibelle ObjOuvrage { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_LDEVIS.Code, CodeOuvrage); } }
                public dao.CodeLibelle ObjLot { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_LDEVIS.Code, CodeLot); } }
                public dao.CodeLibelle ObjInfo { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_LDEVIS.Code, CodeInfo); } }

                internal CTypeLigneDevis()
                {
                }
            }

            /// <summary>
            /// Due-date types in the CL_TYPE_ECHEANCE list: deposit, regular instalment and
            /// balance.
            /// </summary>
            public class CTypeEcheance
            {
                public string CodeAcompte { get { return "ACOMPTE"; } }
                public string CodeEcheance { get { return "ECHEANCE"; } }
                public string CodeSolde { get { return "SOLDE"; } }

                public dao.CodeLibelle ObjAcompte { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ECHEANCE.Code, CodeAcompte); } }
                public dao.CodeLibelle ObjEcheance { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ECHEANCE.Code, CodeEcheance); } }
                public dao.CodeLibelle ObjSolde { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_ECHEANCE.Code, CodeSolde); } }

                internal CTypeEcheance()
                {
                }
            }

            /// <summary>
            /// Entity kinds in the CL_ENTITE_AVEC_TERME list. It holds only two codes, "ITV" and
            /// "DI".
            /// </summary>
            public class CEntiteAvecTerme
            {
                public string CodeIntervention { get { return "ITV"; } }
                public string CodeDemandeIntervention { get { return "DI"; } }

                public dao.CodeLibelle ObjIntervention { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_TERME.Code, CodeIntervention); } }
                public dao.CodeLibelle ObjDemandeIntervention { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ENTITE_AVEC_TERME.Code, CodeDemandeIntervention); } }

                internal CEntiteAvecTerme()
                {
                }
            }

            /// <summary>
            /// Change kinds in the CL_TYPE_MODIFICATION list: create, modify and delete.
            /// </summary>
            public class CTypeModification
            {
                public string CodeCreer { get { return "CREER"; } }
                public string CodeModifier { get { return "MODIFIER"; } }
                public string CodeSupprimer { get { return "SUPPRIMER"; } }

                public dao.CodeLibelle ObjCreer { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MODIFICATION.Code, CodeCreer); } }
                public dao.CodeLibelle ObjModifier { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MODIFICATION.Code, CodeModifier); } }
                public dao.CodeLibelle ObjSupprimer { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_MODIFICATION.Code, CodeSupprimer); } }

                internal CTypeModification()
                {
                }
            }

            /// <summary>
            /// Amount entry modes in the CL_MODE_SAISIE_MONTANT list: the amount is required,
            /// forbidden or optional.
            /// </summary>
            public class CModeSaisieMontant
            {
                public string CodeObligatoire { get { return "OBLIGATOIRE"; } }
                public string CodeInterdit { get { return "INTERDIT"; } }
                public string CodeLibre { get { return "LIBRE"; } }

                public dao.CodeLibelle ObjObligatoire { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_SAISIE_MONTANT.Code, CodeObligatoire); } }
                public dao.CodeLibelle ObjInterdit { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_SAISIE_MONTANT.Code, CodeInterdit); } }
                public dao.CodeLibelle ObjLibre { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_MODE_SAISIE_MONTANT.Code, CodeLibre); } }

                internal CModeSaisieMontant()
                {
                }
            }

            /// <summary>
            /// Sources from which a value can be inherited, all in the CL_ORIGINE_HERITAGE list. It
            /// has sixteen codes, each paired with an Obj property of the same suffix.
            /// </summary>
            public class COrigineHeritage
            {
                public string CodeArticle { get { return "ARTICLE"; } }
                public string CodeClient { get { return "CLIENT"; } }
                public string CodeCompte { get { return "COMPTE"; } }
                public string CodeContrat { get { return "CONTRAT"; } }
                public string CodeEtabFacturation { get { return "ETABFACTURATION"; } }
                public string CodeEtabImputation { get { return "ETABIMPUTATION"; } }
                public string CodeEtabLivraison { get { return "ETABLIVRAISON"; } }
                /// <summary>
                /// Some stored codes are shorter than their property names, for example "ETABRGLT",
                /// "SECTION" and "SITEGEST". Compare data against the property value, never against
                /// the property name.
                /// </summary>
                public string CodeEtabReglement { get { return "ETABRGLT"; } }
                public string CodeFamilleParc { get { return "FAMILLEPARC"; } }
                public string CodeFournisseur { get { return "FOURNISSEUR"; } }
                public string CodeGamme { get { return "GAMME"; } }
                public string CodeIntervention { get { return "INTERVENTION"; } }
                public string CodeMagasin { get { return "MAGASIN"; } }
                public string CodeParc { get { return "PARC"; } }
                public string CodeSectionBudgetaire { get { return "SECTION"; } }
                public string CodeSiteGestionnaire { get { return "SITEGEST"; } }

                public dao.CodeLibelle ObjArticle { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeArticle); } }
                public dao.CodeLibelle ObjClient { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeClient); } }
                public dao.CodeLibelle ObjCompte { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeCompte); } }
                public dao.CodeLibelle ObjContrat { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeContrat); } }
                public dao.CodeLibelle ObjEtabFacturation { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeEtabFacturation); } }
                public dao.CodeLibelle ObjEtabImputation { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeEtabImputation); } }
                public dao.CodeLibelle ObjEtabLivraison { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeEtabLivraison); } }
                public dao.CodeLibelle ObjEtabReglement { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeEtabReglement); } }
                public dao.CodeLibelle ObjFamilleParc { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeFamilleParc); } }
                public dao.CodeLibelle ObjFournisseur { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeFournisseur); } }
                public dao.CodeLibelle ObjGamme { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeGamme); } }
                public dao.CodeLibelle ObjIntervention { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeIntervention); } }
                public dao.CodeLibelle ObjMagasin { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeMagasin); } }
                public dao.CodeLibelle ObjParc { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeParc); } }
                public dao.CodeLibelle ObjSectionBudgetaire { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeSectionBudgetaire); } }
                public dao.CodeLibelle ObjSiteGestionnaire { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_ORIGINE_HERITAGE.Code, CodeSiteGestionnaire); } }

                internal COrigineHeritage()
                {
                }
            }
        }

    }
}
