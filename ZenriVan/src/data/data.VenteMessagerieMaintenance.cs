/*
 * Declares flat, serializable data models for sales order lines, quote lines, general accounts,
 * payment terms, holidays, geolocation, messaging, attachments and maintenance operations with
 * their triggers, resources, tasks and causal analysis. Each class derives from ModelBase and
 * holds only auto-properties, with no behaviour, so nothing here computes, validates or links
 * values. Records refer to one another through string properties whose names end in Id, and every
 * one of those carries a ModelDesc tag naming a ShapeType. Several classes hold an id tagged with
 * their own shape, which lets one record point at another record of the same kind.
 */
using System;

namespace data
{
    /// <summary>
    /// Serializable opts the class in to field-based runtime serialization, while DataContract puts
    /// DataContractSerializer in opt-in mode, where only DataMember members are written. No Name is
    /// given, so the contract name comes from the class name. Renaming a class or a member
    /// therefore changes the serialized shape that peers must match.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelLigneCommandeVente : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public string Numero { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Designation { get; set; }

        /// <summary>
        /// Quantities and amounts are decimal, so an unset value reads as 0, not as missing.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal QuantiteAchatVente { get; set; }

        /// <summary>
        /// ModelDesc names the shape type for this id, here Article. The property itself is still a
        /// plain string, and nothing in this class checks that it matches a real record.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Article")]
        public string ArticleId { get; set; }

        /// <summary>
        /// Each Imputation… id carries its own shape tag: Intervention, Etablissement, Personne,
        /// ElementParc, SectionBudgetaire, CompteGeneral. So a line can carry several imputations
        /// at once, and all of them are independent.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Intervention")]
        public string ImputationInterventionId { get; set; }

        /// <summary>
        /// EnteteId is tagged CommandeVente, which ties this line to an order record by id only.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CommandeVente")]
        public string EnteteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Etablissement")]
        public string ImputationEtablissementId { get; set; }

        /// <summary>
        /// Several ids here share the CodeLibelle shape (type, analytic axis, market segment). The
        /// tag alone does not tell them apart, only the property name does.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeAchatVenteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="UniteGestion")]
        public string UniteAchatVenteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string RefExterne { get; set; }

        /// <summary>
        /// DateTime is a non-nullable struct, so an unset date reads as DateTime.MinValue rather
        /// than null. Code that tests for "no date" has to compare against that value.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public DateTime DateTransfert { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Magasin")]
        public string MagasinId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string ReferenceFabricant { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string ReferenceFournisseur { get; set; }

        /// <summary>
        /// PrixUnitaire, Montant and Remise are stored as set. Nothing in this class derives
        /// Montant from PrixUnitaire, QuantiteAchatVente or Remise, so changing one leaves the
        /// others as they were.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal PrixUnitaire { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Devise")]
        public string DeviseId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Montant { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Remise { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Personne")]
        public string ImputationPersonneId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime DateLivraisonPrevue { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="ElementParc")]
        public string ImputationParcId { get; set; }

        /// <summary>
        /// CodeImputationParc is a plain string kept next to ImputationParcId. No code here keeps
        /// the two in step.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string CodeImputationParc { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="SectionBudgetaire")]
        public string ImputationSectionBudgetaireId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Contrat")]
        public string ContratId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string ImputationAxeAnalytiqueId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Etablissement")]
        public string ImputationSocieteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CompteGeneral")]
        public string ImputationCompteGeneralId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string SegmentMarcheId { get; set; }

        /// <summary>
        /// An int with no default, so an unset position reads as 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int NumeroOrdre { get; set; }
    }

    /// <summary>
    /// ModelCompteGeneral has two CodeLibelle ids, for account type and heading, plus an
    /// Etablissement id for the company.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelCompteGeneral : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Etablissement")]
        public string SocieteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeCompteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string RubriqueId { get; set; }

        /// <summary>
        /// This property has no DataMember attribute, so DataContractSerializer leaves it out of
        /// the payload and a deserialized instance holds 0. Formatters that use Serializable still
        /// write its compiler-generated backing field.
        /// </summary>
        public decimal TauxTva { get; set; }
    }

    /// <summary>
    /// ModelConditionPaiement holds the raw terms only, with no due-date calculation. Quantite,
    /// LeCombien, FinDeMois and UniteCalendaireId are separate values that some other code must
    /// combine.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelConditionPaiement : ModelBase
    {
        /// <summary>
        /// A bool that defaults to false when unset or absent from the payload.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool FinDeMois { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Quantite { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int LeCombien { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Note { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string UniteCalendaireId { get; set; }
    }

