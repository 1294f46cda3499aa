/*
 * Holds a flat list of string constants, one per kind of data record, so code can pass or compare
 * a record kind by a fixed spelling instead of retyping the literal. The class has no fields,
 * properties or methods besides these constants, so nothing has to be created or called in any
 * order; code reads them as ShapeType.X. Each value appears only once, and each constant's name is
 * its value in upper case, so the constant for a given value can be found at sight.
 */
namespace ZenriVan.Data
{
	/// <summary>
	/// The class is not static, but it declares only const members, so an instance would carry
	/// nothing and the constants are reached through the type name. Because these are const, their
	/// strings are copied into every assembly that uses them when that assembly is compiled, so
	/// changing a value here means rebuilding those assemblies too.
	/// </summary>
	public class ShapeType
    {
        
        /// <summary>
        /// Values are mixed-case, so an ordinal comparison against an upper-case text such as the
        /// constant's own name fails; keep the exact casing when matching values that come from
        /// elsewhere.
        /// </summary>
        public const string CODELIBELLE = "CodeLibelle";
        
        public const string CHRONO = "Chrono";
        
        public const string COMPTEURMESURE = "CompteurMesure";
        
        public const string CONDITIONDEDECLENCHEMENT = "ConditionDeDeclenchement";
        
        public const string ELEMENTPARC = "ElementParc";
        
        public const string ETABLISSEMENT = "Etablissement";
        
        public const string HISTORIQUECOMPTEURMESURE = "HistoriqueCompteurMesure";
        
        public const string INTERVENTION = "Intervention";
        
        public const string ACTIVITE = "Activite";
        
        public const string LIGNEDEPENSE = "LigneDepense";
        
        public const string PERSONNE = "Personne";
        
        public const string STATUT = "Statut";
        
        public const string SOUSSTATUT = "SousStatut";
        
        public const string TACHEINTERVENTION = "TacheIntervention";
        
        public const string TACHE = "Tache";
        
        public const string CONSIGNEINTERVENTION = "ConsigneIntervention";
        
        public const string CONSIGNEPARC = "ConsigneParc";
        
        public const string CONSIGNEOPERATION = "ConsigneOperation";
        
        public const string CONSIGNE = "Consigne";
        
        public const string CONTEXTEACTIVATION = "ContexteActivation";
        
        public const string CONSIGNEPERSPECTIVE = "ConsignePerspective";
        
        public const string ETATPOINTAGE = "EtatPointage";
        
        public const string SOUSLIGNEDEPENSE = "SousLigneDepense";
        
        public const string DISPONIBILITE = "Disponibilite";
        
        public const string ELEMENTPAYE = "ElementPaye";
        
        public const string SECTIONBUDGETAIRE = "SectionBudgetaire";
        
        public const string DOCUMENT = "Document";
        
        public const string FICHIER = "Fichier";
        
        /// <summary>
        /// Follow the same pattern for a new entry: the value in PascalCase, the name equal to the
        /// value upper-cased with no separator (as RELDOCUMENTFICHIER for RelDocumentFichier here),
        /// and a value no other constant already uses.
        /// </summary>
        public const string RELDOCUMENTFICHIER = "RelDocumentFichier";
        
        public const string RELQTEARTICLEMAGASIN = "RelQteArticleMagasin";
        
        public const string RELQTEARTICLEMAGASINLOT = "RelQteArticleMagasinLot";
        
        public const string LOT = "Lot";
        
        public const string RELARTICLEETABLISSEMENT = "RelArticleEtablissement";
        
        public const string ARTICLE = "Article";
        
        public const string MAGASIN = "Magasin";
        
        public const string DEMANDEACHAT = "DemandeAchat";
        
        public const string DEMANDESORTIEMAGASIN = "DemandeSortieMagasin";
        
        public const string UNITEGESTION = "UniteGestion";
        
        public const string PROPRIETEDESC = "ProprieteDesc";
        
        public const string PROPRIETEVALEUR = "ProprieteValeur";
        
        public const string ZONEASTREINTE = "ZoneAstreinte";
        
