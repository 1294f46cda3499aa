/*
 * Data contract for application settings: version strings, permission flags, and identifiers of
 * default records. The ModelDesc attribute tags each identifier with its shape type, such as
 * Statut, SousStatut, Devise, NatureReleve or CodeLibelle.
 */
using System;
using System.Runtime.Serialization;

namespace data
{
	[DataContract, Serializable]
	public class ModelParametre : ModelBase
	{
		[DataMember]
		public string VersionProduit { get; set; }

		[DataMember]
		public string VersionFichier { get; set; }

		[DataMember]
		public string TypesArret { get; set; }

		[DataMember]
		public string TypesPanne { get; set; }

		[DataMember]
		public bool ImputDirecteSectionAutorisee { get; set; }

		[DataMember]
		public bool ImputationDirecteParcAutorisee { get; set; }

		[DataMember]
		public bool ADIArticleStockeAutorise { get; set; }

		[DataMember]
		public bool QteReceptionInfQteCmde { get; set; }

		/// <summary>
		/// The two role identifiers, principal and substitute, both reference CodeLibelle records.
		/// </summary>
		[DataMember, ModelDesc(ShapeType = "CodeLibelle")]
		public string RoleTechPrincipalId { get; set; }

		[DataMember, ModelDesc(ShapeType = "CodeLibelle")]
		public string RoleTechSuppleantId { get; set; }

		[DataMember, ModelDesc(ShapeType = "Devise")]
		public string DeviseDeBaseId { get; set; }

		[DataMember, ModelDesc(ShapeType = "SousStatut")]
		public string SousStatutDIITVPlanifieeId { get; set; }

		[DataMember, ModelDesc(ShapeType = "SousStatut")]
		public string SousStatutDIITVCreeeId { get; set; }

		[DataMember, ModelDesc(ShapeType = "Statut")]
		public string StatutCreationITVId { get; set; }

		/// <summary>
		/// Three NatureReleve identifiers: one each for the pose case, the depose case and the
		/// default.
		/// </summary>
		[DataMember, ModelDesc(ShapeType = "NatureReleve")]
		public string NatureRelevePoseId { get; set; }

		[DataMember, ModelDesc(ShapeType = "NatureReleve")]
		public string NatureReleveDeposeId { get; set; }

		[DataMember, ModelDesc(ShapeType = "NatureReleve")]
		public string NatureReleveDefautId { get; set; }

	}



}
