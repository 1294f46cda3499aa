/*
 * Gives global, lazily built access to fixed reference codes. Referentiel exposes two static
 * properties, and each one creates its object on first read and then returns that same instance.
 * CCodeLibelle is reached through Referentiel.CodeLibelles and holds one nested object per code
 * family. Each family object is also created on first read and kept in a static field, so every
 * CCodeLibelle instance shares the same family objects. A family such as CTypePosition or
 * CTypeProposition returns its codes as fixed strings. It pairs each code with an Obj property
 * that passes the family's SCodeClasse class code and that string to CodeLibelleHelper.GetObject.
 * No call order is needed: a chain such as Referentiel.CodeLibelles.TypePosition.ObjGPS builds
 * each object it needs on the way.
 */
using dao;

namespace data
{
    /* Code styling
     * The Value of static member is initialize and wrapped to be mandatory initialized
     */
    public partial class Referentiel
    {
        // Cache CodeLibelle
        private static CCodeLibelle _codelibelles;
        /// <summary>
        /// Entry point for all code families. The constructor of CCodeLibelle is internal, so code
        /// outside this assembly can't create one and gets the shared instance here. The backing
        /// field is static, so every caller in the process sees the same object once it exists.
        /// </summary>
        public static CCodeLibelle CodeLibelles
        {
            // The getter holds all the setup work. The field has no initializer, so the first read
            // is what brings the cache into being.
            get
            {
                // On the first read the field is still null and one instance is created. Every
                // later read skips this branch and returns the stored object. Nothing in this
                // class sets the field back to null, so the first instance is kept for the rest of
                // the process.
                if (Referentiel._codelibelles == null)
                {
                    // The instance holds no data of its own, because every family cache inside
                    // CCodeLibelle is a static field. Creating it only gives callers something to
                    // call the instance properties on.
                    Referentiel._codelibelles = new CCodeLibelle();
                }
                // Returns the cached object. Two reads of Referentiel.CodeLibelles return the same
                // reference, so comparing them with == gives true.
                return Referentiel._codelibelles;
            }
        }

        // Cache Statut
        private static CStatut _statuts;
        /// <summary>
        /// Same lazy pattern as CodeLibelles, applied to a CStatut object kept in its own static
        /// field. It is independent of CodeLibelles: reading one never creates the other.
        /// </summary>
        public static CStatut Statuts
        {
            // Written on one line, but the steps match the CodeLibelles getter: test for null,
            // create on the first read, then return the stored instance.
            get { if (Referentiel._statuts == null) Referentiel._statuts = new CStatut(); return Referentiel._statuts; }
        }

