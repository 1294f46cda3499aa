/*
 * Holds one header record as a data contract over ModelBase, with the same members as
 * ModelLivraisonAchat except FournisseurId, ReceptionneurId and the SOLDF pair. Its step pairs use
 * an LIVV prefix. Each pair joins a Personne-tagged QuiId with a nullable Quand, and the two
 * halves are set independently.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace data
{
    [DataContract]
    [Serializable]
    public class ModelLivraisonVente : ModelBase
    {
        [DataMember]
        public string Numero { get; set; }

        [DataMember]
        public string ReferenceBL { get; set; }

        /// <summary>
        /// DateLivraison is non-nullable, so an unset value is DateTime.MinValue. The nullable
        /// Quand timestamps below stay null instead.
        /// </summary>
        [DataMember]
        public DateTime DateLivraison { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Statut")]
        public string StatutId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "SousStatut")]
        public string SousStatutId { get; set; }

        [DataMember]
        public bool Retour { get; set; }

        [DataMember]
        public string RefExterne { get; set; }

        [DataMember]
        public DateTime DateTransfert { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Devise")]
        public string DeviseId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string SiteGestionnaireId { get; set; }

        /// <summary>
        /// As in ModelLivraisonAchat, Montant, MontantDevise and TauxDevise are stored values; none
        /// is derived from the others here.
        /// </summary>
        [DataMember]
        public decimal Montant { get; set; }

        [DataMember]
        public decimal MontantDevise { get; set; }

        [DataMember]
        public decimal TauxDevise { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string LIVVVALIDEE_QuiId { get; set; }

        [DataMember]
        public DateTime? LIVVVALIDEE_Quand { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string LIVVCREEE_QuiId { get; set; }

        [DataMember]
        public DateTime? LIVVCREEE_Quand { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string LIVVSOLDM_QuiId { get; set; }

        [DataMember]
        public DateTime? LIVVSOLDM_Quand { get; set; }

    }
}
