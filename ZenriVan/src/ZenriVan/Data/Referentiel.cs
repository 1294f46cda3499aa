using System;
using data;

namespace ZenriVan.Data
{
    /// <summary>
    /// Static access point for the fixed code catalogue. Every value sits behind the static
    /// CodeLibelles and Statuts properties. An instance of this class carries no data of its own.
    /// </summary>
    public class Referentiel
    {
        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public Referentiel()
        { 
        }
        #endregion


        #region Propriétés

        /// <summary>
        /// Codes libellés.
        /// </summary>
        public static CCodeLibelle CodeLibelles
        {
            // Lazily creates the code-label catalogue on first read. There is no lock, so two
            // threads reading at the same moment can each build one. The object holds no state, so
            // callers see the same codes either way.
            get
            {
                if (_codelibelles == null)
                {
                    _codelibelles = new CCodeLibelle();
                }
                return _codelibelles;
            }
        }
        /// <summary>
        /// Static, so one catalogue is shared by the whole process once created.
        /// </summary>
        private static CCodeLibelle _codelibelles = null;

        /// <summary>
        /// Statuts.
        /// </summary>
        public static CStatut Statuts
        {
            // Same unsynchronised lazy creation as CodeLibelles. A race only builds an extra
            // stateless object.
            get
            {
                if (_statuts == null) _statuts = new CStatut();
                return _statuts;
            }
        }
        /// <summary>
        /// Shared process-wide, like _codelibelles.
        /// </summary>
        private static CStatut _statuts = null;


        #endregion

        /// <summary>
        /// Groups the code-label families. The constructor is internal, so code outside this
        /// assembly reaches the families only through Referentiel.CodeLibelles. Each property hands
        /// back a family object whose getters return fixed string literals. The same text can mean
        /// different things in different families, so compare a stored code only against the family
        /// it came from.
        /// </summary>
        public class CCodeLibelle
        {
            /// <summary>
            /// Internal so the single shared instance is created only by Referentiel.
            /// </summary>
            internal CCodeLibelle()
            {
            }

            #region Propriétés

            /// <summary>
            /// The properties are instance members but their backing fields are static. Every
            /// CCodeLibelle instance therefore hands out the same family objects.
            /// </summary>
            public CTypePosition TypePosition
            {
                get
                {
                    if (_typePosition == null) _typePosition = new CTypePosition();
                    return _typePosition;
                }
            }
            /// <summary>
            /// Static backing field, shared by all CCodeLibelle instances.
            /// </summary>
            private static CTypePosition _typePosition = null;

            public CTypeIntervention TypeIntervention
            {
                get
                {
                    if (_typeIntervention == null) _typeIntervention = new CTypeIntervention();
                    return _typeIntervention;
                }
            }
            private static CTypeIntervention _typeIntervention = null;

            /// <summary>
            /// Type de compte.
            /// </summary>
            public CTypeCompte TypeCompte
            {
                get
                {
                    if (_typeCompte == null) _typeCompte = new CTypeCompte();
                    return _typeCompte;
                }
            }
            /// <summary>
            /// Shared across instances. "STOCK" also appears in CSituationArticle and
            /// CCategorieEvenement, and "CLIENT" in CTypeElementReseau and CRoleEtablissement, with
            /// other meanings.
            /// </summary>
            private static CTypeCompte _typeCompte = null;

            /// <summary>
            /// Type de commentaire.
            /// </summary>
            public CTypeCommentaire TypeCommentaire
            {
                get
                {
                    if (_typeCommentaire == null) _typeCommentaire = new CTypeCommentaire();
                    return _typeCommentaire;
                }
            }
            private static CTypeCommentaire _typeCommentaire = null;

            /// <summary>
            /// Type de Tache.
            /// </summary>
            public CTypeTache TypeTache
            {
                get
                {
                    if (_typeTache == null) _typeTache = new CTypeTache();
                    return _typeTache;
                }
            }
            private static CTypeTache _typeTache = null;

            /// <summary>
            /// Situation d'un article.
            /// </summary>
            public CSituationArticle SituationArticle
            {
                get
                {
                    if (_situationArticle == null) _situationArticle = new CSituationArticle();
                    return _situationArticle;
                }
            }
            private static CSituationArticle _situationArticle = null;

            /// <summary>
            /// Mode d'expédition.
            /// </summary>
            public CModeExpedition ModeExpedition
            {
                get
                {
                    if (_modeExpedition == null) _modeExpedition = new CModeExpedition();
                    return _modeExpedition;
                }
            }
            private static CModeExpedition _modeExpedition = null;

            /// <summary>
            /// Type de mouvement.
            /// </summary>
            public CTypeMouvement TypeMouvement
            {
                get
                {
                    if (_typeMouvement == null) _typeMouvement = new CTypeMouvement();
                    return _typeMouvement;
                }
            }
            /// <summary>
            /// Purchase-side movement codes run from T20 to T60. The sales-side family below reuses
            /// the same numbers plus 100.
            /// </summary>
            private static CTypeMouvement _typeMouvement = null;

            /// <summary>
            /// Type de mouvement vente.
            /// </summary>
            public CTypeMouvVente TypeMouvVente
            {
                get
                {
                    if (_typeMouvVente == null) _typeMouvVente = new CTypeMouvVente();
                    return _typeMouvVente;
                }
            }
            /// <summary>
            /// Sales movement codes. For example, purchase reception T30 pairs with sales delivery
            /// T130, and T33 credit note pairs with T133.
            /// </summary>
            private static CTypeMouvVente _typeMouvVente = null;

            /// <summary>
            /// Génération du numéro de facture externe.
            /// </summary>
            public CGenerationNumeroFactureExterne GenerationNumeroFactureExterne
            {
                get
                {
                    if (_generationNumeroFactureExterne == null) _generationNumeroFactureExterne = new CGenerationNumeroFactureExterne();
                    return _generationNumeroFactureExterne;
                }
            }
            private static CGenerationNumeroFactureExterne _generationNumeroFactureExterne = null;

            /// <summary>
            /// Origine de demande de prix.
            /// </summary>
            public COrigineDP OrigineDP
            {
                get
                {
                    if (_OrigineDP == null) _OrigineDP = new COrigineDP();
                    return _OrigineDP;
                }
            }
            /// <summary>
            /// The DP origin codes "MANU" and "DA" also appear in the DA origin family and in
            /// entity catalogues. Read them with their family.
            /// </summary>
            private static COrigineDP _OrigineDP = null;

            /// <summary>
            /// Origine de demande d'achat.
            /// </summary>
            public COrigineDA OrigineDA
            {
                get
                {
                    if (_OrigineDA == null) _OrigineDA = new COrigineDA();
                    return _OrigineDA;
                }
            }
            /// <summary>
            /// "MANU" here matches COrigineDP and COrigineDSM. The replenishment origin is "AUTO",
            /// not "REAPPRO".
            /// </summary>
            private static COrigineDA _OrigineDA = null;

            /// <summary>
            /// Origine de demande de sortie magasin.
            /// </summary>
            public COrigineDSM OrigineDSM
            {
                get
                {
                    if (_OrigineDSM == null) _OrigineDSM = new COrigineDSM();
                    return _OrigineDSM;
                }
            }
            /// <summary>
            /// The replenishment origin here is "REAPPRO", while the equivalent DA origin uses
            /// "AUTO". Do not map one onto the other by text.
            /// </summary>
            private static COrigineDSM _OrigineDSM = null;

            /// <summary>
            /// Type de vente.
            /// </summary>
            public CTypeAchatVente TypeAchatVente
            {
                get
                {
                    if (_TypeAchatVente == null) _TypeAchatVente = new CTypeAchatVente();
                    return _TypeAchatVente;
                }
            }
            private static CTypeAchatVente _TypeAchatVente = null;

            /// <summary>
            /// Type d'article.
            /// </summary>
            public CTypeArticle TypeArticle
            {
                get
                {
                    if (_TypeArticle == null) _TypeArticle = new CTypeArticle();
                    return _TypeArticle;
                }
            }
            private static CTypeArticle _TypeArticle = null;

            /// <summary>
            /// Type de compteur.
            /// </summary>
            public CTypeCompteur TypeCompteur
            {
                get
                {
                    if (_TypeCompteur == null) _TypeCompteur = new CTypeCompteur();
                    return _TypeCompteur;
                }
            }
            /// <summary>
            /// These type codes "CPT", "MES" and "ETAT" are the same strings as those in
            /// CTypeConditionDeDeclenchement.
            /// </summary>
            private static CTypeCompteur _TypeCompteur = null;

            /// <summary>
            /// Sous type de compteur.
            /// </summary>
            public CSousTypeCompteur SousTypeCompteur
            {
                get
                {
                    if (_SousTypeCompteur == null) _SousTypeCompteur = new CSousTypeCompteur();
                    return _SousTypeCompteur;
                }
            }
            private static CSousTypeCompteur _SousTypeCompteur = null;

            /// <summary>
            /// Mode de réapprovisionnement.
            /// </summary>
            public CModeReapprovisionnement ModeReapprovisionnement
            {
                get
                {
                    if (_ModeReapprovisionnement == null) _ModeReapprovisionnement = new CModeReapprovisionnement();
                    return _ModeReapprovisionnement;
                }
            }
            private static CModeReapprovisionnement _ModeReapprovisionnement = null;

            /// <summary>
            /// Source de réapprovisionnement.
            /// </summary>
            public CSourceReapprovisionnement SourceReapprovisionnement
            {
                get
                {
                    if (_SourceReapprovisionnement == null) _SourceReapprovisionnement = new CSourceReapprovisionnement();
                    return _SourceReapprovisionnement;
                }
            }
            private static CSourceReapprovisionnement _SourceReapprovisionnement = null;

            /// <summary>
            /// Sens stock.
            /// </summary>
            public CSensStock SensStock
            {
                get
                {
                    if (_sensStock == null) _sensStock = new CSensStock();
                    return _sensStock;
                }
            }
            /// <summary>
            /// Single-letter codes. "S" here means exit, while CUniteCalendaire uses "S" for week.
            /// </summary>
            private static CSensStock _sensStock = null;

            /// <summary>
            /// Type de section budgétaire.
            /// </summary>
            public  CTypeSectionBudgetaire TypeSectionBudgetaire
            {
                get
                {
                    if (_typeSectionBudgetaire == null) _typeSectionBudgetaire = new CTypeSectionBudgetaire();
                    return _typeSectionBudgetaire;
                }
            }
            private static CTypeSectionBudgetaire _typeSectionBudgetaire = null;

            /// <summary>
            /// Type d'élément de parc matériels.
            /// </summary>
            public CTypeElementParc TypeElementParc
            {
                get
                {
                    if (_typeElementParc == null) _typeElementParc = new CTypeElementParc();
                    return _typeElementParc;
                }
            }
            private static CTypeElementParc _typeElementParc = null;

            /// <summary>
            /// Organisation des fils dans les noeuds d'éléments de parc matériel.
            /// </summary>
            public COrdonnancementFils OrdonnancementFils
            {
                get
                {
                    if (_ordonnancementFils == null) _ordonnancementFils = new COrdonnancementFils();
                    return _ordonnancementFils;
                }
            }
            private static COrdonnancementFils _ordonnancementFils = null;

            /// <summary>
            /// Type d'objet de liaison opération.
            /// </summary>
            public  CTypeOperation TypeOperation
            {
                get
                {
                    if (_typeOperation == null) _typeOperation = new CTypeOperation();
                    return _typeOperation;
                }
            }
            private static CTypeOperation _typeOperation = null;

            /// <summary>
            /// Type de condition de déclenchement.
            /// </summary>
            public  CTypeConditionDeDeclenchement TypeConditionDeDeclenchement
            {
                get
                {
                    if (_typeConditionDeDeclenchement == null) _typeConditionDeDeclenchement = new CTypeConditionDeDeclenchement();
                    return _typeConditionDeDeclenchement;
                }
            }
            private static CTypeConditionDeDeclenchement _typeConditionDeDeclenchement = null;

            /// <summary>
            /// Unité calendaire.
            /// </summary>
            public  CUniteCalendaire UniteCalendaire
            {
                get
                {
                    if (_uniteCalendaire == null) _uniteCalendaire =new CUniteCalendaire();
                    return _uniteCalendaire;
                }
            }
            /// <summary>
            /// Single-letter period units J, S, M and A. They collide with other one-letter codes,
            /// so never compare them outside this family.
            /// </summary>
            private static CUniteCalendaire _uniteCalendaire = null;

            /// <summary>
            /// Ordre d'une unité calendaire par rapport à la suivante.
            /// </summary>
            public  CCombientieme Combientieme
            {
                get
                {
                    if (_combientieme == null) _combientieme = new CCombientieme();
                    return _combientieme;
                }
            }
            /// <summary>
            /// Ordinal codes X1 to X4 plus XX for "last". XX is not a fifth position.
            /// </summary>
            private static CCombientieme _combientieme = null;

            /// <summary>
            /// Jour de semaine.
            /// </summary>
            public  CJourDeSemaine JourDeSemaine
            {
                get
                {
                    if (_jourDeSemaine == null) _jourDeSemaine = new CJourDeSemaine();
                    return _jourDeSemaine;
                }
            }
            /// <summary>
            /// Day codes J1 (Monday) to J7 (Sunday). They do not line up with System.DayOfWeek,
            /// where Sunday is 0 and Monday is 1.
            /// </summary>
            private static  CJourDeSemaine _jourDeSemaine = null;

            /// <summary>
            /// Mois.
            /// </summary>
            public  CMois Mois
            {
                get
                {
                    if (_mois == null) _mois = new CMois();
                    return _mois;
                }
            }
            /// <summary>
            /// Month codes M01 to M12 are zero-padded, so string order matches calendar order.
            /// </summary>
            private static CMois _mois = null;

            /// <summary>
            /// Type de RessourceOM.
            /// </summary>
            public  CTypeRessourceOM TypeRessourceOM
            {
                get
                {
                    if (_typeRessourceOM == null) _typeRessourceOM = new CTypeRessourceOM();
                    return _typeRessourceOM;
                }
            }
            private static CTypeRessourceOM _typeRessourceOM = null;

            /// <summary>
            /// Héritage d'un modèle de fichier.
            /// </summary>
            public  CHeritageFichier HeritageFichier
            {
                get
                {
                    if (_heritageFichier == null) _heritageFichier = new CHeritageFichier();
                    return _heritageFichier;
                }
            }
            private static CHeritageFichier _heritageFichier = null;

            /// <summary>
            /// Logique d'écriture du compte rendu d'intervention.
            /// </summary>
            public  CLogiqueCompteRendu LogiqueCompteRendu
            {
                get
                {
                    if (_logiqueCompteRendu == null) _logiqueCompteRendu = new CLogiqueCompteRendu();
                    return _logiqueCompteRendu;
                }
            }
            private static CLogiqueCompteRendu _logiqueCompteRendu = null;

            /// <summary>
            /// Type de perspective.
            /// </summary>
            public  CTypePerspective TypePerspective
            {
                get
                {
                    if (_typePerspective == null) _typePerspective = new CTypePerspective();
                    return _typePerspective;
                }
            }
            /// <summary>
            /// Perspective codes P1 to P7. P3 and P4 are declared after P6 and P7, so declaration
            /// order is not code order.
            /// </summary>
            private static CTypePerspective _typePerspective = null;

            /// <summary>
            /// Type de TVA.
            /// </summary>
            public  CTypeTVA TypeTVA
            {
                get
                {
                    if (_typeTVA == null) _typeTVA = new CTypeTVA();
                    return _typeTVA;
                }
            }
            private static CTypeTVA _typeTVA = null;

            /// <summary>
            /// Unité normalisée.
            /// </summary>
            public  CUniteNormalisee UniteNormalisee
            {
                get
                {
                    if (_uniteNormalisee == null) _uniteNormalisee = new CUniteNormalisee();
                    return _uniteNormalisee;
                }
            }
            /// <summary>
            /// Units are short uppercase codes. "ML" is the code returned by CodeMetre.
            /// </summary>
            private static CUniteNormalisee _uniteNormalisee = null;

            /// <summary>
            /// Stock négatif autorisé ou non.
            /// </summary>
            public  CStockNegatifAutorise StockNegatifAutorise
            {
                get
                {
                    if (_stockNegatifAutorise == null) _stockNegatifAutorise = new CStockNegatifAutorise();
                    return _stockNegatifAutorise;
                }
            }
            /// <summary>
            /// Three-state setting: "OUI", "NON" and "WARN". Treat it as a string comparison, not a
            /// boolean.
            /// </summary>
            private static CStockNegatifAutorise _stockNegatifAutorise = null;

            /// <summary>
            /// Segment d'achat où la référence à un standard d'achat est obligatoire.
            /// </summary>
            public  CSegmentAchatObligatoire SegmentAchatObligatoire
            {
                get
                {
                    if (_segmentAchatObligatoire == null) _segmentAchatObligatoire = new CSegmentAchatObligatoire();
                    return _segmentAchatObligatoire;
                }
            }
            private static CSegmentAchatObligatoire _segmentAchatObligatoire = null;

            /// <summary>
            /// Type de droit.
            /// </summary>
            public  CTypeDroit TypeDroit
            {
                get
                {
                    if (_typeDroit == null) _typeDroit = new CTypeDroit();
                    return _typeDroit;
                }
            }
            private static CTypeDroit _typeDroit = null;

            /// <summary>
            /// Type de maintenance.
            /// </summary>
            public CTypeMaintenance TypeMaintenance
            {
                get
                {
                    if (_typeMaintenance == null) _typeMaintenance = new CTypeMaintenance();
                    return _typeMaintenance;
                }
            }
            private static CTypeMaintenance _typeMaintenance = null;

            /// <summary>
            /// Niveau d'un événement.
            /// </summary>
            public CNiveauEvenement NiveauEvenement
            {
                get
                {
                    if (_niveauEvenement == null) _niveauEvenement = new CNiveauEvenement();
                    return _niveauEvenement;
                }
            }
            private static CNiveauEvenement _niveauEvenement = null;

            /// <summary>
            /// Catégorie d'événement.
            /// </summary>
            public CCategorieEvenement CategorieEvenement
            {
                get
                {
                    if (_categorieEvenement == null) _categorieEvenement = new CCategorieEvenement();
                    return _categorieEvenement;
                }
            }
            private static CCategorieEvenement _categorieEvenement = null;

            /// <summary>
            /// Date de comptabilisation de facture achat.
            /// </summary>
            public CDateComptaFactureAchat DateComptaFactureAchat
            {
                get
                {
                    if (_dateComptaFactureAchat == null) _dateComptaFactureAchat = new CDateComptaFactureAchat();
                    return _dateComptaFactureAchat;
                }
            }
            /// <summary>
            /// "COMPTA" here is the same string as CDateAchatVenteFactureAchat.CodeCompta.
            /// </summary>
            private static CDateComptaFactureAchat _dateComptaFactureAchat = null;

            /// <summary>
            /// Champ date utilisé comme date de comptabilisation de facture achat.
            /// </summary>
            public CDateAchatVenteFactureAchat DateAchatVenteFactureAchat
            {
                get
                {
                    if (_dateAchatVenteFactureAchat == null) _dateAchatVenteFactureAchat = new CDateAchatVenteFactureAchat();
                    return _dateAchatVenteFactureAchat;
                }
            }
            private static CDateAchatVenteFactureAchat _dateAchatVenteFactureAchat = null;

            /// <summary>
            /// Type de couleur à afficher dans le planning.
            /// </summary>
            public CTypeCouleurPlanning TypeCouleurPlanning
            {
                get
                {
                    if (_typeCouleurPlanning == null) _typeCouleurPlanning = new CTypeCouleurPlanning();
                    return _typeCouleurPlanning;
                }
            }
            private static CTypeCouleurPlanning _typeCouleurPlanning = null;

            /// <summary>
            /// Création d'une plage horaire en type travail (JOU) et en type plage horaire (PLA)
            /// </summary>
            public CTypeCreneauHoraire TypeCreneauHoraire
            {
                get
                {
                    if (_typeCreneauHoraire == null) _typeCreneauHoraire = new CTypeCreneauHoraire();
                    return _typeCreneauHoraire;
                }
            }
            /// <summary>
            /// The stored codes are "TRAVAIL" and "PLAGE", as returned by the getters below.
            /// </summary>
            private static CTypeCreneauHoraire _typeCreneauHoraire = null;

            /// <summary>
            /// Type de propriété.
            /// </summary>
            public CTypePropriete TypePropriete
            {
                get
                {
                    if (_typePropriete == null) _typePropriete = new CTypePropriete();
                    return _typePropriete;
                }
            }
            private static CTypePropriete _typePropriete = null;

