/*
 * Holds the fields of a DemandeIntervention as a WCF data contract derived from ModelBase, with
 * every property marked DataMember. It only stores values for DataContractSerializer. Identifier
 * strings carry a ModelDesc ShapeType such as CodeLibelle, Personne or ElementParc, while a series
 * of _Quand properties hold nullable timestamps with no paired _QuiId, unlike the order models.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace data
{
    /// <summary>
    /// Sturcture du modele DemandeIntervention
    /// </summary>
    [Serializable, DataContract]
    public class ModelDemandeIntervention : ModelBase
    {	// Les variables
        /// <summary>
        /// Numero is an Int32 here, not a string as on the order models, so an unset value is 0
        /// rather than null.
        /// </summary>
        [DataMember]
        public System.Int32 Numero { get; set; }
        [DataMember]
        public System.String CodeExterne { get; set; }
        [DataMember]
        public System.String DescriptifDemande { get; set; }
        [DataMember]
        public System.String Reponse { get; set; }
        [DataMember]
        public System.String CodeParc { get; set; }
        /// <summary>
        /// Defaults to 0, so a missing value and an explicit zero look the same once serialized.
        /// </summary>
        [DataMember]
        public System.Decimal ChargePrevu { get; set; }
        /// <summary>
        /// The four planned and actual dates are non-nullable and default to DateTime.MinValue
        /// (0001-01-01T00:00:00); no ordering between start and end is enforced in this class.
        /// </summary>
        [DataMember]
        public System.DateTime DebutReel { get; set; }
        [DataMember]
        public System.DateTime FinReel { get; set; }
        [DataMember]
        public System.DateTime DebutDemande { get; set; }
        [DataMember]
        public System.DateTime FinDemande { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String TypeMaintenanceId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String SousTypeMaintenanceId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String NatureTechniqueId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String SpecialiteId { get; set; }
        [DataMember]
        public System.String CommentaireInterne { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String PrioriteId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Statut")]
        public System.String StatutId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "SousStatut")]
        public System.String SousStatutId { get; set; }
        /// <summary>
        /// These _Quand properties are nullable, so each one stays null until set and is written as
        /// nil, separating "not reached" from a real date. There is no matching _QuiId for any of
        /// them.
        /// </summary>
        [DataMember]
        public System.Nullable<System.DateTime> DICREEE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DIENVOYEE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DIAVALIDER_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DIVALIDEE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DIPRISEENCOMPTE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DIREFUSEE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DIENCOURS_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DIABANDONNEE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DITERMINEE_Quand { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> DIHISTORISEE_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String AdresseId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "ElementParc")]
        public System.String ParcId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String DemandeurId { get; set; }
        /// <summary>
        /// Plain text with no ModelDesc tag, unlike DemandeurId and DestinataireId, so it holds a
        /// free value rather than an identifier of a declared kind.
        /// </summary>
        [DataMember]
        public System.String Interlocuteur { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String DestinataireId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "SectionBudgetaire")]
        public System.String SectionBudgetaireId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "ZoneAstreinte")]
        public System.String ZoneAstreinteId { get; set; }
        /// <summary>
        /// Defaults to false when absent from incoming data.
        /// </summary>
        [DataMember]
        public System.Boolean AlerteArret { get; set; }
        /// <summary>
        /// A decimal defaulting to 0, so an unset value cannot be told apart from a stored 0.
        /// </summary>
        [DataMember]
        public System.Decimal NoteSatisfaction { get; set; }
        [DataMember]
        public System.String RefExterne { get; set; }
        /// <summary>
        /// Non-nullable; unset means DateTime.MinValue.
        /// </summary>
        [DataMember]
        public System.DateTime DateTransfert { get; set; }
    }
}
