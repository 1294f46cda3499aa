/*
 * Keeps two process-wide values in a static class: a version string and the list of shape-type
 * names that SQLiteModelSyncTrail.Shapetype may hold. Nothing here reads or checks them. They are
 * plain public static fields, so every caller sees the same instances.
 */
namespace SQLite
{
    public static class ZenriVanInfos
    {
        /// <summary>
        /// The field is neither readonly nor const, so the string can be reassigned at runtime, and
        /// the new value is visible to all later readers in the process.
        /// </summary>
        public static string ZenriVanVersion = "6.0.8662.1";
        /// <summary>
        /// The array is created once, when the static class is initialised. Its elements can be
        /// changed in place, and any change is shared by every user. The names RelRessourceOM
        /// through EntitySyncData match the suffixes of the SQLiteModel converter classes defined
        /// alongside. The trailing comma after the last entry is legal C# and adds no element.
        /// </summary>
        public static string[] ShapeTypes = new string[] {
            "Activite",
            "AnomalieReleve",
            "Article",
            "CodeLibelle",
            "CompteurMesure",
            "RelReleveCompteur",
            "ConsigneIntervention",
            "ConsigneParc",
            "ConsigneOperation",
            "ConsignePerspective",
            "Consigne",
            "ContexteActivation",
            "Contrat",
            "DemandeAchat",
            "DemandeSortieMagasin",
            "Disponibilite",
            "Document",
            "HistoryTrace",
            "ElementParc",
            "ElementPaye",
            "Etablissement",
            "EtatPointage",
            "Fichier",
            "FactureAchat",
            "LigneFactureAchat",
            "FactureVente",
            "LigneFactureVente",
            "LivraisonVente",
            "HistoriqueCompteurMesure",
            "Intervention",
            "LigneDepense",
            "LigneLivraisonAchat",
            "LivraisonAchat",
            "Magasin",
            "NatureReleve",
            "PeriodeAstreinte",
            "Chrono",
            "Personne",
            "ProprieteDesc",
            "ProprieteValeur",
            "RapportReleve",
            "RelAnomalieNature",
            "RelDocumentFichier",
            "RelFournisseur",
            "RelNatureRelevePersonne",
            "RelNatureReleve",
            "RelPropriete",
            "RelQteArticleMagasin",
            "RelQteArticleMagasinLot",
            "Lot",
            "RelUsager",
            "RelZoneAstreinte",
            "RelSectionEtablissement",
            "RelCompetence",
            "SectionBudgetaire",
            "SousLigneDepense",
            "SousStatut",
            "Specialite",
            "Statut",
            "Tache",
            "TacheIntervention",
            "RelTerme",
            "Terme",
            "CouleurPlanning",
            "UniteGestion",
            "ZoneAstreinte",
            "Devis",
            "Devise",
            "DemandeIntervention",
            "PropositionPreparation",
            "ElementPerspective",
            "TauxHoraire",
            "CommandeAchat",
            "CommandeVente",
            "LigneCommandeAchat",
            "LigneCommandeVente",
            "CompteGeneral",
            "ConditionPaiement",
            "JourFerie",
            "GeoPositionnement",
            "LigneDevis",
            "RelArticleEtablissement",
            "Ressource",
            "Message",
            "MessageRecu",
            "PieceJointe",
            "RelDestinataireMessage",
            "OperationMaintenance",
            "ConditionDeDeclenchement",
            "RelRessourceOM",
            "TacheOperation",
            "RelAnalyseCausale",
            "Inventaire",
            "DetailInventaire",
            "Parametre",
            "VersionData",
            "LogSyncData",
            "Log",
            "EntitySyncData",
        };
    }

}
