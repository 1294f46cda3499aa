/*
 * Holds one header record as a data contract over ModelBase. ModelLigneLivraisonAchat lines point
 * back to it through their EnteteId, while this class keeps no list of them. Status is split
 * across the StatutId and SousStatutId links. Four steps are each recorded as a pair: a
 * Personne-tagged QuiId and a nullable Quand timestamp sharing a LIVA-prefixed name.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace data
{
    [DataContract]
    [Serializable]
    public class ModelLivraisonAchat : ModelBase
    {
        [DataMember]
        public string Numero { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string FournisseurId { get; set; }

        [DataMember]
        public string ReferenceBL { get; set; }

        [DataMember]
        public DateTime DateLivraison { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string ReceptionneurId { get; set; }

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
        /// Montant, MontantDevise and TauxDevise sit side by side. No member computes one from the
        /// others, so changing one leaves the rest untouched.
        /// </summary>
        [DataMember]
        public decimal Montant { get; set; }

        [DataMember]
        public decimal MontantDevise { get; set; }

        [DataMember]
        public decimal TauxDevise { get; set; }

        /// <summary>
        /// The class does not tie QuiId to Quand, so either one can be set without the other. A
        /// null Quand means no time is recorded for that step.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string LIVAVALIDEE_QuiId { get; set; }

        [DataMember]
        public DateTime? LIVAVALIDEE_Quand { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string LIVACREEE_QuiId { get; set; }

        [DataMember]
        public DateTime? LIVACREEE_Quand { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string LIVASOLDM_QuiId { get; set; }

        [DataMember]
        public DateTime? LIVASOLDM_Quand { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string LIVASOLDF_QuiId { get; set; }

        [DataMember]
        public DateTime? LIVASOLDF_Quand { get; set; }

    }
}