        public partial class CCodeLibelle
        {
            //------------------------
            //Fields
            private static CCodeLibelle.COrigineDP _OrigineDP;
            /// <summary>
            /// Like _OrigineDP just above, each of these static fields backs exactly one property
            /// further down, with a matching name. Because they are static while the properties are
            /// instance members, all CCodeLibelle instances share them. A family created through
            /// one instance is returned by every other instance.
            /// </summary>
            private static CCodeLibelle.COrigineDA _OrigineDA;
            private static CCodeLibelle.COrigineDSM _OrigineDSM;
            private static CCodeLibelle.CTypeAchatVente _TypeAchatVente;
            private static CCodeLibelle.CTypeArticle _TypeArticle;
            private static CCodeLibelle.CTypeCompteur _TypeCompteur;
            private static CCodeLibelle.CSousTypeCompteur _SousTypeCompteur;
            private static CCodeLibelle.CModeReapprovisionnement _ModeReapprovisionnement;
            private static CCodeLibelle.CSourceReapprovisionnement _SourceReapprovisionnement;
            /// <summary>
            /// Naming changes here from a capital to a lowercase first letter after the underscore.
            /// This is only a naming style; the fields still work like those above.
            /// </summary>
            private static CCodeLibelle.CTypeMouvement _typeMouvement;
            private static CCodeLibelle.CSensStock _sensStock;
            private static CCodeLibelle.CTypeSectionBudgetaire _typeSectionBudgetaire;
            private static CCodeLibelle.CTypeElementParc _typeElementParc;
            private static CCodeLibelle.COrdonnancementFils _ordonnancementFils;
            private static CCodeLibelle.CModeExpedition _modeExpedition;
            private static CCodeLibelle.CSituationArticle _situationArticle;
            private static CCodeLibelle.CTypeOperation _typeOperation;
            private static CCodeLibelle.CTypeDocument _typeDocument;
            private static CCodeLibelle.CTypeCompte _typeCompte;
            private static CCodeLibelle.CTypeCommentaire _typeCommentaire;
            private static CCodeLibelle.CTypeConditionDeDeclenchement _typeConditionDeDeclenchement;
            private static CCodeLibelle.CUniteCalendaire _uniteCalendaire;
            private static CCodeLibelle.CCombientieme _combientieme;
            private static CCodeLibelle.CJourDeSemaine _jourDeSemaine;
            private static CCodeLibelle.CMois _mois;
            private static CCodeLibelle.CTypeRessourceOM _typeRessourceOM;
            private static CCodeLibelle.CHeritageFichier _heritageFichier;
            private static CCodeLibelle.CLogiqueCompteRendu _logiqueCompteRendu;
            private static CCodeLibelle.CTypePerspective _typePerspective;
            private static CCodeLibelle.CTypeTVA _typeTVA;
            private static CCodeLibelle.CTypeTache _typeTache;
            private static CCodeLibelle.CUniteNormalisee _uniteNormalisee;
            private static CCodeLibelle.CStockNegatifAutorise _stockNegatifAutorise;
            private static CCodeLibelle.CSegmentAchatObligatoire _segmentAchatObligatoire;
            private static CCodeLibelle.CTypeDroit _typeDroit;
            private static CCodeLibelle.CTypeMaintenance _typeMaintenance;
            private static CCodeLibelle.CNiveauEvenement _niveauEvenement;
            private static CCodeLibelle.CCategorieEvenement _categorieEvenement;
            private static CCodeLibelle.CDateComptaFactureAchat _dateComptaFactureAchat;
            private static CCodeLibelle.CDateAchatVenteFactureAchat _dateAchatVenteFactureAchat;
            private static CCodeLibelle.CTypeCouleurPlanning _typeCouleurPlanning;
            private static CCodeLibelle.CTypeCreneauHoraire _typeCreneauHoraire;
            private static CCodeLibelle.CTypePropriete _typePropriete;
            private static CCodeLibelle.CEntiteAvecProprietes _entiteAvecProprietes;
            private static CCodeLibelle.CEntiteReferenceDePropriete _entiteReferenceDePropriete;
            private static CCodeLibelle.CTypeMessage _typeMessage;
            private static CCodeLibelle.CTypeFluxMessage _typeFluxMessage;
            private static CCodeLibelle.CRolePersonneMessage _rolePersonneMessage;
            private static CCodeLibelle.CEntiteReferenceDeMessage _entiteReferenceDeMessage;
            private static CCodeLibelle.CRoleEtablissement _roleEtablissement;
            private static CCodeLibelle.CEntiteMsgAuto _entiteMsgAuto;
            private static CCodeLibelle.CEvenementMsgAuto _evenementMsgAuto;
            private static CCodeLibelle.CDestinataireMsgAuto _destinataireMsgAuto;
            private static CCodeLibelle.CConditionMsgAuto _conditionMsgAuto;
            private static CCodeLibelle.CTypeElementReseau _typeElementReseau;
            private static CCodeLibelle.CTypeProduitReseau _typeProduitReseau;
            private static CCodeLibelle.CTypeActivationConsigne _typeActivationConsigne;
            private static CCodeLibelle.CEntiteAlerteeConsigne _entiteAlerteeConsigne;
            private static CCodeLibelle.COrigineConsigneIntervention _origineConsigneIntervention;
            private static CCodeLibelle.CNiveauSeuilFiltre _niveauSeuilFiltre;
            private static CCodeLibelle.CMoyenSeuilFiltre _moyenSeuilFiltre;
            private static CCodeLibelle.CMetriqueParc _metriqueParc;
            private static CCodeLibelle.CTypeDiagnostic _typeDiagnostic;
            private static CCodeLibelle.CPreferenceImpressionAutomatique _preferenceImpressionAutomatique;
            private static CCodeLibelle.CTypeDevis _typeDevis;
            private static CCodeLibelle.CTypeLigneDevis _typeLigneDevis;
            private static CCodeLibelle.CTypeEcheance _typeEcheance;
            private static CCodeLibelle.CTypeMouvVente _typeMouvVente;
            private static CCodeLibelle.CGenerationNumeroFactureExterne _generationNumeroFactureExterne;
            private static CCodeLibelle.CTypeElementPaye _typeElementPaye;
            private static CCodeLibelle.CTypeModification _typeModification;
            private static CCodeLibelle.CModeSaisieMontant _modeSaisieMontant;
            private static CCodeLibelle.CEntiteAvecTerme _entiteAvecTerme;
            private static CCodeLibelle.CTypeIntervention _typeIntervention;
            private static CCodeLibelle.CTypePosition _typePosition;
            private static CCodeLibelle.CTypeProposition _typeProposition;
            /// <summary>
            /// Last cache field. Adding a new code family follows the same steps: add a static
            /// field here, an instance getter that creates it on first read, and the nested class
            /// itself.
            /// </summary>
            private static CCodeLibelle.COrigineHeritage _origineHeritage;

