using System;

namespace ZenriVan.Service {
    /// <summary>
    /// Holds the keys of the information and settings values read from the server, plus the
    /// enumerations that give meaning to their stored values.
    /// </summary>
    public static class EvrenixWsInfo {

        /// <summary>
        /// Anonymous token constant; it already carries the WS: prefix that the web service expects
        /// on tokens.
        /// </summary>
        public const string WS_ANON_TOKEN = "WS:YOUR_ANON_TOKEN";

        //Ws note
        // sur le WS, il faut le préfixer avec WS:
        // concaténé pour la requête
        // chiffré par la couche sécurité

        #region Clé d'infos
        public const string KEY_SERVICES = "servicesUrl";
        /// <summary>
        /// The constant is named VERSIONCORIM but holds "versionEvrenix"; use the value, not the
        /// name, when matching keys.
        /// </summary>
        public const string KEY_VERSIONCORIM = "versionEvrenix";
        public const string KEY_VERSIONZENRIVAN = "versionZenriVan";
        public const string KEY_LOG = "log";
        public const string KEY_PRODUIT = "produit";
        public const string KEY_LICENCE = "licence";
        public const string KEY_SAUVEGARDER_MOTDEPASSE = "sauvegarderPassword";
        public const string KEY_SSO = "sso";
        /// <summary>
        /// Constant name and key value differ in spelling (URLICORIM versus urlIEvrenix); the
        /// value is what is looked up.
        /// </summary>
        public const string KEY_URLICORIM = "urlIEvrenix";
        #endregion


        #region Clé des paramètres

        //Actif ou non la notification C4C, actif par défaut
        public const string KEY_NOTIFICATION_ACTIF = "notification.actif";


        // La synchro de stockage de doit être effectué que à l'envoi des compteurs. par défaut, il est a true
        public const string KEY_SYNCHRO_STOCKAGE = "synchro.stockage";
        // Le path pour la synchro de stockage sur le serveur
        public const string KEY_SYNCHRO_STOCKAGE_PATH = "synchro.stockage.path";
        // Le path pour la synchro de stockage sur le device
        public const string KEY_SYNCHRO_STOCKAGE_PATH_DEVICE = "synchro.stockage.path.device";

        //Indique si le mode horsligne doit se faire avec PJ QRCODE ou pas, par défaut false
        public const string KEY_HORSLIGNE_ACTIF = "synchro.horsLigne.actif";

        //Nom du dossier externe où enregistrer les documents sur le téléphone
        public const string KEY_FOLDER_EXTERNAL_DOCUMENTS = "dossier.documentsExternes";
        //Nom du dossier externe où enregistrer les photos sur le téléphone lors d'une itv
        public const string KEY_FOLDER_EXTERNAL_PHOTOS = "dossier.photosExternes";

        /// <summary>
        /// Key without a documented range; its meaning depends on how the reading code interprets
        /// the stored string.
        /// </summary>
        public const string KEY_SYNCHRO_GESTION_ERREUR = "synchro.gestionErreur";

        /// <summary>
        /// Boolean-style key under the synchro.updateAuto prefix, separate from the file and data
        /// synchronization keys.
        /// </summary>
        public const string KEY_SYNCHRO_MAJ_AUTO = "synchro.updateAuto.actif";
        // Compteurs

        /// Le nombre de niveau à afficher pour replier le parc
        public const string KEY_NB_NIVEAUPARC = "nbNiveauParc";

        /// Autoriser la création d'une entité technique en attente si le LIEU ne permet pas
        public const string KEY_CREATION_DI_ENTITE_TECHNIQUE = "creationDIEntiteTechnique";

        //Si le lieu est une zone autoriser saisie libre de LIEU sur un compteur
        public const string KEY_SYNHCRO_COMPTEUR_SAISIELIBRE_LIEU = "synchro.compteur.saisieLibreLieu";

        //Si vrai prendre les compteurs présent dans le parc
        public const string KEY_SYNHCRO_COMPTEUR_RELEVEPARC = "synchro.compteur.releveParc";

