using System;

namespace data { 
///<summary>
/// Classe métier Document
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelDocument : ModelBase  {


	///<summary>
	/// Note
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Note { get; set; }


	///<summary>
	/// Indice
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Indice { get; set; }


	///<summary>
	/// Url
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Url { get; set; }


	///<summary>
	/// DateMaJ
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateMaJ { get; set; }


	///<summary>
	/// Libellé type de document
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string TypeDocumentId { get; set; }

} // Fin de la classe métier Document


///<summary>
/// Classe métier HistoriqueTrace
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelHistoryTrace : ModelBase  {


	///<summary>
	/// Table
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Shapetype { get; set; }


	///<summary>
	/// Identifiant
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Identifiant { get; set; }


	///<summary>
	/// Type action
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string TypeAction { get; set; }


	///<summary>
	/// Date
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateAction { get; set; }


	///<summary>
	/// Motif Modification
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string MotifModification { get; set; }


	///<summary>
	/// Machine
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Machine { get; set; }


	///<summary>
	/// CodeUtilisateur
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string CodeUtilisateur { get; set; }

} // Fin de la classe métier HistoriqueTrace


///<summary>
/// Classe métier Parc
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelElementParc : ModelBase  {


	///<summary>
	/// Appellation
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Appellation { get; set; }


	///<summary>
	/// Note
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Note { get; set; }


	///<summary>
	/// Note modèle
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string NoteModele { get; set; }


	///<summary>
	/// Type d'élément de parc
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string TypeElementParcId { get; set; }


	///<summary>
	/// Technicien préferentiel
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool TechPreferentiel { get; set; }


	///<summary>
	/// Article
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Article")]
	public string ArticleId { get; set; }


	///<summary>
	/// Element de parc modèle approvisionné (NE PAS UTILISER, niveau 1)
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string ElementParcModeleId { get; set; }


	///<summary>
	/// Sur technicien préférentiel
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool SurTechPreferentiel { get; set; }


	///<summary>
	/// Code Interne
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string CodeParc { get; set; }


	///<summary>
	/// Site
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string AdresseId { get; set; }


	///<summary>
	/// Magasin
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Magasin")]
	public string MagasinId { get; set; }


	///<summary>
	/// Niveau (NE PAS UTILISER)
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int Niveau { get; set; }


	///<summary>
	/// Ordonnancement fils
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string OrdonnancementFilsId { get; set; }


	///<summary>
	/// Criticité
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string CriticiteId { get; set; }


	///<summary>
	/// Etat inventaire
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string EtatInventaireId { get; set; }


	///<summary>
	/// Centre de profit
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string CentreProfitId { get; set; }


	///<summary>
	/// Contrat de maintenance
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Contrat")]
	public string ContratMaintenanceId { get; set; }


	///<summary>
	/// Personne responsable
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Personne")]
	public string PersonneResponsableId { get; set; }


	///<summary>
	/// Section budgétaire proposée
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="SectionBudgetaire")]
	public string SectionBudgetaireProposeeId { get; set; }


	///<summary>
	/// Taux du marché
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal TauxMarche { get; set; }


	///<summary>
	/// Date taux
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateTauxMarche { get; set; }


	///<summary>
	/// Parent
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="ElementParc")]
	public string PereId { get; set; }


	///<summary>
	/// Quantité Installée
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal QuantiteInstallee { get; set; }

	///<summary>
	/// nombre d'enfants
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int FilsCount { get; set; }


	///<summary>
	/// Avec image
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool AvecImage { get; set; }


	///<summary>
	/// Date de fin contrat
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateFinContrat { get; set; }


	///<summary>
	/// Date de fin garantie
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateFinGarantie { get; set; }


	///<summary>
	/// Date de mise en service
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateMiseEnService { get; set; }


	///<summary>
	/// Date de fin de service
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateFinDeService { get; set; }


	///<summary>
	/// Numéro d’ordre
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int NumeroOrdre { get; set; }


	///<summary>
	/// Numéro de série
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string NumeroSerie { get; set; }


	///<summary>
	/// Numéro immobilisation
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string NumeroImmo { get; set; }


	///<summary>
	/// Ref Externe
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string RefExterne { get; set; }


	///<summary>
	/// Réf fabricant
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string ReferenceFabricant { get; set; }


	///<summary>
	/// Fabricant
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string FabricantId { get; set; }


	///<summary>
	/// Fournisseur
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string FournisseurId { get; set; }


	///<summary>
	/// Image
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public byte[] Image { get; set; }


	///<summary>
	/// Image
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string ImagePath { get; set; }


	///<summary>
	/// Perspective Localisation
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="ElementPerspective")]
	public string PerspectiveLocalisationId { get; set; }


	///<summary>
	/// Perspective Famille
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="ElementPerspective")]
	public string PerspectiveFamilleId { get; set; }


	///<summary>
	/// Interdire la création de DI
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool InterdireSaisieDI { get; set; }


	///<summary>
	/// Interdire la création d'ITV
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool InterdireSaisieITV { get; set; }


	///<summary>
	/// Soumis à réglementation
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool SoumisAReglementation { get; set; }

	///<summary>
	/// Imputation directe autorisée
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int ImputationDirecteAutorisee { get; set; }

	/// <summary>
	/// Not a DataMember, so the serializer under DataContract leaves it out and it is rebuilt on
	/// the client each time it is read. Appellation and Libelle are joined with no separator before
	/// ToSearchString, so "Pompe" and "P12" give "PompeP12". A search term that spans both fields
	/// can therefore match, and a null part adds nothing to the concatenation.
	/// </summary>
	public string ToutesZones => DataContracts.ToSearchString(Appellation + Libelle);

} // Fin de la classe métier Parc


