/*
 * Converts a ModelRelSectionEtablissement record to this SQLite row and back. Each method casts
 * the argument and calls SQLiteModelBase's converter. It then copies the three id strings,
 * ImputationDirecteAutorisee and the ValideDepuis/ValideJusqua pair one to one.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelRelSectionEtablissement : SQLiteModelBase
    {
		public String ImputationEtablissementId { get; set; }
		public String ResponsableId { get; set; }
		public String SectionId { get; set; }
		/// <summary>
		/// Kept as an int in both directions, so any integer passes through unchanged. Nothing here
		/// restricts it to 0 or 1.
		/// </summary>
		public int ImputationDirecteAutorisee { get; set; }
		/// <summary>
		/// Both bounds are non-nullable DateTime. Neither converter checks that ValideDepuis is not
		/// after ValideJusqua.
		/// </summary>
		public DateTime ValideDepuis { get; set; }
		public DateTime ValideJusqua { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			data.ModelRelSectionEtablissement sqlServerProvider = (data.ModelRelSectionEtablissement)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			ImputationEtablissementId = sqlServerProvider.ImputationEtablissementId;
			ResponsableId = sqlServerProvider.ResponsableId;
			SectionId = sqlServerProvider.SectionId;
			ImputationDirecteAutorisee = sqlServerProvider.ImputationDirecteAutorisee;
			ValideDepuis = sqlServerProvider.ValideDepuis;
			ValideJusqua = sqlServerProvider.ValideJusqua;
		}
		
		/// <summary>
		/// Writes into the supplied model in place. A wrong subtype throws InvalidCastException
		/// before anything is written.
		/// </summary>
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelRelSectionEtablissement sqlServerProvider = (data.ModelRelSectionEtablissement)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.ImputationEtablissementId = ImputationEtablissementId;
			sqlServerProvider.ResponsableId = ResponsableId;
			sqlServerProvider.SectionId = SectionId;
			sqlServerProvider.ImputationDirecteAutorisee = ImputationDirecteAutorisee;
			sqlServerProvider.ValideDepuis = ValideDepuis;
			sqlServerProvider.ValideJusqua = ValideJusqua;
		}
		
	}
}