        //Si vrai on regroupe les saisies de compteur par groupe avec 1 consigne pour toutes les saisie du compteur
        public const string KEY_SYNCHRO_COMPTEUR_GROUPERELEVEPARC = "synchro.compteur.groupeReleveParc";
        //Si vrai prendre les compteurs du catalogue de compteur
        public const string KEY_SYNHCRO_COMPTEUR_RELEVELIBRE = "synchro.compteur.releveLibre";

        //Si vrai prendre les compteurs du catalogue de l'accessoire avec l'élement
        public const string KEY_SYNHCRO_COMPTEUR_RELEVECATALOGUE = "synchro.compteur.releveCatalogue";

        //Si vrai on affiche pas l'onglet Releves (gestion compteur)
        public const string KEY_SYNHCRO_COMPTEUR_GESTIONRAPPORT = "synchro.compteur.gestionRapport";

        //Si vrai on synchronise les compteurs avec relevé dans les tournées
        public const string KEY_SYNHCRO_COMPTEUR_RELEVETOURNEE = "synchro.compteur.releveTournee";

        //Si "LIBELLE" trier les compteurs dable les tournées par libelle des compteurs.
        //Si "NUMERO" trier les compteurs dable les tournées par pocurpoint.num.
        public const string KEY_SYNHCRO_COMPTEUR_ORDRETOURNEE = "synchro.compteur.ordreTournee";

        //Si le compteur appartient à un lieu autorisé prendre cette section
        public const string KEY_SYNHCRO_ELEMENTPAYE_SECTION_DEFAUT = "synchro.elementPaye.sectionParDefaut";

        //Si vrai on synchronise les lieux de pose dans le parc d'un compteur
        public const string KEY_SYNHCRO_COMPTEUR_NATUREPOSE = "synchro.compteur.naturePose";

        //Si vrai on synchronise les lieux de dépose dans le parc d'un compteur
        public const string KEY_SYNHCRO_COMPTEUR_NATUREDEPOSE = "synchro.compteur.natureDepose";

        //Si vrai la saisie de l 'état est obligatoire sur un relevé
        public const string KEY_SYNHCRO_COMPTEUR_SAISIENATURE_OBLIGATOIRE = "synchro.compteur.saisieNatureObligatoire";

        //Si vrai on affiche les compteurs en groupant sur la consigne de relevé
        public const string KEY_SYNHCRO_COMPTEUR_GROUPECONSIGNERELEVE = "synchro.compteur.groupeConsigneReleve";
        //Si vrai on synchronise les données pour la gestion des compteurs (Nouveau Releves)
        public const string KEY_SYNCHRO_COMPTEUR_GESTIONRELEVE = "synchro.compteur.gestionReleve";

        //type de synchro pour la synchro fichiers 
        public const string KEY_SYNHCRO_FICHIERS_MODE = "synchro.fichier.recuperation";

        /// 1 : Plus rapide, 2 : Power saving -> paramètres de scan de l'API Android
        public const string KEY_SYNHCRO_FICHIERS_QUALITESIGNAL = "synchro.fichier.qualiteMinimalRecuperation";
        // Qualité de signal pour autoriser l'envoi des piece jointe
        public const string KEY_SYNCHRO_FICHIERS_QUALITE_MIN_ENVOI_SIGNAL = "synchro.fichier.qualiteMinimalEnvoi";
        // Qualité du singal minimum pour autoriser le téléchargement des pj à la synchro data
        public const string KEY_SYNCHRO_FICHIERS_QUALITE_RECEPTION_DATA_SIGNAL = "synchro.fichier.qualiteMinimalReceptionData";

        //Permettre de conserver localement le fichiers téléchargés (musique : .mp3)
        public const string KEY_SYNCHRO_FICHIER_CONSERVER_DOWNLOAD = "synchro.fichier.conserverDownload";
        /// <summary>
        /// Pairs with KEY_SYNCHRO_FICHIER_CONSERVER_DOWNLOAD: that one covers downloaded files,
        /// this one files created on the device.
        /// </summary>
        public const string KEY_SYNCHRO_FICHIER_CONSERVER_CREATION = "synchro.fichier.conserverCreation";

        //Filtre grouper les fichiers lié au parc
        public const string KEY_GROUPE_FICHIERS_PARC = "synchro.fichier.groupeFichiersParc";


        //Attribut de la d.i. qui contient le statut après la priss en compte d'une
        //d.i. 
        public const string KEY_SYNCHRO_DSM_STATUT_PRISEENCOMPTE = "synchro.dsm.statutPriseEnCompte";