            /// <summary>
            /// Internal, so only code in this assembly can create an instance; elsewhere the
            /// instance comes from Referentiel.CodeLibelles. The body is empty because all state
            /// lives in the static fields.
            /// </summary>
            internal CCodeLibelle()
            {
            }

            /// <summary>
            /// This is the first of a long run of getters that all follow the same steps. Test the
            /// static field for null, create the family object once, and return it. For example,
            /// reading Referentiel.CodeLibelles.OrigineDP twice gives the same reference.
            /// </summary>
            public CCodeLibelle.COrigineDP OrigineDP
            {
                // The family object is built only when first asked for. Families that are never
                // read are never created.
                get { if (_OrigineDP == null) _OrigineDP = new COrigineDP(); return _OrigineDP; }
            }
            public CCodeLibelle.COrigineDA OrigineDA
            {
                get { if (_OrigineDA == null) _OrigineDA = new COrigineDA(); return _OrigineDA; }
            }
            public CCodeLibelle.COrigineDSM OrigineDSM
            {
                get { if (_OrigineDSM == null) _OrigineDSM = new COrigineDSM(); return _OrigineDSM; }
            }
            public CCodeLibelle.CTypeAchatVente TypeAchatVente
            {
                get { if (_TypeAchatVente == null) _TypeAchatVente = new CTypeAchatVente(); return _TypeAchatVente; }
            }
            public CCodeLibelle.CTypeArticle TypeArticle
            {
                get { if (_TypeArticle == null) _TypeArticle = new CTypeArticle(); return _TypeArticle; }
            }
            public CCodeLibelle.CTypeCompteur TypeCompteur
            {
                get { if (_TypeCompteur == null) _TypeCompteur = new CTypeCompteur(); return _TypeCompteur; }
            }
            public CCodeLibelle.CSousTypeCompteur SousTypeCompteur
            {
                get { if (_SousTypeCompteur == null) _SousTypeCompteur = new CSousTypeCompteur(); return _SousTypeCompteur; }
            }
            public CCodeLibelle.CModeReapprovisionnement ModeReapprovisionnement
            {
                get { if (_ModeReapprovisionnement == null) _ModeReapprovisionnement = new CModeReapprovisionnement(); return _ModeReapprovisionnement; }
            }
            public CCodeLibelle.CSourceReapprovisionnement SourceReapprovisionnement
            {
                get { if (_SourceReapprovisionnement == null) _SourceReapprovisionnement = new CSourceReapprovisionnement(); return _SourceReapprovisionnement; }
            }
            /// <summary>
            /// From here the getters use the lowercase field names, but the check-create-return
            /// steps are the same as in OrigineDP.
            /// </summary>
            public CCodeLibelle.CTypeMouvement TypeMouvement
            {
                get { if (_typeMouvement == null) _typeMouvement = new CTypeMouvement(); return _typeMouvement; }
            }
            public CCodeLibelle.CSensStock SensStock
            {
                get { if (_sensStock == null) _sensStock = new CSensStock(); return _sensStock; }
            }
            public CCodeLibelle.CTypeSectionBudgetaire TypeSectionBudgetaire
            {
                get { if (_typeSectionBudgetaire == null) _typeSectionBudgetaire = new CTypeSectionBudgetaire(); return _typeSectionBudgetaire; }
            }
            public CCodeLibelle.CTypeElementParc TypeElementParc
            {
                get { if (_typeElementParc == null) _typeElementParc = new CTypeElementParc(); return _typeElementParc; }
            }
            public CCodeLibelle.COrdonnancementFils OrdonnancementFils
            {
                // Each getter only touches its own field. Reading OrdonnancementFils does not
                // create any other family object.
                get { if (_ordonnancementFils == null) _ordonnancementFils = new COrdonnancementFils(); return _ordonnancementFils; }
            }

