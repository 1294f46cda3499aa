namespace evrenix.mobility.Engine.Cultures {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lang() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("evrenix.mobility.Engine.Cultures.Lang", typeof(Lang).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à a.
        /// </summary>
        internal static string a {
            get {
                return ResourceManager.GetString("a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A planifier.
        /// </summary>
        internal static string a_planifier {
            get {
                return ResourceManager.GetString("a_planifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Accepté.
        /// </summary>
        internal static string accepte {
            get {
                return ResourceManager.GetString("accepte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;adresse &lt;b&gt;{0}&lt;/b&gt; a été localisée.
        ///
        ///&lt;br&gt;Latitude : &lt;b&gt;{1}&lt;/b&gt;
        ///&lt;br&gt;Longitude : &lt;b&gt;{2}&lt;/b&gt;.
        /// </summary>
        internal static string adresse_localisee_coordonnees {
            get {
                return ResourceManager.GetString("adresse_localisee_coordonnees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;adresse &lt;b&gt;{0}&lt;/b&gt; n&apos;a pas été localisée.
        /// </summary>
        internal static string adresse_localisee_coordonnees_echec {
            get {
                return ResourceManager.GetString("adresse_localisee_coordonnees_echec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Agenda.
        /// </summary>
        internal static string agenda {
            get {
                return ResourceManager.GetString("agenda", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        /// </summary>
        internal static string annuler {
            get {
                return ResourceManager.GetString("annuler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Voulez-vous vraiment modifier &lt;b&gt;{0}?&lt;/b&gt;.
        /// </summary>
        internal static string ask_modifier {
            get {
                return ResourceManager.GetString("ask_modifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attention.
        /// </summary>
        internal static string attention {
            get {
                return ResourceManager.GetString("attention", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autres.
        /// </summary>
        internal static string autres {
            get {
                return ResourceManager.GetString("autres", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avertissement.
        /// </summary>
        internal static string avertissement {
            get {
                return ResourceManager.GetString("avertissement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La sauvegarde a bien été restaurée..
        /// </summary>
        internal static string base_locale_restauree {
            get {
                return ResourceManager.GetString("base_locale_restauree", resourceCulture);
            }
        }
        
        internal static string compte_rendu_obligatoire {
            get {
                return ResourceManager.GetString("compte_rendu_obligatoire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion.
        /// </summary>
        internal static string connexion {
            get {
                return ResourceManager.GetString("connexion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion impossible..
        /// </summary>
        internal static string connexion_impossible {
            get {
                return ResourceManager.GetString("connexion_impossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion impossible : le serveur d&apos;application&lt;br&gt;&lt;b&gt;{0}&lt;/b&gt;&lt;br&gt;ne répond pas..
        /// </summary>
        internal static string connexion_impossible_IIS {
            get {
                return ResourceManager.GetString("connexion_impossible_IIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion impossible : le serveur&lt;br&gt; &lt;b&gt;{0}&lt;/b&gt;&lt;br&gt; ne répond pas..
        /// </summary>
        internal static string connexion_impossible_serveur {
            get {
                return ResourceManager.GetString("connexion_impossible_serveur", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date relevé.
        /// </summary>
        internal static string date_releve {
            get {
                return ResourceManager.GetString("date_releve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Géolocalisation de l&apos;adresse &lt;b&gt;{0}&lt;/b&gt; en cours.
        /// </summary>
        internal static string debut_geolocalisation_adresse {
            get {
                return ResourceManager.GetString("debut_geolocalisation_adresse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à depuis.
        /// </summary>
        internal static string depuis {
            get {
                return ResourceManager.GetString("depuis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Demandes d&apos;intervention récupérées.
        /// </summary>
        internal static string DI_recuperees {
            get {
                return ResourceManager.GetString("DI_recuperees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Document ajouté à l&apos;intervention récuperée.
        /// </summary>
        internal static string document_ajoute {
            get {
                return ResourceManager.GetString("document_ajoute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Êtes-vous sûr(e) de vouloir supprimer &lt;font color=&apos;red&apos;&gt;{0}&lt;/font&gt; en base locale?.
        /// </summary>
        internal static string donnees_a_supprimer {
            get {
                return ResourceManager.GetString("donnees_a_supprimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En réalisation.
        /// </summary>
        internal static string en_realisation {
            get {
                return ResourceManager.GetString("en_realisation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En trajet.
        /// </summary>
        internal static string en_trajet {
            get {
                return ResourceManager.GetString("en_trajet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à enregistrements.
        /// </summary>
        internal static string enregistrements {
            get {
                return ResourceManager.GetString("enregistrements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        internal static string erreur {
            get {
                return ResourceManager.GetString("erreur", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la création du parc. Veuillez consulter le journal pour en savoir plus..
        /// </summary>
        internal static string erreur_creation_parc_consulter_journal {
            get {
                return ResourceManager.GetString("erreur_creation_parc_consulter_journal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la modification du mot de passe!.
        /// </summary>
        internal static string erreur_modification_mdp {
            get {
                return ResourceManager.GetString("erreur_modification_mdp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la récupération des données. Veuillez recommencer..
        /// </summary>
        internal static string erreur_non_recuperable {
            get {
                return ResourceManager.GetString("erreur_non_recuperable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la sauvegarde des données en local..
        /// </summary>
        internal static string error_donnees_non_enregistrees {
            get {
                return ResourceManager.GetString("error_donnees_non_enregistrees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas les droits suffisants..
        /// </summary>
        internal static string error_droits_insuffisant {
            get {
                return ResourceManager.GetString("error_droits_insuffisant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas de connexion internet disponible..
        /// </summary>
        internal static string error_internet_required {
            get {
                return ResourceManager.GetString("error_internet_required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à et.
        /// </summary>
        internal static string et {
            get {
                return ResourceManager.GetString("et", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier non récupéré.
        /// </summary>
        internal static string fichier_non_recupere {
            get {
                return ResourceManager.GetString("fichier_non_recupere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gamme.
        /// </summary>
        internal static string gamme {
            get {
                return ResourceManager.GetString("gamme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Inconnu.
        /// </summary>
        internal static string inconnu {
            get {
                return ResourceManager.GetString("inconnu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information.
        /// </summary>
        internal static string information {
            get {
                return ResourceManager.GetString("information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Intervention.
        /// </summary>
        internal static string intervention {
            get {
                return ResourceManager.GetString("intervention", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de terminer l&apos;intervention car elle contient des gammes non réalisées..
        /// </summary>
        internal static string itv_ne_peutetre_terminee {
            get {
                return ResourceManager.GetString("itv_ne_peutetre_terminee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de terminer les interventions car certaines d&apos;entre elles ne sont pas en état &quot;Terminée&quot;..
        /// </summary>
        internal static string itvs_non_terminees {
            get {
                return ResourceManager.GetString("itvs_non_terminees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à j.
        /// </summary>
        internal static string jour_s {
            get {
                return ResourceManager.GetString("jour_s", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à le.
        /// </summary>
        internal static string le {
            get {
                return ResourceManager.GetString("le", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le nom d&apos;utilisateur ou le mot de passe saisi est incorrect!.
        /// </summary>
        internal static string mauvais_mdp {
            get {
                return ResourceManager.GetString("mauvais_mdp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre mot de passe doit être changé aujourd&apos;hui!.
        /// </summary>
        internal static string mdp_expiration_aujourdhui {
            get {
                return ResourceManager.GetString("mdp_expiration_aujourdhui", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre mot de passe doit être changé dans dans {0} jours!.
        /// </summary>
        internal static string mdp_expiration_dans {
            get {
                return ResourceManager.GetString("mdp_expiration_dans", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Modification du mot de passe.
        /// </summary>
        internal static string modicafication_mdp {
            get {
                return ResourceManager.GetString("modicafication_mdp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Modifications enregistrées.
        /// </summary>
        internal static string modifications_enregistrees {
            get {
                return ResourceManager.GetString("modifications_enregistrees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  Modifier pointage?.
        /// </summary>
        internal static string modifier_pointage {
            get {
                return ResourceManager.GetString("modifier_pointage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Montant.
        /// </summary>
        internal static string montant {
            get {
                return ResourceManager.GetString("montant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nature.
        /// </summary>
        internal static string nature {
            get {
                return ResourceManager.GetString("nature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nombre de parcs de l&apos;agenda.
        /// </summary>
        internal static string nb_parc_agenda {
            get {
                return ResourceManager.GetString("nb_parc_agenda", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre mot de passe doit être changé.
        /// </summary>
        internal static string necessaire_reinitialiser_mdp {
            get {
                return ResourceManager.GetString("necessaire_reinitialiser_mdp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous êtes sur le point de signer cet intervention, vous devriez avant de signer l&apos;intervention réaliser les contrôles.
        /// </summary>
        internal static string niveau_alerte_debut {
            get {
                return ResourceManager.GetString("niveau_alerte_debut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attention.
        /// </summary>
        internal static string niveau_alerte_fin {
            get {
                return ResourceManager.GetString("niveau_alerte_fin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cette intervention ne peut être terminée des relevés  bloquants non saisis sont présents pour les gammes suivantes :.
        /// </summary>
        internal static string niveau_blocage_debut {
            get {
                return ResourceManager.GetString("niveau_blocage_debut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de terminer cette intervention.
        /// </summary>
        internal static string niveau_blocage_fin {
            get {
                return ResourceManager.GetString("niveau_blocage_fin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non.
        /// </summary>
        internal static string non {
            get {
                return ResourceManager.GetString("non", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lancement de la synchronisation complète.
        /// </summary>
        internal static string notification_lancement_synchro_complete {
            get {
                return ResourceManager.GetString("notification_lancement_synchro_complete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à num.
        /// </summary>
        internal static string num {
            get {
                return ResourceManager.GetString("num", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ok.
        /// </summary>
        internal static string ok {
            get {
                return ResourceManager.GetString("ok", resourceCulture);
            }
        }
        
        internal static string oui {
            get {
                return ResourceManager.GetString("oui", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouverture.
        /// </summary>
        internal static string ouverture {
            get {
                return ResourceManager.GetString("ouverture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouverture impossible.
        /// </summary>
        internal static string ouverture_impossible {
            get {
                return ResourceManager.GetString("ouverture_impossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse mise à jour dans le parc..
        /// </summary>
        internal static string parc_arret_adresse {
            get {
                return ResourceManager.GetString("parc_arret_adresse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ensemble d&apos;Équipements mis à jour dans le parc..
        /// </summary>
        internal static string parc_arret_ensemble_equipement {
            get {
                return ResourceManager.GetString("parc_arret_ensemble_equipement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Équipements mis à jour dans le parc..
        /// </summary>
        internal static string parc_arret_equipement {
            get {
                return ResourceManager.GetString("parc_arret_equipement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sous-équipement réparable ajouté dans le parc :marchearret..
        /// </summary>
        internal static string parc_arret_reparable {
            get {
                return ResourceManager.GetString("parc_arret_reparable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse mise à jour dans le parc :marchearret..
        /// </summary>
        internal static string parc_marche_adresse {
            get {
                return ResourceManager.GetString("parc_marche_adresse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ensemble d&apos;Équipements mis à jour dans le parc :marchearret..
        /// </summary>
        internal static string parc_marche_ensemble_equipement {
            get {
                return ResourceManager.GetString("parc_marche_ensemble_equipement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Équipements mis à jour dans le parc :marchearret..
        /// </summary>
        internal static string parc_marche_equipement {
            get {
                return ResourceManager.GetString("parc_marche_equipement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sous-équipement réparable ajouté dans le parc : marchearret..
        /// </summary>
        internal static string parc_marche_reparable {
            get {
                return ResourceManager.GetString("parc_marche_reparable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas de valeurs relevées pour cette gamme!.
        /// </summary>
        internal static string pas_valeur_relevee {
            get {
                return ResourceManager.GetString("pas_valeur_relevee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Planifié.
        /// </summary>
        internal static string planifie {
            get {
                return ResourceManager.GetString("planifie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prévu.
        /// </summary>
        internal static string prevu {
            get {
                return ResourceManager.GetString("prevu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prévu à.
        /// </summary>
        internal static string prevu_a {
            get {
                return ResourceManager.GetString("prevu_a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prévu le.
        /// </summary>
        internal static string prevu_le {
            get {
                return ResourceManager.GetString("prevu_le", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cette intervention contient des gammes non réalisées. Souhaitez-vous les réaliser automatiquement et les supprimer?
        ///.
        /// </summary>
        internal static string ptg_non_realises_restant {
            get {
                return ResourceManager.GetString("ptg_non_realises_restant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Intervention réalisée et gamme supprimée..
        /// </summary>
        internal static string realisation_auto_ptg {
            get {
                return ResourceManager.GetString("realisation_auto_ptg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réalisé.
        /// </summary>
        internal static string realise {
            get {
                return ResourceManager.GetString("realise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération de la configuration.
        /// </summary>
        internal static string recup_config {
            get {
                return ResourceManager.GetString("recup_config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des options.
        /// </summary>
        internal static string recup_option {
            get {
                return ResourceManager.GetString("recup_option", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous n&apos;avez pas saisi tous les relevés obligatoires des gammes.
        /// </summary>
        internal static string releves_obligatoires_non_saisis {
            get {
                return ResourceManager.GetString("releves_obligatoires_non_saisis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas de connexion au réseau télécom.
        /// </summary>
        internal static string reseau_non_disponible {
            get {
                return ResourceManager.GetString("reseau_non_disponible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réservé.
        /// </summary>
        internal static string reserve {
            get {
                return ResourceManager.GetString("reserve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à le scan n&apos;a pas été realisé.
        /// </summary>
        internal static string scan_non_realise {
            get {
                return ResourceManager.GetString("scan_non_realise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Section.
        /// </summary>
        internal static string section_affaire {
            get {
                return ResourceManager.GetString("section_affaire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le service de synchronisation ne réponds pas..
        /// </summary>
        internal static string service_synchro_ne_reponds_pas {
            get {
                return ResourceManager.GetString("service_synchro_ne_reponds_pas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Saisie du tag à effectuer..
        /// </summary>
        internal static string sous_intervention_controle_tag_a_faire {
            get {
                return ResourceManager.GetString("sous_intervention_controle_tag_a_faire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation réussie.
        /// </summary>
        internal static string success_synchro {
            get {
                return ResourceManager.GetString("success_synchro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Intervention réalisée et gamme supprimée..
        /// </summary>
        internal static string suppression_auto_ptg_planifie {
            get {
                return ResourceManager.GetString("suppression_auto_ptg_planifie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation.
        /// </summary>
        internal static string synchro {
            get {
                return ResourceManager.GetString("synchro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des adresses.
        /// </summary>
        internal static string synchro_adresse {
            get {
                return ResourceManager.GetString("synchro_adresse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des analyses causales.
        /// </summary>
        internal static string synchro_analyse_causale {
            get {
                return ResourceManager.GetString("synchro_analyse_causale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des articles.
        /// </summary>
        internal static string synchro_article {
            get {
                return ResourceManager.GetString("synchro_article", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des articles achetés.
        /// </summary>
        internal static string synchro_article_achete {
            get {
                return ResourceManager.GetString("synchro_article_achete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des astreintes.
        /// </summary>
        internal static string synchro_astreinte {
            get {
                return ResourceManager.GetString("synchro_astreinte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargements du catalogue de prix .
        /// </summary>
        internal static string synchro_catalogue_prix {
            get {
                return ResourceManager.GetString("synchro_catalogue_prix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des clients.
        /// </summary>
        internal static string synchro_client {
            get {
                return ResourceManager.GetString("synchro_client", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des commandes d&apos;achats.
        /// </summary>
        internal static string synchro_cmde_achat {
            get {
                return ResourceManager.GetString("synchro_cmde_achat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des compléments parc.
        /// </summary>
        internal static string synchro_complement_parc {
            get {
                return ResourceManager.GetString("synchro_complement_parc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des compléments.
        /// </summary>
        internal static string synchro_complements {
            get {
                return ResourceManager.GetString("synchro_complements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation complète réussie.
        /// </summary>
        internal static string synchro_complete {
            get {
                return ResourceManager.GetString("synchro_complete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation complète nécessaire..
        /// </summary>
        internal static string synchro_complete_necessaire {
            get {
                return ResourceManager.GetString("synchro_complete_necessaire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des compteurs.
        /// </summary>
        internal static string synchro_compteurs {
            get {
                return ResourceManager.GetString("synchro_compteurs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des consignes de sécurité du parc.
        /// </summary>
        internal static string synchro_consigne_parc {
            get {
                return ResourceManager.GetString("synchro_consigne_parc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des consignes de sécurité.
        /// </summary>
        internal static string synchro_consignes {
            get {
                return ResourceManager.GetString("synchro_consignes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement du contrat.
        /// </summary>
        internal static string synchro_contrat {
            get {
                return ResourceManager.GetString("synchro_contrat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation sur la synchro courante..
        /// </summary>
        internal static string synchro_courante {
            get {
                return ResourceManager.GetString("synchro_courante", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des demandes d&apos;achats.
        /// </summary>
        internal static string synchro_demandes_achats {
            get {
                return ResourceManager.GetString("synchro_demandes_achats", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des dépenses.
        /// </summary>
        internal static string synchro_depense {
            get {
                return ResourceManager.GetString("synchro_depense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des devis.
        /// </summary>
        internal static string synchro_devis {
            get {
                return ResourceManager.GetString("synchro_devis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des documents.
        /// </summary>
        internal static string synchro_doc {
            get {
                return ResourceManager.GetString("synchro_doc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des dates de service minimum.
        /// </summary>
        internal static string synchro_DSM {
            get {
                return ResourceManager.GetString("synchro_DSM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur est survenue lors de la dernière synchronisation. Celle-ci n&apos;a peut-être pas été complètement terminée.
        ///Veuillez vous reconnecter et réessayer..
        /// </summary>
        internal static string synchro_erreur {
            get {
                return ResourceManager.GetString("synchro_erreur", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement de la facturation.
        /// </summary>
        internal static string synchro_facturation {
            get {
                return ResourceManager.GetString("synchro_facturation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des fichiers.
        /// </summary>
        internal static string synchro_fichier {
            get {
                return ResourceManager.GetString("synchro_fichier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement du Filtres imposés.
        /// </summary>
        internal static string synchro_filtres_imposes {
            get {
                return ResourceManager.GetString("synchro_filtres_imposes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement du fournisseur comptoir.
        /// </summary>
        internal static string synchro_fournisseur_comptoir {
            get {
                return ResourceManager.GetString("synchro_fournisseur_comptoir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des fournisseurs.
        /// </summary>
        internal static string synchro_fournisseurs_comptoir {
            get {
                return ResourceManager.GetString("synchro_fournisseurs_comptoir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement de la gamme.
        /// </summary>
        internal static string synchro_gamme {
            get {
                return ResourceManager.GetString("synchro_gamme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement de la géolocalisation.
        /// </summary>
        internal static string synchro_geolocalisation {
            get {
                return ResourceManager.GetString("synchro_geolocalisation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des événements historique.
        /// </summary>
        internal static string synchro_historique {
            get {
                return ResourceManager.GetString("synchro_historique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des interlocuteurs.
        /// </summary>
        internal static string synchro_interlocuteur {
            get {
                return ResourceManager.GetString("synchro_interlocuteur", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des interventions non planifiées.
        /// </summary>
        internal static string synchro_itv_non_planifies {
            get {
                return ResourceManager.GetString("synchro_itv_non_planifies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des interventions planifiées.
        /// </summary>
        internal static string synchro_itvs_planifiees {
            get {
                return ResourceManager.GetString("synchro_itvs_planifiees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des lignes de commandes d&apos;achats.
        /// </summary>
        internal static string synchro_lignes_cmde_achat {
            get {
                return ResourceManager.GetString("synchro_lignes_cmde_achat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des lignes de devis.
        /// </summary>
        internal static string synchro_lignes_devis {
            get {
                return ResourceManager.GetString("synchro_lignes_devis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des lignes de livraisons d&apos;achats.
        /// </summary>
        internal static string synchro_lignes_livraison_achat {
            get {
                return ResourceManager.GetString("synchro_lignes_livraison_achat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des livraisons d&apos;achats.
        /// </summary>
        internal static string synchro_livraison_achat {
            get {
                return ResourceManager.GetString("synchro_livraison_achat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des livraisons d&apos;achats.
        /// </summary>
        internal static string synchro_livraisons_achats {
            get {
                return ResourceManager.GetString("synchro_livraisons_achats", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des magasins.
        /// </summary>
        internal static string synchro_magasin {
            get {
                return ResourceManager.GetString("synchro_magasin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des marchearrets.
        /// </summary>
        internal static string synchro_marchearret {
            get {
                return ResourceManager.GetString("synchro_marchearret", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information reçue à la synchronisation.
        /// </summary>
        internal static string synchro_message_recu {
            get {
                return ResourceManager.GetString("synchro_message_recu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des mises à jour.
        /// </summary>
        internal static string synchro_mise_a_jour {
            get {
                return ResourceManager.GetString("synchro_mise_a_jour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des mises à jour des interventions.
        /// </summary>
        internal static string synchro_mise_a_jour_itv {
            get {
                return ResourceManager.GetString("synchro_mise_a_jour_itv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des lignes de panier.
        /// </summary>
        internal static string synchro_panier {
            get {
                return ResourceManager.GetString("synchro_panier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des lignes de panier historique.
        /// </summary>
        internal static string synchro_panier_historique {
            get {
                return ResourceManager.GetString("synchro_panier_historique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des parcs.
        /// </summary>
        internal static string synchro_parc {
            get {
                return ResourceManager.GetString("synchro_parc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation partielle réussie.
        /// </summary>
        internal static string synchro_partielle {
            get {
                return ResourceManager.GetString("synchro_partielle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des personnes.
        /// </summary>
        internal static string synchro_personne {
            get {
                return ResourceManager.GetString("synchro_personne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement du planning.
        /// </summary>
        internal static string synchro_planning {
            get {
                return ResourceManager.GetString("synchro_planning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des pointages.
        /// </summary>
        internal static string synchro_pointages {
            get {
                return ResourceManager.GetString("synchro_pointages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement pour.
        /// </summary>
        internal static string synchro_pour {
            get {
                return ResourceManager.GetString("synchro_pour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des rapports et relevés.
        /// </summary>
        internal static string synchro_rapport_releves {
            get {
                return ResourceManager.GetString("synchro_rapport_releves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des récapitulatifs.
        /// </summary>
        internal static string synchro_recapitulatif {
            get {
                return ResourceManager.GetString("synchro_recapitulatif", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mise à jour des référentiels.
        /// </summary>
        internal static string synchro_referentiel {
            get {
                return ResourceManager.GetString("synchro_referentiel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des relevés.
        /// </summary>
        internal static string synchro_releves {
            get {
                return ResourceManager.GetString("synchro_releves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des ressources matérielles.
        /// </summary>
        internal static string synchro_ressources_materielles {
            get {
                return ResourceManager.GetString("synchro_ressources_materielles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des sorties.
        /// </summary>
        internal static string synchro_sortie {
            get {
                return ResourceManager.GetString("synchro_sortie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des gammes.
        /// </summary>
        internal static string synchro_sous_itv {
            get {
                return ResourceManager.GetString("synchro_sous_itv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des stocks.
        /// </summary>
        internal static string synchro_stock {
            get {
                return ResourceManager.GetString("synchro_stock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des tâches.
        /// </summary>
        internal static string synchro_taches {
            get {
                return ResourceManager.GetString("synchro_taches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des usagers.
        /// </summary>
        internal static string synchro_usagers {
            get {
                return ResourceManager.GetString("synchro_usagers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Terminé.
        /// </summary>
        internal static string termine {
            get {
                return ResourceManager.GetString("termine", resourceCulture);
            }
        }
        
        internal static string user_mdp_non_valide {
            get {
                return ResourceManager.GetString("user_mdp_non_valide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valeur lue à afficher..
        /// </summary>
        internal static string valeur_lue {
            get {
                return ResourceManager.GetString("valeur_lue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre mot de passe a expiré vous devez le changer!.
        /// </summary>
        internal static string vie_mdp_expiree_change {
            get {
                return ResourceManager.GetString("vie_mdp_expiree_change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez vous reconnecter puis relancer la mise à jour des référentiels..
        /// </summary>
        internal static string warn_authenticated_ping {
            get {
                return ResourceManager.GetString("warn_authenticated_ping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez vous reconnecter..
        /// </summary>
        internal static string warn_error_opensqlconnexion {
            get {
                return ResourceManager.GetString("warn_error_opensqlconnexion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de réaliser la mise à jour des référentiels. Veuillez vous reconnecter à l&apos;application..
        /// </summary>
        internal static string warn_maj_connexion_requise {
            get {
                return ResourceManager.GetString("warn_maj_connexion_requise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  Zone d&apos;astreinte.
        /// </summary>
        internal static string zone_astreinte {
            get {
                return ResourceManager.GetString("zone_astreinte", resourceCulture);
            }
        }
    }
}