///<summary>
/// Classe métier ElementPaye
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelElementPaye : ModelBase  {


	///<summary>
	/// Montant forfaitaire pour les élements de paye
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantForfaitaire { get; set; }


	///<summary>
	/// Montant plafond pour les élements de paye
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantPlafond { get; set; }


	///<summary>
	/// Intervention_obligatoire
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool InterventionObligatoire { get; set; }


	///<summary>
	/// Mode de saisie du montant
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string ModeSaisieMontantId { get; set; }


	///<summary>
	/// type d'element de paye
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string TypeElementPayeId { get; set; }


	///<summary>
	/// Type d'achat/vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string TypeAchatVenteId { get; set; }

} // Fin de la classe métier ElementPaye


///<summary>
/// Classe métier Etablissement
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelEtablissement : ModelBase  {


	///<summary>
	/// Code externe
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Code { get; set; }


	///<summary>
	/// Nom
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Nom { get; set; }


	///<summary>
	/// Note
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Note { get; set; }


	///<summary>
	/// Note sécurisée
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string NoteSecurise { get; set; }


	///<summary>
	/// Adresse ligne 1
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Adresse1 { get; set; }


	///<summary>
	/// Adresse ligne 2
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Adresse2 { get; set; }


	///<summary>
	/// Adresse ligne 3
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Adresse3 { get; set; }


	///<summary>
	/// Code postal
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string CodePostal { get; set; }


	///<summary>
	/// Ville
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Ville { get; set; }


	///<summary>
	/// Pays
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string PaysId { get; set; }


	///<summary>
	/// Téléphone 1
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Telephone { get; set; }


	///<summary>
	/// Téléphone fax
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Fax { get; set; }


	///<summary>
	/// Latitude
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal Latitude { get; set; }


	///<summary>
	/// Longitude
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal Longitude { get; set; }


	///<summary>
	/// Qualité du géocodage
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int QualiteGeocodage { get; set; }


	///<summary>
	/// Stock d'heures
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal QteStockHeuresTeleAssistance { get; set; }


	///<summary>
	/// Client affilié
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string EtablissementClientId { get; set; }


	///<summary>
	/// Adresse de livraison/Intervention
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool AdresseLivraisonIntervention { get; set; }


	///<summary>
	/// Adresse de facturation
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool AdresseFacturation { get; set; }


	///<summary>
	/// Client
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Client { get; set; }


	///<summary>
	/// Fournisseur
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Fournisseur { get; set; }


	///<summary>
	/// Fabricant
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Fabricant { get; set; }


	///<summary>
	/// Site
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Site { get; set; }


	///<summary>
	/// Société
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Societe { get; set; }


	///<summary>
	/// Contrôle réparable
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool ControleReparable { get; set; }


	///<summary>
	/// Logo
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public byte[] Logo { get; set; }


	/// <summary>
	/// Identifier of the Article used for labour, typed through ModelDesc as an Article reference.
	/// The property name is the DataMember name on the wire, so renaming it breaks exchange with
	/// peers that still use the old contract.
	/// </summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Article")]
	public string ArticleMainOeuvreId { get; set; }


	///<summary>
	/// Société
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string EtablissementSocieteId { get; set; }


	///<summary>
	/// Etablissement principal
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string EtablissementPrincipalId { get; set; }


	///<summary>
	/// Etablissement groupe
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string EtablissementGroupeId { get; set; }


	///<summary>
	/// Adresse de dacturation client
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string AdresseFacturationClientId { get; set; }


	///<summary>
	/// Imputation directe de section autorisée
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int ImputDirecteSectionAutorisee { get; set; }


	///<summary>
	/// Autorisation de facturation en Article stocké
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int ADIArticleStockeAutorise { get; set; }


	///<summary>
	/// Effectif
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int Effectif { get; set; }


	///<summary>
	/// Imputation directe de parc autorisée
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int ImputationDirecteParcAutorisee { get; set; }


	///<summary>
	/// Capital social
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal CapitalSocial { get; set; }


	///<summary>
	/// Numéro d'établissement
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string NumeroEtablissement { get; set; }


	///<summary>
	/// Numéro de TVA intracommunautaire
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string NumeroIntraComm { get; set; }


	///<summary>
	/// Numéro de Siren
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string NumeroSociete { get; set; }


	///<summary>
	/// Code NAF
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string CodeNAFId { get; set; }


	///<summary>
	/// Ref Externe
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string RefExterne { get; set; }


	///<summary>
	/// Condition de paiement achat
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="ConditionPaiement")]
	public string ConditionsPaiementAchatId { get; set; }


	///<summary>
	/// Condition de paiement vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="ConditionPaiement")]
	public string ConditionsPaiementClientId { get; set; }


	///<summary>
	/// Condition de paiement fournisseur
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="ConditionPaiement")]
	public string ConditionsPaiementFourId { get; set; }


	///<summary>
	/// Condition de paiement par défaut
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="ConditionPaiement")]
	public string ConditionsPaiementGestId { get; set; }


	///<summary>
	/// Mode de règlement en achat
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string ModeReglementAchatId { get; set; }


	///<summary>
	/// Mode de règlement en vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string ModeReglementClientId { get; set; }


	///<summary>
	/// Mode de règlement en Fournisseur
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string ModeReglementFournisseurId { get; set; }


	///<summary>
	/// Mode de règlement en Gestionnaire
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string ModeReglementGestionnaireId { get; set; }


	///<summary>
	/// Section budgétaire de régularisation
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="SectionBudgetaire")]
	public string SectionBudgetaireRegulId { get; set; }


	///<summary>
	/// Devise du Fournisseur
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string DeviseFournisseurId { get; set; }

} // Fin de la classe métier Etablissement