            public CCodeLibelle.CModeExpedition ModeExpedition
            {
                get { if (_modeExpedition == null) _modeExpedition = new CModeExpedition(); return _modeExpedition; }
            }

            public CCodeLibelle.CSituationArticle SituationArticle
            {
                get { if (_situationArticle == null) _situationArticle = new CSituationArticle(); return _situationArticle; }
            }

            public CCodeLibelle.CTypeOperation TypeOperation
            {
                get { if (_typeOperation == null) _typeOperation = new CTypeOperation(); return _typeOperation; }
            }
            public CCodeLibelle.CTypeDocument TypeDocument
            {
                get { if (_typeDocument == null) _typeDocument = new CTypeDocument(); return _typeDocument; }
            }
            public CCodeLibelle.CTypeCompte TypeCompte
            {
                get { if (_typeCompte == null) _typeCompte = new CTypeCompte(); return _typeCompte; }
            }
            public CCodeLibelle.CTypeCommentaire TypeCommentaire
            {
                get { if (_typeCommentaire == null) _typeCommentaire = new CTypeCommentaire(); return _typeCommentaire; }
            }
            public CCodeLibelle.CTypeConditionDeDeclenchement TypeConditionDeDeclenchement
            {
                get { if (_typeConditionDeDeclenchement == null) _typeConditionDeDeclenchement = new CTypeConditionDeDeclenchement(); return _typeConditionDeDeclenchement; }
            }
            /// <summary>
            /// The calendar-related families (UniteCalendaire, Combientieme, JourDeSemaine, Mois)
            /// are separate caches. Each of them is created independently on its own first read.
            /// </summary>
            public CCodeLibelle.CUniteCalendaire UniteCalendaire
            {
                get { if (_uniteCalendaire == null) _uniteCalendaire = new CUniteCalendaire(); return _uniteCalendaire; }
            }
            public CCodeLibelle.CCombientieme Combientieme
            {
                get { if (_combientieme == null) _combientieme = new CCombientieme(); return _combientieme; }
            }
            public CCodeLibelle.CJourDeSemaine JourDeSemaine
            {
                get { if (_jourDeSemaine == null) _jourDeSemaine = new CJourDeSemaine(); return _jourDeSemaine; }
            }
            public CCodeLibelle.CMois Mois
            {
                get { if (_mois == null) _mois = new CMois(); return _mois; }
            }
            public CCodeLibelle.CTypeRessourceOM TypeRessourceOM
            {
                get { if (_typeRessourceOM == null) _typeRessourceOM = new CTypeRessourceOM(); return _typeRessourceOM; }
            }
            public CCodeLibelle.CHeritageFichier HeritageFichier
            {
                get { if (_heritageFichier == null) _heritageFichier = new CHeritageFichier(); return _heritageFichier; }
            }
            public CCodeLibelle.CLogiqueCompteRendu LogiqueCompteRendu
            {
                get { if (_logiqueCompteRendu == null) _logiqueCompteRendu = new CLogiqueCompteRendu(); return _logiqueCompteRendu; }
            }
            public CCodeLibelle.CTypePerspective TypePerspective
            {
                get { if (_typePerspective == null) _typePerspective = new CTypePerspective(); return _typePerspective; }
            }
            public CCodeLibelle.CTypeTVA TypeTVA
            {
                get { if (_typeTVA == null) _typeTVA = new CTypeTVA(); return _typeTVA; }
            }
            public CCodeLibelle.CTypeTache TypeTache
            {
                get { if (_typeTache == null) _typeTache = new CTypeTache(); return _typeTache; }
            }


