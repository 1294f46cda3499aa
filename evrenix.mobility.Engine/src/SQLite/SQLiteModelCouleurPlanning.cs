/*
 * Maps a ModelCouleurPlanning record to this SQLite row and back. SQLiteConverter fills the row
 * from the model, and SQLServerConverter writes the row into a model the caller supplies. Each
 * method casts the argument, calls SQLiteModelBase's converter, then copies Couleur, TypeCouleurId
 * and SiteId.
 */
using System;
using evrenix.mobility.UIKit;
using SQLite;

namespace SQLite
{
    public class SQLiteModelCouleurPlanning : SQLiteModelBase
    {
		public String Couleur { get; set; }
		public String TypeCouleurId { get; set; }
		public String SiteId { get; set; }

		public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
			
			// The explicit cast throws InvalidCastException for any other ModelBase subtype,
			// before this row changes.
			data.ModelCouleurPlanning sqlServerProvider = (data.ModelCouleurPlanning)sqlServerChildObject;
			base.SQLiteConverter(sqlServerProvider);
			Couleur = sqlServerProvider.Couleur;
			TypeCouleurId = sqlServerProvider.TypeCouleurId;
			SiteId = sqlServerProvider.SiteId;
		}
		
		public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
			data.ModelCouleurPlanning sqlServerProvider = (data.ModelCouleurPlanning)sqlServerChildObject;
			base.SQLServerConverter(sqlServerProvider);
			sqlServerProvider.Couleur = Couleur;
			sqlServerProvider.TypeCouleurId = TypeCouleurId;
			sqlServerProvider.SiteId = SiteId;
		}
		
	}
}
