/*
 * Mirrors one ElementPaye record for SQLite and copies its six fields to and from a
 * ModelElementPaye. SQLiteConverter casts the argument and reads from it after the base converter
 * has run. SQLServerConverter writes into the given model in the same way.
 */
using data;

namespace SQLite
{
    public class SQLiteModelElementPaye : SQLiteModelBase
    {
        #region propriétés du model miroir

        public decimal MontantForfaitaire { get; set; }
        /// <summary>
        /// MontantPlafond and MontantForfaitaire are copied as given; neither converter compares
        /// them or enforces a limit.
        /// </summary>
        public decimal MontantPlafond { get; set; }
        public bool InterventionObligatoire { get; set; }
        public string ModeSaisieMontantId { get; set; }
        public string TypeElementPayeId { get; set; }
        public string TypeAchatVenteId { get; set; }

        #endregion

        #region convertisseurs


        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelElementPaye cObject = (ModelElementPaye)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            MontantForfaitaire = cObject.MontantForfaitaire;
            MontantPlafond = cObject.MontantPlafond;
            InterventionObligatoire = cObject.InterventionObligatoire;
            ModeSaisieMontantId = cObject.ModeSaisieMontantId;
            TypeElementPayeId = cObject.TypeElementPayeId;
            TypeAchatVenteId = cObject.TypeAchatVenteId;
        }

        /// <summary>
        /// Passing any object that is not a ModelElementPaye throws InvalidCastException at the
        /// cast, before the base converter or any copy runs.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelElementPaye cObject = (ModelElementPaye)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            cObject.MontantForfaitaire = MontantForfaitaire;
            cObject.MontantPlafond = MontantPlafond;
            cObject.InterventionObligatoire = InterventionObligatoire;
            cObject.ModeSaisieMontantId = ModeSaisieMontantId;
            cObject.TypeElementPayeId = TypeElementPayeId;
            cObject.TypeAchatVenteId = TypeAchatVenteId;
        }
        #endregion
    }
}