            /// <summary>
            /// Blank lines between getters have no effect. Every getter in this class keeps the
            /// same one-field, one-instance rule.
            /// </summary>
            public CCodeLibelle.CUniteNormalisee UniteNormalisee
            {
                get { if (_uniteNormalisee == null) _uniteNormalisee = new CUniteNormalisee(); return _uniteNormalisee; }
            }

            public CCodeLibelle.CStockNegatifAutorise StockNegatifAutorise
            {
                get { if (_stockNegatifAutorise == null) _stockNegatifAutorise = new CStockNegatifAutorise(); return _stockNegatifAutorise; }
            }

            public CCodeLibelle.CSegmentAchatObligatoire SegmentAchatObligatoire
            {
                get { if (_segmentAchatObligatoire == null) _segmentAchatObligatoire = new CSegmentAchatObligatoire(); return _segmentAchatObligatoire; }
            }

            public CCodeLibelle.CTypeDroit TypeDroit
            {
                get { if (_typeDroit == null) _typeDroit = new CTypeDroit(); return _typeDroit; }
            }

            public CCodeLibelle.CTypeMaintenance TypeMaintenance
            {
                get { if (_typeMaintenance == null) _typeMaintenance = new CTypeMaintenance(); return _typeMaintenance; }
            }

            public CCodeLibelle.CNiveauEvenement NiveauEvenement
            {
                get { if (_niveauEvenement == null) _niveauEvenement = new CNiveauEvenement(); return _niveauEvenement; }
            }

            public CCodeLibelle.CCategorieEvenement CategorieEvenement
            {
                get { if (_categorieEvenement == null) _categorieEvenement = new CCategorieEvenement(); return _categorieEvenement; }
            }

            public CCodeLibelle.CDateComptaFactureAchat DateComptaFactureAchat
            {
                get { if (_dateComptaFactureAchat == null) _dateComptaFactureAchat = new CDateComptaFactureAchat(); return _dateComptaFactureAchat; }
            }

            public CCodeLibelle.CDateAchatVenteFactureAchat DateAchatVenteFactureAchat
            {
                get { if (_dateAchatVenteFactureAchat == null) _dateAchatVenteFactureAchat = new CDateAchatVenteFactureAchat(); return _dateAchatVenteFactureAchat; }
            }

            public CCodeLibelle.CTypeCouleurPlanning TypeCouleurPlanning
            {
                get { if (_typeCouleurPlanning == null) _typeCouleurPlanning = new CTypeCouleurPlanning(); return _typeCouleurPlanning; }
            }

            public CCodeLibelle.CTypeCreneauHoraire TypeCreneauHoraire
            {
                get { if (_typeCreneauHoraire == null) _typeCreneauHoraire = new CTypeCreneauHoraire(); return _typeCreneauHoraire; }
            }

            public CCodeLibelle.CTypePropriete TypePropriete
            {
                get { if (_typePropriete == null) _typePropriete = new CTypePropriete(); return _typePropriete; }
            }

            public CCodeLibelle.CEntiteAvecProprietes EntiteAvecProprietes
            {
                get { if (_entiteAvecProprietes == null) _entiteAvecProprietes = new CEntiteAvecProprietes(); return _entiteAvecProprietes; }
            }

            public CCodeLibelle.CEntiteReferenceDePropriete EntiteReferenceDePropriete
            {
                get { if (_entiteReferenceDePropriete == null) _entiteReferenceDePropriete = new CEntiteReferenceDePropriete(); return _entiteReferenceDePropriete; }
            }

            /// <summary>
            /// The message-related families that start here each have their own static field as
            /// well, so they are cached apart from one another.
            /// </summary>
            public CCodeLibelle.CTypeMessage TypeMessage
            {
                get { if (_typeMessage == null) _typeMessage = new CTypeMessage(); return _typeMessage; }
            }

            public CCodeLibelle.CTypeFluxMessage TypeFluxMessage
            {
                get { if (_typeFluxMessage == null) _typeFluxMessage = new CTypeFluxMessage(); return _typeFluxMessage; }
            }

