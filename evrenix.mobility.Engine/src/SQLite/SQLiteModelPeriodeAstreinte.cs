/*
 * Carries a PeriodeAstreinte record between the local SQLite row and data.ModelPeriodeAstreinte.
 * Each converter casts its argument, calls the base converter, then copies eight specific
 * properties with no conversion, so values arrive exactly as the source holds them.
 */
using System;

namespace SQLite
{
    //SQLite Model
    public class SQLiteModelPeriodeAstreinte : SQLiteModelBase
    {
        #region SpecificProperties
        /// <summary>
        /// Debut and Jour are separate DateTime columns; nothing here derives one from the other or
        /// checks that they agree.
        /// </summary>
        public DateTime Debut { get; set; }
        public decimal Quantite { get; set; }
        public bool HeureSignificative { get; set; }
        public DateTime Jour { get; set; }
        /// <summary>
        /// The four Id strings are copied as given, null included; no referenced row is looked up
        /// or checked.
        /// </summary>
        public string PersonneId { get; set; }
        public string ZoneAstreinteId { get; set; }
        public string CouleurId { get; set; }
        public string TypeAstreinteId { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelPeriodeAstreinte element = (data.ModelPeriodeAstreinte)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.Debut = element.Debut;
            this.Quantite = element.Quantite;
            this.HeureSignificative = element.HeureSignificative;
            this.Jour = element.Jour;
            this.PersonneId = element.PersonneId;
            this.ZoneAstreinteId = element.ZoneAstreinteId;
            this.CouleurId = element.CouleurId;
            this.TypeAstreinteId = element.TypeAstreinteId;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // The cast comes first, so passing another model type throws before the target is
            // changed.
            data.ModelPeriodeAstreinte element = (data.ModelPeriodeAstreinte)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.Debut = this.Debut;
            element.Quantite = this.Quantite;
            element.HeureSignificative = this.HeureSignificative;
            element.Jour = this.Jour;
            element.PersonneId = this.PersonneId;
            element.ZoneAstreinteId = this.ZoneAstreinteId;
            element.CouleurId = this.CouleurId;
            element.TypeAstreinteId = this.TypeAstreinteId;
        }
        #endregion
    }
}
