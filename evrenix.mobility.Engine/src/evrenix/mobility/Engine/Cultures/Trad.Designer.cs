#pragma warning disable 1591

namespace evrenix.mobility.Engine.Cultures {
    using System;

    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la recherche des chaînes localisées.
    /// </summary>
    public static class Trad {
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (a).
        /// </summary>
        public static string a {
            get {
                return Localization("a");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Accepté.
        /// </summary>
        public static string accepte {
            get {
                return Localization("accepte");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;adresse :{1} ({0} / {2}) est une adresse localisée.
        ///Voulez-vous lancer la geolocalisation ?.
        ///</summary>
        public static string adresse_localisee_coordonnees {
            get {
                return Localization("adresse_localisee_coordonnees");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Agenda.
        ///</summary>
        public static string agenda {
            get {
                return Localization("agenda");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        ///</summary>
        public static string annuler {
            get {
                return Localization("annuler");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à
        ///Voulez-vous modifier :.
        ///</summary>
        public static string ask_modifier {
            get {
                return Localization("ask_modifier");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attention.
        ///</summary>
        public static string attention {
            get {
                return Localization("attention");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autres.
        ///</summary>
        public static string autres {
            get {
                return Localization("autres");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avertissement.
        ///</summary>
        public static string avertissement {
            get {
                return Localization("avertissement");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à A planifier.
        ///</summary>
        public static string a_planifier {
            get {
                return Localization("a_planifier");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pour des raisons de stabilité de l&apos;application, la base de données locale a été restaurée.
        ///</summary>
        public static string base_locale_restauree {
            get {
                return Localization("base_locale_restauree");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le compte rendu de l&apos;intervention est obligatoire.
        ///</summary>
        public static string compte_rendu_obligatoire {
            get {
                return Localization("compte_rendu_obligatoire");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à connexion.
        ///</summary>
        public static string connexion {
            get {
                return Localization("connexion");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion impossible :.
        ///</summary>
        public static string connexion_impossible {
            get {
                return Localization("connexion_impossible");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion impossible : Requis l&apos;installation du service IIS.
        ///</summary>
        public static string connexion_impossible_IIS {
            get {
                return Localization("connexion_impossible_IIS");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion impossible : Serveur introuvable.
        ///</summary>
        public static string connexion_impossible_serveur {
            get {
                return Localization("connexion_impossible_serveur");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date.
        ///</summary>
        public static string date_releve {
            get {
                return Localization("date_releve");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Recherche de l&apos;adresse en cours…?.
        ///</summary>
        public static string debut_geolocalisation_adresse {
            get {
                return Localization("debut_geolocalisation_adresse");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Recherche de l&apos;équipement en cours….
        ///</summary>
        public static string debut_geolocalisation_equipement {
            get {
                return Localization("debut_geolocalisation_equipement");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à «%»&gt;= datecde AND datecde &gt;= «%»).
        ///</summary>
        public static string depuis {
            get {
                return Localization("depuis");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Consultation des méthode d&apos;interventions.
        ///</summary>
        public static string DI_recuperees {
            get {
                return Localization("DI_recuperees");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Document ajouté en pièce jointe.
        ///</summary>
        public static string document_ajoute {
            get {
                return Localization("document_ajoute");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Des données ont été détectées comme devant être supprimées sur le serveur, cliquez sur OK pour continuer avec la suppression.
        ///</summary>
        public static string donnees_a_supprimer {
            get {
                return Localization("donnees_a_supprimer");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à enregistrements.
        ///</summary>
        public static string enregistrements {
            get {
                return Localization("enregistrements");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à En cours.
        ///</summary>
        public static string en_realisation {
            get {
                return Localization("en_realisation");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à En trajet.
        ///</summary>
        public static string en_trajet {
            get {
                return Localization("en_trajet");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le rapprochement avec l&apos;équipement n&apos;a pas abouti.
        ///Échec lors de la création de l&apos;équipement.
        ///</summary>
        public static string erreur_creation_parc {
            get {
                return Localization("erreur_creation_parc");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le rapprochement avec l&apos;équipement n&apos;a pas abouti.
        ///Échec lors de la création de l&apos;équipement.
        ///Veuillez consulter le message d&apos;erreur dans le journal.
        ///</summary>
        public static string erreur_creation_parc_consulter_journal {
            get {
                return Localization("erreur_creation_parc_consulter_journal");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;équipement :{0} ({3} :{4} / {5} :{6}) est un équipement localisé.
        ///Voulez-vous utiliser l&apos;adresse localisée ?.
        ///</summary>
        public static string equipement_localisee_coordonnees {
            get {
                return Localization("equipement_localisee_coordonnees");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        ///</summary>
        public static string erreur {
            get {
                return Localization("erreur");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la demande de modification.
        ///</summary>
        public static string erreur_modification_mdp {
            get {
                return Localization("erreur_modification_mdp");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur non récupérable, vous devez soit ré-enregistrer les données ou faire une restauration des données.
        ///</summary>
        public static string erreur_non_recuperable {
            get {
                return Localization("erreur_non_recuperable");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Données non enregistrées, impossible de passer en mode connecté.
        ///</summary>
        public static string error_donnees_non_enregistrees {
            get {
                return Localization("error_donnees_non_enregistrees");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Droit insuffisant.
        ///</summary>
        public static string error_droits_insuffisant {
            get {
                return Localization("error_droits_insuffisant");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez vous connecter à Internet.
        ///</summary>
        public static string error_internet_required {
            get {
                return Localization("error_internet_required");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à et.
        ///</summary>
        public static string et {
            get {
                return Localization("et");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier n&apos;a pas pu être récupéré sur le serveur.
        ///</summary>
        public static string fichier_non_recupere {
            get {
                return Localization("fichier_non_recupere");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gamme.
        ///</summary>
        public static string gamme {
            get {
                return Localization("gamme");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à inconnu.
        ///</summary>
        public static string inconnu {
            get {
                return Localization("inconnu");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information.
        ///</summary>
        public static string information {
            get {
                return Localization("information");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Intervention.
        ///</summary>
        public static string intervention {
            get {
                return Localization("intervention");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible car il y a des interventions non terminées.
        ///</summary>
        public static string itvs_non_terminees {
            get {
                return Localization("itvs_non_terminees");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;intervention ne peut être terminée.
        /////.
        ///</summary>
        public static string itv_ne_peutetre_terminee {
            get {
                return Localization("itv_ne_peutetre_terminee");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à jour(s).
        ///</summary>
        public static string jour_s {
            get {
                return Localization("jour_s");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le.
        ///</summary>
        public static string le {
            get {
                return Localization("le");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;adresse :{2} n&apos;a pas pu être localisée.
        ///</summary>
        public static string localisee_coordonnees_echec {
            get {
                return Localization("localisee_coordonnees_echec");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mot de passe incorrect.
        ///</summary>
        public static string mauvais_mdp {
            get {
                return Localization("mauvais_mdp");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aujourd&apos;hui.
        ///</summary>
        public static string mdp_expiration_aujourdhui {
            get {
                return Localization("mdp_expiration_aujourdhui");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dans.
        ///</summary>
        public static string mdp_expiration_dans {
            get {
                return Localization("mdp_expiration_dans");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Modification du mot de passe.
        ///</summary>
        public static string modicafication_mdp {
            get {
                return Localization("modicafication_mdp");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Materiels en arrets : {0} Materiels en marche : {1}.
        ///</summary>
        public static string nb_parc_agenda {
            get {
                return Localization("nb_parc_agenda");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous devez resaisir votre mot de passe suite à sa réinitialisation.
        ///</summary>
        public static string necessaire_reinitialiser_mdp {
            get {
                return Localization("necessaire_reinitialiser_mdp");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le mot de passe va expiré dans moins de.
        ///</summary>
        public static string niveau_alerte_debut {
            get {
                return Localization("niveau_alerte_debut");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à jour(s), penser à le renouveler.
        ///</summary>
        public static string niveau_alerte_fin {
            get {
                return Localization("niveau_alerte_fin");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le mot de passe a expiré depuis.
        ///</summary>
        public static string niveau_blocage_debut {
            get {
                return Localization("niveau_blocage_debut");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à jour(s), le mot de passe doit être renouvelé rapidement.
        ///</summary>
        public static string niveau_blocage_fin {
            get {
                return Localization("niveau_blocage_fin");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non.
        ///</summary>
        public static string non {
            get {
                return Localization("non");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lancement de la synchronisation de données terminées.
        ///</summary>
        public static string notification_lancement_synchro_complete {
            get {
                return Localization("notification_lancement_synchro_complete");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Num.
        ///</summary>
        public static string num {
            get {
                return Localization("num");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ok.
        ///</summary>
        public static string ok {
            get {
                return Localization("ok");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Oui.
        ///</summary>
        public static string oui {
            get {
                return Localization("oui");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à OUVERTURE.
        ///</summary>
        public static string ouverture {
            get {
                return Localization("ouverture");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouverture impossible.
        ///</summary>
        public static string ouverture_impossible {
            get {
                return Localization("ouverture_impossible");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse.
        ///</summary>
        public static string parc_arret_adresse {
            get {
                return Localization("parc_arret_adresse");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ensemble.
        ///</summary>
        public static string parc_arret_ensemble_equipement {
            get {
                return Localization("parc_arret_ensemble_equipement");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Equipement.
        ///</summary>
        public static string parc_arret_equipement {
            get {
                return Localization("parc_arret_equipement");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gamme sur cette DE.
        ///</summary>
        public static string parc_arret_reparable {
            get {
                return Localization("parc_arret_reparable");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse.
        ///</summary>
        public static string parc_marche_adresse {
            get {
                return Localization("parc_marche_adresse");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ensemble.
        ///</summary>
        public static string parc_marche_ensemble_equipement {
            get {
                return Localization("parc_marche_ensemble_equipement");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Equipement.
        ///</summary>
        public static string parc_marche_equipement {
            get {
                return Localization("parc_marche_equipement");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gamme sur cette DE.
        ///</summary>
        public static string parc_marche_reparable {
            get {
                return Localization("parc_marche_reparable");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attention, il manque des valeurs à relever pour clore le point de gamme, êtes-vous sûr de vouloir continuer ?.
        ///</summary>
        public static string pas_valeur_relevee {
            get {
                return Localization("pas_valeur_relevee");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Planifié.
        ///</summary>
        public static string planifie {
            get {
                return Localization("planifie");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prévu.
        ///</summary>
        public static string prevu {
            get {
                return Localization("prevu");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prévu à.
        ///</summary>
        public static string prevu_a {
            get {
                return Localization("prevu_a");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prévu le.
        ///</summary>
        public static string prevu_le {
            get {
                return Localization("prevu_le");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Clôture des sous-interventions avec points de gammes «%»«%»....
        ///</summary>
        public static string ptg_non_realises_restant {
            get {
                return Localization("ptg_non_realises_restant");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le parc n&apos;a pas été trouvé sur le serveur. Si vous clôturez l&apos;itv, il sera automatiquement réalisé.
        ///Êtes vous sûr de vouloir clôturer l&apos;intervention ?.
        ///</summary>
        public static string realisation_auto_ptg {
            get {
                return Localization("realisation_auto_ptg");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réalisé.
        ///</summary>
        public static string realise {
            get {
                return Localization("realise");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération du paramétrage….
        ///</summary>
        public static string recup_config {
            get {
                return Localization("recup_config");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chargement des options et préférences.
        ///</summary>
        public static string recup_option {
            get {
                return Localization("recup_option");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Il reste des relevés obligatoires non saisis.
        ///</summary>
        public static string releves_obligatoires_non_saisis {
            get {
                return Localization("releves_obligatoires_non_saisis");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réseau non disponible.
        ///</summary>
        public static string reseau_non_disponible {
            get {
                return Localization("reseau_non_disponible");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réservé.
        ///</summary>
        public static string reserve {
            get {
                return Localization("reserve");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Scan du parc non réalisé.
        ///</summary>
        public static string scan_non_realise {
            get {
                return Localization("scan_non_realise");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Section {0}.
        ///</summary>
        public static string section_affaire {
            get {
                return Localization("section_affaire");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le serveur de synchronisation ne répond pas....
        ///</summary>
        public static string service_synchro_ne_reponds_pas {
            get {
                return Localization("service_synchro_ne_reponds_pas");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Effectuer les controles de tags puis terminer l&apos;intervention.
        ///</summary>
        public static string sous_intervention_controle_tag_a_faire {
            get {
                return Localization("sous_intervention_controle_tag_a_faire");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation réalisée.
        ///</summary>
        public static string success_synchro {
            get {
                return Localization("success_synchro");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attention, les points de gammes planifiés vont être supprimés.
        ///</summary>
        public static string suppression_auto_ptg_planifie {
            get {
                return Localization("suppression_auto_ptg_planifie");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation.
        ///</summary>
        public static string synchro {
            get {
                return Localization("synchro");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des adresses.
        ///</summary>
        public static string synchro_adresse {
            get {
                return Localization("synchro_adresse");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des analyses causales.
        ///</summary>
        public static string synchro_analyse_causale {
            get {
                return Localization("synchro_analyse_causale");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des articles.
        ///</summary>
        public static string synchro_article {
            get {
                return Localization("synchro_article");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des articles de réception.
        ///</summary>
        public static string synchro_article_achete {
            get {
                return Localization("synchro_article_achete");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des plages horaires d&apos;astreintes.
        ///</summary>
        public static string synchro_astreinte {
            get {
                return Localization("synchro_astreinte");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des catalogues des prix.
        ///</summary>
        public static string synchro_catalogue_prix {
            get {
                return Localization("synchro_catalogue_prix");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des tiers.
        ///</summary>
        public static string synchro_client {
            get {
                return Localization("synchro_client");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des commandes d&apos;achats.
        ///</summary>
        public static string synchro_cmde_achat {
            get {
                return Localization("synchro_cmde_achat");
            }
        }

        public static string synchro_complements {
            get {
                return Localization("synchro_complements");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des saisies complementaires des équipements.
        ///</summary>
        public static string synchro_complement_parc {
            get {
                return Localization("synchro_complement_parc");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation des données terminées.
        ///</summary>
        public static string synchro_complete {
            get {
                return Localization("synchro_complete");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une synchronisation des données terminées est nécessaire.
        ///</summary>
        public static string synchro_complete_necessaire {
            get {
                return Localization("synchro_complete_necessaire");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des compteurs.
        ///</summary>
        public static string synchro_compteurs {
            get {
                return Localization("synchro_compteurs");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des consignes.
        ///</summary>
        public static string synchro_consignes {
            get {
                return Localization("synchro_consignes");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des consignes du parc.
        ///</summary>
        public static string synchro_consigne_parc {
            get {
                return Localization("synchro_consigne_parc");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des contrats.
        ///</summary>
        public static string synchro_contrat {
            get {
                return Localization("synchro_contrat");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation données courantes.
        ///</summary>
        public static string synchro_courante {
            get {
                return Localization("synchro_courante");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des demandes d&apos;achats.
        ///</summary>
        public static string synchro_demandes_achats {
            get {
                return Localization("synchro_demandes_achats");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des dépenses terminées.
        ///</summary>
        public static string synchro_depense {
            get {
                return Localization("synchro_depense");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des offres.
        ///</summary>
        public static string synchro_devis {
            get {
                return Localization("synchro_devis");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des documents.
        ///</summary>
        public static string synchro_doc {
            get {
                return Localization("synchro_doc");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des Dossier Son Matériel.
        ///</summary>
        public static string synchro_DSM {
            get {
                return Localization("synchro_DSM");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des erreurs.
        ///</summary>
        public static string synchro_erreur {
            get {
                return Localization("synchro_erreur");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des modes de facturations.
        ///</summary>
        public static string synchro_facturation {
            get {
                return Localization("synchro_facturation");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation des fichiers.
        ///</summary>
        public static string synchro_fichier {
            get {
                return Localization("synchro_fichier");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des filtres imposés.
        ///</summary>
        public static string synchro_filtres_imposes {
            get {
                return Localization("synchro_filtres_imposes");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des fournisseurs EVRENIX Tag.
        ///</summary>
        public static string synchro_fournisseur_comptoir {
            get {
                return Localization("synchro_fournisseur_comptoir");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des fournisseurs EVRENIX Tag.
        ///</summary>
        public static string synchro_fournisseurs_comptoir {
            get {
                return Localization("synchro_fournisseurs_comptoir");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des coordonnées géographiques.
        ///</summary>
        public static string synchro_geolocalisation {
            get {
                return Localization("synchro_geolocalisation");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des historiques.
        ///</summary>
        public static string synchro_historique {
            get {
                return Localization("synchro_historique");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des interlocuteurs.
        ///</summary>
        public static string synchro_interlocuteur {
            get {
                return Localization("synchro_interlocuteur");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des interventions planifiées.
        ///</summary>
        public static string synchro_itvs_planifiees {
            get {
                return Localization("synchro_itvs_planifiees");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des interventions en cours.
        ///</summary>
        public static string synchro_itv_non_planifies {
            get {
                return Localization("synchro_itv_non_planifies");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des lignes commandes d&apos;achats.
        ///</summary>
        public static string synchro_lignes_cmde_achat {
            get {
                return Localization("synchro_lignes_cmde_achat");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des lignes offres.
        ///</summary>
        public static string synchro_lignes_devis {
            get {
                return Localization("synchro_lignes_devis");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des lignes de livraisons.
        ///</summary>
        public static string synchro_lignes_livraison_achat {
            get {
                return Localization("synchro_lignes_livraison_achat");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des livraisons fournisseurs.
        ///</summary>
        public static string synchro_livraison_achat {
            get {
                return Localization("synchro_livraison_achat");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des livraisons fournisseurs.
        ///</summary>
        public static string synchro_livraisons_achats {
            get {
                return Localization("synchro_livraisons_achats");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des magasins de rattachement.
        ///</summary>
        public static string synchro_magasin {
            get {
                return Localization("synchro_magasin");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des arrêts/marches.
        ///</summary>
        public static string synchro_marchearret {
            get {
                return Localization("synchro_marchearret");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des messages.
        ///</summary>
        public static string synchro_message_recu {
            get {
                return Localization("synchro_message_recu");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mises à jours de l&apos;application EVRENIX Mobility.
        ///</summary>
        public static string synchro_mise_a_jour {
            get {
                return Localization("synchro_mise_a_jour");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation de l&apos;intervention en cours.
        ///</summary>
        public static string synchro_mise_a_jour_itv {
            get {
                return Localization("synchro_mise_a_jour_itv");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Finalisation des éléments à documenter.
        ///</summary>
        public static string synchro_panier {
            get {
                return Localization("synchro_panier");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Finalisation des documents immédiats.
        ///</summary>
        public static string synchro_panier_historique {
            get {
                return Localization("synchro_panier_historique");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des parcs.
        ///</summary>
        public static string synchro_parc {
            get {
                return Localization("synchro_parc");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation données partielles.
        ///</summary>
        public static string synchro_partielle {
            get {
                return Localization("synchro_partielle");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des personnes.
        ///</summary>
        public static string synchro_personne {
            get {
                return Localization("synchro_personne");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération du planning des Interventions.
        ///</summary>
        public static string synchro_planning {
            get {
                return Localization("synchro_planning");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des pointages.
        ///</summary>
        public static string synchro_pointages {
            get {
                return Localization("synchro_pointages");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pour.
        ///</summary>
        public static string synchro_pour {
            get {
                return Localization("synchro_pour");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération du rapport de relevés.
        ///</summary>
        public static string synchro_rapport_releves {
            get {
                return Localization("synchro_rapport_releves");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération de votre récapitulatif.
        ///</summary>
        public static string synchro_recapitulatif {
            get {
                return Localization("synchro_recapitulatif");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération du référentiel.
        ///</summary>
        public static string synchro_referentiel {
            get {
                return Localization("synchro_referentiel");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des relevés compteurs.
        ///</summary>
        public static string synchro_releves {
            get {
                return Localization("synchro_releves");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des ressources matérielles.
        ///</summary>
        public static string synchro_ressources_materielles {
            get {
                return Localization("synchro_ressources_materielles");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des sorties des interventions terminées.
        ///</summary>
        public static string synchro_sortie {
            get {
                return Localization("synchro_sortie");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des sous-interventions.
        ///</summary>
        public static string synchro_sous_itv {
            get {
                return Localization("synchro_sous_itv");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des stocks.
        ///</summary>
        public static string synchro_stock {
            get {
                return Localization("synchro_stock");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des tâches.
        ///</summary>
        public static string synchro_taches {
            get {
                return Localization("synchro_taches");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des usagers.
        ///</summary>
        public static string synchro_usagers {
            get {
                return Localization("synchro_usagers");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Terminé.
        ///</summary>
        public static string termine {
            get {
                return Localization("termine");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Identifiant et ou Mot de passe invalide.
        ///</summary>
        public static string user_mdp_non_valide {
            get {
                return Localization("user_mdp_non_valide");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valeur lue.
        ///</summary>
        public static string valeur_lue {
            get {
                return Localization("valeur_lue");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre mot de passe a expiré. Veuilez le changer.
        ///</summary>
        public static string vie_mdp_expiree_change {
            get {
                return Localization("vie_mdp_expiree_change");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à La connexion au serveur a réussi, mais il n&apos;est pas compatible.
        ///Installer le service IIS.
        ///Si le service de synchronisation ne fonctionne pas contactez votre exploitant IT.
        ///</summary>
        public static string warn_authenticated_ping {
            get {
                return Localization("warn_authenticated_ping");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Serveur de synchronisation introuvable.
        ///</summary>
        public static string warn_error_opensqlconnexion {
            get {
                return Localization("warn_error_opensqlconnexion");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mise à jour de votre application requise,connectez-vous à internet pour mettre à jour votre application.
        ///</summary>
        public static string warn_maj_connexion_requise {
            get {
                return Localization("warn_maj_connexion_requise");
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Zone.
        ///</summary>
        public static string zone_astreinte {
            get {
                return Localization("zone_astreinte");
            }
        }

        /// <summary>
        /// Gets the content value for a given key.
        /// First tries to use ConfigurationManager personnalisation, fallback on Lang otherwise.
        /// </summary>
        public static string Localization(string key) {
            var overload = core.ConfigurationManagerAccess.Manager.GetPersonnalisation(key);
            if (!string.IsNullOrEmpty(overload))
                return overload;

            var value = Lang.ResourceManager.GetString(key, tools.EvrenixUtils.CurrentCulture);
            try {
                if (value == null || value.Trim().Equals(string.Empty, StringComparison.CurrentCultureIgnoreCase))
                    value = Lang.ResourceManager.GetString(key, new System.Globalization.CultureInfo("en"));
            }
            catch {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, "Localization, value cannot be found (" + (tools.EvrenixUtils.CurrentCulture?.TwoLetterISOLanguageName ?? "NA") + ")", "trad_key: " + key + " | trad_value: " + value);
            }

            return value;
        }
    }
}
