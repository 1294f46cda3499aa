using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Stock;Tag:Transaction
    /// <summary>
    /// Modèle décrivant les demandes de sortie de magasin.
    /// </summary>
	public class ModelDemandeSortieMagasin : ModelBase
    {
        [DataMember]
        /// <summary>
        /// Cycle de vie de la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Statut")]
        public string StatutId { get; set; }

        [DataMember]
        /// <summary>
        /// Personne imputée à la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Personne")]
        public string ImputationPersonneId { get; set; }

        [DataMember]
        /// <summary>
        /// Intervention imputée à la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Intervention")]
        public string ImputationInterventionId { get; set; }

        [DataMember]
        /// <summary>
        /// Etablissement imputée à la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Etablissement")]
        public string ImputationEtablissementId { get; set; }

        [DataMember]
        /// <summary>
        /// Article concerné par la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Article")]
        public string ArticleId { get; set; }

        [DataMember]
        /// <summary>
        /// Magasin d'origine de la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Magasin")]
        public string MagasinId { get; set; }

        [DataMember]
        /// <summary>
        /// Date souhaitée.
        /// </summary>
        public DateTime DateSouhaitee { get; set; }

        /// <summary>
        /// QuantiteDemande and QuantiteServieTotale use the store's storage unit, not the article's
        /// proposed unit.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Quantité demandée en unité de stockage de l'article du magasin.
        /// </summary>
        public decimal QuantiteDemande { get; set; }

        /// <summary>
        /// A total of delivered quantities that may stay below QuantiteDemande.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Quantité livrée en unité de stockage de l'article du magasin.
        /// </summary>
        public decimal QuantiteServieTotale { get; set; }

        [DataMember]
        /// <summary>
        ///  Informations ou commentaires concernant la demande.
        /// </summary>
        public string Note { get; set; }

        [DataMember]
        /// <summary>
        /// Casier ou coordonnée du magasin en cours.
        /// </summary>
        public string Casier { get; set; }

        [DataMember]
        /// <summary>
        /// Référence de demande.
        /// </summary>
		public string RefExterne { get; set; }
        /// <summary>
        /// Recorded when the mobile app sends its latest change to the server.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Date de la dernière modification faite par l'application mobile envoyée au serveur
        /// </summary>
        public DateTime DateTransfert { get; set; }
    }
}