            /// <summary>
            /// Entité permettant de type d'avoir des propriétés.
            /// </summary>
            public CEntiteAvecProprietes EntiteAvecProprietes
            {
                get
                {
                    if (_entiteAvecProprietes == null) _entiteAvecProprietes = new CEntiteAvecProprietes();
                    return _entiteAvecProprietes;
                }
            }
            /// <summary>
            /// Entity codes for properties. The document entity is "DOC" here but "DOCUMENT" in
            /// CEntiteReferenceDePropriete, so the two catalogues are not interchangeable.
            /// </summary>
            private static CEntiteAvecProprietes _entiteAvecProprietes = null;

            /// <summary>
            /// Entité pouvant référencer à une propriété.
            /// </summary>
            public CEntiteReferenceDePropriete EntiteReferenceDePropriete
            {
                get
                {
                    if (_entiteReferenceDePropriete == null) _entiteReferenceDePropriete = new CEntiteReferenceDePropriete();
                    return _entiteReferenceDePropriete;
                }
            }
            /// <summary>
            /// Family-member entities are "P4" and "P2", the same strings as the perspective codes
            /// for article family and park family.
            /// </summary>
            private static CEntiteReferenceDePropriete _entiteReferenceDePropriete = null;

            public CTypeMessage TypeMessage
            {
                get
                {
                    if (_typeMessage == null) _typeMessage = new CTypeMessage();
                    return _typeMessage;
                }
            }
            private static CTypeMessage _typeMessage = null;

            public CTypeFluxMessage TypeFluxMessage
            {
                get
                {
                    if (_typeFluxMessage == null) _typeFluxMessage = new CTypeFluxMessage();
                    return _typeFluxMessage;
                }
            }
            private static CTypeFluxMessage _typeFluxMessage = null;

            public CRolePersonneMessage RolePersonneMessage
            {
                get
                {
                    if (_rolePersonneMessage == null) _rolePersonneMessage = new CRolePersonneMessage();
                    return _rolePersonneMessage;
                }
            }
            private static CRolePersonneMessage _rolePersonneMessage = null;

            public CEntiteReferenceDeMessage EntiteReferenceDeMessage
            {
                get
                {
                    if (_entiteReferenceDeMessage == null) _entiteReferenceDeMessage = new CEntiteReferenceDeMessage();
                    return _entiteReferenceDeMessage;
                }
            }
            /// <summary>
            /// The purchase delivery entity is "BL" here, while the property catalogues use "LIVA".
            /// </summary>
            private static CEntiteReferenceDeMessage _entiteReferenceDeMessage = null;

            /// <summary>
            /// Rôle d'un établissement.
            /// </summary>
            public CRoleEtablissement RoleEtablissement
            {
                get
                {
                    if (_roleEtablissement == null) _roleEtablissement = new CRoleEtablissement();
                    return _roleEtablissement;
                }
            }
            private static CRoleEtablissement _roleEtablissement = null;

            /// <summary>
            /// Entité des messages auto.
            /// </summary>
            public CEntiteMsgAuto EntiteMsgAuto
            {
                get
                {
                    if (_entiteMsgAuto == null) _entiteMsgAuto = new CEntiteMsgAuto();
                    return _entiteMsgAuto;
                }
            }
            /// <summary>
            /// Every automatic-message entity code starts with "MSG".
            /// </summary>
            private static CEntiteMsgAuto _entiteMsgAuto = null;

            /// <summary>
            /// Evenement des messages auto.
            /// </summary>
            public CEvenementMsgAuto EvenementMsgAuto
            {
                get
                {
                    if (_evenementMsgAuto == null) _evenementMsgAuto = new CEvenementMsgAuto();
                    return _evenementMsgAuto;
                }
            }
            /// <summary>
            /// Event codes start with "MSG". Some of them, such as "MSGCMDASIG" and "MSGFCTACRE",
            /// also appear in CDestinataireMsgAuto with a recipient meaning.
            /// </summary>
            private static CEvenementMsgAuto _evenementMsgAuto = null;

            /// <summary>
            /// Destinataire des messages auto.
            /// </summary>
            public CDestinataireMsgAuto DestinataireMsgAuto
            {
                get
                {
                    if (_destinataireMsgAuto == null) _destinataireMsgAuto = new CDestinataireMsgAuto();
                    return _destinataireMsgAuto;
                }
            }
            private static CDestinataireMsgAuto _destinataireMsgAuto = null;

            /// <summary>
            /// Condition des messages auto.
            /// </summary>
            public CConditionMsgAuto ConditionMsgAuto
            {
                get
                {
                    if (_conditionMsgAuto == null) _conditionMsgAuto = new CConditionMsgAuto();
                    return _conditionMsgAuto;
                }
            }
            /// <summary>
            /// Condition codes also start with "MSG". "MSGLDEVIS" is the same text as the
            /// quote-line entity in CEntiteMsgAuto.
            /// </summary>
            private static CConditionMsgAuto _conditionMsgAuto = null;

            /// <summary>
            /// Type d'element de réseau.
            /// </summary>
            public CTypeElementReseau TypeElementReseau
            {
                get
                {
                    if (_typeElementReseau == null) _typeElementReseau = new CTypeElementReseau();
                    return _typeElementReseau;
                }
            }
            private static CTypeElementReseau _typeElementReseau = null;

            /// <summary>
            /// Type de produit en réseau.
            /// </summary>
            public CTypeProduitReseau TypeProduitReseau
            {
                get
                {
                    if (_typeProduitReseau == null) _typeProduitReseau = new CTypeProduitReseau();
                    return _typeProduitReseau;
                }
            }
            private static CTypeProduitReseau _typeProduitReseau = null;

            /// <summary>
            /// Type d'activation des consignes
            /// </summary>
            public CTypeActivationConsigne TypeActivationConsigne
            {
                get
                {
                    if (_typeActivationConsigne == null) _typeActivationConsigne = new CTypeActivationConsigne();
                    return _typeActivationConsigne;
                }
            }
            private static CTypeActivationConsigne _typeActivationConsigne = null;

            /// <summary>
            /// Entité alertée par la consigne.
            /// </summary>
            public CEntiteAlerteeConsigne EntiteAlerteeConsigne
            {
                get
                {
                    if (_entiteAlerteeConsigne == null) _entiteAlerteeConsigne = new CEntiteAlerteeConsigne();
                    return _entiteAlerteeConsigne;
                }
            }
            private static CEntiteAlerteeConsigne _entiteAlerteeConsigne = null;

            public COrigineConsigneIntervention OrigineConsigneIntervention
            {
                get
                {
                    if (_origineConsigneIntervention == null) _origineConsigneIntervention = new COrigineConsigneIntervention();
                    return _origineConsigneIntervention;
                }
            }
            private static COrigineConsigneIntervention _origineConsigneIntervention = null;

            /// <summary>
            /// Niveau du seuil d'un filtre.
            /// </summary>
            public CNiveauSeuilFiltre NiveauSeuilFiltre
            {
                get
                {
                    if (_niveauSeuilFiltre == null) _niveauSeuilFiltre = new CNiveauSeuilFiltre();
                    return _niveauSeuilFiltre;
                }
            }
            private static CNiveauSeuilFiltre _niveauSeuilFiltre = null;

            /// <summary>
            /// Moyen de notification d'un filtre.
            /// </summary>
            public CMoyenSeuilFiltre MoyenSeuilFiltre
            {
                get
                {
                    if (_moyenSeuilFiltre == null) _moyenSeuilFiltre = new CMoyenSeuilFiltre();
                    return _moyenSeuilFiltre;
                }
            }
            private static CMoyenSeuilFiltre _moyenSeuilFiltre = null;

            /// <summary>
            /// Métrique du parc.
            /// </summary>
            public CMetriqueParc MetriqueParc
            {
                get
                {
                    if (_metriqueParc == null) _metriqueParc = new CMetriqueParc();
                    return _metriqueParc;
                }
            }
            private static CMetriqueParc _metriqueParc = null;

            /// <summary>
            /// Type de diagnostique.
            /// </summary>
            public CTypeDiagnostic TypeDiagnostic
            {
                get
                {
                    if (_typeDiagnostic == null) _typeDiagnostic = new CTypeDiagnostic();
                    return _typeDiagnostic;
                }
            }
            private static CTypeDiagnostic _typeDiagnostic = null;


            /// <summary>
            /// Préférence impression autommatique
            /// </summary>
            public CPreferenceImpressionAutomatique PreferenceImpressionAutomatique
            {
                get
                {
                    if (_preferenceImpressionAutomatique == null) _preferenceImpressionAutomatique = new CPreferenceImpressionAutomatique();
                    return _preferenceImpressionAutomatique;
                }
            }
            private static CPreferenceImpressionAutomatique _preferenceImpressionAutomatique = null;

            /// <summary>
            /// Type de devis
            /// </summary>
            public CTypeDevis TypeDevis
            {
                get
                {
                    if (_typeDevis == null) _typeDevis = new CTypeDevis();
                    return _typeDevis;
                }
            }
            private static CTypeDevis _typeDevis = null;

            /// <summary>
            /// Type de ligne de devis
            /// </summary>
            public CTypeLigneDevis TypeLigneDevis
            {
                get
                {
                    if (_typeLigneDevis == null) _typeLigneDevis = new CTypeLigneDevis();
                    return _typeLigneDevis;
                }
            }
            private static CTypeLigneDevis _typeLigneDevis = null;

            /// <summary>
            /// Type d'écheance
            /// </summary>
            public CTypeEcheance TypeEcheance
            {
                get
                {
                    if (_typeEcheance == null) _typeEcheance = new CTypeEcheance();
                    return _typeEcheance;
                }
            }
            private static CTypeEcheance _typeEcheance = null;

            /// <summary>
            /// Type d'élément de paye
            /// </summary>
            public CTypeElementPaye TypeElementPaye
            {
                get
                {
                    if (_typeElementPaye == null) _typeElementPaye = new CTypeElementPaye();
                    return _typeElementPaye;
                }
            }
            private static CTypeElementPaye _typeElementPaye = null;




            /// <summary>
            /// Type de modification
            /// </summary>
            public CTypeModification TypeModification
            {
                get
                {
                    if (_typeModification == null) _typeModification = new CTypeModification();
                    return _typeModification;
                }
            }
            private static CTypeModification _typeModification = null;
                        
            
            /// <summary>
            /// Mode de saisie des montants
            /// </summary>
            public CModeSaisieMontant ModeSaisieMontant
            {
                get
                {
                    if (_modeSaisieMontant == null) _modeSaisieMontant = new CModeSaisieMontant();
                    return _modeSaisieMontant;
                }
            }
            private static CModeSaisieMontant _modeSaisieMontant = null;
            
            /// <summary>
            /// Entité permettant d'avoir un terme associé
            /// </summary>
            public CEntiteAvecTerme EntiteAvecTerme
            {
                get
                {
                    if (_entiteAvecTerme == null) _entiteAvecTerme = new CEntiteAvecTerme();
                    return _entiteAvecTerme;
                }
            }
            /// <summary>
            /// Terms are limited to the two entities "ITV" and "DI".
            /// </summary>
            private static CEntiteAvecTerme _entiteAvecTerme = null;
            #endregion

            /// <summary>
            /// Position source codes.
            /// </summary>
            public class CTypePosition
            {
                internal CTypePosition()
                {
                }

                #region Propriétés

                public String CodeCellID
                {
                    get
                    {
                        return "CELLID";
                    }
                }

                public String CodeGPS
                {
                    get
                    {
                        return "GPS";
                    }
                }

                public String CodeCustom
                {
                    get
                    {
                        return "CUSTOM";
                    }
                }