        //Liste des statuts des intervention pour lesquels la modification des
        //actions est impossible
        public const string KEY_SYNHCRO_INTERVENTION_STATUTS_ACTION_NONDISPONIBLE = "synchro.intervention.statutsPourActionNonDisponible";

        //Fonction gérée par l'utilisateur (RESPONSABLE, CHARGE, DEMANDEUR)
        public const string KEY_SYNHCRO_INTERVENTION_RESPONSABLE = "synchro.intervention.responsable";
        /// <summary>
        /// The trailing comment on this line describes the next constant,
        /// KEY_SYNHCRO_INTERVENTION_RESSOURCE, not this one.
        /// </summary>
        public const string KEY_SYNHCRO_INTERVENTION_DEMANDEUR = "synchro.intervention.demandeur"; 	//Si vrai prendre l'activité avec ressource = usager 
        public const string KEY_SYNHCRO_INTERVENTION_RESSOURCE = "synchro.intervention.ressource";

        //Si vrai prendre l'activité avec service = usager 
        public const string KEY_SYNHCRO_INTERVENTION_SERVICE = "synchro.intervention.service";
        
        //Si vrai autoriser la saisie libre des activités lors de la création d'une intervention sur un seul site
        public const string KEY_SYNHCRO_INTERVENTION_SAISIELIBRE = "synchro.intervention.saisieLibre";

        //Si vrai autoriser la saisie libre des activités lors de la création d'une sousitv
        public const string KEY_SYNHCRO_INTERVENTION_SAISIESOUSITV = "synchro.intervention.saisieSousItv";
        
        //Type des activités pour les interventions
        public const string KEY_SYNHCRO_INTERVENTION_TYPELIBELLE = "synchro.intervention.typeLibelle";

        //Si vrai la validation des signatures sont obligatoire avant l'exécution.
        public const string KEY_SYNHCRO_INTERVENTION_VALIDATION_SIGNATURE = "synchro.intervention.validationSignature";

        //Si vrai la validation de cloture bloqué si les taches sont non traitées
        public const string KEY_SYNCHRO_INTERVENTION_VALIDATION_TACHE_OBLIGATOIRE = "synchro.intervention.validationTacheObligatoire";

        //Si vrai autoriser la modification des pointages avec statut déclarés (ajout ou suppression)
        public const string KEY_SYNCHRO_INTERVENTION_AUTORISER_MODIFICATION_POINTAGE = "synchro.intervention.autoriserModificationPointage";

        //le module est actif en mode multisite, les sousétapes
        public const string KEY_SYNCHRO_INTERVENTION_SOUSITV_ACTIF = "synchro.intervention.sousItv.actif";

        //Si vrai, l'intervention est en lecture seule
        public const string KEY_SYNCHRO_INTERVENTION_ITV_SIGNEE_LECTURE_SEULE = "synchro.intervention.signee.lectureSeule";

        //Si vrai,afficher ou non contenu texte selon les droits accordés dans les profils
        public const string KEY_SYNCHRO_INTERVENTION_SIGNATURE_INTERVENANT = "synchro.intervention.signatureIntervenant";
        //Si vrai autoriser la vérification des sous-itv via le bouton Valider
        public const string KEY_SYNCHRO_INTERVENTION_VERIFIER_SOUSITV = "synchro.intervention.verifierSousIntervention";
        
        /// Creer automatiquement le tri des intervention en groupe = en cours, reste a faire et fait
        public const string KEY_SYNHCRO_INTERVENTION_TRI = "synchro.intervention.tri";

        
        /// Type d'affichage des statuts SIMPLE ou PRINCIPALSOUSSTATUT
        public const string KEY_SYNHCRO_INTERVENTION_TYPETRI = "synchro.intervention.typeTri";

        
        /// Liste des statuts visibles sur le téléphone
        public const string KEY_SYNHCRO_INTERVENTION_STATUTS = "synchro.intervention.statuts";

        
        /// Ligne d'activité autorisée
        public const string KEY_SYNHCRO_INTERVENTION_TYPEMAINTENANCE = "synchro.intervention.typeMaintenance";

        
        /// Si vrai la saisie de l'imputation comptable est obligatoire pour les dépenses
        public const string KEY_SYNHCRO_INTERVENTION_IMPUTATION = "synchro.intervention.imputation";

