/*
 * Holds one line record as a data contract over ModelBase. It stores decimal members such as
 * QuantiteAchatVente, PrixUnitaire, Remise and Montant next to many ModelDesc-tagged id links. The
 * amounts are stored, not computed: nothing here derives Montant from the price, quantity or
 * Remise. SousLigneDepenseDB is the one member that embeds a whole object instead of an id, so
 * serializing a line also writes that nested record whenever it is set.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace data
{
    [DataContract]
    [Serializable]
    public class ModelLigneDepense : ModelBase
    {
        /// <summary>
        /// Numero is a string here, unlike the int Numero of ModelIntervention, so it can hold any
        /// text and sorts as text.
        /// </summary>
        [DataMember]
        public string Numero { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "TauxHoraire")]
        public string TauxHoraireId { get; set; }

        [DataMember]
        public DateTime DateAchatVente { get; set; }

        /// <summary>
        /// The two quantities are independent; QuantiteReintegree is never subtracted from
        /// QuantiteAchatVente in this class.
        /// </summary>
        [DataMember]
        public decimal QuantiteAchatVente { get; set; }

        [DataMember]
        public decimal QuantiteReintegree { get; set; }

        /// <summary>
        /// Montant is kept exactly as assigned. Changing PrixUnitaire, a quantity or Remise does
        /// not update it.
        /// </summary>
        [DataMember]
        public decimal Montant { get; set; }

        [DataMember]
        public decimal PrixUnitaire { get; set; }

        [DataMember]
        public decimal Remise { get; set; }

        [DataMember]
        public bool Realise { get; set; }

        [DataMember]
        public bool Regularisee { get; set; }

        /// <summary>
        /// Plain booleans with no behaviour attached in this class. Nothing here blocks changes to
        /// other members while they are true.
        /// </summary>
        [DataMember]
        public bool FigeeDate { get; set; }

        [DataMember]
        public bool FigeePersonne { get; set; }

        /// <summary>
        /// The Imputation-prefixed links in this class each have their own property. Several can be
        /// set at once, and none of them is required by the class.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Personne")]
        public string ImputationPersonneId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Ressource")]
        public string RessourceId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Intervention")]
        public string ImputationInterventionId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Activite")]
        public string ImputationActiviteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "ElementParc")]
        public string ImputationParcId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "ElementPaye")]
        public string ElementPayeId { get; set; }

        /// <summary>
        /// Unlike the other ModelDesc members, this holds the full ModelSousLigneDepense object
        /// rather than an id string, and its tag adds Joined = true. It may be null, and when set
        /// it is written as a nested element within the line.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "SousLigneDepense", Joined = true)]
        public ModelSousLigneDepense SousLigneDepenseDB { get; set; }

        /// <summary>
        /// Four consecutive links share the Etablissement tag. Only the property name marks which
        /// role each one fills.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string ImputationAdresseItvId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string ImputationSocieteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string ImputationEtablissementId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string ImputationClientId { get; set; }

        /// <summary>
        /// Three consecutive CodeLibelle-tagged links; as above, the shared tag does not tell their
        /// roles apart.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string TypeMouvementId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string SensStockId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string TypeAchatVenteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "EtatPointage")]
        public string EtatId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "SectionBudgetaire")]
        public string ImputationSectionBudgetaireId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Article")]
        public string ArticleId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Magasin")]
        public string MagasinId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "UniteGestion")]
        public string UniteAchatVenteId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "DemandeSortieMagasin")]
        public string DSMId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Lot")]
        public string LotId { get; set; }

        [DataMember]
        public string RefExterne { get; set; }

        [DataMember]
        public DateTime DateTransfert { get; set; }

        [DataMember]
        public bool VersCalendrierExterne { get; set; }

    }
}