    /// <summary>
    /// ModelJourFerie pairs one date with a site id tagged Etablissement.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelJourFerie : ModelBase
    {
        /// <summary>
        /// Jour is a full DateTime, and nothing here strips the time part. Two entries for the same
        /// day with different times therefore compare unequal.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public DateTime Jour { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Etablissement")]
        public string SiteId { get; set; }
    }

    /// <summary>
    /// ModelGeoPositionnement records one position sample. Decimal coordinates are stored exactly
    /// as assigned, with no range check, so a latitude of 200 is accepted here.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelGeoPositionnement : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public string Note { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Longitude { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Latitude { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Altitude { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime DateHeure { get; set; }

        /// <summary>
        /// MesureFaite defaults to false. A sample built without setting it therefore looks
        /// unmeasured even when coordinates are present.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool MesureFaite { get; set; }

        /// <summary>
        /// Origine and CodeParc are free strings with no shape tag, unlike ParcId below.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Origine { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string CodeParc { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Personne")]
        public string PersonneId { get; set; }

        /// <summary>
        /// A sample can carry Personne, Intervention, DemandeIntervention and ElementParc ids
        /// together. None of them is required, and each is null when unset.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Intervention")]
        public string InterventionId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypePositionId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="DemandeIntervention")]
        public string DemandeInterventionId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="ElementParc")]
        public string ParcId { get; set; }
    }

    /// <summary>
    /// ModelLigneDevis is a quote line. MereId is tagged with this same shape, so a line can point
    /// at a parent line. Niveau stores a depth value, but nothing here checks it against the chain
    /// of MereId links.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelLigneDevis : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public string Designation { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Numero { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int NumeroOrdre { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Niveau { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string CodeImputationParc { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="ElementParc")]
        public string ImputationParcId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeAchatVenteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeLigneId { get; set; }

        /// <summary>
        /// Montant, PrixUnitaire and their …Devise counterparts are stored side by side with
        /// TauxDevise. No conversion runs here, so setting PrixUnitaire leaves PrixUnitaireDevise
        /// unchanged. For example, with TauxDevise 1.2, PrixUnitaire 10 and PrixUnitaireDevise 0
        /// stay as they are.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal Montant { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal MontantDevise { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="UniteGestion")]
        public string UniteAchatVenteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal PrixUnitaire { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal PrixUnitaireDevise { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal QuantiteAchatVente { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Remise { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal TauxDevise { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Devise")]
        public string DeviseId { get; set; }

        /// <summary>
        /// EnteteId is tagged Devis and links the line to its quote header by id.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Devis")]
        public string EnteteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Article")]
        public string ArticleId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Contrat")]
        public string ContratId { get; set; }

        /// <summary>
        /// Delai is an int with no unit attached in this class. An unset value reads as 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int Delai { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string NoteCalculPrix { get; set; }

        /// <summary>
        /// StatutId and SousStatutId use separate shapes, Statut and SousStatut. Nothing here
        /// enforces that the sub-status belongs to the status.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Statut")]
        public string StatutId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="SousStatut")]
        public string SousStatutId { get; set; }

        /// <summary>
        /// Tagged LigneDevis, the same shape as the containing class, which is what makes the
        /// parent–child structure possible.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="LigneDevis")]
        public string MereId { get; set; }
    }

    /// <summary>
    /// ModelRelArticleEtablissement stores per-article, per-establishment purchase terms: price,
    /// discount, packaging quantity, lead time and validity.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelRelArticleEtablissement : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public string Designation { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string ReferenceFournisseur { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal QuantiteDeConditionnement { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal PrixUnitaire { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Remise { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="UniteGestion")]
        public string UniteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Article")]
        public string ArticleId { get; set; }

        /// <summary>
        /// ClientId and FournisseurId are both tagged Etablissement. Only the property name
        /// distinguishes the client role from the supplier role.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Etablissement")]
        public string ClientId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Etablissement")]
        public string FournisseurId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Delai { get; set; }

        /// <summary>
        /// Both dates default to DateTime.MinValue when unset, so an unset DateValidite is earlier
        /// than any real date.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public DateTime DateValidite { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime DateMajPrix { get; set; }

        /// <summary>
        /// A per-row flag. Nothing here limits how many rows for one article have it set.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool FournisseurPreferentiel { get; set; }
    }

    /// <summary>
    /// ModelRessource adds only a code and a note on top of ModelBase.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelRessource : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public string Code { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Note { get; set; }
    }

    /// <summary>
    /// ModelMessage holds the message content and sender. Recipients, read state and attachments
    /// live in separate classes that point back here through MessageId.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelMessage : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public string Objet { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Corps { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Personne")]
        public string EmetteurId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeMessageId { get; set; }

        /// <summary>
        /// Envoye and DateEnvoiReception are independent. A message can be flagged sent while its
        /// date is still DateTime.MinValue.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool Envoye { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime DateEnvoiReception { get; set; }
    }

    /// <summary>
    /// One row per recipient and message. Lu tracks read state for that recipient only, and
    /// defaults to false.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelMessageRecu : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public bool Lu { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Personne")]
        public string DestinataireId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Message")]
        public string MessageId { get; set; }
    }

    /// <summary>
    /// ModelPieceJointe holds an attachment's file name and raw content, linked to a message by
    /// MessageId.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelPieceJointe : ModelBase
    {
        /// <summary>
        /// Entite, Identifiant and Shapetype are plain values without a ModelDesc tag, so any
        /// reference they carry is held as data, not as a typed id.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool Entite { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Identifiant { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Shapetype { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string NomFichier { get; set; }

        /// <summary>
        /// The array reference is held as assigned and is null when unset. DataContractSerializer
        /// writes a byte[] as base64 text, so large files grow by about a third in XML payloads.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public byte[] Data { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Message")]
        public string MessageId { get; set; }
    }

    /// <summary>
    /// ModelRelDestinataireMessage stores both a free AdresseMail string and a PersonneId. Either
    /// can be set without the other, and nothing here keeps them consistent.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelRelDestinataireMessage : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public string AdresseMail { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Personne")]
        public string PersonneId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Message")]
        public string MessageId { get; set; }
    }

    /// <summary>
    /// ModelOperationMaintenance describes a maintenance operation: scheduling flags, planned cost,
    /// stop duration, descriptions, and a long set of classification ids. MereId is tagged with
    /// this same shape, so an operation can point at a parent operation.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelOperationMaintenance : ModelBase
    {
        /// <summary>
        /// ArretNecessaire and DureeArret are stored separately. A DureeArret above 0 with
        /// ArretNecessaire false is not rejected here.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool ArretNecessaire { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Code { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string CodeParc { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal CoutPrevu { get; set; }

        /// <summary>
        /// DateDeBase and DateDerniereReal default to DateTime.MinValue, which any date arithmetic
        /// elsewhere sees as a real, very early date.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public DateTime DateDeBase { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime DateDerniereReal { get; set; }

        /// <summary>
        /// Declenchement and Recalage are bare flags. Their trigger rules are held in
        /// ModelConditionDeDeclenchement records whose CibleId points at this operation.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool Declenchement { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Recalage { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string DescriptifCompteRendu { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string DescriptifDemande { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal DureeArret { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool QrCodeObligatoire { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int NumeroOrdre { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Etablissement")]
        public string AdresseId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string AxeAnalytiqueId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Etablissement")]
        public string CentreProfitId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Contrat")]
        public string ContratId { get; set; }

        /// <summary>
        /// CouleurId is tagged CouleurPlanning, a shape also used by ModelRelRessourceOM.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CouleurPlanning")]
        public string CouleurId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="ElementParc")]
        public string ElementParcId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string NatureTechniqueId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string NiveauMaintenanceId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string PrioriteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Personne")]
        public string ResponsableId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="SectionBudgetaire")]
        public string SectionBudgetaireId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string SousTypeMaintenanceId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string SpecialiteId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeInterventionId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeMaintenanceId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="OperationMaintenance")]
        public string MereId { get; set; }
    }

    /// <summary>
    /// ModelConditionDeDeclenchement stores one trigger rule for a maintenance operation, named by
    /// CibleId. It can combine calendar periodicity, counter periodicity and bounds, weekday and
    /// month masks, and a day of month. ConditionModeleId is tagged with this same shape, so a
    /// condition can refer to another condition.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelConditionDeDeclenchement : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public bool BaseEnCombientieme { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool BaseEnSemaine { get; set; }

        /// <summary>
        /// BorneMin and BorneMax are stored independently. BorneMin 10 with BorneMax 5 is accepted
        /// here, and nothing orders them.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal BorneMax { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal BorneMin { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool DeclenchementSurOff { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool FrequenceMini { get; set; }

        /// <summary>
        /// JourDuMois is an unchecked int. It defaults to 0, and values such as 31 or 45 are stored
        /// as given.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int JourDuMois { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int PeriodiciteCalendaire { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int PeriodiciteCompteur { get; set; }

        /// <summary>
        /// Seven weekday flags, Dimanche through Samedi, follow. Each defaults to false, so a fresh
        /// condition selects no day.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool Dimanche { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Lundi { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Mardi { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Mercredi { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Jeudi { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Vendredi { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Samedi { get; set; }

        /// <summary>
        /// Twelve month flags, Janvier through Decembre, follow. As with the weekdays, all start
        /// false.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool Janvier { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Fevrier { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Mars { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Avril { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Mai { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Juin { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Juillet { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Aout { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Septembre { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Octobre { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Novembre { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Decembre { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="OperationMaintenance")]
        public string CibleId { get; set; }

        /// <summary>
        /// CombientiemeId, JourDeSemaineId and MoisId are CodeLibelle ids held next to the bool
        /// masks. Both forms are stored, and nothing here derives one from the other.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string CombientiemeId { get; set; }

        /// <summary>
        /// CompteurMesureId is tagged CompteurMesure, a shape ModelTacheOperation also uses.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CompteurMesure")]
        public string CompteurMesureId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="ConditionDeDeclenchement")]
        public string ConditionModeleId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string JourDeSemaineId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string MoisId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeConditionDeclenchementId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string UniteCalendaireId { get; set; }
    }

    /// <summary>
    /// ModelRelRessourceOM links a resource, an article, or a person to a maintenance operation
    /// through OperationId. RessourceOMModeleId is tagged with this same shape.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelRelRessourceOM : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        public bool AConsommer { get; set; }

        /// <summary>
        /// FigeeDate and FigeePersonne are independent flags, both false by default.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool FigeeDate { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool FigeePersonne { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Heure { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int NumeroOrdre { get; set; }

        /// <summary>
        /// QuantiteUniteGestion and QuantiteUniteNormalisee are stored separately, each next to its
        /// own unit id. No conversion runs here, so setting one does not update the other.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal QuantiteUniteGestion { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal QuantiteUniteNormalisee { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string RefExterne { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string RefExterneArticle { get; set; }

        /// <summary>
        /// Heure and Translation are ints with no unit given in this class. Both read 0 when unset.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int Translation { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Article")]
        public string ArticleId { get; set; }

        /// <summary>
        /// ArticleMagasinId is tagged RelQteArticleMagasin, while MagasinId and ArticleId are
        /// separate ids. Nothing here checks that they agree.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="RelQteArticleMagasin")]
        public string ArticleMagasinId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CouleurPlanning")]
        public string CouleurId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="EtatPointage")]
        public string EtatId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Personne")]
        public string IntervenantId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Magasin")]
        public string MagasinId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="OperationMaintenance")]
        public string OperationId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Ressource")]
        public string RessourceId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="RelRessourceOM")]
        public string RessourceOMModeleId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string ServiceEquipeId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeRessourceOMId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="UniteGestion")]
        public string UniteGestionId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string UniteNormaliseeId { get; set; }
    }

    /// <summary>
    /// ModelTacheOperation attaches a task to a maintenance operation through OperationId. It can
    /// also reference a counter and a property description, and TacheModeleId is tagged with this
    /// same shape.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelTacheOperation : ModelBase
    {
        /// <summary>
        /// Administratitve is a plain flag and defaults to false.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool Administratitve { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime DateTransfert { get; set; }

        /// <summary>
        /// Duree is a decimal and LongueurPeriode is an int. Neither carries a unit here.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal Duree { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int LongueurPeriode { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Note { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int NumeroOrdre { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string RefExterne { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CompteurMesure")]
        public string CompteurMesureId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="OperationMaintenance")]
        public string OperationId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="ProprieteDesc")]
        public string ProprieteDescId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Tache")]
        public string TacheId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="TacheOperation")]
        public string TacheModeleId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string TypeTacheId { get; set; }
    }

    /// <summary>
    /// ModelRelAnalyseCausale records one symptom, cause and remedy triple, each a CodeLibelle id.
    /// It can be attached to a demande d'intervention, an intervention, or both. Every field is
    /// optional at this level, so a row with all ids null is representable.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ModelRelAnalyseCausale : ModelBase
    {
        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="DemandeIntervention")]
        public string DemandeInterventionId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="Intervention")]
        public string InterventionId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string SymptomeId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string CauseId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ModelDesc(ShapeType="CodeLibelle")]
        public string RemedeId { get; set; }
    }
} // end of namespace data
