/*
 * Data contracts for an inventory and its detail lines. Each ModelDetailInventaire points to its
 * inventory through InventaireId, and to an article and a management unit. It records the stock
 * quantity next to the quantity counted, the count date and a validation flag.
 */
using System;
using System.Runtime.Serialization;

namespace data
{
	[DataContract, Serializable]
	public class ModelInventaire : ModelBase
	{
		[DataMember, ModelDesc(ShapeType = "Etablissement")]
		public string ImputationEtablissementId { get; set; }

		[DataMember, ModelDesc(ShapeType = "Statut")]
		public string StatutId { get; set; }

		[DataMember, ModelDesc(ShapeType = "SousStatut")]
		public string SousStatutId { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string RefExterne { get; set; }

		[DataMember]
		public string Numero { get; set; }

		[DataMember]
		public DateTime DateTransfert { get; set; }

		[DataMember, ModelDesc(ShapeType = "Magasin")]
		public string MagasinId { get; set; }

	}

	[DataContract, Serializable]
	public class ModelDetailInventaire : ModelBase
	{
		[DataMember, ModelDesc(ShapeType = "Article")]
		public string ArticleId { get; set; }

		[DataMember]
		public string Emplacement { get; set; }

		[DataMember]
		public decimal QuantiteStock { get; set; }

		[DataMember]
		public decimal QuantiteReelle { get; set; }

		[DataMember]
		public DateTime DateComptage { get; set; }

		[DataMember]
		public bool Valide { get; set; }

		/// <summary>
		/// Link to the parent ModelInventaire, tagged with the "Inventaire" shape type.
		/// </summary>
		[DataMember, ModelDesc(ShapeType = "Inventaire")]
		public string InventaireId { get; set; }

		[DataMember, ModelDesc(ShapeType = "UniteGestion")]
		public string UniteGestionId { get; set; }

	}
}
