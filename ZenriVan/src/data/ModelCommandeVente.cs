/*
 * Holds the fields of a CommandeVente as a WCF data contract on top of ModelBase, with every
 * property marked DataMember and therefore serialized by DataContractSerializer. There is no
 * logic: callers set the properties and the serializer carries them. Identifier strings are tagged
 * with a ModelDesc ShapeType naming their kind, and the _QuiId/_Quand pairs hold a Personne
 * identifier with a nullable timestamp.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace data
{
    /// <summary>
    /// Sturcture du modele CommandeVente
    /// </summary>
    [Serializable, DataContract]
    public class ModelCommandeVente : ModelBase
    {	// Les variables
        [DataMember]
        public System.String Numero { get; set; }
        [DataMember]
        public System.String Note { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Statut")]
        public System.String StatutId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "SousStatut")]
        public System.String SousStatutId { get; set; }
        [DataMember]
        public System.String RefExterne { get; set; }
        [DataMember]
        public System.Boolean ControleQualite { get; set; }
        [DataMember]
        public System.Boolean CommandeOuverte { get; set; }
        /// <summary>
        /// DateTime cannot be null, so an unset value is DateTime.MinValue (0001-01-01T00:00:00)
        /// and travels as that date; the same holds for the three dates that follow.
        /// </summary>
        [DataMember]
        public System.DateTime DateTransfert { get; set; }
        [DataMember]
        public System.DateTime DateLivraisonSouhaite { get; set; }
        [DataMember]
        public System.DateTime DateLivraisonPrevue { get; set; }
        [DataMember]
        public System.DateTime DateDerniereImpression { get; set; }
        [DataMember]
        public System.String CommentaireDebut { get; set; }
        [DataMember]
        public System.String CommentaireFin { get; set; }
        /// <summary>
        /// A free string next to Numero; nothing links or checks the two values against each other.
        /// </summary>
        [DataMember]
        public System.String NumeroCommandeClient { get; set; }
        /// <summary>
        /// Amounts default to 0 and are stored as given; the class never derives one from another.
        /// </summary>
        [DataMember]
        public System.Decimal Montant { get; set; }
        [DataMember]
        public System.Decimal MontantDevise { get; set; }
        [DataMember]
        public System.Decimal TauxDevise { get; set; }
        /// <summary>
        /// Four different Personne identifiers are kept on the order, each in its own property, so
        /// the same person can appear in several of them.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String ResponsableAffaireId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String InterlocuteurTechniqueId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String InterlocuteurAchatId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CommercialId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Devise")]
        public System.String DeviseId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String IncotermId { get; set; }
        /// <summary>
        /// The member name is ConditionsPaiementId here but ConditionPaiementId on
        /// ModelCommandeAchat; data contract element names follow property names, so the two
        /// classes expose differently named elements for the same ShapeType.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "ConditionPaiement")]
        public System.String ConditionsPaiementId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String SiteGestionnaireId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String AdresseLivraisonId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public System.String ClientId { get; set; }
        /// <summary>
        /// Each _QuiId/_Quand pair couples a Personne identifier with a nullable DateTime; a null
        /// _Quand is written as nil and stays distinct from any real date.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDVCREEE_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDVCREEE_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDVARE_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDVARE_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDVENCOUR_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDVENCOUR_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDVSM_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDVSM_Quand { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public System.String CMDVSR_QuiId { get; set; }
        [DataMember]
        public System.Nullable<System.DateTime> CMDVSR_Quand { get; set; }
    }
}