        /// Si vrai prendre l'activité avec l'origine = usager
        public const string KEY_SYNCHRO_DEMANDEINTERVENTION_SAISIELIBRE = "synchro.demandeIntervention.saisieLibre";

        
        /// Comptage du nombre d'intervention reçu de la base pour le service courant
        public const string KEY_SYNHCRO_CALENDRIER_SERVICE = "synchro.calendrier.service";
        /// <summary>
        /// Lower and upper bounds of the calendar window; keep them as a pair so the lower bound
        /// does not exceed the upper one.
        /// </summary>
        public const string KEY_SYNHCRO_CALENDRIER_BORNEINF = "synchro.calendrier.borneInf";
        public const string KEY_SYNHCRO_CALENDRIER_BORNESUP = "synchro.calendrier.borneSup";

        /// <summary>
        /// Nombres d'entrées conservées dans l'historique
        /// </summary>
        public const string KEY_NB_HISTORIQUE_ITV = "synchro.parc.nbHistoriqueITV";

        /// <summary>
        /// Les N derniers contacts devant figurer dans les puits de navigation
        /// </summary>
        public const string KEY_NB_PUITS_ITV = "synchro.parc.nbPuitsITV";


        /// <summary>
        /// Activer l'historique d'intervention
        /// </summary>
        public const string KEY_SYNCHRO_HISTORIQUE_ITV = "synchro.parc.historiqueITV.actif";

        /// <summary>
        /// Activer les puits de navigation
        /// </summary>
        public const string KEY_SYNCHRO_PUITS_ITV = "synchro.parc.puitsITV.actif";

        /// <summary>
        /// The keys below configure the navigation wells, enabled by KEY_SYNCHRO_PUITS_ITV and
        /// sized by KEY_NB_PUITS_ITV.
        /// </summary>
        public const string KEY_PUITS_TRI = "synchro.parc.triPuits";

        public const string KEY_TYPE_PUITS_ITV = "synchro.parc.typePuitsITV";

        public const string KEY_GROUPE_PUITS_ITV = "synchro.parc.groupePuitsITV";

        public const string KEY_HORIZON_PUITS_ITV = "synchro.parc.horizonPuitsITV";

        /// <summary>
        /// Nature, type and subtype filters applied together to the sources of the navigation
        /// wells.
        /// </summary>
        public const string KEY_NATURE_SOURCE_PUITS_ITV = "synchro.parc.natureSourcePuitsITV";
        public const string KEY_TYPE_SOURCE_PUITS_ITV = "synchro.parc.typeSourcePuitsITV";
        public const string KEY_SOUSTYPE_SOURCE_PUITS_ITV = "synchro.parc.sousTypeSourcePuitsITV";

        /// <summary>
        /// Group and role used to select users in the equipment synchronization.
        /// </summary>
        public const string KEY_GROUPE_USAGER = "synchro.parc.groupeUSAGER";
        public const string KEY_ROLE_USAGER = "synchro.parc.roleUSAGER";

        /// <summary>
        /// Action lancé depuis l'itv
        /// </summary>
        public const string KEY_MENU_ACTION1 = "menu.action1";
        /// <summary>
        /// Numbered action slots; the number in the key matches the number in the constant name.
        /// </summary>
        public const string KEY_MENU_ACTION2 = "menu.action2";
        public const string KEY_MENU_ACTION3 = "menu.action3";
        public const string KEY_MENU_ACTION4 = "menu.action4";



        //Si vrai le mode réservation peut démarrer le WorkflowITV
        public const string KEY_WORKFLOWITV_ACTIF = "workflow.intervention.actif";
        
        /// <summary>
        /// Boolean-style keys under the intervention workflow prefix, read together with
        /// KEY_WORKFLOWITV_ACTIF.
        /// </summary>
        public const string KEY_WORKFLOWITV_GEOLOCALISATION_SURSITE = "workflow.intervention.geolocalisationSurSite";