///<summary>
/// Classe métier EtatPointage
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelEtatPointage : ModelBase  {


	///<summary>
	///valeur
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Code { get; set; }


	///<summary>
	/// Note
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Note { get; set; }

} // Fin de la classe métier EtatPointage


///<summary>
/// Classe métier Fichier
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelFichier : ModelBase  {


	///<summary>
	/// Nom
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Nom { get; set; }


	///<summary>
	/// Chemin
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Chemin { get; set; }


	///<summary>
	/// Note
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Note { get; set; }


	///<summary>
	/// Embarqué
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool EnBase { get; set; }

} // Fin de la classe métier Fichier


///<summary>
/// Classe métier Facture
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelFactureAchat : ModelBase  {


	///<summary>
	/// Numéro de facture
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string NumeroFacture { get; set; }


	/// <summary>
	/// Status of the purchase invoice, held as the identifier of a Statut record rather than as a
	/// label. Being a DataMember, its name is part of the serialized contract shared by client and
	/// server and must match on both sides.
	/// </summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Statut")]
	public string StatutId { get; set; }


	///<summary>
	/// Date de la facture
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateFacture { get; set; }


	///<summary>
	/// Date comptable
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateComptable { get; set; }


	///<summary>
	/// Date d'échéance
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateEcheance { get; set; }


	///<summary>
	/// Devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Devise")]
	public string DeviseId { get; set; }


	///<summary>
	/// Montant HT
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantHT { get; set; }


	///<summary>
	/// Montant TTC
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantTTC { get; set; }


	///<summary>
	/// Note
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Note { get; set; }


	///<summary>
	/// Avoir
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Avoir { get; set; }


	///<summary>
	/// Mode de règlement
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string ModeReglementId { get; set; }


	///<summary>
	/// Imput par Société
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string ImputationSocieteId { get; set; }


	///<summary>
	/// Ref Externe
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string RefExterne { get; set; }


	///<summary>
	/// Date de transfert
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateTransfert { get; set; }

} // Fin de la classe métier Facture