            public CCodeLibelle.CRolePersonneMessage RolePersonneMessage
            {
                get { if (_rolePersonneMessage == null) _rolePersonneMessage = new CRolePersonneMessage(); return _rolePersonneMessage; }
            }

            public CCodeLibelle.CEntiteReferenceDeMessage EntiteReferenceDeMessage
            {
                get { if (_entiteReferenceDeMessage == null) _entiteReferenceDeMessage = new CEntiteReferenceDeMessage(); return _entiteReferenceDeMessage; }
            }

            public CCodeLibelle.CRoleEtablissement RoleEtablissement
            {
                get { if (_roleEtablissement == null) _roleEtablissement = new CRoleEtablissement(); return _roleEtablissement; }
            }

            public CCodeLibelle.CEntiteMsgAuto EntiteMsgAuto
            {
                get { if (_entiteMsgAuto == null) _entiteMsgAuto = new CEntiteMsgAuto(); return _entiteMsgAuto; }
            }

            public CCodeLibelle.CEvenementMsgAuto EvenementMsgAuto
            {
                get { if (_evenementMsgAuto == null) _evenementMsgAuto = new CEvenementMsgAuto(); return _evenementMsgAuto; }
            }

            public CCodeLibelle.CDestinataireMsgAuto DestinataireMsgAuto
            {
                get { if (_destinataireMsgAuto == null) _destinataireMsgAuto = new CDestinataireMsgAuto(); return _destinataireMsgAuto; }
            }

            public CCodeLibelle.CConditionMsgAuto ConditionMsgAuto
            {
                get { if (_conditionMsgAuto == null) _conditionMsgAuto = new CConditionMsgAuto(); return _conditionMsgAuto; }
            }

            /// <summary>
            /// Same lazy getter. Its type, CTypeElementReseau, is chosen by this property's
            /// declared return type and the matching field.
            /// </summary>
            public CCodeLibelle.CTypeElementReseau TypeElementReseau
            {
                get { if (_typeElementReseau == null) _typeElementReseau = new CTypeElementReseau(); return _typeElementReseau; }
            }

            public CCodeLibelle.CTypeProduitReseau TypeProduitReseau
            {
                get { if (_typeProduitReseau == null) _typeProduitReseau = new CTypeProduitReseau(); return _typeProduitReseau; }
            }

            public CCodeLibelle.CTypeActivationConsigne TypeActivationConsigne
            {
                get { if (_typeActivationConsigne == null) _typeActivationConsigne = new CTypeActivationConsigne(); return _typeActivationConsigne; }
            }
            public CCodeLibelle.CEntiteAlerteeConsigne EntiteAlerteeConsigne
            {
                get { if (_entiteAlerteeConsigne == null) _entiteAlerteeConsigne = new CEntiteAlerteeConsigne(); return _entiteAlerteeConsigne; }
            }

            public CCodeLibelle.COrigineConsigneIntervention OrigineConsigneIntervention
            {
                get { if (_origineConsigneIntervention == null) _origineConsigneIntervention = new COrigineConsigneIntervention(); return _origineConsigneIntervention; }
            }

            public CCodeLibelle.CNiveauSeuilFiltre NiveauSeuilFiltre
            {
                get { if (_niveauSeuilFiltre == null) _niveauSeuilFiltre = new CNiveauSeuilFiltre(); return _niveauSeuilFiltre; }
            }

            public CCodeLibelle.CMoyenSeuilFiltre MoyenSeuilFiltre
            {
                get { if (_moyenSeuilFiltre == null) _moyenSeuilFiltre = new CMoyenSeuilFiltre(); return _moyenSeuilFiltre; }
            }

            public CCodeLibelle.CMetriqueParc MetriqueParc
            {
                get { if (_metriqueParc == null) _metriqueParc = new CMetriqueParc(); return _metriqueParc; }
            }

            public CCodeLibelle.CTypeDiagnostic TypeDiagnostic
            {
                get { if (_typeDiagnostic == null) _typeDiagnostic = new CTypeDiagnostic(); return _typeDiagnostic; }
            }