        /// <summary>
        /// The value is a trip type name stored as text; its allowed values are not listed here.
        /// </summary>
        public const string KEY_WORKFLOWITV_TYPEDERNIERTRAJET = "workflow.intervention.typeDernierTrajet";

        
        /// Si vrai autoriser la prise de photo
        public const string KEY_WORKFLOWITV_PRISEPHOTO = "workflow.intervention.prisePhoto";

        
        /// <summary>
        /// The value has an upper-case D in "Diagnostique", unlike the camelCase of the
        /// neighbouring keys; the lookup must use this exact spelling.
        /// </summary>
        public const string KEY_WORKFLOWITV_DIAGNOSTIQUE = "workflow.intervention.Diagnostique";

        //Si vrai pas de saisie de durée dans le pointage
        public const string KEY_WORKFLOWITV_HORODATE_UNIQUEMENT = "workflow.intervention.horodateUniquement";

        //Mode d'acceptation du pointage EAcceptationPointage 
        public const string KEY_WORKFLOWITV_ACCEPTATION_POINTAGE = "workflow.intervention.modeAcceptationPointage";

        //Si vrai on autorise l'ajout de nouveaux pointages
        public const string KEY_WORKFLOWITV_AUTORISER_AJOUT_POINTAGE = "workflow.intervention.autoriserAjoutPointage";

        //Filtre des statuts pour la motif d abandon
        public const string KEY_WORKFLOWITV_STATUT_MOTIF_ABANDON = "workflow.intervention.statutMotifAbandon";

        /// <summary>
        /// Mot clé pour programmation native des ITV
        /// </summary>
        /// <remarks>29/11/2011</remarks>
        public const string KEY_WORKFLOWITV_PROG1 = "workflow.intervention.prog1";
        /// <summary>
        /// Same numbered slot scheme as KEY_WORKFLOWITV_PROG1.
        /// </summary>
        public const string KEY_WORKFLOWITV_PROG2 = "workflow.intervention.prog2";
        public const string KEY_WORKFLOWITV_PROG3 = "workflow.intervention.prog3";
        public const string KEY_WORKFLOWITV_PROG4 = "workflow.intervention.prog4";


        //Si vrai permet de réaliser la validation de la journée depuis l'appli
        public const string KEY_VALIDATIONJOURNEE_ACTIF = "synchro.validatationJournee.actif";

        //Si vrai autoriser de réaliser la validation de la journée depuis l'appli
        public const string KEY_VALIDATIONJOURNEE_JOURNEEVALIDEE = "workflow.validatationJournee.journeeValidee";

        //Si vrai autoriser de réaliser aficher le réalisé prévu dans le validation de la journée
        public const string KEY_VALIDATIONJOURNEE_AFFICHAGE_PREVU = "workflow.validatationJournee.afficherPrevu";

        //Si vrai autoriser de réaliser aficher le réalisé dans le validation de la journée
        public const string KEY_VALIDATIONJOURNEE_AFFICHAGE_REALISE = "workflow.validatationJournee.afficherRealise";


        //Si vrai prendre l'activité avec un article
        public const string KEY_ARTICLE_ACTIF = "synchro.article.actif";

        //Si vrai prendre les articles de matériels
        public const string KEY_ARTICLE_LIBRE_ACTIF = "synchro.article.libre.actif";

        //Si vrai utilisation de la DEVIS
        public const string KEY_DEVIS_ACTIF = "synchro.devis.actif";

        //Si vrai prendre le matériel rattachés au parc
        public const string KEY_ARTICLE_PARC_ACTIF = "synchro.articleParc.actif";

        //Magasin du réservoir appartenant à l'utilisateur
        public const string KEY_ARTICLE_MAGASIN = "synchro.article.magasin";

        //Si vrai autoriser à avoir un stock négatif
        public const string KEY_ARTICLE_AUTORISER_STOCK_NEGATIF = "synchro.article.autoriserStockNegatif";

        //Si vrai réaliser l'envoi des rapports flashs
        public const string KEY_RAPPORTFLASH_ACTIF = "synchro.rapportFlash.actif";

        /// <summary>
        /// Boolean-style key turning the summary synchronization on or off.
        /// </summary>
        public const string KEY_SYNHCRO_RECAPITULATIF_ACTIF = "synchro.recapitulatif.actif";

        //Si vrai récupérer les zones d'astreinte valides, présums ou pas
        public const string KEY_SYNHCRO_ASTREINTE_ACTIF = "synchro.astreinte.actif";