                public String CodeLan
                {
                    get
                    {
                        return "LAN";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Intervention kind codes.
            /// </summary>
            public class CTypeIntervention
            {
                internal CTypeIntervention()
                {
                }

                #region Propriétés

                public String CodeTechnique
                {
                    get
                    {
                        return "TEC";
                    }
                }

                public String CodeAdministrative
                {
                    get
                    {
                        return "ADM";
                    }
                }

                public String CodeCommerciale
                {
                    get
                    {
                        return "COM";
                    }
                }

                public String CodeActiviteInterne
                {
                    get
                    {
                        return "ACT";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de compte.
            /// </summary>
            public class CTypeCompte
            {
                internal CTypeCompte()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code du type d'un compte analytique consommant les stocks.
                /// </summary>
                public String CodeCharge
                {
                    get
                    {
                        return "CHARGE";
                    }
                }

                /// <summary>
                /// Code du type d'un compte analytique générant du stock.
                /// </summary>
                public String CodeProduit
                {
                    get
                    {
                        return "PROD";
                    }
                }

                /// <summary>
                /// Code du type d'un compte analytique générant une immobilisation.
                /// </summary>
                public String CodeInvestissement
                {
                    get
                    {
                        return "INV";
                    }
                }
                /// <summary>
                /// Code du type d'un compte de stock.
                /// </summary>
                public String CodeStock
                {
                    get
                    {
                        return "STOCK";
                    }
                }

                /// <summary>
                /// Code du type d'un compte analytique variation de stock.
                /// </summary>
                public String CodeVariationStock
                {
                    get
                    {
                        return "VARSTOCK";
                    }
                }
                /// <summary>
                /// Code du type d'un compte de TVA payée.
                /// </summary>
                public String CodeTVAPayee
                {
                    get
                    {
                        return "TVAPAY";
                    }
                }

                /// <summary>
                /// Code du type d'un compte de TVA collectée.
                /// </summary>
                public String CodeTVACollectee
                {
                    get
                    {
                        return "TVACOL";
                    }
                }

                /// <summary>
                /// Code du type d'un compte fournisseur.
                /// </summary>
                public String CodeFournisseur
                {
                    get
                    {
                        return "FOURN";
                    }
                }

                /// <summary>
                /// Code du type d'un compte client.
                /// </summary>
                public String CodeClient
                {
                    get
                    {
                        return "CLIENT";
                    }
                }

                /// <summary>
                /// Code du type d'un compte personnel.
                /// </summary>
                public String CodePersonnel
                {
                    get
                    {
                        return "SALAIRES";
                    }
                }

                /// <summary>
                /// Code du type d'un compte analytique gérant une section budgétaire.
                /// </summary>
                public String CodeAnalyse
                {
                    get
                    {
                        return "ANALYSE";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libélles des types de gestion des éléments de Paye.
            /// </summary>
            public class CTypeElementPaye
            {
                internal CTypeElementPaye()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code du type Prime.
                /// </summary>
                public String CodePrime
                {
                    get
                    {
                        return "PRIME";
                    }
                }

                /// <summary>
                /// Code du type heure spéciale.
                /// </summary>
                public String CodeHeureSpeciale
                {
                    get
                    {
                        return "HEURESPECIALE";
                    }
                }

                /// <summary>
                /// Code du type heure d'astreinte.
                /// </summary>
                public String CodeHeureAstreinte
                {
                    get
                    {
                        return "HEUREASTREINTE";
                    }
                }
                /// <summary>
                /// Code du type Frais.
                /// </summary>
                public String CodeFrais
                {
                    get
                    {
                        return "FRAIS";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types de commentaires.
            /// </summary>
            public class CTypeCommentaire
            {
                internal CTypeCommentaire()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type Demande.
                /// </summary>
                public String CodeDemande
                {
                    get
                    {
                        return "DEM";
                    }
                }

                /// <summary>
                /// Code du type Compte-rendu.
                /// </summary>
                public String CodeCompteRendu
                {
                    get
                    {
                        return "CR";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de mouvements.
            /// </summary>
            public class CTypeMouvement
            {
                internal CTypeMouvement()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type de mouvement Sortie de stock.
                /// </summary>
                public String CodeT20SortieDeStock
                {
                    get
                    {
                        return "T20";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Réintégration en stock.
                /// </summary>
                public String CodeT21ReintegrationEnStock
                {
                    get
                    {
                        return "T21";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Sortie en inventaire.
                /// </summary>
                public String CodeT22SortieEnInventaire
                {
                    get
                    {
                        return "T22";
                    }
                }
                /// <summary>
                /// Code du type de mouvement Entrée en inventaire.
                /// </summary>
                public String CodeT23EntreeEnInventaire
                {
                    get
                    {
                        return "T23";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Entrée directe en Stock.
                /// </summary>
                public String CodeT24EntreeDirecteEnStock
                {
                    get
                    {
                        return "T24";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Entrée directe en Réparation.
                /// </summary>
                public String CodeT25EntreeDirecteReparation
                {
                    get
                    {
                        return "T25";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Transfert d'article.
                /// </summary>
                public String CodeT26TransfertArticle
                {
                    get
                    {
                        return "T26";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Réception.
                /// </summary>
                public String CodeT30Reception
                {
                    get
                    {
                        return "T30";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Annulation de réception.
                /// </summary>
                public String CodeT31AnnulationReception
                {
                    get
                    {
                        return "T31";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Prise en charge de facture.
                /// </summary>
                public String CodeT32PriseEnChargeFacture
                {
                    get
                    {
                        return "T32";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Avoir.
                /// </summary>
                public String CodeT33Avoir
                {
                    get
                    {
                        return "T33";
                    }
                }
                /// <summary>
                /// Code du type de mouvement Ventilation de facture.
                /// </summary>
                public String CodeT34VentilationFacture
                {
                    get
                    {
                        return "T34";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Ventilation d'avoir.
                /// </summary>
                public String CodeT35VentilationAvoir
                {
                    get
                    {
                        return "T35";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Pointage d'heures.
                /// </summary>
                public String CodeT40PointageHeures
                {
                    get
                    {
                        return "T40";
                    }
                }
                /// <summary>
                /// Code du type de mouvement Elément payé.
                /// </summary>
                public String CodeT41ElementPaye
                {
                    get
                    {
                        return "T41";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Frais.
                /// </summary>
                public String CodeT42Frais
                {
                    get
                    {
                        return "T42";
                    }
                }

                /// <summary>
                /// Code du type de mouvement avances sur frais.
                /// </summary>
                public String CodeT43AvancesFrais
                {
                    get
                    {
                        return "T43";
                    }
                }
                /// <summary>
                /// Code du type de mouvement Opération diverse.
                /// </summary>
                public String CodeT50OperationDiverse
                {
                    get
                    {
                        return "T50";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Ressource materielle.
                /// </summary>
                public String CodeT60RessourceMaterielle
                {
                    get
                    {
                        return "T60";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types de mouvements de vente.
            /// </summary>
            public class CTypeMouvVente
            {
                internal CTypeMouvVente()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type de mouvement Livraison.
                /// </summary>
                public String CodeT130Livraison
                {
                    get
                    {
                        return "T130";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Annulation de livraison.
                /// </summary>
                public String CodeT131AnnulationLivraison
                {
                    get
                    {
                        return "T131";
                    }
                }
                /// <summary>
                /// Code du type de mouvement Emission de facture.
                /// </summary>
                public String CodeT132EmissionFacture
                {
                    get
                    {
                        return "T132";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Avoir.
                /// </summary>
                public String CodeT133Avoir
                {
                    get
                    {
                        return "T133";
                    }
                }
                /// <summary>
                /// Code du type de mouvement Ventilation de facture.
                /// </summary>
                public String CodeT134VentilationFacture
                {
                    get
                    {
                        return "T134";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Ventilation d'avoir.
                /// </summary>
                public String CodeT135VentilationAvoir
                {
                    get
                    {
                        return "T135";
                    }
                }

                /// <summary>
                /// Code du type de mouvement Opération diverse.
                /// </summary>
                public String CodeT150OperationDiverse
                {
                    get
                    {
                        return "T150";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des situations d'article.
            /// </summary>
            public class CSituationArticle
            {
                internal CSituationArticle()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de situation d'article en stock.
                /// </summary>
                public String CodeEnStock
                {
                    get
                    {
                        return "STOCK";
                    }
                }

                /// <summary>
                /// Code de situation d'article en commande.
                /// </summary>
                public String CodeEnCommande
                {
                    get
                    {
                        return "ENCMD";
                    }
                }

                /// <summary>
                /// Code de situation d'article à commander.
                /// </summary>
                public String CodeACommander
                {
                    get
                    {
                        return "ACMD";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des modes d'expédition.
            /// </summary>
            public class CModeExpedition
            {
                internal CModeExpedition()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de mode d'expédition par courrier postal.
                /// </summary>
                public String CodeCourrierPostal
                {
                    get
                    {
                        return "COURRIER";
                    }
                }

                /// <summary>
                /// Code du mode d'expédition par e-mail.
                /// </summary>
                public String CodeEMail
                {
                    get
                    {
                        return "EMAIL";
                    }
                }

                /// <summary>
                /// Code du mode d'expédition par fax.
                /// </summary>
                public String CodeFax
                {
                    get
                    {
                        return "FAX";
                    }
                }

                /// <summary>
                /// Code du mode d'expédition par transporteur.
                /// </summary>
                public String CodeTransporteur
                {
                    get
                    {
                        return "TRANSP";
                    }
                }

                /// <summary>
                /// Code du mode d'expédition par web service.
                /// </summary>
                public String CodeWebService
                {
                    get
                    {
                        return "WEBSERV";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des origines de demande de sortie magasin.
            /// </summary>
            public class COrigineDSM
            {
                internal COrigineDSM()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code d'origine de demande de sortie magasin manuelle.
                /// </summary>
                public String CodeManuelle
                {
                    get
                    {
                        return "MANU";
                    }
                }

                /// <summary>
                /// Code d'origine de demande de sortie magasin de fabrication.
                /// </summary>
                public String CodeFabrication
                {
                    get
                    {
                        return "FAB";
                    }
                }

                /// <summary>
                /// Code d'origine de demande de sortie magasin de maintenance préventive.
                /// </summary>
                public String CodePreventif
                {
                    get
                    {
                        return "PREV";
                    }
                }

                /// <summary>
                /// Code d'origine de demande de sortie magasin de réapprovisionnement.
                /// </summary>
                public String CodeReappro
                {
                    get
                    {
                        return "REAPPRO";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types d'article.
            /// </summary>
            public class CTypeArticle
            {
                internal CTypeArticle()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de type d'article Matière première.
                /// </summary>
                public String CodeMP
                {
                    get
                    {
                        return "MP";
                    }
                }

                /// <summary>
                /// Code du type d'article Produit fini.
                /// </summary>
                public String CodePF
                {
                    get
                    {
                        return "PF";
                    }
                }

                /// <summary>
                /// Code du type d'article Prestation.
                /// </summary>
                public String CodePrestation
                {
                    get
                    {
                        return "PREST";
                    }
                }
                /// <summary>
                /// Code du type d'article Consommable.
                /// </summary>
                public String CodeConsommable
                {
                    get
                    {
                        return "CONSO";
                    }
                }

                /// <summary>
                /// Code du type d'article Outil.
                /// </summary>
                public String CodeOutil
                {
                    get
                    {
                        return "OUTIL";
                    }
                }

                /// <summary>
                /// Code du type d'article Reparable.
                /// </summary>
                public String CodeReparable
                {
                    get
                    {
                        return "REP";
                    }
                }

                /// <summary>
                /// Code du type d'article Ouvrage.
                /// </summary>
                public String CodeOuvrage
                {
                    get
                    {
                        return "OUV";
                    }
                }

                /// <summary>
                /// Code du type d'article Frais.
                /// </summary>
                public String CodeFrais
                {
                    get
                    {
                        return "FRAIS";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de compteur.
            /// </summary>
            public class CTypeCompteur
            {
                internal CTypeCompteur()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type d'un compteur.
                /// </summary>
                public String CodeCompteur
                {
                    get
                    {
                        return "CPT";
                    }
                }

                /// <summary>
                /// Code du type d'un compteur de mesure.
                /// </summary>
                public String CodeMesure
                {
                    get
                    {
                        return "MES";
                    }
                }

                /// <summary>
                /// Code du type d'un compteur d'état.
                /// </summary>
                public String CodeEtat
                {
                    get
                    {
                        return "ETAT";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des sous types de compteur de mesure.
            /// </summary>
            public class CSousTypeCompteur
            {
                internal CSousTypeCompteur()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du sous type de type de la mesure : taux de marche.
                /// </summary>
                public String CodeTauxMarche
                {
                    get
                    {
                        return "TAUXMARCHE";
                    }
                }

                /// <summary>
                /// Code du sous type de type de la mesure : temps d'ouverture.
                /// </summary>
                public String CodeTpsOuverture
                {
                    get
                    {
                        return "TPSOUVERT";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des Origines de demande de Prix.
            /// </summary>
            public class COrigineDP
            {
                internal COrigineDP()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de Origine de DP manuelle.
                /// </summary>
                public String CodeManuelle
                {
                    get
                    {
                        return "MANU";
                    }
                }

                /// <summary>
                /// Code de Origine de DP DA.
                /// </summary>
                public String CodeDemandeAchat
                {
                    get
                    {
                        return "DA";
                    }
                }

                /// <summary>
                /// Code de Origine de DP CMDA.
                /// </summary>
                public String CodeCommandeAchat
                {
                    get
                    {
                        return "CMDA";
                    }
                }

                /// <summary>
                /// Code de Origine de DP groupe d'articles.
                /// </summary>
                public String CodeGroupeArticles
                {
                    get
                    {
                        return "GRP";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des Origines de demande d'achat.
            /// </summary>
            public class COrigineDA
            {
                internal COrigineDA()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de Origine de DA manuelle.
                /// </summary>
                public String CodeManuelle
                {
                    get
                    {
                        return "MANU";
                    }
                }

                /// <summary>
                /// Code de Origine de DA réapprovisionnement.
                /// </summary>
                public String CodeReappro
                {
                    get
                    {
                        return "AUTO";
                    }
                }

                /// <summary>
                /// Code de Origine de DA maintenance préventive.
                /// </summary>
                public String CodePreventif
                {
                    get
                    {
                        return "PREVEN";
                    }
                }

                /// <summary>
                /// Code de Origine de DA contrat.
                /// </summary>
                public String CodeContrat
                {
                    get
                    {
                        return "CONTRAT";
                    }
                }

                /// <summary>
                /// Code de Origine de DA DP.
                /// </summary>
                public String CodeDP
                {
                    get
                    {
                        return "DP";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de vente.
            /// </summary>
            public class CTypeAchatVente
            {
                internal CTypeAchatVente()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type de vente Pièce sur magasin.
                /// </summary>
                public String CodeAchatMagasin
                {
                    get
                    {
                        return "AMAG";
                    }
                }

                /// <summary>
                /// Code du type de vente Pièce en réception.
                /// </summary>
                public String CodeAchatDirect
                {
                    get
                    {
                        return "ADI";
                    }
                }

                /// <summary>
                /// Code du type de vente Main d'oeuvre.
                /// </summary>
                public String CodeAchatMO
                {
                    get
                    {
                        return "AMO";
                    }
                }

                /// <summary>
                /// Code du type de vente Pièce.
                /// </summary>
                public String CodeVentePiece
                {
                    get
                    {
                        return "VPI";
                    }
                }

                /// <summary>
                /// Code du type de vente Service (sur intervention).
                /// </summary>
                public String CodeVenteService
                {
                    get
                    {
                        return "VMO";
                    }
                }


                /// <summary>
                /// Code du type de vente Frais.
                /// </summary>
                public String CodeVenteFrais
                {
                    get
                    {
                        return "VFR";
                    }
                }

                /// <summary>
                /// Code du type de vente Pièce interne sur magasin.
                /// </summary>
                public String CodeInterneMagasin
                {
                    get
                    {
                        return "IMAG";
                    }
                }

                /// <summary>
                /// Code du type de vente service interne (sur intervention interne).
                /// </summary>
                public String CodeInterneMO
                {
                    get
                    {
                        return "IMO";
                    }
                }

                /// <summary>
                /// Code du type de vente service externe (sur intervention externe).
                /// </summary>
                public String CodeExterneMO
                {
                    get
                    {
                        return "EMO";
                    }
                }

                /// <summary>
                /// Code du type de vente Description de vente.
                /// </summary>
                public String CodeDescriptionVente
                {
                    get
                    {
                        return "DESCV";
                    }
                }

                /// <summary>
                /// Code du type de vente Ressource matérielle en réception.
                /// </summary>
                public String CodeRessourceMaterielle
                {
                    get
                    {
                        return "IRES";
                    }
                }

                #endregion
            }
            /// <summary>
            /// Codes libellés des modes de réapprovisionnement
            /// </summary>
            public class CModeReapprovisionnement
            {
                internal CModeReapprovisionnement()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code du mode manuel
                /// </summary>
                public String CodeManuel
                {
                    get
                    {
                        return "MANU";
                    }
                }

                /// <summary>
                /// Code du mode aucun
                /// </summary>
                public String CodeAucun
                {
                    get
                    {
                        return "AUCUN";
                    }
                }

                /// <summary>
                /// Code du mode auto
                /// </summary>
                public String CodeAuto
                {
                    get
                    {
                        return "AUTO";
                    }
                }

                /// <summary>
                /// Code du mode auto maxi
                /// </summary>
                public String CodeAutoMaxi
                {
                    get
                    {
                        return "AUTOMAX";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des sources de réapprovisionnements
            /// </summary>
            public class CSourceReapprovisionnement
            {
                internal CSourceReapprovisionnement()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code de la source de type Magasin central application.
                /// </summary>
                public String CodeMagasinCentralApplication
                {
                    get
                    {
                        return "APP";
                    }
                }

                /// <summary>
                /// Code de la source de type Magasin de central l'établissement.
                /// </summary>
                public String CodeMagasinCentralEtablissement
                {
                    get
                    {
                        return "ETAB";
                    }
                }
                /// <summary>
                /// Code de la source de type Fournisseur.
                /// </summary>
                public String CodeFournisseur
                {
                    get
                    {
                        return "FOURN";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des Sens de béquilles des articles
            /// </summary>
            public class CSensStock
            {
                internal CSensStock()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code du sens de béquille type entrée.
                /// </summary>
                public String CodeEntree
                {
                    get
                    {
                        return "E";
                    }
                }

                /// <summary>
                /// Code du sens de béquille type sortie.
                /// </summary>
                public String CodeSortie
                {
                    get
                    {
                        return "S";
                    }
                }
                /// <summary>
                /// Code du sens de béquille type aucun.
                /// </summary>
                public String CodeAucun
                {
                    get
                    {
                        return "X";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Type de section budgétaire.
            /// </summary>
            public class CTypeSectionBudgetaire
            {
                internal CTypeSectionBudgetaire()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code du type de section budgétaire courant.
                /// </summary>
                public String CodeCourant
                {
                    get
                    {
                        return "COURANT";
                    }
                }

                /// <summary>
                /// Code du type de section budgétaire de gestion.
                /// </summary>
                public String CodeGestion
                {
                    get
                    {
                        return "GESTION";
                    }
                }
                /// <summary>
                /// Code du type de section budgétaire de frais.
                /// </summary>
                public String CodeFrais
                {
                    get
                    {
                        return "FRAIS";
                    }
                }
                /// <summary>
                /// Code du type de section budgétaire Immo.
                /// </summary>
                public String CodeImmo
                {
                    get
                    {
                        return "IMMO";
                    }
                }

                /// <summary>
                /// Code du type de section budgétaire Affaire.
                /// </summary>
                public String CodeAffaire
                {
                    get
                    {
                        return "AFFAIRE";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types d'elments de parc matériel.
            /// </summary>
            public class CTypeElementParc
            {
                internal CTypeElementParc()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type de noeud classification evrenix : description technique.
                /// </summary>
                public String CodeDescTypeEvrenix
                {
                    get
                    {
                        return "DESCTYPECO";
                    }
                }

                /// <summary>
                /// Code du type de noeud classification evrenix : sur-technologie.
                /// </summary>
                public String CodeSurTechTypeEvrenix
                {
                    get
                    {
                        return "STECHTYPEC";
                    }
                }
                /// <summary>
                /// Code du type de noeud classification evrenix : type technique.
                /// </summary>
                public String CodeTechTypeEvrenix
                {
                    get
                    {
                        return "TECHTYPECO";
                    }
                }

                /// <summary>
                /// Code du type de noeud classification evrenix : type pièce.
                /// </summary>
                public String CodePieceTypeEvrenix
                {
                    get
                    {
                        return "PIECETYPEC";
                    }
                }

                /// <summary>
                /// Code du type de noeud classification utilisateur : description technique.
                /// </summary>
                public String CodeDescTypeUser
                {
                    get
                    {
                        return "DESCTYPEUS";
                    }
                }

                /// <summary>
                /// Code du type de noeud classification utilisateur : sur-technologie.
                /// </summary>
                public String CodeSurTechTypeUser
                {
                    get
                    {
                        return "STECHTYPEU";
                    }
                }

                /// <summary>
                /// Code du type de noeud classification utilisateur : type technique.
                /// </summary>
                public String CodeTechTypeUser
                {
                    get
                    {
                        return "TECHTYPEUS";
                    }
                }

                /// <summary>
                /// Code du type de noeud classification utilisateur : type pièce.
                /// </summary>
                public String CodePieceTypeUser
                {
                    get
                    {
                        return "PIECETYPEU";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : sur-adresse.
                /// </summary>
                public String CodeSurAdresse
                {
                    get
                    {
                        return "SURADRESSE";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : adresse.
                /// </summary>
                public String CodeAdresse
                {
                    get
                    {
                        return "ADRESSE";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : sur-technique.
                /// </summary>
                public String CodeSurTech
                {
                    get
                    {
                        return "SURTECH";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : pièce de rechange.
                /// </summary>
                public String CodePieceRechange
                {
                    get
                    {
                        return "PIECERECHA";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : technique.
                /// </summary>
                public String CodeTechMachine
                {
                    get
                    {
                        return "TECHMACHIN";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : magasin.
                /// </summary>
                public String CodeMagasin
                {
                    get
                    {
                        return "MAGASIN";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : atelier de fabrication.
                /// </summary>
                public String CodeAtelierFabrication
                {
                    get
                    {
                        return "ATELIERFAB";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : atelier de reparation.
                /// </summary>
                public String CodeAtelierReparation
                {
                    get
                    {
                        return "ATELIERREP";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : élément fabricable.
                /// </summary>
                public String CodeFabricable
                {
                    get
                    {
                        return "FABRICABLE";
                    }
                }

                /// <summary>
                /// Code du type d'élément de parc : élément réparable.
                /// </summary>
                public String CodeReparable
                {
                    get
                    {
                        return "REPARABLE";
                    }
                }

                #endregion
            }
                        
            /// <summary>
            /// Codes libellés des modes d'ordonnancement des fils dans un noeud d'éléments de parc matériels.
            /// </summary>
            public class COrdonnancementFils
            {
                internal COrdonnancementFils()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code du mode de tri par numéro d'ordre.
                /// </summary>
                public String CodeNumeroOdre
                {
                    get
                    {
                        return "NUM";
                    }
                }

                /// <summary>
                /// Code du mode de tri par appellation.
                /// </summary>
                public String CodeAppellation
                {
                    get
                    {
                        return "APP";
                    }
                }

                /// <summary>
                /// Code du mode de tri par libellé.
                /// </summary>
                public String CodeLibelle
                {
                    get
                    {
                        return "LIB";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types d'objet d'opération.
            /// </summary>
            public class CTypeOperation
            {
                internal CTypeOperation()
                {
                }

                #region Propriétés


                /// <summary>
                /// Code du type d'objet du type type EVRENIX (EVRENIX).
                /// </summary>
                public String CodeTypeEvrenix
                {
                    get
                    {
                        return "EVRENIX";
                    }
                }

                /// <summary>
                /// Code du type d'objet du type type USER (USER).
                /// </summary>
                public String CodeTypeUser
                {
                    get
                    {
                        return "USER";
                    }
                }

                /// <summary>
                /// Code du type d'objet du type sans type (NONTYPE).
                /// </summary>
                public String CodeNonType
                {
                    get
                    {
                        return "NONTYPE";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des conditions de déclenchement.
            /// </summary>
            public class CTypeConditionDeDeclenchement
            {
                internal CTypeConditionDeDeclenchement()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type calendaire (CAL).
                /// </summary>
                public String CodeTypeCalendaire
                {
                    get
                    {
                        return "CAL";
                    }
                }

                /// <summary>
                /// Code du type compteur (CPT).
                /// </summary>
                public String CodeTypeCompteur
                {
                    get
                    {
                        return "CPT";
                    }
                }

                /// <summary>
                /// Code du type mesure (MES).
                /// </summary>
                public String CodeTypeMesure
                {
                    get
                    {
                        return "MES";
                    }
                }

                /// <summary>
                /// Code du type d'état (ETAT).
                /// </summary>
                public String CodeTypeEtat
                {
                    get
                    {
                        return "ETAT";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des Unités calendaires.
            /// </summary>
            public class CUniteCalendaire
            {
                internal CUniteCalendaire()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code de l'unité Jour.
                /// </summary>
                public String CodeJour
                {
                    get
                    {
                        return "J";
                    }
                }

                /// <summary>
                /// Code de l'unité Semaine.
                /// </summary>
                public String CodeSemaine
                {
                    get
                    {
                        return "S";
                    }
                }

                /// <summary>
                /// Code de l'unité Mois.
                /// </summary>
                public String CodeMois
                {
                    get
                    {
                        return "M";
                    }
                }

                /// <summary>
                /// Code de l'unité Année.
                /// </summary>
                public String CodeAnnee
                {
                    get
                    {
                        return "A";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés d'ordre des unités calendaires.
            /// </summary>
            public class CCombientieme
            {
                internal CCombientieme()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code First.
                /// </summary>
                public String CodePremier
                {
                    get
                    {
                        return "X1";
                    }
                }

                /// <summary>
                /// Code Second.
                /// </summary>
                public String CodeDeuxieme
                {
                    get
                    {
                        return "X2";
                    }
                }

                /// <summary>
                /// Code Third.
                /// </summary>
                public String CodeTroisieme
                {
                    get
                    {
                        return "X3";
                    }
                }

                /// <summary>
                /// Code Fourth.
                /// </summary>
                public String CodeQuatrieme
                {
                    get
                    {
                        return "X4";
                    }
                }

                /// <summary>
                /// Code Last.
                /// </summary>
                public String CodeDernier
                {
                    get
                    {
                        return "XX";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des jours de la semaine.
            /// </summary>
            public class CJourDeSemaine
            {
                internal CJourDeSemaine()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du Lundi.
                /// </summary>
                public String CodeLundi
                {
                    get
                    {
                        return "J1";
                    }
                }

                /// <summary>
                /// Code du Mardi.
                /// </summary>
                public String CodeMardi
                {
                    get
                    {
                        return "J2";
                    }
                }

                /// <summary>
                /// Code du Mercredi.
                /// </summary>
                public String CodeMercredi
                {
                    get
                    {
                        return "J3";
                    }
                }

                /// <summary>
                /// Code du Jeudi.
                /// </summary>
                public String CodeJeudi
                {
                    get
                    {
                        return "J4";
                    }
                }

                /// <summary>
                /// Code du Vendredi.
                /// </summary>
                public String CodeVendredi
                {
                    get
                    {
                        return "J5";
                    }
                }

                /// <summary>
                /// Code du Samedi.
                /// </summary>
                public String CodeSamedi
                {
                    get
                    {
                        return "J6";
                    }
                }

                /// <summary>
                /// Code du Dimanche.
                /// </summary>
                public String CodeDimanche
                {
                    get
                    {
                        return "J7";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des mois.
            /// </summary>
            public class CMois
            {
                internal CMois()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du mois de Janvier.
                /// </summary>
                public String CodeJanvier
                {
                    get
                    {
                        return "M01";
                    }
                }

                /// <summary>
                /// Code du mois de Février.
                /// </summary>
                public String CodeFevrier
                {
                    get
                    {
                        return "M02";
                    }
                }

                /// <summary>
                /// Code du mois de Mars.
                /// </summary>
                public String CodeMars
                {
                    get
                    {
                        return "M03";
                    }
                }

                /// <summary>
                /// Code du mois d'Avril.
                /// </summary>
                public String CodeAvril
                {
                    get
                    {
                        return "M04";
                    }
                }

                /// <summary>
                /// Code du mois de Mai.
                /// </summary>
                public String CodeMai
                {
                    get
                    {
                        return "M05";
                    }
                }

                /// <summary>
                /// Code du mois de Juin.
                /// </summary>
                public String CodeJuin
                {
                    get
                    {
                        return "M06";
                    }
                }

                /// <summary>
                /// Code du mois de Juillet.
                /// </summary>
                public String CodeJuillet
                {
                    get
                    {
                        return "M07";
                    }
                }

                /// <summary>
                /// Code du mois d'Août.
                /// </summary>
                public String CodeAout
                {
                    get
                    {
                        return "M08";
                    }
                }

                /// <summary>
                /// Code du mois de Septembre.
                /// </summary>
                public String CodeSeptembre
                {
                    get
                    {
                        return "M09";
                    }
                }

                /// <summary>
                /// Code du mois d'Octobre.
                /// </summary>
                public String CodeOctobre
                {
                    get
                    {
                        return "M10";
                    }
                }

                /// <summary>
                /// Code du mois de Novembre.
                /// </summary>
                public String CodeNovembre
                {
                    get
                    {
                        return "M11";
                    }
                }

                /// <summary>
                /// Code du mois de Décembre.
                /// </summary>
                public String CodeDecembre
                {
                    get
                    {
                        return "M12";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types de ressources OM.
            /// </summary>
            public class CTypeRessourceOM
            {
                internal CTypeRessourceOM()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code du type de ressource : Article.
                /// </summary>
                public String CodeArticle
                {
                    get
                    {
                        return "ART";
                    }
                }
                /// <summary>
                /// Code du type de ressource : Intervenant.
                /// </summary>
                public String CodeIntervenant
                {
                    get
                    {
                        return "INT";
                    }
                }
                /// <summary>
                /// Code du type de ressource : SansArticle.
                /// </summary>
                public String CodeLibre
                {
                    get
                    {
                        return "LIB";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des modes d'héritage de fichier.
            /// </summary>
            public class CHeritageFichier
            {
                internal CHeritageFichier()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code du mode de Duplication.
                /// </summary>
                public String CodeDupliquer
                {
                    get
                    {
                        return "DUPLIQUER";
                    }
                }
                /// <summary>
                /// Code du mode de Partage.
                /// </summary>
                public String CodePartager
                {
                    get
                    {
                        return "PARTAGER";
                    }
                }
                /// <summary>
                /// Code du mode d'Ignorance.
                /// </summary>
                public String CodeIgnorer
                {
                    get
                    {
                        return "IGNORER";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des logiques d'utilisation du compte rendu de demande.
            /// </summary>
            public class CLogiqueCompteRendu
            {
                internal CLogiqueCompteRendu()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code du mode de compte rendu ignoré.
                /// </summary>
                public String CodeIgnorerDemande
                {
                    get
                    {
                        return "IGNDEM";
                    }
                }

                /// <summary>
                /// Code du mode de compte rendu avant demande.
                /// </summary>
                public String CodeAvantDemande
                {
                    get
                    {
                        return "AVDEM";
                    }
                }

                /// <summary>
                /// Code du mode de compte rendu aprés demande.
                /// </summary>
                public String CodeApresDemande
                {
                    get
                    {
                        return "APDEM";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de perspectives.
            /// </summary>
            public class CTypePerspective
            {
                internal CTypePerspective()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type de perspective : Famille de parc EVRENIX.
                /// </summary>
                public String CodeFamilleParcEvrenix
                {
                    get
                    {
                        return "P1";
                    }
                }

                /// <summary>
                /// Code du type de perspective : Famille de parc.
                /// </summary>
                public String CodeFamilleParc
                {
                    get
                    {
                        return "P2";
                    }
                }

                /// <summary>
                /// Code du type de perspective : Localisation.
                /// </summary>
                public String CodeLocalisation
                {
                    get
                    {
                        return "P5";
                    }
                }
                /// <summary>
                /// Code du type de perspective : Libre 1.
                /// </summary>
                public String CodeLibre1
                {
                    get
                    {
                        return "P6";
                    }
                }

                /// <summary>
                /// Code du type de perspective : Libre 2.
                /// </summary>
                public String CodeLibre2
                {
                    get
                    {
                        return "P7";
                    }
                }
                /// <summary>
                /// Code du type de perspective : Famille Article EVRENIX.
                /// </summary>
                public String CodeFamilleArticleEvrenix
                {
                    get
                    {
                        return "P3";
                    }
                }

                /// <summary>
                /// Code du type de perspective : Famille Article.
                /// </summary>
                public String CodeFamilleArticle
                {
                    get
                    {
                        return "P4";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de TVA.
            /// </summary>
            public class CTypeTVA
            {
                internal CTypeTVA()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de type de TVA : Débit.
                /// </summary>
                public String CodeDebit
                {
                    get
                    {
                        return "DEBIT";
                    }
                }
                /// <summary>
                /// Code de type de TVA : Encaissement.
                /// </summary>
                public String CodeEncaissement
                {
                    get
                    {
                        return "ENCAIS";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de tâche.
            /// </summary>
            public class CTypeTache
            {
                internal CTypeTache()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de type de Tache : Contrôle.
                /// </summary>
                public String CodeControle
                {
                    get
                    {
                        return "CTRL";
                    }
                }

                /// <summary>
                /// Code de type de Tache : Relevé.
                /// </summary>
                public String CodeReleve
                {
                    get
                    {
                        return "RELEVE";
                    }
                }

                /// <summary>
                /// Code de type de Tache : Nettoyage.
                /// </summary>
                public String CodeNettoyage
                {
                    get
                    {
                        return "NETTOYAGE";
                    }
                }

                /// <summary>
                /// Code de type de Tache : Remplacement.
                /// </summary>
                public String CodeRemplacement
                {
                    get
                    {
                        return "RPLCMT";
                    }
                }

                /// <summary>
                /// Code de type de Tache : Graissage.
                /// </summary>
                public String CodeGraissage
                {
                    get
                    {
                        return "GRAISSAGE";
                    }
                }

                /// <summary>
                /// Code de type de Tache : Vidange.
                /// </summary>
                public String CodeVidange
                {
                    get
                    {
                        return "VIDANGE";
                    }
                }
                #endregion
            }
            /// <summary>
            /// Codes libellés des unités normalisées.
            /// </summary>
            public class CUniteNormalisee
            {
                internal CUniteNormalisee()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de unité normalisé : pièce(s).
                /// </summary>
                public String CodePiece
                {
                    get
                    {
                        return "P";
                    }
                }

                /// <summary>
                /// Code de unité normalisé : kg.
                /// </summary>
                public String CodeKilogramme
                {
                    get
                    {
                        return "KG";
                    }
                }

                /// <summary>
                /// Code de unité normalisé : l.
                /// </summary>
                public String CodeLitre
                {
                    get
                    {
                        return "L";
                    }
                }

                /// <summary>
                /// Code de unité normalisé : ml.
                /// </summary>
                public String CodeMetre
                {
                    get
                    {
                        return "ML";
                    }
                }

                /// <summary>
                /// Code de unité normalisé : h.
                /// </summary>
                public String CodeHeure
                {
                    get
                    {
                        return "H";
                    }
                }
                /// <summary>
                /// Code de unité normalisé : m2.
                /// </summary>
                public String CodeMetre2
                {
                    get
                    {
                        return "M2";
                    }
                }

                /// <summary>
                /// Code de unité normalisé : m3s.
                /// </summary>
                public String CodeMetre3Seconde
                {
                    get
                    {
                        return "M3S";
                    }
                }

                /// <summary>
                /// Code de unité normalisé : kVA.
                /// </summary>
                public String CodeKiloVoltAmpere
                {
                    get
                    {
                        return "KVA";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des modes de gestion des stocks négatifs.
            /// </summary>
            public class CStockNegatifAutorise
            {
                internal CStockNegatifAutorise()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code Oui.
                /// </summary>
                public String CodeOui
                {
                    get
                    {
                        return "OUI";
                    }
                }

                /// <summary>
                /// Code Non.
                /// </summary>
                public String CodeNon
                {
                    get
                    {
                        return "NON";
                    }
                }
                /// <summary>
                /// Code Avertissement.
                /// </summary>
                public String CodeAvertissement
                {
                    get
                    {
                        return "WARN";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés du mode de génération des numéros de factures externes.
            /// </summary>
            public class CGenerationNumeroFactureExterne
            {
                internal CGenerationNumeroFactureExterne()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code Chrono.
                /// </summary>
                public String CodeChrono
                {
                    get
                    {
                        return "CHRONO";
                    }
                }

                /// <summary>
                /// Code Annee Chrono.
                /// </summary>
                public String CodeAnneeChrono
                {
                    get
                    {
                        return "ANNUM";
                    }
                }
                /// <summary>
                /// Code Annee (responsable) Chrono.
                /// </summary>
                public String CodeAnneeResponsableChrono
                {
                    get
                    {
                        return "ANNUM";
                    }
                }
                /// <summary>
                /// Code Annee constructeur Chrono.
                /// </summary>
                public String CodeAnneeConstChrono
                {
                    get
                    {
                        return "ANNUM";
                    }
                }

                /// <summary>
                /// Code Annee (site) Chrono.
                /// </summary>
                public String CodeAnneeSiteChrono
                {
                    get
                    {
                        return "ANSITENUM";
                    }
                }

                /// <summary>
                /// Code Specifique.
                /// </summary>
                public String CodeSpecifique
                {
                    get
                    {
                        return "SPECIFIQUE";
                    }
                }

                /// <summary>
                /// Code Vide.
                /// </summary>
                public String CodeVide
                {
                    get
                    {
                        return "VIDE";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés du segment d'achat dans lequel la référence au standard d'achat est obligatoire.
            /// </summary>
            public class CSegmentAchatObligatoire
            {
                internal CSegmentAchatObligatoire()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code Demande d'achat.
                /// </summary>
                public String CodeDA
                {
                    get
                    {
                        return "DA";
                    }
                }

                /// <summary>
                /// Code Commande d'achat.
                /// </summary>
                public String CodeCMDA
                {
                    get
                    {
                        return "CMDA";
                    }
                }

                /// <summary>
                /// Code jamais obligatoire.
                /// </summary>
                public String CodeJamais
                {
                    get
                    {
                        return "NEVER";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types de droit.
            /// </summary>
            public class CTypeDroit
            {
                internal CTypeDroit()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code on demande un droit de type préférence.
                /// </summary>
                public String CodePreference
                {
                    get
                    {
                        return "PREF";
                    }
                }

                /// <summary>
                /// Code on demande un droit de type écran détail.
                /// </summary>
                public String CodeEcranDetail
                {
                    get
                    {
                        return "DETAIL";
                    }
                }

                /// <summary>
                /// Code on demande un droit de type écran liste.
                /// </summary>
                public String CodeEcranListe
                {
                    get
                    {
                        return "LISTE";
                    }
                }

                /// <summary>
                /// Code on demande un droit de type commande.
                /// </summary>
                public String CodeCommande
                {
                    get
                    {
                        return "CMD";
                    }
                }

                /// <summary>
                /// Code on demande un droit de type report.
                /// </summary>
                public String CodeReport
                {
                    get
                    {
                        return "REPORT";
                    }
                }

                /// <summary>
                /// Code on demande un droit de type opération.
                /// </summary>
                public String CodeOperation
                {
                    get
                    {
                        return "OP";
                    }
                }

                /// <summary>
                /// Code on demande un droit de type batch.
                /// </summary>
                public String CodeBatch
                {
                    get
                    {
                        return "BATCH";
                    }
                }

                /// <summary>
                /// Code on demande un droit de type onglet.
                /// </summary>
                public String CodeOnglet
                {
                    get
                    {
                        return "ONGLET";
                    }
                }

                /// <summary>
                /// Code on demande un droit de type plugin.
                /// </summary>
                public String CodePlugin
                {
                    get
                    {
                        return "PLUGIN";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de maintenance.
            /// </summary>
            public class CTypeMaintenance
            {
                internal CTypeMaintenance()
                {
                }

                #region Propriétés
                /// <summary>
                /// Code Amélioration.
                /// </summary>
                public String CodeAMEL
                {
                    get
                    {
                        return "AMEL";
                    }
                }

                /// <summary>
                /// Code Correctif.
                /// </summary>
                public String CodeCORR
                {
                    get
                    {
                        return "CORR";
                    }
                }

                /// <summary>
                /// Code Divers.
                /// </summary>
                public String CodeDIVERS
                {
                    get
                    {
                        return "DIVERS";
                    }
                }

                /// <summary>
                /// Code fabrication.
                /// </summary>
                public String CodeFAB
                {
                    get
                    {
                        return "FAB";
                    }
                }

                /// <summary>
                /// Code Préventif.
                /// </summary>
                public String CodePREV
                {
                    get
                    {
                        return "PREV";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des niveaux d'événements.
            /// </summary>
            public class CNiveauEvenement
            {
                internal CNiveauEvenement()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code pour un message de niveau information.
                /// </summary>
                public String CodeInformation
                {
                    get
                    {
                        return "INFO";
                    }
                }

                /// <summary>
                /// Code pour un message de niveau avertissement.
                /// </summary>
                public String CodeAvertissement
                {
                    get
                    {
                        return "WARN";
                    }
                }

                /// <summary>
                /// Code pour un message de niveau erreur.
                /// </summary>
                public String CodeErreur
                {
                    get
                    {
                        return "ERR";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des catégories d'événements.
            /// </summary>
            public class CCategorieEvenement
            {
                internal CCategorieEvenement()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code d'un événement de sécurité (import fichier commun).
                /// </summary>
                public String CodeSecurite
                {
                    get
                    {
                        return "SECU";
                    }
                }

                /// <summary>
                /// Code d'un événement de stock.
                /// </summary>
                public String CodeStock
                {
                    get
                    {
                        return "STOCK";
                    }
                }

                /// <summary>
                /// Code d'un événement générique (batch).
                /// </summary>
                public String CodeBatch
                {
                    get
                    {
                        return "BATCH";
                    }
                }

                /// <summary>
                /// Code d'un événement d'interface (import fichier commun).
                /// </summary>
                public String CodeInterface
                {
                    get
                    {
                        return "INTERFACE";
                    }
                }

                /// <summary>
                /// Code d'un événement d'opération sur le parc.
                /// </summary>
                public String CodeParc
                {
                    get
                    {
                        return "PARC";
                    }
                }
                /// <summary>
                /// Code d'un événement d'opération sur les achats.
                /// </summary>
                public String CodeAchat
                {
                    get
                    {
                        return "ACHAT";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des dates de comptabilisation de facture achat.
            /// </summary>
            public class CDateComptaFactureAchat
            {
                internal CDateComptaFactureAchat()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type de date de document.
                /// </summary>
                public String CodeDocument
                {
                    get
                    {
                        return "DOC";
                    }
                }

                /// <summary>
                /// Code du type de date de comptabilisation dans le fichier d'interface comptable.
                /// </summary>
                public String CodeComptabilisation
                {
                    get
                    {
                        return "COMPTA";
                    }
                }

                /// <summary>
                /// Code du type de date système.
                /// </summary>
                public String CodeSysteme
                {
                    get
                    {
                        return "SYS";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des dates d'achat ou de vente pour les factures.
            /// </summary>
            public class CDateAchatVenteFactureAchat
            {
                internal CDateAchatVenteFactureAchat()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type de date achat/vente dans la facture d'achat.
                /// </summary>
                public String CodeCompta
                {
                    get
                    {
                        return "COMPTA";
                    }
                }

                /// <summary>
                /// Code du type de date achat/vente dans le bon de livraison d'achat.
                /// </summary>
                public String CodeBL
                {
                    get
                    {
                        return "BL";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types de couleurs dans le planning.
            /// </summary>
            public class CTypeCouleurPlanning
            {
                internal CTypeCouleurPlanning()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type couleur "Jour Férié".
                /// </summary>
                public String CodeJourFerie
                {
                    get
                    {
                        return "JOURFERIE";
                    }
                }

                /// <summary>
                /// Code du type couleur "Intervention en alerte de surcharge".
                /// </summary>
                public String CodeAlerteSurcharge
                {
                    get
                    {
                        return "SURCHARGE";
                    }
                }

                /// <summary>
                /// Code du type couleur "Intervention en alerte de retard".
                /// </summary>
                public String CodeAlerteRetard
                {
                    get
                    {
                        return "RETARD";
                    }
                }

                /// <summary>
                /// Code du type couleur "Résultat de recherche de ressourcess disponibles".
                /// </summary>
                public String CodeResultatRecherche
                {
                    get
                    {
                        return "RECHERCHE";
                    }
                }

                /// <summary>
                /// Code du type couleur "Disponibilité dans les deux souhaits".
                /// </summary>
                public String CodeDispo
                {
                    get
                    {
                        return "DISPO";
                    }
                }

                /// <summary>
                /// Code du type couleur "Ligne de planification Utilisateur".
                /// </summary>
                public String CodeUtilisateur
                {
                    get
                    {
                        return "USER";
                    }
                }

                /// <summary>
                /// Code du type couleur "Ligne de planification Ressource".
                /// </summary>
                public String CodeRessource
                {
                    get
                    {
                        return "RESSOURCE";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de créneaux horaires
            /// </summary>
            public class CTypeCreneauHoraire
            {
                internal CTypeCreneauHoraire()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code pour un Créneau de type journée de travail
                /// </summary>
                public String CodeJourTavail
                {
                    get
                    {
                        return "TRAVAIL";
                    }
                }

                /// <summary>
                /// Code pour un Créneau de type plage horaire
                /// </summary>
                public String CodePlageHoraire
                {
                    get
                    {
                        return "PLAGE";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de propriété.
            /// </summary>
            public class CTypePropriete
            {
                internal CTypePropriete()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du type d'une propriété de type chaine de caractères.
                /// </summary>
                public String CodeString
                {
                    get
                    {
                        return "STRING";
                    }
                }

                /// <summary>
                /// Code du type d'une propriété de type entier.
                /// </summary>
                public String CodeInt
                {
                    get
                    {
                        return "INT";
                    }
                }

                /// <summary>
                /// Code du type d'une propriété de type décimal.
                /// </summary>
                public String CodeDecimal
                {
                    get
                    {
                        return "DECIMAL";
                    }
                }

                /// <summary>
                /// Code du type d'une propriété de type date.
                /// </summary>
                public String CodeDate
                {
                    get
                    {
                        return "DATE";
                    }
                }

                /// <summary>
                /// Code du type d'une propriété de type bool.
                /// </summary>
                public String CodeBool
                {
                    get
                    {
                        return "BOOL";
                    }
                }

                /// <summary>
                /// Code du type d'une propriété de type texte.
                /// </summary>
                public String CodeText
                {
                    get
                    {
                        return "TEXT";
                    }
                }

                /// <summary>
                /// Code du type d'une propriété de type ID.
                /// </summary>
                public String CodeId
                {
                    get
                    {
                        return "ID";
                    }
                }

                /// <summary>
                /// Code du type d'une propriété de type énumération.
                /// </summary>
                public String CodeEnum
                {
                    get
                    {
                        return "ENUM";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des entités autorisées à avoir des propriétés.
            /// </summary>
            public class CEntiteAvecProprietes
            {
                internal CEntiteAvecProprietes()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de l'entité Intervention.
                /// </summary>
                public String CodeIntervention
                {
                    get
                    {
                        return "ITV";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande d'intervention.
                /// </summary>
                public String CodeDemandeIntervention
                {
                    get
                    {
                        return "DI";
                    }
                }

                /// <summary>
                /// Code de l'entité Article.
                /// </summary>
                public String CodeArticle
                {
                    get
                    {
                        return "ARTICLE";
                    }
                }
                /// <summary>
                /// Code de l'entité Relation Article Magasin.
                /// </summary>
                public String CodeRelQteArticleMagasin
                {
                    get
                    {
                        return "ARTMAG";
                    }
                }
                /// <summary>
                /// Code de l'entité Demande de Sortie Magasin.
                /// </summary>
                public String CodeDemandeSortieMagasin
                {
                    get
                    {
                        return "DSM";
                    }
                }
                /// <summary>
                /// Code de l'entité Demande de Prix.
                /// </summary>
                public String CodeDemandePrix
                {
                    get
                    {
                        return "DP";
                    }
                }
                /// <summary>
                /// Code de l'entité Demande d'achat.
                /// </summary>
                public String CodeDemandeAchat
                {
                    get
                    {
                        return "DA";
                    }
                }

                /// <summary>
                /// Code de l'entité Commande d'achat.
                /// </summary>
                public String CodeCommandeAchat
                {
                    get
                    {
                        return "CMDA";
                    }
                }

                /// <summary>
                /// Code de l'entité Ligne de commande d'achat.
                /// </summary>
                public String CodeLigneCommandeAchat
                {
                    get
                    {
                        return "LCMDA";
                    }
                }
                
				/// <summary>
                /// Code de l'entité Livraison d'achat.
                /// </summary>
                public String CodeLivraisonAchat
                {
                    get
                    {
                        return "LIVA";
                    }
                }

                /// <summary>
                /// Code de l'entité Ligne de livraison d'achat.
                /// </summary>
                public String CodeLigneLivraisonAchat
                {
                    get
                    {
                        return "LLIVA";
                    }
                }

                /// <summary>
                /// Code de l'entité Facture d'achat.
                /// </summary>
                public String CodeFactureAchat
                {
                    get
                    {
                        return "FCTA";
                    }
                }

                /// <summary>
                /// Code de l'entité Ligne de facture d'achat.
                /// </summary>
                public String CodeLigneFactureAchat
                {
                    get
                    {
                        return "LFCTA";
                    }
                }
				
                /// <summary>
                /// Code de l'entité Opération de maintenance.
                /// </summary>
                public String CodeOperationMaintenance
                {
                    get
                    {
                        return "OM";
                    }
                }

                /// <summary>
                /// Code de l'entité Compteur de mesure.
                /// </summary>
                public String CodeCompteurMesure
                {
                    get
                    {
                        return "COMPTEUR";
                    }
                }

                /// <summary>
                /// Code de l'entité Section budgétaire.
                /// </summary>
                public String CodeSectionBudgetaire
                {
                    get
                    {
                        return "SECTION";
                    }
                }

                /// <summary>
                /// Code de l'entité Compte général.
                /// </summary>
                public String CodeCompteGeneral
                {
                    get
                    {
                        return "COMPTE";
                    }
                }

                /// <summary>
                /// Code de l'entité Contrat.
                /// </summary>
                public String CodeContrat
                {
                    get
                    {
                        return "CONTRAT";
                    }
                }

                /// <summary>
                /// Code de l'entité Activité.
                /// </summary>
                public String CodeActivite
                {
                    get
                    {
                        return "ACTIVITE";
                    }
                }

                /// <summary>
                /// Code de l'entité Personne.
                /// </summary>
                public String CodePersonne
                {
                    get
                    {
                        return "PERSONNE";
                    }
                }

                /// <summary>
                /// Code de l'entité Inventaire.
                /// </summary>
                public String CodeInventaire
                {
                    get
                    {
                        return "INVENTAIRE";
                    }
                }
                /// <summary>
                /// Code de l'entité Document.
                /// </summary>
                public String CodeDocument
                {
                    get
                    {
                        return "DOC";
                    }
                }
                /// <summary>
                /// Code de l'entité Devis.
                /// </summary>
                public String CodeDevis
                {
                    get
                    {
                        return "DEVIS";
                    }
                }

                /// <summary>
                /// Code de l'entité Ligne de Devis.
                /// </summary>
                public String CodeLigneDevis
                {
                    get
                    {
                        return "LDEVIS";
                    }
                }

                /// <summary>
                /// Code de l'entité Commande de vente.
                /// </summary>
                public String CodeCommandeVente
                {
                    get
                    {
                        return "CMDV";
                    }
                }

                /// <summary>
                /// Code de l'entité Ligne de commande de vente.
                /// </summary>
                public String CodeLigneCommandeVente
                {
                    get
                    {
                        return "LCMDV";
                    }
                }
				
                /// <summary>
                /// Code de l'entité Livraison de vente.
                /// </summary>
                public String CodeLivraisonVente
                {
                    get
                    {
                        return "LIVV";
                    }
                }

                /// <summary>
                /// Code de l'entité Ligne de livraison de vente.
                /// </summary>
                public String CodeLigneLivraisonVente
                {
                    get
                    {
                        return "LLIVV";
                    }
                }

                /// <summary>
                /// Code de l'entité Facture de vente.
                /// </summary>
                public String CodeFactureVente
                {
                    get
                    {
                        return "FCTV";
                    }
                }

                /// <summary>
                /// Code de l'entité Ligne de facture de vente.
                /// </summary>
                public String CodeLigneFactureVente
                {
                    get
                    {
                        return "LFCTV";
                    }
                }

                /// <summary>
                /// Code de l'entité Relevé.
                /// </summary>
                public String CodeReleve
                {
                    get
                    {
                        return "RELEVE";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des entités référencées par une propriété.
            /// </summary>
            public class CEntiteReferenceDePropriete
            {
                internal CEntiteReferenceDePropriete()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code de l'entité Intervention.
                /// </summary>
                public String CodeIntervention
                {
                    get
                    {
                        return "ITV";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande d'intervention.
                /// </summary>
                public String CodeDemandeIntervention
                {
                    get
                    {
                        return "DI";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande de Prix.
                /// </summary>
                public String CodeDemandePrix
                {
                    get
                    {
                        return "DP";
                    }
                }
                /// <summary>
                /// Code de l'entité Demande d'achat.
                /// </summary>
                public String CodeDemandeAchat
                {
                    get
                    {
                        return "DA";
                    }
                }

                /// <summary>
                /// Code de l'entité Commande d'achat.
                /// </summary>
                public String CodeCommandeAchat
                {
                    get
                    {
                        return "CMDA";
                    }
                }

                /// <summary>
                /// Code de l'entité Livraison d'achat.
                /// </summary>
                public String CodeLivraisonAchat
                {
                    get
                    {
                        return "LIVA";
                    }
                }

                /// <summary>
                /// Code de l'entité Facture d'achat.
                /// </summary>
                public String CodeFactureAchat
                {
                    get
                    {
                        return "FCTA";
                    }
                }
                /// <summary>
                /// Code de l'entité Magasin.
                /// </summary>
                public String CodeMagasin
                {
                    get
                    {
                        return "MAGASIN";
                    }
                }
                /// <summary>
                /// Code de l'entité Article.
                /// </summary>
                public String CodeArticle
                {
                    get
                    {
                        return "ARTICLE";
                    }
                }

                /// <summary>
                /// Code de l'entité Activité.
                /// </summary>
                public String CodeActivite
                {
                    get
                    {
                        return "ACTIVITE";
                    }
                }

                /// <summary>
                /// Code de l'entité Inventaire.
                /// </summary>
                public String CodeInventaire
                {
                    get
                    {
                        return "INVENTAIRE";
                    }
                }


                /// <summary>
                /// Code de l'entité Demande de sortie magasin.
                /// </summary>
                public String CodeDemandeSortieMagasin
                {
                    get
                    {
                        return "DSM";
                    }
                }

                /// <summary>
                /// Code de l'entité Contrat.
                /// </summary>
                public String CodeContrat
                {
                    get
                    {
                        return "CONTRAT";
                    }
                }

                /// <summary>
                /// Code de l'entité Section budgétaire.
                /// </summary>
                public String CodeSectionBudgetaire
                {
                    get
                    {
                        return "SECTION";
                    }
                }

                /// <summary>
                /// Code de l'entité Compte général.
                /// </summary>
                public String CodeCompteGeneral
                {
                    get
                    {
                        return "COMPTE";
                    }
                }

                /// <summary>
                /// Code de l'entité Personne.
                /// </summary>
                public String CodePersonne
                {
                    get
                    {
                        return "PERSONNE";
                    }
                }

                /// <summary>
                /// Code de l'entité famille Article.
                /// </summary>
                public String CodeFamilleArticle
                {
                    get
                    {
                        return "P4";
                    }
                }

                /// <summary>
                /// Code de l'entité famille de parc.
                /// </summary>
                public String CodeFamilleParc
                {
                    get
                    {
                        return "P2";
                    }
                }

                /// <summary>
                /// Code de l'entité Compteur.
                /// </summary>
                public String CodeCompteurMesure
                {
                    get
                    {
                        return "COMPTEUR";
                    }
                }

                /// <summary>
                /// Code de l'entité Opération de maintenance.
                /// </summary>
                public String CodeOperationMaintenance
                {
                    get
                    {
                        return "OM";
                    }
                }

                /// <summary>
                /// Code de l'entité Parc.
                /// </summary>
                public String CodeElementParc
                {
                    get
                    {
                        return "PARC";
                    }
                }

                /// <summary>
                /// Code de l'entité Etablissement.
                /// </summary>
                public String CodeEtablissement
                {
                    get
                    {
                        return "ETAB";
                    }
                }
                /// <summary>
                /// Code de l'entité Devis.
                /// </summary>
                public String CodeDevis
                {
                    get
                    {
                        return "DEVIS";
                    }
                }

                /// <summary>
                /// Code de l'entité Commande Vente.
                /// </summary>
                public String CodeCommandeVente
                {
                    get
                    {
                        return "CMDV";
                    }
                }

                /// <summary>
                /// Code de l'entité livraison Vente.
                /// </summary>
                public String CodeLivraisonVente
                {
                    get
                    {
                        return "LIVV";
                    }
                }

                /// <summary>
                /// Code de l'entité Facture Vente.
                /// </summary>
                public String CodeFactureVente
                {
                    get
                    {
                        return "FCTV";
                    }
                }
                /// <summary>
                /// Code de l'entité Document.
                /// </summary>
                public String CodeDocument
                {
                    get
                    {
                        return "DOCUMENT";
                    }
                }

                /// <summary>
                /// code de l'entité Ressource
                /// </summary>
                public String CodeRessource
                {
                    get
                    {
                        return "RESSOURCE";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Manual versus automatic message origin.
            /// </summary>
            public class CTypeMessage
            {
                internal CTypeMessage()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code des messages manuels.
                /// </summary>
                public String CodeManuel
                {
                    get
                    {
                        return "MANUEL";
                    }
                }

                /// <summary>
                /// Code des messages automatiques.
                /// </summary>
                public String CodeAuto
                {
                    get
                    {
                        return "AUTO";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Reply and forward flows use "RE" and "FWD".
            /// </summary>
            public class CTypeFluxMessage
            {
                internal CTypeFluxMessage()
                {
                }

                #region Proprietés
                /// <summary>
                /// Code des messages en réponse.
                /// </summary>
                public String CodeReponse
                {
                    get
                    {
                        return "RE";
                    }
                }

                /// <summary>
                /// Code des messages en transfert.
                /// </summary>
                public String CodeTransfert
                {
                    get
                    {
                        return "FWD";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Recipient roles: "A" for to, "CC" for copy and "CCI" for blind copy.
            /// </summary>
            public class CRolePersonneMessage
            {
                internal CRolePersonneMessage()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code du rôle destinataire.
                /// </summary>
                public String CodeDestinataire
                {
                    get
                    {
                        return "A";
                    }
                }
                /// <summary>
                /// Code du rôle copie.
                /// </summary>
                public String CodeCopie
                {
                    get
                    {
                        return "CC";
                    }
                }
                /// <summary>
                /// Code du rôle copie caché
                /// </summary>
                public String CodeCopieCachée
                {
                    get
                    {
                        return "CCI";
                    }
                }
                #endregion
            }

            public class CEntiteReferenceDeMessage
            {
                internal CEntiteReferenceDeMessage()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code de l'entité Intervention
                /// </summary>
                public String CodeIntervention
                {
                    get
                    {
                        return "ITV";
                    }
                }

                /// <summary>
                /// Code de l'entité Article
                /// </summary>
                public String CodeArticle
                {
                    get
                    {
                        return "ARTICLE";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande d'intervention
                /// </summary>
                public String CodeDemandeIntervention
                {
                    get
                    {
                        return "DI";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande d'achat
                /// </summary>
                public String CodeDemandeAchat
                {
                    get
                    {
                        return "DA";
                    }
                }

                /// <summary>
                /// Code de l'entité Commande d'achat
                /// </summary>
                public String CodeCommandeAchat
                {
                    get
                    {
                        return "CMDA";
                    }
                }

                /// <summary>
                /// Code de l'entité Facture d'achat
                /// </summary>
                public String CodeFactureAchat
                {
                    get
                    {
                        return "FCTA";
                    }
                }

                /// <summary>
                /// Code de l'entité Livraison d'achat
                /// </summary>
                public String CodeLivraison
                {
                    get
                    {
                        return "BL";
                    }
                }
                /// <summary>
                /// Code de l'entité Devis
                /// </summary>
                public String CodeDevis
                {
                    get
                    {
                        return "DEVIS";
                    }
                }

                /// <summary>
                /// Code de l'entité Commande de vente
                /// </summary>
                public String CodeCommandeVente
                {
                    get
                    {
                        return "CMDV";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Establishment roles. The billing address role returns "ADRFAB".
            /// </summary>
            public class CRoleEtablissement
            {
                internal CRoleEtablissement()
                {
                }

                #region Propriétés

                /// <summary>
                /// Code du rôle Site
                /// </summary>
                public String CodeSite
                {
                    get
                    {
                        return "SITE";
                    }
                }

                /// <summary>
                /// Code du rôle Groupe
                /// </summary>
                public String CodeGroupe
                {
                    get
                    {
                        return "GROUPE";
                    }
                }

                /// <summary>
                /// Code du rôle Société
                /// </summary>
                public String CodeSociete
                {
                    get
                    {
                        return "SOCIETE";
                    }
                }

                /// <summary>
                /// Code du rôle Fournisseur
                /// </summary>
                public String CodeFournisseur
                {
                    get
                    {
                        return "FOUR";
                    }
                }

                /// <summary>
                /// Code du rôle Fabricant
                /// </summary>
                public String CodeFabricant
                {
                    get
                    {
                        return "FAB";
                    }
                }

                /// <summary>
                /// Code du rôle Adresse livraison intervention
                /// </summary>
                public String CodeAdrLivraisonIntervention
                {
                    get
                    {
                        return "ADRLIVITV";
                    }
                }

                /// <summary>
                /// Code du rôle Adresse de facturation
                /// </summary>
                public String CodeAdrFacturation
                {
                    get
                    {
                        return "ADRFAB";
                    }
                }

                /// <summary>
                /// Code du rôle Adresse de réglement
                /// </summary>
                public String CodeAdrReglement
                {
                    get
                    {
                        return "ADRREG";
                    }
                }

                /// <summary>
                /// Code du rôle Autre
                /// </summary>
                public String CodeAutre
                {
                    get
                    {
                        return "AUTRE";
                    }
                }

                /// <summary>
                /// Code du rôle Client
                /// </summary>
                public String CodeClient
                {
                    get
                    {
                        return "CLIENT";
                    }
                }

                /// <summary>
                /// Code du rôle Centre de profit
                /// </summary>
                public String CodeCentreProfit
                {
                    get
                    {
                        return "CPROFIT";
                    }
                }
                #endregion
            }

            public class CEntiteMsgAuto
            {
                internal CEntiteMsgAuto()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code de l'entité Intervention
                /// </summary>
                public String CodeIntervention
                {
                    get
                    {
                        return "MSGITV";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande d'intervention
                /// </summary>
                public String CodeDemandeIntervention
                {
                    get
                    {
                        return "MSGDI";
                    }
                }

                /// <summary>
                /// Code de l'entité Main d'oeuvre
                /// </summary>
                public String CodeMainOeuvre
                {
                    get
                    {
                        return "MSGMO";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande de sortie magasin
                /// </summary>
                public String CodeDemandeSortie
                {
                    get
                    {
                        return "MSGDSM";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande de prix
                /// </summary>
                public String CodeDemandePrix
                {
                    get
                    {
                        return "MSGDP";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande d'achat
                /// </summary>
                public String CodeDemandeAchat
                {
                    get
                    {
                        return "MSGDA";
                    }
                }

                /// <summary>
                /// Code de l'entité Commande d'achat
                /// </summary>
                public String CodeCommandeAchat
                {
                    get
                    {
                        return "MSGCMDA";
                    }
                }

                /// <summary>
                /// Code de l'entité Ligne de commande d'achat
                /// </summary>
                public String CodeLigneCommandeAchat
                {
                    get
                    {
                        return "MSGLCMDA";
                    }
                }

                /// <summary>
                /// Code de l'entité Livraison d'achat
                /// </summary>
                public String CodeLivraisonAchat
                {
                    get
                    {
                        return "MSGLIVA";
                    }
                }

                /// <summary>
                /// Code de l'entité Ligne de Livraison d'achat
                /// </summary>
                public String CodeLigneLivraisonAchat
                {
                    get
                    {
                        return "MSGLLIVA";
                    }
                }

                /// <summary>
                /// Code de l'entité Facture d'achat
                /// </summary>
                public String CodeFactureAchat
                {
                    get
                    {
                        return "MSGFCTA";
                    }
                }
                /// <summary>
                /// Code de l'entité Devis
                /// </summary>
                public String CodeDevis
                {
                    get
                    {
                        return "MSGDEVIS";
                    }
                }
                /// <summary>
                /// Code de l'entité Ligne de Devis
                /// </summary>
                public String CodeLigneDevis
                {
                    get
                    {
                        return "MSGLDEVIS";
                    }
                }
                /// <summary>
                /// Code de l'entité Commande de vente
                /// </summary>
                public String CodeCommandeVente
                {
                    get
                    {
                        return "MSGCMDV";
                    }
                }
                /// <summary>
                /// Code de l'entité Ligne de Commande de vente
                /// </summary>
                public String CodeLigneCommandeVente
                {
                    get
                    {
                        return "MSGLCMDV";
                    }
                }

                /// <summary>
                /// Code de l'entité Livraison de vente
                /// </summary>
                public String CodeLivraisonVente
                {
                    get
                    {
                        return "MSGLIVV";
                    }
                }
                /// <summary>
                /// Code de l'entité Facture de vente
                /// </summary>
                public String CodeFactureVente
                {
                    get
                    {
                        return "MSGFCTV";
                    }
                }
                #endregion
            }

            public class CEvenementMsgAuto
            {
                internal CEvenementMsgAuto()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code pour le message de l'événement Intervention A Faire
                /// </summary>
                public String CodeInterventionAFaire
                {
                    get
                    {
                        return "MSGITVAFR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Intervention Préparée
                /// </summary>
                public String CodeInterventionPreparee
                {
                    get
                    {
                        return "MSGITVPREP";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Intervention En Cours
                /// </summary>
                public String CodeInterventionEnCours
                {
                    get
                    {
                        return "MSGITVECRS";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Intervention Abandonnée
                /// </summary>
                public String CodeInterventionAbandonnee
                {
                    get
                    {
                        return "MSGITVABD";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Intervention Terminée
                /// </summary>
                public String CodeInterventionTerminee
                {
                    get
                    {
                        return "MSGITVTERM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Intervention Historisée
                /// </summary>
                public String CodeInterventionHistorisee
                {
                    get
                    {
                        return "MSGITVHIST";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'intervention créée
                /// </summary>
                public String CodeDemandeInterventionCreee
                {
                    get
                    {
                        return "MSGDICREEE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'intervention envoyée
                /// </summary>
                public String CodeDemandeInterventionEnvoyee
                {
                    get
                    {
                        return "MSGDIENV";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'intervention A Valider
                /// </summary>
                public String CodeDemandeInterventionAValider
                {
                    get
                    {
                        return "MSGDIAVALD";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'intervention Validée
                /// </summary>
                public String CodeDemandeInterventionValidee
                {
                    get
                    {
                        return "MSGDIVALD";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'intervention Prise En Compte
                /// </summary>
                public String CodeDemandeInterventionPriseEnCompte
                {
                    get
                    {
                        return "MSGDIPECPT";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'intervention Refusée
                /// </summary>
                public String CodeDemandeInterventionRefusee
                {
                    get
                    {
                        return "MSGDIREFUS";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'intervention En Cours
                /// </summary>
                public String CodeDemandeInterventionEnCours
                {
                    get
                    {
                        return "MSGDIECRS";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'intervention Terminée
                /// </summary>
                public String CodeDemandeInterventionTerminee
                {
                    get
                    {
                        return "MSGDITERM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'intervention Historisée
                /// </summary>
                public String CodeDemandeInterventionHistorisee
                {
                    get
                    {
                        return "MSGDIHISTO";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement MO Création Prévu
                /// </summary>
                public String CodeMainOeuvreCreationPrevu
                {
                    get
                    {
                        return "MSGMOCREEE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement MO Suppression Prévu
                /// </summary>
                public String CodeMainOeuvreSuppressionPrevu
                {
                    get
                    {
                        return "MSGMOSUPP";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande de sortie magasin en demande
                /// </summary>
                public String CodeDemandeSortieEnDemande
                {
                    get
                    {
                        return "MSGDSMEDEM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande de sortie magasin validée
                /// </summary>
                public String CodeDemandeSortieValidee
                {
                    get
                    {
                        return "MSGDSMVALD";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande de sortie magasin en cours
                /// </summary>
                public String CodeDemandeSortieEnCours
                {
                    get
                    {
                        return "MSGDSMECRS";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande de sortie magasin soldée servie
                /// </summary>
                public String CodeDemandeSortieSoldeeServie
                {
                    get
                    {
                        return "MSGDSMSLDS";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande de sortie magasin soldée manuel
                /// </summary>
                public String CodeDemandeSortieSoldeeManuel
                {
                    get
                    {
                        return "MSGDSMSLDM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande de prix créée
                /// </summary>
                public String CodeDemandePrixCreee
                {
                    get
                    {
                    return "MSGDPCREEE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande de prix envoyée
                /// </summary>
                public String CodeDemandePrixEnvoyee
                {
                    get
                    {
                        return "MSGDPENV";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande de prix retournée
                /// </summary>
                public String CodeDemandePrixRetournee
                {
                    get
                    {
                        return "MSGDPRET";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande de prix non retournée
                /// </summary>
                public String CodeDemandePrixNonRetournee
                {
                    get
                    {
                        return "MSGDPNRET";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'achat créée
                /// </summary>
                public String CodeDemandeAchatCreee
                {
                    get
                    {
                        return "MSGDACREEE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'achat envoyée
                /// </summary>
                public String CodeDemandeAchatEnvoyee
                {
                    get
                    {
                        return "MSGDAENV";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'achat validée partielle
                /// </summary>
                public String CodeDemandeAchatValideePartielle
                {
                    get
                    {
                        return "MSGDAVALDP";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'achat validée
                /// </summary>
                public String CodeDemandeAchatValidee
                {
                    get
                    {
                        return "MSGDAVALD";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'achat prise en compte
                /// </summary>
                public String CodeDemandeAchatPriseEnCompte
                {
                    get
                    {
                        return "MSGDAPECPT";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'achat en commande
                /// </summary>
                public String CodeDemandeAchatEnCommande
                {
                    get
                    {
                        return "MSGDAECMD";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'achat soldée réceptionnée
                /// </summary>
                public String CodeDemandeAchatSoldeeReceptionnee
                {
                    get
                    {
                        return "MSGDASLDR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Demande d'achat soldée manuelle
                /// </summary>
                public String CodeDemandeAchatSoldeeManuel
                {
                    get
                    {
                        return "MSGDASLDM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande d'achat crée
                /// </summary>
                public String CodeCommandeAchatCreee
                {
                    get
                    {
                        return "MSGCMDACRE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande d'achat signée
                /// </summary>
                public String CodeCommandeAchatSignee
                {
                    get
                    {
                        return "MSGCMDASIG";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande d'achat attente A/R
                /// </summary>
                public String CodeCommandeAchatAttenteAR
                {
                    get
                    {
                        return "MSGCMDAAAR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande d'achat en cours
                /// </summary>
                public String CodeCommandeAchatEnCours
                {
                    get
                    {
                        return "MSGCMDAECR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande d'achat soldée réceptionnée
                /// </summary>
                public String CodeCommandeAchatSoldeeReceptionnee
                {
                    get
                    {
                        return "MSGCMDASDR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande d'achat soldée Manuel
                /// </summary>
                public String CodeCommandeAchatSoldeeManuel
                {
                    get
                    {
                        return "MSGCMDASDM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Commande d'achat Non Réceptionnée
                /// </summary>
                public String CodeLigneCommandeAchatNonReceptionnee
                {
                    get
                    {
                        return "MSGLCMDANR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Commande d'achat Soldée réceptionnée
                /// </summary>
                public String CodeLigneCommandeAchatSoldeeReceptionnee
                {
                    get
                    {
                        return "MSGLCMDASR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Commande d'achat UI Soldée Manuelle
                /// </summary>
                public String CodeLigneCommandeAchatSoldeeManuel
                {
                    get
                    {
                        return "MSGLCMDASM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Livraison d'achat créée
                /// </summary>
                public String CodeLivraisonAchatCreee
                {
                    get
                    {
                        return "MSGLIVACRE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Livraison d'achat validée
                /// </summary>
                public String CodeLivraisonAchatValidee
                {
                    get
                    {
                        return "MSGLIVAVAL";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Livraison d'achat soldée facturée
                /// </summary>
                public String CodeLivraisonAchatSoldeeFacturee
                {
                    get
                    {
                        return "MSGLIVASDF";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Livraison d'achat soldée Manuel
                /// </summary>
                public String CodeLivraisonAchatSoldeeManuel
                {
                    get
                    {
                        return "MSGLIVASDM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Livraison d'achat Créée
                /// </summary>
                public String CodeLigneLivraisonAchatCreee
                {
                    get
                    {
                        return "MSGLLIVACR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Livraison d'achat Validée
                /// </summary>
                public String CodeLigneLivraisonAchatValidee
                {
                    get
                    {
                        return "MSGLLIVAVA";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Livraison d'achat Bloquée
                /// </summary>
                public String CodeLigneLivraisonAchatBloquee
                {
                    get
                    {
                        return "MSGLLIVABQ";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Livraison d'achat Soldée Facturée
                /// </summary>
                public String CodeLigneLivraisonAchatSoldeeFacturee
                {
                    get
                    {
                        return "MSGLLIVASF";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Livraison d'achat Soldée Manuel
                /// </summary>
                public String CodeLigneLivraisonAchatSoldeeManuel
                {
                    get
                    {
                        return "MSGLLIVASM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Facture d'achat créée
                /// </summary>
                public String CodeFactureAchatCreee
                {
                    get
                    {
                        return "MSGFCTACRE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Facture d'achat Anomalie
                /// </summary>
                public String CodeFactureAchatEnAnomalie
                {
                    get
                    {
                        return "MSGFCTAANO";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Facture d'achat libérée
                /// </summary>
                public String CodeFactureAchatLiberee
                {
                    get
                    {
                        return "MSGFCTALIB";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Facture d'achat à payer
                /// </summary>
                public String CodeFactureAchatBonAPayer
                {
                    get
                    {
                        return "MSGFCTABAP";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Facture d'achat validée
                /// </summary>
                public String CodeFactureAchatValidee
                {
                    get
                    {
                        return "MSGFCTAVLD";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Facture d'achat payée
                /// </summary>
                public String CodeFactureAchatPayee
                {
                    get
                    {
                        return "MSGFCTAPAY";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Devis crée
                /// </summary>
                public String CodeDevisCree
                {
                    get
                    {
                        return "MSGDEVCREE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Devis envoyé
                /// </summary>
                public String CodeDevisEnvoye
                {
                    get
                    {
                        return "MSGDEVENV";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Devis accepté
                /// </summary>
                public String CodeDevisAccepte
                {
                    get
                    {
                        return "MSGDEVACCE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Devis refusé
                /// </summary>
                public String CodeDevisRefuse
                {
                    get
                    {
                        return "MSGDEVREFU";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Devis remplacé
                /// </summary>
                public String CodeDevisRemplace
                {
                    get
                    {
                        return "MSGDEVREMPL";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Devis commande partielle
                /// </summary>
                public String CodeDevisCommandePartielle
                {
                    get
                    {
                        return "MSGDEVCPART";
                    }
                }
                
                /// <summary>
                /// Code pour le message de l'événement Devis commande partielle soldée
                /// </summary>
                public String CodeDevisCommandePartielleSolde
                {
                    get
                    {
                        return "MSGDEVCPARTSOLD";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Devis commande total
                /// </summary>
                public String CodeDevisCommandeTotale
                {
                    get
                    {
                        return "MSGDEVCTOT";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de devis Crée
                /// </summary>
                public String CodeLigneDevisCree
                {
                    get
                    {
                        return "MSGLDEVCREE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de devis Commandée
                /// </summary>
                public String CodeLigneDevisCommande
                {
                    get
                    {
                        return "MSGLDEVCMD";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de devis Non Commandée
                /// </summary>
                public String CodeLigneDevisNonCommande
                {
                    get
                    {
                        return "MSGLDEVNC";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de devis commande partielle
                /// </summary>
                public String CodeLigneDevisCommandePartielle
                {
                    get
                    {
                        return "MSGLDEVCP";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande de vente crée
                /// </summary>
                public String CodeCommandeVenteCreee
                {
                    get
                    {
                        return "MSGCMDVCRE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande de vente AR envoyé
                /// </summary>
                public String CodeCommandeVenteAREnvoye
                {
                    get
                    {
                        return "MSGCMDVARE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande de vente en cours
                /// </summary>
                public String CodeCommandeVenteEnCours
                {
                    get
                    {
                        return "MSGCMDVECR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande de vente soldée receptionnée
                /// </summary>
                public String CodeCommandeVenteSoldeeReceptionnee
                {
                    get
                    {
                        return "MSGCMDVSDR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Commande de vente soldée manuel
                /// </summary>
                public String CodeCommandeVenteSoldeeManuel
                {
                    get
                    {
                        return "MSGCMDVSDM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Commande de vente Non receptionnée
                /// </summary>
                public String CodeLigneCommandeVenteNonReceptionnee
                {
                    get
                    {
                        return "MSGLCMDVNR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Commande de vente Soldée receptionnée
                /// </summary>
                public String CodeLigneCommandeVenteSoldeeReceptionnee
                {
                    get
                    {
                        return "MSGLCMDVSR";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Ligne de Commande de vente UI Soldée manuel
                /// </summary>
                public String CodeLigneCommandeVenteSoldeeManuel
                {
                    get
                    {
                        return "MSGLCMDVSM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Livraison de vente crée
                /// </summary>
                public String CodeLivraisonVenteCreee
                {
                    get
                    {
                        return "MSGLIVVCRE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Livraison de vente valider
                /// </summary>
                public String CodeLivraisonVenteValidee
                {
                    get
                    {
                        return "MSGLIVVVAL";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Livraison de vente soldée manuel
                /// </summary>
                public String CodeLivraisonVenteSoldeeManuel
                {
                    get
                    {
                        return "MSGLIVVSDM";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Livraison de vente facturée
                /// </summary>
                public String CodeLivraisonVenteFacturee
                {
                    get
                    {
                        return "MSGLIVVFACT";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Livraison de vente facturée partiel
                /// </summary>
                public String CodeLivraisonVenteFactureePartiel
                {
                    get
                    {
                        return "MSGLIVVFACTP";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Facture de vente créée
                /// </summary>
                public String CodeFactureVenteCreee
                {
                    get
                    {
                        return "MSGFCTVCRE";
                    }
                }

                /// <summary>
                /// Code pour le message de l'événement Facture de vente validée
                /// </summary>
                public String CodeFactureVenteValidee
                {
                    get
                    {
                        return "MSGFCTVVLD";
                    }
                }
                #endregion
            }

            public class CDestinataireMsgAuto
            {
                internal CDestinataireMsgAuto()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code du type de destinataire Demandeur de l'Intervention
                /// </summary>
                public String CodeInterventionDemandeur
                {
                    get
                    {
                        return "MSGITVDEM";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable de l'Intervention
                /// </summary>
                public String CodeInterventionResponsable
                {
                    get
                    {
                        return "MSGITVRESP";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable de la Section de l'Intervention
                /// </summary>
                public String CodeInterventionResponsableSection
                {
                    get
                    {
                        return "MSGITVRSEC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Demandeur de la Demande d'intervention
                /// </summary>
                public String CodeDemandeInterventionDemandeur
                {
                    get
                    {
                        return "MSGDIDEM";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Destinataire de la Demande d'intervention
                /// </summary>
                public String CodeDemandeInterventionDestinataire
                {
                    get
                    {
                        return "MSGDIDEST";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable de la Section de la Demande d'intervention
                /// </summary>
                public String CodeDemandeInterventionResponsableSection
                {
                    get
                    {
                        return "MSGDIRSEC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable contrepartie de la Section de la Main d'oeuvre
                /// </summary>
                public String CodeMainOeuvreResponsableContrepartieSection
                {
                    get
                    {
                        return "MSGMORCSEC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable de la Section de la Main d'oeuvre
                /// </summary>
                public String CodeMainOeuvreResponsableSection
                {
                    get
                    {
                        return "MSGMORSEC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Imputation Personne de la Main d'oeuvre
                /// </summary>
                public String CodeMainOeuvreImputationPersonne
                {
                    get
                    {
                        return "MSGMOPERS";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Contrepartie Personne de la Main d'oeuvre
                /// </summary>
                public String CodeMainOeuvreContrepartiePersonne
                {
                    get
                    {
                        return "MSGMOCPERS";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Demandeur de l'intervention de la Main d'oeuvre
                /// </summary>
                public String CodeMainOeuvreInterventionDemandeur
                {
                    get
                    {
                        return "MSGMOITDEM";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Gestionnaire de l'intervention de la Main d'oeuvre
                /// </summary>
                public String CodeMainOeuvreInterventionResponsable
                {
                    get
                    {
                        return "MSGMOITRSP";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Imputation Personne de la Demande de sortie magasin
                /// </summary>
                public String CodeDemandeSortieImputationPersonne
                {
                    get
                    {
                        return "MSGDSMPERS";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable Section de la Demande de sortie magasin
                /// </summary>
                public String CodeDemandeSortieResponsableSection
                {
                    get
                    {
                        return "MSGDSMRSEC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Demandeur de la Demande de prix
                /// </summary>
                public String CodeDemandePrixDemandeur
                {
                    get
                    {
                        return "MSGDPDEM";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Acheteur de la Demande d'achat
                /// </summary>
                public String CodeDemandeAchatAcheteur
                {
                    get
                    {
                        return "MSGDAACH";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Imputation Personne de la Demande d'achat
                /// </summary>
                public String CodeDemandeAchatImputationPersonne
                {
                    get
                    {
                        return "MSGDAPERS";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable Section de la Demande d'achat
                /// </summary>
                public String CodeDemandeAchatResponsableSection
                {
                    get
                    {
                        return "MSGDARSEC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Interlocuteur de la Commande d'achat
                /// </summary>
                public String CodeCommandeAchatInterlocuteur
                {
                    get
                    {
                        return "MSGCMDAINT";
                    }
                }

                /// <summary>
                /// Code du type de destinataire l'Acheteur de la Commande d'achat
                /// </summary>
                public String CodeCommandeAchatAcheteur
                {
                    get
                    {
                        return "MSGCMDAACH";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Signataire de la Commande d'achat
                /// </summary>
                public String CodeCommandeAchatSignataire
                {
                    get
                    {
                        return "MSGCMDASIG";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Interlocuteur de Commande de la Ligne de Commande d'achat
                /// </summary>
                public String CodeLigneCommandeAchatCommandeInterlocuteur
                {
                    get
                    {
                        return "MSGLCMDACI";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Acheteur de Commande de la Ligne de Commande d'achat
                /// </summary>
                public String CodeLigneCommandeAchatCommandeAcheteur
                {
                    get
                    {
                        return "MSGLCMDACA";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Signataire de Commande de la Ligne de Commande d'achat
                /// </summary>
                public String CodeLigneCommandeAchatCommandeSignataire
                {
                    get
                    {
                        return "MSGLCMDACS";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Imputation Personne de la Ligne de Commande d'achat
                /// </summary>
                public String CodeLigneCommandeAchatImputationPersonne
                {
                    get
                    {
                        return "MSGLCMDADP";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Receptionneur de la Livraison d'achat
                /// </summary>
                public String CodeLivraisonAchatReceptionneur
                {
                    get
                    {
                        return "MSGLIVAREC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Imputation Personne de la Ligne de Livraison d'achat
                /// </summary>
                public String CodeLigneLivraisonAchatImputationPersonne
                {
                    get
                    {
                        return "MSGLLIVAPR";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Controleur Qualite de la Ligne de Livraison d'achat
                /// </summary>
                public String CodeLigneLivraisonAchatControleurQualite
                {
                    get
                    {
                        return "MSGLLIVACQ";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Interlocuteur Commande de la Ligne de Livraison d'achat
                /// </summary>
                public String CodeLigneLivraisonAchatCommandeInterlocuteur
                {
                    get
                    {
                        return "MSGLLIVACI";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Acheteur Commande de la Ligne de Livraison d'achat
                /// </summary>
                public String CodeLigneLivraisonAchatCommandeAcheteur
                {
                    get
                    {
                        return "MSGLLIVACA";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Signataire Commande de la Ligne de Livraison d'achat
                /// </summary>
                public String CodeLigneLivraisonAchatCommandeSignataire
                {
                    get
                    {
                        return "MSGLLIVACS";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Créateur de la Facture d'Achat
                /// </summary>
                public String CodeFactureAchatCreateur
                {
                    get
                    {
                        return "MSGFCTACRE";
                    }
                }

                /// <summary>
                /// Code du type de destinataire vendeur de demande
                /// </summary>
                public String CodeDevisVendeur
                {
                    get
                    {
                        return "MSGDEVVEND";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Interlocuteur du Devis
                /// </summary>
                public String CodeDevisInterlocuteur
                {
                    get
                    {
                        return "MSGDEVCONT";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Vendeur du Devis
                /// </summary>
                public String CodeLigneDevisVendeurDevis
                {
                    get
                    {
                        return "MSGLDEVVD";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Interlocuteur du Devis
                /// </summary>
                public String CodeLigneDevisInterlocuteurDevis
                {
                    get
                    {
                        return "MSGLDEVCD";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Commercial commande de vente
                /// </summary>
                public String CodeCommandeVenteCommercial
                {
                    get
                    {
                        return "MSGCMDVCOM";
                    }
                }
                /// <summary>
                /// Code du type de destinataire Responsable d'affaire commande de vente
                /// </summary>
                public String CodeCommandeVenteRespAffaire
                {
                    get
                    {
                        return "MSGCMDVRA";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Interlocuteur commande de vente
                /// </summary>
                public String CodeCommandeVenteInterlocuteurCommercial
                {
                    get
                    {
                        return "MSGCMDVIC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Interlocuteur Technique commande de vente
                /// </summary>
                public String CodeCommandeVenteInterlocuteurTechnique
                {
                    get
                    {
                        return "MSGCMDVIT";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable Section de la Ligne de Commande de Vente
                /// </summary>
                public String CodeLigneCommandeVenteRespSection
                {
                    get
                    {
                        return "MSGLCMDVRESSEC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Commercial de la Ligne de commande de vente
                /// </summary>
                public String CodeLigneCommandeVenteCommandeCommercial
                {
                    get
                    {
                        return "MSGLCMDVCOM";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable d'affaire de la Ligne de commande de vente
                /// </summary>
                public String CodeLigneCommandeVenteCommandeRespAffaire
                {
                    get
                    {
                        return "MSGLCMDVRA";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Interlocuteur achat de la Ligne de commande de vente
                /// </summary>
                public String CodeLigneCommandeVenteCommandeInterlocuteurAchat
                {
                    get
                    {
                        return "MSGLCMDVIC";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Interlocuteur technique de la Ligne de commande de vente
                /// </summary>
                public String CodeLigneCommandeVenteCommandeInterlocuteurTechnique
                {
                    get
                    {
                        return "MSGLCMDVIT";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable d'affaire de la Livraison de vente
                /// </summary>
                public String CodeLivraisonVenteRespAffaire
                {
                    get
                    {
                        return "MSGLIVVRA";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable Général d'affaire de la Livraison de vente
                /// </summary>
                public String CodeLivraisonVenteRespGeneralAffaire
                {
                    get
                    {
                        return "MSGLIVVRGA";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable du commercial d'affaire de la Facture de vente
                /// </summary>
                public String CodeFactureVenteRespAffaire
                {
                    get
                    {
                        return "MSGFCTVRA";
                    }
                }

                /// <summary>
                /// Code du type de destinataire Responsable Général commercial d'affaire de la facture de vente
                /// </summary>
                public String CodeFactureVenteRespGeneralAffaire
                {
                    get
                    {
                        return "MSGFCTVRGA";
                    }
                }
                #endregion

            }

            public class CConditionMsgAuto
            {
                internal CConditionMsgAuto()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code de la condition Centre de profit de l'intervention
                /// </summary>
                public String CodeInterventionCentreProfit
                {
                    get
                    {
                        return "MSGITVCP";
                    }
                }

                /// <summary>
                /// Code de la condition Adresse de l'intervention
                /// </summary>
                public String CodeInterventionAdresse
                {
                    get
                    {
                        return "MSGITVADR";
                    }
                }

                /// <summary>
                /// Code de la condition Client de l'intervention
                /// </summary>
                public String CodeInterventionClient
                {
                    get
                    {
                        return "MSGITVCLI";
                    }
                }

                /// <summary>
                /// Code de la condition Centre de profit de la demande d'intervention
                /// </summary>
                public String CodeDemandeInterventionCentreProfit
                {
                    get
                    {
                        return "MSGDICP";
                    }
                }

                /// <summary>
                /// Code de la condition Adresse de la demande d'intervention
                /// </summary>
                public String CodeDemandeInterventionAdresse
                {
                    get
                    {
                        return "MSGDIADR";
                    }
                }

                /// <summary>
                /// Code de la condition Client de la demande d'intervention
                /// </summary>
                public String CodeDemandeInterventionClient
                {
                    get
                    {
                        return "MSGDICLI";
                    }
                }

                /// <summary>
                /// Code de la condition Centre de profit de la main d'oeuvre prévue
                /// </summary>
                public String CodeMainOeuvreCentreProfit
                {
                    get
                    {
                        return "MSGMOCP";
                    }
                }

                /// <summary>
                /// Code de la condition Adresse de la main d'oeuvre prévue
                /// </summary>
                public String CodeMainOeuvreAdresse
                {
                    get
                    {
                        return "MSGMOADR";
                    }
                }

                /// <summary>
                /// Code de la condition Client de la main d'oeuvre prévue
                /// </summary>
                public String CodeMainOeuvreClient
                {
                    get
                    {
                        return "MSGMOCLI";
                    }
                }

                /// <summary>
                /// Code de la condition Imputation Etablissement de la demande de sortie magasin
                /// </summary>
                public String CodeDemandeSortieImputationEtablissement
                {
                    get
                    {
                        return "MSGDSMIE";
                    }
                }

                /// <summary>
                /// Code de la condition Client de la demande de sortie magasin
                /// </summary>
                public String CodeDemandeSortieClient
                {
                    get
                    {
                        return "MSGDSMCL";
                    }
                }

                /// <summary>
                /// Code de la condition Site demandeur de la demande de prix
                /// </summary>
                public String CodeDemandePrixSiteDemandeur
                {
                    get
                    {
                        return "MSGDPSD";
                    }
                }

                /// <summary>
                /// Code de la condition Site fournisseur de la demande de prix
                /// </summary>
                public String CodeDemandePrixSiteFournisseur
                {
                    get
                    {
                        return "MSGDPSF";
                    }
                }

                /// <summary>
                /// Code de la condition Imputation dans l'établissement de la demande d'achat
                /// </summary>
                public String CodeDemandeAchatImputationEtablissement
                {
                    get
                    {
                        return "MSGDAIE";
                    }
                }

                /// <summary>
                /// Code de la condition Site demandeur de la demande d'achat
                /// </summary>
                public String CodeDemandeAchatSiteDemandeur
                {
                    get
                    {
                        return "MSGDASD";
                    }
                }

                /// <summary>
                /// Code de la condition Site gestionnaire de la commande d'achat
                /// </summary>
                public String CodeCommandeAchatSiteGestionnaire
                {
                    get
                    {
                        return "MSGCMDASG";
                    }
                }

                /// <summary>
                /// Code de la condition Fournisseur de la commande d'achat
                /// </summary>
                public String CodeCommandeAchatFournisseur
                {
                    get
                    {
                        return "MSGCMDAFOU";
                    }
                }

                /// <summary>
                /// Code de la condition Imputation Etablissement de la Ligne de Commande d'achat
                /// </summary>
                public String CodeLigneCommandeAchatImputationEtablissement
                {
                    get
                    {
                        return "MSGLCMDAIE";
                    }
                }

                /// <summary>
                /// Code de la condition Adresse Livraison de la Ligne de Commande d'achat
                /// </summary>
                public String CodeLigneCommandeAchatAdresseLivraison
                {
                    get
                    {
                        return "MSGLCMDAAL";
                    }
                }

                /// <summary>
                /// Code de la condition Imputation Etablissement de la Ligne de Livraison d'achat
                /// </summary>
                public String CodeLigneLivraisonAchatImputationEtablissement
                {
                    get
                    {
                        return "MSGLLIVAIE";
                    }
                }

                /// <summary>
                /// Code de la condition Site Livre de la Ligne de Livraison d'achat
                /// </summary>
                public String CodeLigneLivraisonAchatSiteLivre
                {
                    get
                    {
                        return "MSGLLIVASL";
                    }
                }

                /// <summary>
                /// Code de la condition Imputation Société de la Facture d'Achat
                /// </summary>
                public String CodeFactureAchatImputationSociete
                {
                    get
                    {
                        return "MSGFCTAIS";
                    }
                }

                /// <summary>
                /// Code de la condition Client du devis
                /// </summary>
                public String CodeDevisClient
                {
                    get
                    {
                        return "MSGDEVCLI";
                    }
                }

                /// <summary>
                /// Code de la condition Site gestionnaire du devis
                /// </summary>
                public String CodeDevisSiteGestionnaire
                {
                    get
                    {
                        return "MSGDEVSITGES";
                    }
                }

                /// <summary>
                /// Code de la condition Imputation Etablissement de la Ligne de Devis
                /// </summary>
                public String CodeLigneDevisEtablissementImputation
                {
                    get
                    {
                        return "MSGLDEVIS";
                    }
                }

                /// <summary>
                /// Code de la condition Client de la Ligne de Devis
                /// </summary>
                public String CodeLigneDevisClient
                {
                    get
                    {
                        return "MSGLDEVCLI";
                    }
                }

                /// <summary>
                /// Code de la condition Site gestionnaire de la Commande de vente
                /// </summary>
                public String CodeCommandeVenteSiteGestionnaire
                {
                    get
                    {
                        return "MSGCMDVSG";
                    }
                }

                /// <summary>
                /// Code de la condition Adresse de livraison de la Commande de vente
                /// </summary>
                public String CodeCommandeVenteAdresseClient
                {
                    get
                    {
                        return "MSGCMDVADR";
                    }
                }

                /// <summary>
                /// Code de la condition Imputation Etablissement de la Ligne de Commande de vente
                /// </summary>
                public String CodeLigneCommandeVenteImputationEtablissement
                {
                    get
                    {
                        return "MSGLCMDVIE";
                    }
                }

                /// <summary>
                /// Code de la condition Client de la Ligne de Commande de vente
                /// </summary>
                public String CodeLigneCommandeVenteClient
                {
                    get
                    {
                        return "MSGLCMDVCL";
                    }
                }

                /// <summary>
                /// Code de la condition Site gestionnaire de la Livraison de vente
                /// </summary>
                public String CodeLivraisonVenteSiteGestionnaire
                {
                    get
                    {
                        return "MSGLIVVSG";
                    }
                }

                /// <summary>
                /// Code de la condition Client de la Livraison de vente
                /// </summary>
                public String CodeLivraisonVenteClient
                {
                    get
                    {
                        return "MSGLIVVCLI";
                    }
                }

                /// <summary>
                /// Code de la condition Site gestionnaire de la facture de vente
                /// </summary>
                public String CodeFactureVenteSiteGestionnaire
                {
                    get
                    {
                        return "MSGFCTVSG";
                    }
                }

                /// <summary>
                /// Code de la condition Client de la facture de vente
                /// </summary>
                public String CodeFactureVenteClient
                {
                    get
                    {
                        return "MSGFCTVCLI";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Network element roles: source, transport and client.
            /// </summary>
            public class CTypeElementReseau
            {
                internal CTypeElementReseau()
                {
                }

                #region Proprietés
                /// <summary>
                /// Code du type d'element du réseau source.
                /// </summary>
                public String CodeSource
                {
                    get
                    {
                    return "SOURCE";
                    }
                }

                /// <summary>
                /// Code du type d'element du réseau de transport.
                /// </summary>
                public String CodeTransport
                {
                    get
                    {
                        return "TRANSPORT";
                    }
                }

                /// <summary>
                /// Code du type d'element du réseau client.
                /// </summary>
                public String CodeClient
                {
                    get
                    {
                        return "CLIENT";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Network product kinds. CodeVide returns "VIDE".
            /// </summary>
            public class CTypeProduitReseau
            {
                internal CTypeProduitReseau()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code du type de produit du réseau gazeux.
                /// </summary>
                public String CodeGaz
                {
                    get
                    {
                        return "GAZ";
                    }
                }

                /// <summary>
                /// Code du type d'élément du réseau liquide.
                /// </summary>
                public String CodeLiquide
                {
                    get
                    {
                        return "LIQUIDE";
                    }
                }

                /// <summary>
                /// Code du type d'élément du réseau electrique.
                /// </summary>
                public String CodeElectricite
                {
                    get
                    {
                        return "ELEC";
                    }
                }

                /// <summary>
                /// Code du type d'élément du réseau pneumatique.
                /// </summary>
                public String CodeVide
                {
                    get
                    {
                        return "VIDE";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types d'activation des consignes
            /// </summary>
            public class CTypeActivationConsigne
            {
                internal CTypeActivationConsigne()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code du type Message 
                /// </summary>
                public String CodeMessage
                {
                    get
                    {
                        return "MSG";
                    }
                }

                /// <summary>
                /// Code du type Simple
                /// </summary>
                public String CodeSimple
                {
                    get
                    {
                        return "SIMPLE";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des entités alertées par une consigne
            /// </summary>
            public class CEntiteAlerteeConsigne
            {
                internal CEntiteAlerteeConsigne()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code de l'entité Intervention
                /// </summary>
                public String CodeIntervention
                {
                    get
                    {
                        return "ITV";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande d'Intervention
                /// </summary>
                public String CodeDemandeIntervention
                {
                    get
                    {
                        return "DI";
                    }
                }

                /// <summary>
                /// Code de l'entité Demande d'Achat
                /// </summary>
                public String CodeDemandeAchat
                {
                    get
                    {
                        return "DA";
                    }
                }

                /// <summary>
                /// Code de l'entité Rapport
                /// </summary>
                public String CodeRapport
                {
                    get
                    {
                        return "RAPPORT";
                    }
                }

                /// <summary>
                /// Code de l'entité Commande d'Achat
                /// </summary>
                public String CodeCommandeAchat
                {
                    get
                    {
                        return "CMDA";
                    }
                }

                /// <summary>
                /// Code de l'entité Livraison d'Achat
                /// </summary>
                public String CodeLivraisonAchat
                {
                    get
                    {
                        return "LIVA";
                    }
                }

                /// <summary>
                /// Code de l'entité Facture d'Achat
                /// </summary>
                public String CodeFactureAchat
                {
                    get
                    {
                        return "FCTA";
                    }
                }

                /// <summary>
                /// Code de l'entité Devis
                /// </summary>
                public String CodeDevis
                {
                    get
                    {
                        return "DEVIS";
                    }
                }

                /// <summary>
                /// Code de l'entité Commande de Vente
                /// </summary>
                public String CodeCommandeVente
                {
                    get
                    {
                        return "CMDV";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types d'origine de la consigne
            /// </summary>
            public class COrigineConsigneIntervention
            {
                internal COrigineConsigneIntervention()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code du type Parc
                /// </summary>
                public String CodeParc
                {
                    get
                    {
                        return "PARC";
                    }
                }

                /// <summary>
                /// Code du type Opération de maintenance
                /// </summary>
                public String CodeOperationMaintenance
                {
                    get
                    {
                        return "OM";
                    }
                }

                /// <summary>
                /// Code du type Manuelle
                /// </summary>
                public String CodeManuelle
                {
                    get
                    {
                        return "MANUELLE";
                    }
                }

                /// <summary>
                /// Code du type Localisation
                /// </summary>
                public String CodeLocalisation
                {
                    get
                    {
                        return "LOC";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des niveaux de seuil
            /// </summary>
            public class CNiveauSeuilFiltre
            {
                internal CNiveauSeuilFiltre()
                {
                }

            #region Proprietés

                /// <summary>
                /// Code du type information
                /// </summary>
                public String CodeInfo
                {
                    get
                    {
                        return "INFO";
                    }
                }

                /// <summary>
                /// Code du type avertissement
                /// </summary>
                public String CodeAvertissement
                {
                    get
                    {
                        return "WARNING";
                    }
                }

                /// <summary>
                /// Code du type Alert
                /// </summary>
                public String CodeAlerte
                {
                    get
                    {
                        return "ALERT";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des moyens de notification des seuils
            /// </summary>
            public class CMoyenSeuilFiltre
            {
                internal CMoyenSeuilFiltre()
                {
                }

                #region Proprietés


                /// <summary>
                /// Code du type récap
                /// </summary>
                public String CodeRecap
                {
                    get
                    {
                        return "RECAP";
                    }
                }

                /// <summary>
                /// Code du type App
                /// </summary>
                public String CodeApp
                {
                    get
                    {
                        return "APP";
                    }
                }

                /// <summary>
                /// Code du type MAIL
                /// </summary>
                public String CodeMail
                {
                    get
                    {
                        return "MAIL";
                    }
                }

                /// <summary>
                /// Code du type SMS
                /// </summary>
                public String CodeSMS
                {
                    get
                    {
                        return "SMS";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des métriques du parc
            /// </summary>
            public class CMetriqueParc
            {
                internal CMetriqueParc()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code pour le MTBF
                /// </summary>
                public String CodeMTBF
                {
                    get
                    {
                        return "MTBF";
                    }
                }

                /// <summary>
                /// Code pour le MTTR
                /// </summary>
                public String CodeMTTR
                {
                    get
                    {
                        return "MTTR";
                    }
                }

                /// <summary>
                /// Code pour le Nb Pannes
                /// </summary>
                public String CodeNbPannes
                {
                    get
                    {
                        return "NBPANNES";
                    }
                }

                /// <summary>
                /// Code pour le Taux Pannes
                /// </summary>
                public String CodeTauxPannes
                {
                    get
                    {
                        return "TAUXPANNES";
                    }
                }

                /// <summary>
                /// Code pour le Temps Arrêt
                /// </summary>
                public String CodeTempsArret
                {
                    get
                    {
                        return "TPSARRET";
                    }
                }

                /// <summary>
                /// Code pour la Réactivité
                /// </summary>
                public String CodeReactivite
                {
                    get
                    {
                        return "REACT";
                    }
                }

                /// <summary>
                /// Code pour le Rétablissement
                /// </summary>
                public String CodeRetablissement
                {
                    get
                    {
                        return "RETAB";
                    }
                }

                /// <summary>
                /// Code pour le Coût
                /// </summary>
                public String CodeCout
                {
                    get
                    {
                        return "COUT";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des types de diagnostiques.
            /// </summary>
            public class CTypeDiagnostic
            {
                internal CTypeDiagnostic()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code pour le type Symptome
                /// </summary>
                public String CodeSymptome
                {
                    get
                    {
                        return "SYMPTOME";
                    }
                }

                /// <summary>
                /// Code pour le type Cause
                /// </summary>
                public String CodeCause
                {
                    get
                    {
                        return "CAUSE";
                    }
                }

                /// <summary>
                /// Code pour le type Remède
                /// </summary>
                public String CodeRemede
                {
                    get
                    {
                        return "REMEDE";
                    }
                }

                #endregion
            }

            /// <summary>
            /// Codes libellés des préférences d'édition automatiques
            /// </summary>
            public class CPreferenceImpressionAutomatique
            {
                internal CPreferenceImpressionAutomatique()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code pour le type impression toujours activée par défaut
                /// </summary>
                public String CodeToujours
                {
                    get
                    {
                        return "TOUJOURS";
                    }
                }

                /// <summary>
                /// Code pour le type ne pas activer l'impression par défaut
                /// </summary>
                public String CodeJamais
                {
                    get
                    {
                        return "JAMAIS";
                    }
                }

                /// <summary>
                /// Code pour le type activation conditionnelle de l'impression par défaut
                /// </summary>
                public String CodeProposer
                {
                    get
                    {
                        return "PROPOSER";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types de devis
            /// </summary>
            public class CTypeDevis
            {
                internal CTypeDevis()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code pour un Type de devis classique
                /// </summary>
                public String CodeClassique
                {
                    get
                    {
                        return "CLASSIQUE";
                    }
                }

                /// <summary>
                /// Code pour un Type de devis régularisation
                /// </summary>
                public String CodeRegul
                {
                    get
                    {
                        return "REGUL";
                    }
                }

                /// <summary>
                /// Code pour un Type de devis suite
                /// </summary>
                public String CodeSuite
                {
                    get
                    {
                        return "SUITE";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types de ligne de devis
            /// </summary>
            public class CTypeLigneDevis
            {
                internal CTypeLigneDevis()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code pour un Type de Ligne de Devis Libre
                /// </summary>
                public String CodeLibre
                {
                    get
                    {
                        return "LIBRE";
                    }
                }

                /// <summary>
                /// Code pour un Type de Ligne de Devis Ouvrage simple
                /// </summary>
                public String CodeOuvrage
                {
                    get
                    {
                        return "OUV";
                    }
                }

                /// <summary>
                /// Code pour un Type de Ligne de Devis Lot d'ouvrage
                /// </summary>
                public String CodeLot
                {
                    get
                    {
                        return "LOT";
                    }
                }

                /// <summary>
                /// Code pour un Type de Ligne de Devis Information
                /// </summary>
                public String CodeInfo
                {
                    get
                    {
                        return "INFO";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types d'échéances
            /// </summary>
            public class CTypeEcheance
            {
                internal CTypeEcheance()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code pour un Type d'échéance Acompte
                /// </summary>
                public String CodeAcompte
                {
                    get
                    {
                        return "ACOMPTE";
                    }
                }

                /// <summary>
                /// Code pour un Type d'échéance Echéance
                /// </summary>
                public String CodeEcheance
                {
                    get
                    {
                        return "ECHEANCE";
                    }
                }

                /// <summary>
                /// Code pour un Type d'échéance Solde
                /// </summary>
                public String CodeSolde
                {
                    get
                    {
                        return "SOLDE";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des entités avec term autorisés
            /// </summary>
            public class CEntiteAvecTerme
            {
                internal CEntiteAvecTerme()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code pour le type de terme intervention
                /// </summary>
                public String CodeIntervention
                {
                    get
                    {
                        return "ITV";
                    }
                }

                /// <summary>
                /// Code pour le type de terme demande d'intervention
                /// </summary>
                public String CodeDemandeIntervention
                {
                    get
                    {
                        return "DI";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des types de modification
            /// </summary>
            public class CTypeModification
            {
                internal CTypeModification()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code pour le type Creer
                /// </summary>
                public String CodeCreer
                {
                    get
                    {
                        return "CREER";
                    }
                }

                /// <summary>
                /// Code pour le type Modifier
                /// </summary>
                public String CodeModifier
                {
                    get
                    {
                        return "MODIFIER";
                    }
                }

                /// <summary>
                /// Code pour le type Supprimer
                /// </summary>
                public String CodeSupprimer
                {
                    get
                    {
                        return "SUPPRIMER";
                    }
                }
                #endregion
            }

            /// <summary>
            /// Codes libellés des mode de saisie des montants
            /// </summary>
            public class CModeSaisieMontant
            {
                internal CModeSaisieMontant()
                {
                }

                #region Proprietés

                /// <summary>
                /// Code du type Obligatoire
                /// </summary>
                public String CodeObligatoire
                {
                    get
                    {
                        return "OBLIGATOIRE";
                    }
                }

                /// <summary>
                /// Code du type Interdit
                /// </summary>
                public String CodeInterdit
                {
                    get
                    {
                        return "INTERDIT";
                    }
                }

                /// <summary>
                /// Code du type Libre
                /// </summary>
                public String CodeLibre
                {
                    get
                    {
                        return "LIBRE";
                    }
                }
                #endregion
            }
        }        

        /// <summary>
        /// Status families for each workflow object. The properties are instance members but the
        /// backing fields are static and are created lazily without locking.
        /// </summary>
        public class CStatut
        {
            internal CStatut()
            {
            }

            //===============================================================================
            // Propriétés
            //===============================================================================
            public CStatutsDP DemandePrix
            {
                get
                {
                    if (_demandePrix == null) _demandePrix = new CStatutsDP();
                    return _demandePrix;
                }
            }
            /// <summary>
            /// Shared by all CStatut instances.
            /// </summary>
            private static CStatutsDP _demandePrix = null;

            public CStatutsDA DemandeAchat
            {
                get
                {
                    if (_demandeAchat == null) _demandeAchat = new CStatutsDA();
                    return _demandeAchat;
                }
            }
            private static CStatutsDA _demandeAchat = null;

            public CStatutsDSM DSM
            {
                get
                {
                    if (_dSM == null) _dSM = new CStatutsDSM();
                    return _dSM;
                }
            }
            private static CStatutsDSM _dSM = null;

            public CStatutsCommandeAchat CommandeAchat
            {
                get
                {
                    if (_commandeAchat == null) _commandeAchat = new CStatutsCommandeAchat();
                    return _commandeAchat;
                }
            }
            private static CStatutsCommandeAchat _commandeAchat = null;

            public CStatutsLigneCommandeAchat LigneCommandeAchat
            {
                get
                {
                    if (_ligneCommandeAchat == null) _ligneCommandeAchat = new CStatutsLigneCommandeAchat();
                    return _ligneCommandeAchat;
                }
            }
            private static CStatutsLigneCommandeAchat _ligneCommandeAchat = null;

            public CStatutsLivraisonAchat LivraisonAchat
            {
                get
                {
                    if (_livraisonAchat == null) _livraisonAchat = new CStatutsLivraisonAchat();
                    return _livraisonAchat;
                }
            }
            private static CStatutsLivraisonAchat _livraisonAchat = null;

            public CStatutsLigneLivraisonAchat LigneLivraisonAchat
            {
                get
                {
                    if (_ligneLivraisonAchat == null) _ligneLivraisonAchat = new CStatutsLigneLivraisonAchat();
                    return _ligneLivraisonAchat;
                }
            }

            private static CStatutsLigneLivraisonAchat _ligneLivraisonAchat = null;

            public CStatutsIntervention Intervention
            {
                get
                {
                    if (_intervention == null) _intervention = new CStatutsIntervention();
                    return _intervention;
                }
            }

            private static CStatutsIntervention _intervention = null;

            public CStatutsTacheIntervention TacheIntervention
            {
                get
                {
                    if (_tacheIntervention == null) _tacheIntervention = new CStatutsTacheIntervention();
                    return _tacheIntervention;
                }
            }
            private static CStatutsTacheIntervention _tacheIntervention = null;

            public CStatutsFactureAchat FactureAchat
            {
                get
                {
                    if (_factureAchat == null) _factureAchat = new CStatutsFactureAchat();
                    return _factureAchat;
                }
            }

            private static CStatutsFactureAchat _factureAchat = null;


            public CStatutsDI DemandeIntervention
            {
                get
                {
                    if (_demandeIntervention == null) _demandeIntervention = new CStatutsDI();
                    return _demandeIntervention;
                }
            }
            private static CStatutsDI _demandeIntervention = null;

            public CStatutsInventaire Inventaire
            {
                get
                {
                    if (_inventaire == null) _inventaire = new CStatutsInventaire();
                    return _inventaire;
                }
            }
            private static CStatutsInventaire _inventaire = null;

            public CStatutsPropositionPieceDeRechange PropositionPieceDeRechange
            {
                get
                {
                    if (_propositionPieceDeRechange == null) _propositionPieceDeRechange = new CStatutsPropositionPieceDeRechange();
                    return _propositionPieceDeRechange;
                }
            }

            private static CStatutsPropositionPieceDeRechange _propositionPieceDeRechange = null;


            public CStatutsDevis Devis
            {
                get
                {
                    if (_devis == null) _devis = new CStatutsDevis();
                    return _devis;
                }
            }

            private static CStatutsDevis _devis = null;


            public CStatutsLigneDevis LigneDevis
            {
                get
                {
                    if (_ligneDevis == null) _ligneDevis = new CStatutsLigneDevis();
                    return _ligneDevis;
                }
            }

            private static CStatutsLigneDevis _ligneDevis = null;


            public CStatutsCommandeVente CommandeVente
            {
                get
                {
                    if (_commandeVente == null) _commandeVente = new CStatutsCommandeVente();
                    return _commandeVente;
                }
            }

            private static CStatutsCommandeVente _commandeVente = null;


            public CStatutsLigneCommandeVente LigneCommandeVente
            {
                get
                {
                    if (_ligneCommandeVente == null) _ligneCommandeVente = new CStatutsLigneCommandeVente();
                    return _ligneCommandeVente;
                }
            }

            private static CStatutsLigneCommandeVente _ligneCommandeVente = null;


            public CStatutsLivraisonVente LivraisonVente
            {
                get
                {
                    if (_livraisonVente == null) _livraisonVente = new CStatutsLivraisonVente();
                    return _livraisonVente;
                }
            }

            private static CStatutsLivraisonVente _livraisonVente = null;


            public CStatutsLigneLivraisonVente LigneLivraisonVente
            {
                get
                {
                    if (_ligneLivraisonVente == null) _ligneLivraisonVente = new CStatutsLigneLivraisonVente();
                    return _ligneLivraisonVente;
                }
            }

            private static CStatutsLigneLivraisonVente _ligneLivraisonVente = null;

            public CStatutsFactureVente FactureVente
            {
                get
                {
                    if (_factureVente == null) _factureVente = new CStatutsFactureVente();
                    return _factureVente;
                }
            }

            private static CStatutsFactureVente _factureVente = null;

            public CStatutsPointage Pointage
            {
                get
                {
                    if (_pointage == null) _pointage = new CStatutsPointage();
                    return _pointage;
                }
            }
            private static CStatutsPointage _pointage = null;
        }

        // ============================================================
        // Statuts de gestion d'intervention
        // ============================================================

        public class CStatutsIntervention
        {
            internal CStatutsIntervention()
            {
            }

            /// <summary>
            /// Each status family exposes its class code from SStatutClasse alongside its status
            /// codes.
            /// </summary>
            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_ITV;
                }
            }

            /// <summary>
            /// Intervention lifecycle codes, in declaration order: to do, prepared, in progress,
            /// abandoned, finished and archived.
            /// </summary>
            public String CodeAFaire
            {
                get
                {
                    return "ITVAFAIRE";
                }
            }

            public String CodePreparee
            {
                get
                {
                    return "ITVPREPA";
                }
            }

            public String CodeEnCours
            {
                get
                {
                    return "ITVENCOURS";
                }
            }

            public String CodeAbandonnee
            {
                get
                {
                    return "ITVABANDON";
                }
            }

            public String CodeTerminee
            {
                get
                {
                    return "ITVTERMIN";
                }
            }

            public String CodeHistorisee
            {
                get
                {
                    return "ITVHISTO";
                }
            }

        }

        // ============================================================
        // Statuts de gestion des DSM
        // ============================================================

        public class CStatutsDSM
        {
            internal CStatutsDSM()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_DSM;
                }
            }

            /// <summary>
            /// Store-issue request codes, each truncated to ten characters.
            /// </summary>
            public String CodeEnDemande
            {
                get
                {
                    return "DSMENDEMAN";
                }
            }

            public String CodeValidee
            {
                get
                {
                    return "DSMVALIDEE";
                }
            }

            public String CodeEnCours
            {
                get
                {
                    return "DSMENCOURS";
                }
            }

            public String CodeSoldeeServie
            {
                get
                {
                    return "DSMSOLDSER";
                }
            }

            public String CodeSoldeeManuel
            {
                get
                {
                    return "DSMSOLDMAN";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de Demande de Prix
        // ============================================================

        public class CStatutsDP
        {
            internal CStatutsDP()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_DP;
                }
            }

            public String CodeCreee
            {
                get
                {
                    return "DPCREEE";
                }
            }

            public String CodeEnvoyee
            {
                get
                {
                    return "DPENVOYEE";
                }
            }

            public String CodeNonRetour
            {
                get
                {
                    return "DPNONRETOUR";
                }
            }

            public String CodeRetour
            {
                get
                {
                    return "DPRETOUR";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de Demande d'Achat
        // ============================================================

        public class CStatutsDA
        {
            internal CStatutsDA()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_DA;
                }
            }

            /// <summary>
            /// Purchase request codes. Partial validation comes before full validation.
            /// </summary>
            public String CodeCreee
            {
                get
                {
                    return "DACREEE";
                }
            }

            public String CodeEnvoyee
            {
                get
                {
                    return "DAENVOYEE";
                }
            }

            public String CodeValideePartiellement
            {
                get
                {
                    return "DAVALIDEPT";
                }
            }

            public String CodeValidee
            {
                get
                {
                    return "DAVALIDEE";
                }
            }

            public String CodePriseEnCompte
            {
                get
                {
                    return "DAPRISECPT";
                }
            }

            public String CodeEnCommande
            {
                get
                {
                    return "DAENCMDE";
                }
            }

            public String CodeSoldeeReceptionnee
            {
                get
                {
                    return "DASOLDEREC";
                }
            }

            public String CodeSoldeeManuelle
            {
                get
                {
                    return "DASOLDEMAN";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de Commande d'Achat
        // ============================================================

        public class CStatutsCommandeAchat
        {
            internal CStatutsCommandeAchat()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_CMDA;
                }
            }

            /// <summary>
            /// The purchase order statuses "CMDASR" and "CMDASM" distinguish closure by reception
            /// from manual closure.
            /// </summary>
            public String CodeCreee
            {
                get
                {
                    return "CMDACREEE";
                }
            }

            public String CodeSignee
            {
                get
                {
                    return "CMDASIGNEE";
                }
            }

            public String CodeAttenteAR
            {
                get
                {
                    return "CMDAAR";
                }
            }

            public String CodeEnCours
            {
                get
                {
                    return "CMDAENCOUR";
                }
            }

            public String CodeSoldeeReceptionnee
            {
                get
                {
                    return "CMDASR";
                }
            }

            public String CodeSoldeeManuel
            {
                get
                {
                    return "CMDASM";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de Ligne de Commande d'Achat
        // ============================================================

        public class CStatutsLigneCommandeAchat
        {
            internal CStatutsLigneCommandeAchat()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_LCMDA;
                }
            }

            public String CodeNonReceptionnee
            {
                get
                {
                    return "LCMDANREC";
                }
            }

            public String CodeSoldeeReceptionnee
            {
                get
                {
                    return "LCMDASREC";
                }
            }

            public String CodeSoldeeManuel
            {
                get
                {
                    return "LCMDASOLD";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de Livraison d'Achat
        // ============================================================

        public class CStatutsLivraisonAchat
        {
            internal CStatutsLivraisonAchat()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_LIVA;
                }
            }

            public String CodeCreee
            {
                get
                {
                    return "LIVACREEE";
                }
            }

            public String CodeValidee
            {
                get
                {
                    return "LIVAVALIDEE";
                }
            }

            public String CodeSoldeeFacturee
            {
                get
                {
                    return "LIVASOLDF";
                }
            }

            public String CodeSoldeeManuel
            {
                get
                {
                    return "LIVASOLDM";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de Ligne de Livraison d'Achat
        // ============================================================

        public class CStatutsLigneLivraisonAchat
        {
            internal CStatutsLigneLivraisonAchat()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_LLIVA;
                }
            }

            public String CodeCreee
            {
                get
                {
                    return "LLIVACREEE";
                }
            }

            public String CodeValidee
            {
                get
                {
                    return "LLIVAVALIDEE";
                }
            }

            public String CodeBloquee
            {
                get
                {
                    return "LLIVABLOQ";
                }
            }

            public String CodeSoldeeFacturee
            {
                get
                {
                    return "LLIVASOLFA";
                }
            }

            public String CodeSoldeeManuel
            {
                get
                {
                    return "LLIVASOLMA";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de Tache d'Intervention
        // ============================================================

        public class CStatutsTacheIntervention
        {
            internal CStatutsTacheIntervention()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_ITVTASK;
                }
            }

            /// <summary>
            /// Intervention task statuses: to do, done and not done.
            /// </summary>
            public String CodeAFaire
            {
                get
                {
                    return "ITVTASKAFAIRE";
                }
            }

            public String CodeFait
            {
                get
                {
                    return "ITVTASKFAIT";
                }
            }

            public String CodeNonFait
            {
                get
                {
                    return "ITVTASKNONFAIT";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de Facture d'Achat
        // ============================================================

        public class CStatutsFactureAchat
        {
            internal CStatutsFactureAchat()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_FCTA;
                }
            }

            public String CodeCreee
            {
                get
                {
                    return "FCTACREEE";
                }
            }

            public String CodeAnomalie
            {
                get
                {
                    return "FCTAANOMALIE";
                }
            }

            public String CodeLiberee
            {
                get
                {
                    return "FCTALIBEREE";
                }
            }

            public String CodeAPayer
            {
                get
                {
                    return "FCTAAPAYER";
                }
            }

            public String CodeValidee
            {
                get
                {
                    return "FCTAVALIDEE";
                }
            }

            public String CodePayee
            {
                get
                {
                    return "FCTAPAYEE";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de DI
        // ============================================================

        public class CStatutsDI
        {
            internal CStatutsDI()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_DI;
                }
            }

            /// <summary>
            /// Intervention request statuses. Abandoned is declared last, after archived.
            /// </summary>
            public String CodeCreee
            {
                get
                {
                    return "DICREEE";
                }
            }

            public String CodeEnvoyee
            {
                get
                {
                    return "DIENVOYEE";
                }
            }

            public String CodeAValider
            {
                get
                {
                    return "DIAVALIDER";
                }
            }

            public String CodeValidee
            {
                get
                {
                    return "DIVALIDEE";
                }
            }

            public String CodePriseEnCompte
            {
                get
                {
                    return "DIPRISEENCOMPTE";
                }
            }

            public String CodeRefusee
            {
                get
                {
                    return "DIREFUSEE";
                }
            }

            public String CodeEnCours
            {
                get
                {
                    return "DIENCOURS";
                }
            }

            public String CodeTerminee
            {
                get
                {
                    return "DITERMINEE";
                }
            }

            public String CodeHistorisee
            {
                get
                {
                    return "DIHISTORISEE";
                }
            }

            public String CodeAbandonnee
            {
                get
                {
                    return "DIABANDONNEE";
                }
            }

        }

        // ============================================================
        // Statuts de gestion des Inventaires
        // ============================================================

        public class CStatutsInventaire
        {
            internal CStatutsInventaire()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_INV;
                }
            }

            public String CodeCree
            {
                get
                {
                    return "INVCREE";
                }
            }

            public String CodePrepare
            {
                get
                {
                    return "INVPREPARE";
                }
            }

            public String CodeEnCours
            {
                get
                {
                    return "INVENCOURS";
                }
            }

            public String CodeTermine
            {
                get
                {
                    return "INVTERMINE";
                }
            }

        }

        // ============================================================
        // Statuts de gestion de Propositions de pièces de rechange
        // ============================================================

        public class CStatutsPropositionPieceDeRechange
        {
            internal CStatutsPropositionPieceDeRechange()
            {
            }

            #region Statuts d'une proposition de pièce de rechange

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_PARTS;
                }
            }

            /// <summary>
            /// Spare-part proposal statuses, including validation at model level and an error
            /// state.
            /// </summary>
            public String CodePropose
            {
                get
                {
                    return "PARTSPROPOSE";
                }
            }

            public String CodeValide
            {
                get
                {
                    return "PARTSVALIDE";
                }
            }

            public String CodeValideModele
            {
                get
                {
                    return "PARTSVALIDMODEL";
                }
            }

            public String CodeRefuse
            {
                get
                {
                    return "PARTSREFUSE";
                }
            }

            public String CodeErreur
            {
                get
                {
                    return "PARTSERREUR";
                }
            }
            #endregion
        }

        public class CStatutsDevis
        {
            internal CStatutsDevis()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_DEVIS;
                }
            }

            /// <summary>
            /// Quote statuses. Partial order and partial order closed are distinct codes.
            /// </summary>
            public String CodeCree
            {
                get
                {
                    return "DEVCREE";
                }
            }

            public String CodeEnvoye
            {
                get
                {
                    return "DEVENVOYE";
                }
            }

            public String CodeAccepte
            {
                get
                {
                    return "DEVACCEPTE";
                }
            }

            public String CodeRefuse
            {
                get
                {
                    return "DEVREFUSE";
                }
            }

            public String CodeRemplace
            {
                get
                {
                    return "DEVREMPLACE";
                }
            }

            public String CodeCommandePartiel
            {
                get
                {
                    return "DEVCMDPARTIEL";
                }
            }

            public String CodeCommandePartielSolde
            {
                get
                {
                    return "DEVCMDPARTSOLD";
                }
            }

            public String CodeCommandeTotal
            {
                get
                {
                    return "DEVCMDTOTALE";
                }
            }
        }

        public class CStatutsLigneDevis
        {
            internal CStatutsLigneDevis()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_LDEVIS;
                }
            }

            public String CodeCree
            {
                get
                {
                    return "LDEVCREE";
                }
            }

            public String CodeCommande
            {
                get
                {
                    return "LDEVCOMMANDE";
                }
            }

            public String CodeNonCommande
            {
                get
                {
                    return "LDEVNCOMMANDE";
                }
            }

            /// <summary>
            /// The partial-order status for a quote line is "LDEVCLDEPART".
            /// </summary>
            public String CodeCommandePartiel
            {
                get
                {
                    return "LDEVCLDEPART";
                }
            }
        }

        /// <summary>
        /// Codes libellés des statuts de commande de vente
        /// </summary>
        public class CStatutsCommandeVente
        {
            internal CStatutsCommandeVente()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_CMDV;
                }
            }

            /// <summary>
            /// Sales order statuses mirror the purchase ones, for example "CMDVSR" and "CMDVSM"
            /// against "CMDASR" and "CMDASM".
            /// </summary>
            public String CodeCreee
            {
                get
                {
                    return "CMDVCREEE";
                }
            }

            public String CodeAREnvoye
            {
                get
                {
                    return "CMDVARE";
                }
            }
            public String CodeEncours
            {
                get
                {
                    return "CMDVENCOUR";
                }
            }


            public String CodeSoldeeManuel
            {
                get
                {
                    return "CMDVSM";
                }
            }

            public String CodeSoldeeReceptionnee
            {
                get
                {
                    return "CMDVSR";
                }
            }

        }

        /// <summary>
        /// Codes libellés des statuts de ligne de commande de vente
        /// </summary>
        public class CStatutsLigneCommandeVente
        {
            internal CStatutsLigneCommandeVente()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_LCMDV;
                }
            }

            public String CodeNonReceptionnee
            {
                get
                {
                    return "LCMDVNREC";
                }
            }

            public String CodeSoldeeReceptionnee
            {
                get
                {
                    return "LCMDVSREC";
                }
            }

            public String CodeSoldeeManuel
            {
                get
                {
                    return "LCMDVSOLD";
                }
            }

        }

        /// <summary>
        /// Codes libellés des statuts de livraison de vente
        /// </summary>
        public class CStatutsLivraisonVente
        {
            internal CStatutsLivraisonVente()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_LIVV;
                }
            }

            /// <summary>
            /// A sales delivery can be fully or partly invoiced.
            /// </summary>
            public String CodeCreee
            {
                get
                {
                    return "LIVVCREEE";
                }
            }

            public String CodeValidee
            {
                get
                {
                    return "LIVVVALIDEE";
                }
            }

            public String CodeSoldeeManuel
            {
                get
                {
                    return "LIVVSOLDM";
                }
            }

            public String CodeFacturee
            {
                get
                {
                    return "LIVVFACT";
                }
            }

            public String CodeFactureePartiel
            {
                get
                {
                    return "LIVVFACTPAR";
                }
            }
        }

        /// <summary>
        /// Codes libellés des statuts de ligne de livraison de vente
        /// </summary>
        public class CStatutsLigneLivraisonVente
        {
            internal CStatutsLigneLivraisonVente()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_LLIVV;
                }
            }

            public String CodeCreee
            {
                get
                {
                    return "LLIVVCREEE";
                }
            }

            public String CodeValidee
            {
                get
                {
                    return "LLIVVVALIDEE";
                }
            }

            public String CodeSoldeeManuel
            {
                get
                {
                    return "LLIVVSOLDM";
                }
            }

            public String CodeFacturee
            {
                get
                {
                    return "LLIVVFACT";
                }
            }

            public String CodeFactureePartiel
            {
                get
                {
                    return "LLIVVFACTPAR";
                }
            }

        }

        /// <summary>
        /// Codes libellés des statuts de facture de vente
        /// </summary>
        public class CStatutsFactureVente
        {
            internal CStatutsFactureVente()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_FCTV;
                }
            }

            public String CodeCreee
            {
                get
                {
                    return "FCTVCREEE";
                }
            }

            public String CodeValidee
            {
                get
                {
                    return "FCTVVALIDEE";
                }
            }

        }

        /// <summary>
        /// Codes libellés des statuts d'échange de pointage
        /// </summary>
        public class CStatutsPointage
        {
            internal CStatutsPointage()
            {
            }

            public String Classe
            {
                get
                {
                    return SStatutClasse.CL_SP;
                }
            }

            /// <summary>
            /// Time-tracking exchange statuses carry a numeric rank after "SP", with gaps between
            /// the values. As strings, a future "SP100" would sort before "SP30", so order by the
            /// number rather than by the text.
            /// </summary>
            public String CodeSP0APlanifier
            {
                get
                {
                    return "SP0";
                }
            }
            public String CodeSP10Planifie
            {
                get
                {
                    return "SP10";
                }
            }
            public String CodeSP30Commite
            {
                get
                {
                    return "SP30";
                }
            }
            public String CodeSP40Accepte
            {
                get
                {
                    return "SP40";
                }
            }
            public String CodeSP50EnTrajet
            {
                get
                {
                    return "SP50";
                }
            }
            public String CodeSP60SurSite
            {
                get
                {
                    return "SP60";
                }
            }
            public String CodeSP70Termine
            {
                get
                {
                    return "SP70";
                }
            }

        }
    }

}
