/*
 * Moves a RelZoneAstreinte row between local SQLite storage and data.ModelRelZoneAstreinte in both
 * directions. Each converter casts its argument to the concrete type and calls the base converter.
 * It then copies the three specific properties unchanged.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelZoneAstreinte : SQLiteModelBase
    {
        #region SpecificProperties
        public string ZoneAstreinteId { get; set; }
        public string PersonneId { get; set; }
        /// <summary>
        /// A plain bool, so each row holds true or false; nothing here limits true to one row per
        /// PersonneId.
        /// </summary>
        public bool ZoneAstreintePreferentiel { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelZoneAstreinte element = (data.ModelRelZoneAstreinte)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.ZoneAstreinteId = element.ZoneAstreinteId;
            this.PersonneId = element.PersonneId;
            this.ZoneAstreintePreferentiel = element.ZoneAstreintePreferentiel;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelZoneAstreinte element = (data.ModelRelZoneAstreinte)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.ZoneAstreinteId = this.ZoneAstreinteId;
            element.PersonneId = this.PersonneId;
            element.ZoneAstreintePreferentiel = this.ZoneAstreintePreferentiel;
        }
        #endregion
    }
}