        //Mode de récupération, AUCUN, SITE, ZONEPREFERENTIEL, ZONES
        public const string KEY_SYNHCRO_ASTREINTE_MODE_RECUPERATION = "synchro.astreinte.modeRecuperation";

        /// <summary>
        /// Si vrai on recupère les astreintes de l'utilisateur par site de niveau 1
        /// </summary>
        /// <remarks>29/11/2011</remarks>
        public const string KEY_RECUPERER_ASTREINTE = "recupererAstreinte";

        /// <summary>
        /// The three inventory complement keys share the synchro.inventaire.complement prefix and
        /// are read together during inventory validation.
        /// </summary>
        public const string KEY_INVENTAIRE_COMPLEMENT_ATELIER = "synchro.inventaire.complementAtelier";

        public const string KEY_INVENTAIRE_COMPLEMENT_PIECE = "synchro.inventaire.complementPiece";

        public const string KEY_INVENTAIRE_COMPLEMENT_ETAT_PIECE = "synchro.inventaire.complementEtatPiece";

        //Envoi des signatures pour le pseudo relevé0
        public const string KEY_SIGNATURE_RELEVE = "synchro.signature.releve";
        //Envoi des signatures pour le pseudo prévu
        public const string KEY_SIGNATURE_PREVU = "synchro.signature.prevu";
        //Envoi des signatures pour la butée
        public const string KEY_SIGNATURE_BUTEE = "synchro.signature.butee";
        //Envoi des signatures responsable
        public const string KEY_SIGNATURE_RESPONSABLE = "synchro.signature.responsable";

        //Type de signature (PRIVOTIX, EXIF)
        public const string KEY_SIGNATURE_TYPE = "synchro.signature.type";

        //ENvoi des coordonnées pour le chargé
        public const string KEY_SIGNATURE_CHARGE = "synchro.signature.charge";
        //Envoi des coordonées de la consigne
        public const string KEY_SIGNATURE_CONSIGNE = "synchro.signature.consigne";
        //Envoi des coordonées pour les taches
        public const string KEY_SIGNATURE_TACHE = "synchro.signature.tache";
        //Envoi des coordonées pour le reel
        public const string KEY_SIGNATURE_REEL = "synchro.signature.reel";
        //Envoi des coordonées pour le pointage
        public const string KEY_SIGNATURE_POINTAGE = "synchro.signature.pointage";
        //Envoi des informations géographique sur le serveur
        //valide ENVOI AUTO,ENVOI MANUEL et AUCUN
        public const string KEY_SIGNATURE_MODE_ENVOI = "synchro.signature.modeEnvoi";
        //Envoi des informations avec les photos sur le serveur
        public const string KEY_SIGNATURE_ENVOI_AVEC_PHOTO = "synchro.signature.envoiAvecFichiers";
        //Section budgetaire
        public const string KEY_SIGNATURE_SECTION_BUDGETAIRE = "synchro.signature.sectionBudgetaire";
        //Axe analytique
        public const string KEY_SIGNATURE_AXE_ANALYTIQUE = "synchro.signature.axeAnalytique";
        //Contrat concerné
        public const string KEY_SIGNATURE_CONTRAT = "synchro.signature.contrat";

        //Si vrai autoriser l'envoi du statut de l'intervention par le WKF
        public const string KEY_INTERVENTION_ENVOI_STATUT = "synchro.intervention.envoiMajStatut";

        //Si vrai autoriser la synchronisation des compléments
        public const string KEY_SYNCHRO_COMPLEMENT_ACTIF = "synchro.complement.actif";


        //Si vrai autoriser les fonctions de gestions des réserves
        public const string KEY_RESERVE_ACTIF = "synchro.reserve.actif";


        //Si vrai autoriser la récupération du parc en mode intervention génique
        public const string KEY_SCANNER_2D_SHAPETYPE = "synchro.scanner.2d.shapetype";

        #endregion

        #region Affichage / Onglet
        //Afficher ou non l'onglet "Consigne", condition..
        public const string KEY_AFFICHAGE_ONGLET_CONSIGNES = "affichage.onglet.consignes";

        //Afficher ou non l'onglet "Relevé", condition..
        public const string KEY_AFFICHAGE_ONGLET_RELEVES = "affichage.onglet.releves";