        public const string RELZONEASTREINTE = "RelZoneAstreinte";
        
        public const string PERIODEASTREINTE = "PeriodeAstreinte";
        
        public const string RELUSAGER = "RelUsager";
        
        public const string NATURERELEVE = "NatureReleve";
        
        public const string SPECIALITE = "Specialite";
        
        public const string ANOMALIERELEVE = "AnomalieReleve";
        
        public const string RELNATURERELEVE = "RelNatureReleve";
        
        public const string RELANOMALIENATURE = "RelAnomalieNature";
        
        public const string TERME = "Terme";
        
        public const string RELTERME = "RelTerme";
        
        public const string RELNATURERELEVEPERSONNE = "RelNatureRelevePersonne";
        
        public const string RAPPORTRELEVE = "RapportReleve";
        
        public const string CONTRAT = "Contrat";
        
        public const string RELPROPRIETE = "RelPropriete";

        public const string RELFOURNISSEUR = "RelFournisseur";

        public const string DEMANDEINTERVENTION = "DemandeIntervention";
        
        public const string PROPOSITIONPREPARATION = "PropositionPreparation";
        
        public const string ELEMENTPERSPECTIVE = "ElementPerspective";
        
        public const string TAUXHORAIRE = "TauxHoraire";
        
        public const string COMMANDEACHAT = "CommandeAchat";
        
        public const string COMMANDEVENTE = "CommandeVente";
        
        public const string LIVRAISONACHAT = "LivraisonAchat";
        
        public const string LIGNECOMMANDEACHAT = "LigneCommandeAchat";
        
        public const string LIGNECOMMANDEVENTE = "LigneCommandeVente";
        
        public const string LIGNELIVRAISONACHAT = "LigneLivraisonAchat";
        
        public const string JOURFERIE = "JourFerie";
        
        public const string GEOPOSITIONNEMENT = "GeoPositionnement";
        
        /// <summary>
        /// DEVIS and DEVISE differ only by a final letter, as do their values Devis and Devise, so
        /// check which one is meant when picking one by hand.
        /// </summary>
        public const string DEVIS = "Devis";

        public const string DEVISE = "Devise";

        public const string LIGNEDEVIS = "LigneDevis";

        public const string RESSOURCE = "Ressource";
        
        public const string FILTRE = "Filtre";
        
        public const string MESSAGERECU = "MessageRecu";
        
        public const string MESSAGE = "Message";
        
        public const string PIECEJOINTE = "PieceJointe";
        
        public const string PARAMETRE = "Parametre";
        
        public const string DETAILINVENTAIRE = "DetailInventaire";
        
        public const string OPERATIONMAINTENANCE = "OperationMaintenance";
        
        /// <summary>
        /// An abbreviation inside a value keeps its own casing, as OM in RelRessourceOM; the name
        /// upper-cases the whole value, giving RELRESSOURCEOM.
        /// </summary>
        public const string RELRESSOURCEOM = "RelRessourceOM";
        
        public const string RELRELEVECOMPTEUR = "RelReleveCompteur";
        
        /// <summary>
        /// Several values share a leading part, as Tache, TacheIntervention and TacheOperation, so
        /// a starts-with test would match more than one of them; compare whole values.
        /// </summary>
        public const string TACHEOPERATION = "TacheOperation";
        
        public const string FACTUREACHAT = "FactureAchat";
        
        public const string LIGNEFACTUREACHAT = "LigneFactureAchat";
        
        public const string COMPTEGENERAL = "CompteGeneral";
        
        public const string CONDITIONPAIEMENT = "ConditionPaiement";
        
        public const string FACTUREVENTE = "FactureVente";
        
        public const string LIGNEFACTUREVENTE = "LigneFactureVente";
        
        public const string LIVRAISONVENTE = "LivraisonVente";
        
        public const string RELSECTIONETABLISSEMENT = "RelSectionEtablissement";
        
        public const string LOG = "Log";
		
		public const string RELCOMPETENCE = "RelCompetence";
    }
}
