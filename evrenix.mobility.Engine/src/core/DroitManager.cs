/*
 * Decides user permissions from personalisation settings in the configuration. A right is looked
 * up as "droit.<id>" and, when an entity is given, as "droit.<entity>.<id>", the latter winning
 * when set. A right counts as granted when no value is found or the value reads "true" in any
 * case; any other value denies it. The constants are the right ids and entity names passed to
 * Authorized.
 */
using System;
using evrenix.mobility.Engine;
using evrenix.mobility.Engine.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using data;

namespace core
{
    public class DroitManager
    {
        #region DROITS
        public const string COMMANDE_ACHAT_RECEPTION_DIRECTE = "commandeAchat.receptionDirecte";
        public const string CHANGEMENT_COMPTEUR = "changerCompteur";
        public const string CREER_DEPUISMODELE_EQUIPEMENT = "creerDepuisModeleEquipement";
        public const string DA_NOUVEAU = "demandeAchat.nouveau";
        public const string DEPENSE_NOUVEAU = "depense.nouveau";
        public const string DEPLACER_EQUIPEMENT = "deplacerEquipement";
        public const string DEVIS_NOUVEAU = "devis.nouveau";
        public const string DI_NOUVEAU = "di.nouveau";
        public const string DSM_NOUVEAU = "demandeSortieMagasin.nouveau";
        public const string ELEMENT_PAYE_NOUVEAU = "elementPaye.nouveau";
        public const string GEOPOSITIONNEMENT_NOUVEAU = "geoPositionnement.nouveau";
        public const string INTERVENTION_NOUVEAU = "intervention.nouveau";
        public const string INTERVENTION_DE_SUITE_NOUVEAU = "interventionDeSuite.nouveau";
        public const string LIGNE_DEVIS_NOUVEAU = "ligneDevis.nouveau";
        public const string LIGNE_DEVIS_CREER_INFO = "ligneDevis.creerInfo";
        public const string LIGNE_DEVIS_CREER_LIBRE = "ligneDevis.creerLibre";
        public const string LIGNE_LIVRAISON_ACHAT_NOUVEAU = "ligneLivraisonAchat.nouveau";
        public const string LIVRAISON_ACHAT_NOUVEAU = "livraisonAchat.nouveau";
        public const string MOUVEMENT_NOUVEAU = "mouvement.nouveau";
        public const string PERSONNE_INTERLOCUTEUR_NOUVEAU = "personneInterlocuteur.nouveau";
        public const string RAPPORT_NOUVEAU = "rapport.nouveau";
        public const string RAPPORT_ACTIVITE_NOUVEAU = "rapportActivite.nouveau";
        public const string RAPPORT_INTERVENTION_NOUVEAU = "rapportIntervention.nouveau";
        public const string RAPPORT_RELEVES_NOUVEAU = "rapportReleves.nouveau";
        public const string REINTEGRATION_NOUVEAU = "reintegration.nouveau";
        public const string RELANALYSECAUSALE_NOUVEAU = "relAnalyseCausale.nouveau";
        public const string RELEVE_NOUVEAU = "releve.nouveau";
        public const string RELEVE_COMPTEUR_NOUVEAU = "releveCompteur.nouveau";
        public const string RELEVE_LIBRE_NOUVEAU = "releveLibre.nouveau";
        public const string RELDOCUMENTFICHIER_RENOMMER = "relDocumentFichier.renommer";
        public const string RESSOURCE_PLANIFIEE_NOUVEAU = "ressourcePlanifiee.nouveau";
        public const string TACHE_INTERVENTION_NOUVEAU = "tacheIntervention.nouveau";
        public const string VALIDATION_JOURNEE_POINTAGE = "validationJournee.valider1Pointage";
        public const string POINTAGE_SUPPRIMER = "pointage.supprimer";

        #endregion

        #region ENTITES
        public const string ENTITE_ARTICLE       = "article";
        public const string ENTITE_COMPTEUR       = "compteurMesure";
        public const string ENTITE_DEVIS         = "devis";
        public const string ENTITE_ELEMENT_PARC  = "elementParc";
        public const string ENTITE_INTERVENTION  = "intervention";
        public const string ENTITE_LIVRAISON_ACHAT = "livraisonAchat";
        public const string ENTITE_PARC          = "parc";
        public const string ENTITE_RAPPORT_RELEVES = "rapportReleves";
        public const string ENTITE_SOUS_STATUT   = "sousStatut";
        public const string ENTITE_STATUT        = "statut";
        public const string ENTITE_AGENDA        = "agenda";
        #endregion
        /// <summary>
        /// Example: Authorized(DI_NOUVEAU, ENTITE_INTERVENTION) reads droit.di.nouveau, then
        /// droit.intervention.di.nouveau. If the second holds "False", it overrides the first and
        /// the call returns false. With heritageParent false only the contextual key counts, and if
        /// no key is found the result is true.
        /// </summary>
        public static bool Authorized(string droitId, string entiteContextuel = null, bool showMessage = false, bool heritageParent = true)
        {
            string droit = heritageParent ? GetDroitPersonnalisation("droit." + droitId) : string.Empty;

            if (entiteContextuel != null)
            {
                string droitContextuel = GetDroitPersonnalisation("droit." + entiteContextuel + "." + droitId);

                if (!string.IsNullOrEmpty(droitContextuel))
                    droit = droitContextuel;
            }

            // The toast appears only for an explicit false; an unrecognised value denies silently.
            if (droit.ToLower() == false.ToString().ToLower() & showMessage)
                NotAllowedMessage();

            return string.IsNullOrEmpty(droit) || droit.ToLower() == true.ToString().ToLower();
        }

        public static void NotAllowedMessage()
        {
            Toast.Show(Toast.EBadge.Error, Trad.error_droits_insuffisant.UpperFirstChar());
        }

        /// <summary>
        /// The key is lowercased before lookup. A missing key or any exception gives an empty
        /// string, which Authorized treats as granted.
        /// </summary>
        private static string GetDroitPersonnalisation(string droitId)
        {
            try
            {
                var droit = droitId.ToLower();
                if (!ConfigurationManagerAccess.Manager.Personnalisations.ContainsKey(droit))
                    return string.Empty;

                return ConfigurationManagerAccess.Manager.Personnalisations[droit];
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