///<summary>
/// Classe métier LigneFacture
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelLigneFactureAchat : ModelBase  {


	///<summary>
	/// Facture
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="FactureAchat")]
	public string EnteteId { get; set; }


	///<summary>
	/// Article
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Article")]
	public string ArticleId { get; set; }


	///<summary>
	/// Magasin destockage
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Magasin")]
	public string MagasinId { get; set; }


	///<summary>
	/// Type d'achat/vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string TypeAchatVenteId { get; set; }


	///<summary>
	/// Date achat/vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateAchatVente { get; set; }


	///<summary>
	/// Réf Fabricant
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string ReferenceFabricant { get; set; }


	///<summary>
	/// Réf Fournisseur
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string ReferenceFournisseur { get; set; }


	///<summary>
	/// Qté achat/vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal QuantiteAchatVente { get; set; }


	///<summary>
	/// Unité achat/vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string UniteAchatVenteId { get; set; }


	///<summary>
	/// Vu en unité de stock
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool VuEnUniteDeStock { get; set; }


	///<summary>
	/// Unité de stock
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string UniteStockId { get; set; }


	///<summary>
	/// PU devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal PrixUnitaireDevise { get; set; }


	///<summary>
	/// PU
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal PrixUnitaire { get; set; }


	///<summary>
	/// Devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Devise")]
	public string DeviseId { get; set; }


	///<summary>
	/// Taux devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal TauxDevise { get; set; }


	///<summary>
	/// Montant devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantDevise { get; set; }


	///<summary>
	/// Montant
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal Montant { get; set; }


	///<summary>
	/// Remise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal Remise { get; set; }


	///<summary>
	/// Imput par Personne
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Personne")]
	public string ImputationPersonneId { get; set; }


	///<summary>
	/// Acompte
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Acompte { get; set; }


	///<summary>
	/// TVA devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantTvaDevise { get; set; }


	///<summary>
	/// TVA
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantTva { get; set; }


	///<summary>
	/// Avoir devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantAvoiriseDevise { get; set; }


	///<summary>
	/// A ventiler
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool AVentiler { get; set; }


	///<summary>
	/// Facture de ventilation/avoir
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="FactureAchat")]
	public string FactureDeVentilationId { get; set; }


	///<summary>
	/// Erreur fournisseur
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool ErreurFournisseur { get; set; }


	///<summary>
	/// Imput par Intervention
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Intervention")]
	public string ImputationInterventionId { get; set; }


	///<summary>
	/// Imput par Parc
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="ElementParc")]
	public string ImputationParcId { get; set; }


	///<summary>
	/// Imput par SectionBudgetaire
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="SectionBudgetaire")]
	public string ImputationSectionBudgetaireId { get; set; }


	///<summary>
	/// Axe analytique imputé
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string AxeAnalytiqueId { get; set; }


	///<summary>
	/// Imput par Société
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string ImputationSocieteId { get; set; }


	///<summary>
	/// Imput par Etablissement
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string ImputationEtablissementId { get; set; }


	///<summary>
	/// Compte d'imputation généraire
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CompteGeneral")]
	public string ImputationCompteGeneralId { get; set; }


	///<summary>
	/// Compte de TVA
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CompteGeneral")]
	public string CompteTvaId { get; set; }


	///<summary>
	/// Désignation
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Designation { get; set; }


	///<summary>
	/// Ref Externe
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string RefExterne { get; set; }


	///<summary>
	/// Date de transfert
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateTransfert { get; set; }


	///<summary>
	/// Commande
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CommandeAchat")]
	public string CommandeId { get; set; }


	///<summary>
	/// LigneCommande
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="LigneCommandeAchat")]
	public string LigneCommandeId { get; set; }


	///<summary>
	/// LivraisonAchat
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="LivraisonAchat")]
	public string LivraisonId { get; set; }


	///<summary>
	/// LigneLivraisonAchat
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="LigneLivraisonAchat")]
	public string LigneLivraisonId { get; set; }
} // Fin de la classe métier LigneFacture


///<summary>
/// Classe métier Facture
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelFactureVente : ModelBase  {


	///<summary>
	/// Numéro de facture
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string NumeroFacture { get; set; }


	/// <summary>
	/// Status of the sales invoice, held as the identifier of a Statut record as on the purchase
	/// side. Its name is part of the serialized contract, so it must stay identical between client
	/// and server.
	/// </summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Statut")]
	public string StatutId { get; set; }


	///<summary>
	/// Date de la facture
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateFacture { get; set; }


	///<summary>
	/// Date d'échéance
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateEcheance { get; set; }


	///<summary>
	/// Devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Devise")]
	public string DeviseId { get; set; }


	///<summary>
	/// Montant HT
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantHT { get; set; }


	///<summary>
	/// Montant TTC
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantTTC { get; set; }


	///<summary>
	/// Note
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Note { get; set; }


	///<summary>
	/// Avoir
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Avoir { get; set; }


	///<summary>
	/// Mode de règlement
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string ModeReglementId { get; set; }


	///<summary>
	/// Client
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string ClientId { get; set; }


	///<summary>
	/// Ref Externe
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string RefExterne { get; set; }


	///<summary>
	/// Date de transfert
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateTransfert { get; set; }
} // Fin de la classe métier Facture


