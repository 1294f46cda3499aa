/*
 * Holds a PropositionPreparation as a WCF data contract derived from ModelBase, with every
 * property serialized by DataContractSerializer. It stores a quantity with its unit, price fields,
 * and identifiers tagged with ModelDesc ShapeTypes, including both a supplier and a client
 * identifier of the Etablissement kind.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace data
{
    /// <summary>
    /// Sturcture du modele PropositionPreparation
    /// </summary>
    [Serializable, DataContract]
    public class ModelPropositionPreparation : ModelBase
    {	// Les variables
        [DataMember]
        public System.String Numero { get; set; }
        /// <summary>
        /// Non-nullable; unset means DateTime.MinValue (0001-01-01T00:00:00).
        /// </summary>
        [DataMember]
        public System.DateTime DateProposition { get; set; }
        /// <summary>
        /// The quantity is paired with UniteAchatVenteId below; the two are set separately, and a
        /// quantity without a unit is not rejected here.
        /// </summary>
        [DataMember]
        public System.Decimal QuantiteAchatVente { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "UniteGestion")]
        public System.String UniteAchatVenteId { get; set; }
        /// <summary>
        /// Montant, PrixUnitaire and Remise default to 0 and are not computed from one another.
        /// </summary>
        [DataMember]
        public System.Decimal Montant { get; set; }
        [DataMember]
        public System.Decimal PrixUnitaire { get; set; }
        [DataMember]
        public System.Decimal Remise { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Intervention")]
        public System.String ImputationInterventionId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Article")]
        public System.String ArticleId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Magasin")]
        public System.String MagasinId { get; set; }
        /// <summary>
        /// Both identifiers use the Etablissement ShapeType and are independent; either, both or
        /// neither may be set.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String FournisseurId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String ClientId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Statut")]
        public System.String StatutId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String TypePropositionId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String TypeAchatVenteId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Ressource")]
        public System.String RessourceId { get; set; }
    }
}