        //Afficher ou non l'onglet "Tâche", condition..
        public const string KEY_AFFICHAGE_ONGLET_TACHES = "affichage.onglet.taches";

        //Afficher ou non l'onglet "Compléments", condition..
        public const string KEY_AFFICHAGE_ONGLET_COMPLEMENTS = "affichage.onglet.complements";

        //Afficher ou non l'onglet "Pointages", condition..
        public const string KEY_AFFICHAGE_ONGLET_POINTAGES = "affichage.onglet.pointages";

        //Afficher ou non l'onglet "SousITV", condition..
        public const string KEY_AFFICHAGE_ONGLET_SOUSITV = "affichage.onglet.sousITV";

        //Afficher ou non l'onglet "Parc", condition..
        public const string KEY_AFFICHAGE_ONGLET_PARC = "affichage.onglet.parc";

        //Afficher ou non l'onglet "Sorties", condition.. 
        public const string KEY_AFFICHAGE_ONGLET_SORTIES = "affichage.onglet.sorties";

        //Afficher ou non l'onglet "Documents", condition..
        public const string KEY_AFFICHAGE_ONGLET_DOCUMENTS = "affichage.onglet.documents";

        //Afficher ou non l'onglet "Facturation", condition..
        public const string KEY_AFFICHAGE_ONGLET_FACTURATION = "affichage.onglet.facturation";

        //Afficher ou non l'onglet "Usager", condition..
        public const string KEY_AFFICHAGE_ONGLET_USAGERS = "affichage.onglet.usagers";

        /// <summary>
        /// The next two keys use the cmd.plugin.stocks prefix instead of affichage.onglet, so they
        /// are found under a different part of the settings tree.
        /// </summary>
        public const string KEY_AFFICHAGE_ONGLET_NON_PLANIFIE = "affichage.onglet.nonPlanifie";
        public const string KEY_AFFICHAGE_ONGLET_RECEPTIONS = "cmd.plugin.stocks.dossier.commandeAchat";
		public const string KEY_AFFICHAGE_ONGLET_RECEPTIONSTEST = "cmd.plugin.stocks.dossier.livraisonAchat";
        #endregion

        #region Affichage / Action

        ////Afficher ou non l'action "Signer", condition..
        public const string KEY_AFFICHAGE_ACTION_INTERVENTION_SIGNER = "affichage.intervention.action.signer";

        //Afficher ou non l'action "Démarrer le pointage", condition..
        public const string KEY_AFFICHAGE_ACTION_INTERVENTION_DEMARRER_POINTAGE = "affichage.intervention.action.demarrerpointage";

        //Afficher ou non l'action "Ajouter une tâche", condition..
        public const string KEY_AFFICHAGE_ACTION_INTERVENTION_AJOUTER_TACHE = "affichage.intervention.action.ajouterTache";

        //Afficher ou non l'action "Ajouter une sousitv", condition..
        public const string KEY_AFFICHAGE_ACTION_INTERVENTION_AJOUTER_SOUS_INTERVENTION = "affichage.intervention.action.ajouterSousIntervention";

        //Afficher ou non l'action "MarcheArret", condition..
        public const string KEY_AFFICHAGE_ACTION_INTERVENTION_MARCHEARRET = "affichage.intervention.action.marcheArret";
        #endregion

        #region Affichage / Liste

        /// <summary>
        /// Display settings for the list of sub-interventions and for their status column.
        /// </summary>
        public const string KEY_AFFICHAGE_LISTE_SOUS_INTERVENTION = "affichage.liste.sousIntervention";

        public const string KEY_AFFICHAGE_LISTE_SOUS_INTERVENTION_STATUT = "affichage.liste.sousInterventionStatut";

        public const string KEY_AFFICHAGE_INTERVENTION_CHARGEPREVU = "affichage.intervention.chargePrevu";

        #endregion

        /// <summary>
        /// The constant name is spelled ACTF but the key ends in "actif".
        /// </summary>
        public const string KEY_SYNCHRO_TRACABILITE_ACTF = "synchro.tracabilite.actif";