///<summary>
/// Classe métier LigneFacture
///</summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class ModelLigneFactureVente : ModelBase  {


	///<summary>
	/// Facture
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="FactureVente")]
	public string EnteteId { get; set; }


	///<summary>
	/// Article
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Article")]
	public string ArticleId { get; set; }


	///<summary>
	/// Magasin destockage
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Magasin")]
	public string MagasinId { get; set; }


	///<summary>
	/// Type d'achat/vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string TypeAchatVenteId { get; set; }


	///<summary>
	/// Date achat/vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateAchatVente { get; set; }


	///<summary>
	/// Réf Fabricant
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string ReferenceFabricant { get; set; }


	///<summary>
	/// Réf Fournisseur
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string ReferenceFournisseur { get; set; }


	///<summary>
	/// Qté achat/vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal QuantiteAchatVente { get; set; }


	///<summary>
	/// Unité achat/vente
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string UniteAchatVenteId { get; set; }


	///<summary>
	/// Vu en unité de stock
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool VuEnUniteDeStock { get; set; }


	///<summary>
	/// Unité de stock
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string UniteStockId { get; set; }


	///<summary>
	/// PU devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal PrixUnitaireDevise { get; set; }


	///<summary>
	/// PU
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal PrixUnitaire { get; set; }


	///<summary>
	/// Devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Devise")]
	public string DeviseId { get; set; }


	///<summary>
	/// Taux devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal TauxDevise { get; set; }


	///<summary>
	/// Montant devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantDevise { get; set; }


	///<summary>
	/// Montant
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal Montant { get; set; }


	///<summary>
	/// Remise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal Remise { get; set; }


	///<summary>
	/// Imput par Personne
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Personne")]
	public string ImputationPersonneId { get; set; }


	///<summary>
	/// Acompte
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Acompte { get; set; }


	///<summary>
	/// TVA devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantTvaDevise { get; set; }


	///<summary>
	/// TVA
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantTva { get; set; }


	///<summary>
	/// Avoir devise
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public decimal MontantAvoiriseDevise { get; set; }


	///<summary>
	/// A ventiler
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool AVentiler { get; set; }


	///<summary>
	/// Port
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public bool Port { get; set; }


	///<summary>
	/// Imput par Intervention
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Intervention")]
	public string ImputationInterventionId { get; set; }


	///<summary>
	/// Imput par Parc
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="ElementParc")]
	public string ImputationParcId { get; set; }


	///<summary>
	/// Imput par SectionBudgetaire
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="SectionBudgetaire")]
	public string ImputationSectionBudgetaireId { get; set; }


	///<summary>
	/// Axe analytique imputé
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string AxeAnalytiqueId { get; set; }


	///<summary>
	/// Imput par Société
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string ImputationSocieteId { get; set; }


	///<summary>
	/// Imput par Etablissement
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="Etablissement")]
	public string ImputationEtablissementId { get; set; }


	///<summary>
	/// Livraison
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="LivraisonVente")]
	public string LivraisonId { get; set; }


	///<summary>
	/// Segment de marche
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CodeLibelle")]
	public string SegmentMarcheId { get; set; }


	///<summary>
	/// Désignation
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string Designation { get; set; }


	///<summary>
	/// Compte d'imputation généraire
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CompteGeneral")]
	public string ImputationCompteGeneralId { get; set; }


	///<summary>
	/// Compte de TVA
	///</summary>
	[System.Runtime.Serialization.DataMember]
    [data.ModelDesc(ShapeType="CompteGeneral")]
	public string CompteTvaId { get; set; }


	///<summary>
	/// Ref Externe
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public string RefExterne { get; set; }


	///<summary>
	/// Date de transfert
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public DateTime DateTransfert { get; set; }


	///<summary>
	/// Numéro d'ordre
	///</summary>
	[System.Runtime.Serialization.DataMember]
	public int NumeroOrdre { get; set; }

} // Fin de la classe métier LigneFacture
}