            public CCodeLibelle.CPreferenceImpressionAutomatique PreferenceImpressionAutomatique
            {
                // The braces around the assignment make no difference: the result is the same
                // single shared instance as in the unbraced getters.
                get { if (_preferenceImpressionAutomatique == null) { _preferenceImpressionAutomatique = new CPreferenceImpressionAutomatique(); } return _preferenceImpressionAutomatique; }
            }
            /// <summary>
            /// Quote-related families start here, with TypeDevis and TypeLigneDevis kept in
            /// separate caches.
            /// </summary>
            public CCodeLibelle.CTypeDevis TypeDevis
            {
                get { if (_typeDevis == null) _typeDevis = new CTypeDevis(); return _typeDevis; }
            }
            public CCodeLibelle.CTypeLigneDevis TypeLigneDevis
            {
                get { if (_typeLigneDevis == null) _typeLigneDevis = new CTypeLigneDevis(); return _typeLigneDevis; }
            }
            public CCodeLibelle.CTypeEcheance TypeEcheance
            {
                get { if (_typeEcheance == null) _typeEcheance = new CTypeEcheance(); return _typeEcheance; }
            }
            public CCodeLibelle.CTypeMouvVente TypeMouvVente
            {
                get { if (_typeMouvVente == null) _typeMouvVente = new CTypeMouvVente(); return _typeMouvVente; }
            }
            public CCodeLibelle.CGenerationNumeroFactureExterne GenerationNumeroFactureExterne
            {
                get { if (_generationNumeroFactureExterne == null) _generationNumeroFactureExterne = new CGenerationNumeroFactureExterne(); return _generationNumeroFactureExterne; }
            }
            public CCodeLibelle.CTypeElementPaye TypeElementPaye
            {
                get { if (_typeElementPaye == null) _typeElementPaye = new CTypeElementPaye(); return _typeElementPaye; }
            }
            public CCodeLibelle.CTypeModification TypeModification
            {
                get { if (_typeModification == null) _typeModification = new CTypeModification(); return _typeModification; }
            }
            public CCodeLibelle.CModeSaisieMontant ModeSaisieMontant
            {
                get { if (_modeSaisieMontant == null) _modeSaisieMontant = new CModeSaisieMontant(); return _modeSaisieMontant; }
            }
            public CCodeLibelle.CEntiteAvecTerme EntiteAvecTerme
            {
                get { if (_entiteAvecTerme == null) _entiteAvecTerme = new CEntiteAvecTerme(); return _entiteAvecTerme; }
            }
            /// <summary>
            /// Returns the shared CTypeIntervention. Its constructor is internal, so outside this
            /// assembly the instance comes from this getter.
            /// </summary>
            public CCodeLibelle.CTypeIntervention TypeIntervention
            {
                get { if (_typeIntervention == null) _typeIntervention = new CTypeIntervention(); return _typeIntervention; }
            }
            /// <summary>
            /// Returns the shared CTypePosition defined below. Its internal constructor means code
            /// outside the assembly reaches it only through this getter.
            /// </summary>
            public CCodeLibelle.CTypePosition TypePosition
            {
                get { if (_typePosition == null) _typePosition = new CTypePosition(); return _typePosition; }
            }
            /// <summary>
            /// Returns the shared CTypeProposition defined below. The getter caches a single
            /// instance, but that class has no declared constructor, so other code could also
            /// create its own copies.
            /// </summary>
            public CCodeLibelle.CTypeProposition TypeProposition
            {
                get { if (_typeProposition == null) _typeProposition = new CTypeProposition(); return _typeProposition; }
            }
            /// <summary>
            /// Last lazy getter of this block, following the same test-create-return steps as the
            /// rest.
            /// </summary>
            public CCodeLibelle.COrigineHeritage OrigineHeritage
            {
                get { if (_origineHeritage == null) _origineHeritage = new COrigineHeritage(); return _origineHeritage; }
            }
            /// <summary>
            /// Code family with four position codes. Each code has a string property for comparing
            /// or storing codes and an Obj property that looks up the matching CodeLibelle record
            /// for that code.
            /// </summary>
            public class CTypePosition
            {
                /// <summary>
                /// Internal and empty; the object carries no state, since all of its properties are
                /// computed on each read.
                /// </summary>
                internal CTypePosition()
                {
                }