        /// <summary>
        /// Same key value as KEY_SYNHCRO_ELEMENTPAYE_SECTION_DEFAUT; both constants read the same
        /// setting.
        /// </summary>
        public const string KEY_SYNCHRO_ELEMENTPAYE_SECTIONPARDEFAUT = "synchro.elementPaye.sectionParDefaut";

        //Si vrai, consolider les attributs du parc
        public const string KEY_CONSOLIDER_ATTRIBUT_PARC = "synchro.parc.consoliderAttribut";

        //Pour ne pas utiliser les Join dans le calcul pour la synchro par post
        public const string KEY_WITH_JOIN = "synchro.join.actif";

        //Si vrai l'échange avec le mobile utiliser la sécurité par jeton
        public const string KEY_WITH_SECURE_TOKEN = "synchro.withSecureToken";

        /// <summary>
        /// Key for the double authentication setting, next to the secure token key.
        /// </summary>
        public const string KEY_WITH_DOUBLE_AUTHENTIFICATION = "synchro.doubleAuthentification";

        /// <summary>
        /// Key prefix is "affiche", not "affichage" like the other display keys. The value maps to
        /// EModePresentationParc.
        /// </summary>
        public const string KEY_AFFICHAGE_PARC = "affiche.modePresentationParc";

        /// <summary>
        /// Value of KEY_WORKFLOWITV_ACCEPTATION_POINTAGE. The numbers may be stored as settings, so
        /// existing values must not be renumbered.
        /// </summary>
        public enum EAcceptationPointage
        {
            LIBRE = 0,
            JOUR = 1,
            CRENEAU = 2,
            RESERVE = 3
        }

        /// <summary>
        /// Storage modes for the storage synchronization; FILE, 0, is the enum default.
        /// </summary>
        public enum ESynchroStorage
        {
            FILE = 0,
            ADB = 1,
            SDCARD = 2
        }

        /// <summary>
        /// Values for KEY_SYNHCRO_COMPTEUR_ORDRETOURNEE; the setting may hold the name, "LIBELLE"
        /// or "NUMERO", so names must stay as they are.
        /// </summary>
        public enum ECompteurOrdreTournee
        {
            LIBELLE = 0,
            NUMERO = 1
        }

        /// <summary>
        /// Signal quality levels compared with the minimum-quality file keys; higher means a better
        /// signal, so a minimum of Good (3) allows Good, VeryGood and Excellent.
        /// </summary>
        public enum ESignalStrength
        {
            None = 0,
            Poor = 1,
            Average = 2,
            Good = 3,
            VeryGood = 4,
            Excellent = 5
        }

        /// <summary>
        /// Values for KEY_SYNHCRO_ASTREINTE_MODE_RECUPERATION, in the order given in that key's
        /// comment.
        /// </summary>
        public enum EModeRecuperationAstreinte
        {
            AUCUN = 0,
            SITE = 1,
            ZONEPREFERENTIEL = 2,
            ZONES = 3 
        }

        /// <summary>
        /// Values for KEY_ARTICLE_AUTORISER_STOCK_NEGATIF. OUI is 0, so an unset value reads as
        /// allowing negative stock.
        /// </summary>
        public enum EAutoriserStockNegatif
        {
            OUI = 0,
            NON = 1,
            AVERTISSEMENT = 2
        }

        /// <summary>
        /// Values for KEY_SIGNATURE_MODE_ENVOI; AUCUN, 0, is the default and means nothing is sent.
        /// </summary>
        public enum EModeEnvoiSignature
        {
            AUCUN = 0,
            AUTO = 1,
            MANUEL = 2
        }

        /// <summary>
        /// Grouping of files for KEY_GROUPE_FICHIERS_PARC; AUCUN, 0, means no grouping.
        /// </summary>
        public enum ERegroupementDocuments
        {
            AUCUN = 0,
            PARC = 1,
            ADRESSE = 2,
        }

        public enum EModePresentationParc
        {
            AUCUN = 0,
            ARBORESCENCE = 1,
            ADRESSE = 2,
        }

        /// <summary>
        /// Values for KEY_SYNHCRO_FICHIERS_MODE; JAMAIS, 0, is the default and means files are
        /// never synchronized.
        /// </summary>
        public enum EModeSynchroFichier
        {
            JAMAIS = 0,
            AUTO = 1,
            APPEL = 2,
        }

    }
}
