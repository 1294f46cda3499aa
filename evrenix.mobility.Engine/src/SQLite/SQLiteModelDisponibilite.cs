/*
 * Mirrors one Disponibilite record for local SQLite storage and converts it in both directions.
 * SQLiteConverter fills this object from a ModelDisponibilite, and SQLServerConverter writes its
 * values back into one. Each direction first calls the SQLiteModelBase converter, then copies the
 * six fields one by one without any change.
 */
using System;
using data;

namespace SQLite
{
    public class SQLiteModelDisponibilite : SQLiteModelBase
    {
        #region propriétés du model miroir

        public DateTime Debut { get; set; }
        public decimal Quantite { get; set; }
        public bool HeureSignificative { get; set; }
        /// <summary>
        /// Jour is stored as its own value; neither converter derives it from Debut or checks that
        /// the two agree.
        /// </summary>
        public DateTime Jour { get; set; }
        public string PersonneId { get; set; }
        public string CouleurId { get; set; }

        #endregion

        #region convertisseurs


        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // The explicit cast throws InvalidCastException if the argument is any other ModelBase
            // subtype, before anything is copied.
            ModelDisponibilite cObject = (ModelDisponibilite)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Debut = cObject.Debut;
            Quantite = cObject.Quantite;
            HeureSignificative = cObject.HeureSignificative;
            Jour = cObject.Jour;
            PersonneId = cObject.PersonneId;
            CouleurId = cObject.CouleurId;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelDisponibilite cObject = (ModelDisponibilite)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            cObject.Debut = Debut;
            cObject.Quantite = Quantite;
            cObject.HeureSignificative = HeureSignificative;
            cObject.Jour = Jour;
            cObject.PersonneId = PersonneId;
            cObject.CouleurId = CouleurId;
        }
        #endregion
    }
}