                /// <summary>
                /// Returns a fixed literal on every read. These strings are the keys passed to the
                /// lookup below, so changing one changes which record the matching Obj property
                /// asks for.
                /// </summary>
                public string CodeCellID { get { return "CELLID"; } }
                public string CodeGPS { get { return "GPS"; } }
                public string CodeCustom { get { return "CUSTOM"; } }
                public string CodeLan { get { return "LAN"; } }

                /// <summary>
                /// Each read calls CodeLibelleHelper.GetObject again, with the class code
                /// SCodeClasse.CL_TYPE_POSITION.Code and the code string. Nothing is cached here,
                /// and what comes back for an unknown pair is up to that helper.
                /// </summary>
                public CodeLibelle ObjCellID { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_POSITION.Code, CodeCellID); } }
                /// <summary>
                /// Example: ObjGPS passes the CL_TYPE_POSITION class code together with "GPS", the
                /// value of CodeGPS.
                /// </summary>
                public CodeLibelle ObjGPS { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_POSITION.Code, CodeGPS); } }
                public CodeLibelle ObjCustom { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_POSITION.Code, CodeCustom); } }
                /// <summary>
                /// Same lookup as the three before it, using "LAN" as the code within the
                /// CL_TYPE_POSITION class.
                /// </summary>
                public CodeLibelle ObjLan { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_POSITION.Code, CodeLan); } }
            }
            /// <summary>
            /// Code family with six proposal codes, each given as a fixed string and as a looked-up
            /// record. It declares no constructor, so C# gives it a public parameterless one. Any
            /// code can therefore create instances besides the shared one from TypeProposition.
            /// </summary>
            public class CTypeProposition
            {
                /// <summary>
                /// Fixed literals, rebuilt on every read. They are meant to be compared with the
                /// code values stored for this class.
                /// </summary>
                public string CodeDA { get { return "DA"; } }
                public string CodeDSM { get { return "DSM"; } }
                public string CodeHeures { get { return "HEURES"; } }
                public string CodeFab { get { return "FAB"; } }
                /// <summary>
                /// The code string is "AFACTURER", returned as written, with no link to the
                /// property name at run time.
                /// </summary>
                public string CodeAFacturer { get { return "AFACTURER"; } }
                /// <summary>
                /// The returned string is "NFACTURER", which is shorter than the property name
                /// suggests. Callers should compare against this property rather than type out a
                /// code from the name.
                /// </summary>
                public string CodeNonFacturer { get { return "NFACTURER"; } }

                /// <summary>
                /// Like the CTypePosition lookups, but with the class code
                /// SCodeClasse.CL_TYPE_PROPOSITION.Code. The same string in another class, such as
                /// "DA", is a separate lookup key.
                /// </summary>
                public CodeLibelle ObjDA { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROPOSITION.Code, CodeDA); } }
                public CodeLibelle ObjDSM { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROPOSITION.Code, CodeDSM); } }
                /// <summary>
                /// Passes the CL_TYPE_PROPOSITION class code and "HEURES". As above, a new lookup
                /// runs on each read.
                /// </summary>
                public CodeLibelle ObjHeures { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROPOSITION.Code, CodeHeures); } }
                public CodeLibelle ObjFab { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROPOSITION.Code, CodeFab); } }
                public CodeLibelle ObjAFacturer { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROPOSITION.Code, CodeAFacturer); } }
                /// <summary>
                /// Passes the CL_TYPE_PROPOSITION class code and "NFACTURER", the value of
                /// CodeNonFacturer.
                /// </summary>
                public CodeLibelle ObjNonFacturer { get { return CodeLibelleHelper.GetObject(SCodeClasse.CL_TYPE_PROPOSITION.Code, CodeNonFacturer); } }

            }
            public partial class CTypeIntervention
            {
                /// <summary>
                /// Internal and empty, so code outside this assembly gets the shared instance from
                /// the TypeIntervention getter.
                /// </summary>
                internal CTypeIntervention()
                {
                }

                /// <summary>
                /// Fixed code "TEC", returned on every read. No Obj lookup for it is declared here,
                /// so the record for this code is not fetched through this class.
                /// </summary>
                public string CodeTechnique { get { return "TEC"; } }
            }

        }
    }

}
