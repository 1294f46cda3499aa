using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row for a reading anomaly; every property round-trips unchanged in both converters, so
    /// adding a column means editing both methods.
    /// </summary>
    public class SQLiteModelAnomalieReleve : SQLiteModelBase
    {
        public string Code { get; set; } = null;
        public string Note { get; set; } = null;
        public bool AutoriseReleveInferieur { get; set; } = false;
        public bool AutoriseAbsenceReleve { get; set; } = false;
        public bool ValeurRecevable { get; set; } = false;
        public bool CompatibleCompteur { get; set; } = false;
        public bool CompatibleMesure { get; set; } = false;
        public bool CompatibleEtat { get; set; } = false;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelAnomalieReleve.
            data.ModelAnomalieReleve child = (data.ModelAnomalieReleve)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            Code = child.Code;
            Note = child.Note;
            // The six flags default to false, so a record whose source leaves them unset ends up
            // with every permission and compatibility turned off.
            AutoriseReleveInferieur = child.AutoriseReleveInferieur;
            AutoriseAbsenceReleve = child.AutoriseAbsenceReleve;
            ValeurRecevable = child.ValeurRecevable;
            CompatibleCompteur = child.CompatibleCompteur;
            CompatibleMesure = child.CompatibleMesure;
            CompatibleEtat = child.CompatibleEtat;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // The target object is filled in place; its fields not listed here keep whatever the
            // caller already set.
            data.ModelAnomalieReleve child = (data.ModelAnomalieReleve)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.Code = Code;
            child.Note = Note;
            child.AutoriseReleveInferieur = AutoriseReleveInferieur;
            child.AutoriseAbsenceReleve = AutoriseAbsenceReleve;
            child.ValeurRecevable = ValeurRecevable;
            child.CompatibleCompteur = CompatibleCompteur;
            child.CompatibleMesure = CompatibleMesure;
            child.CompatibleEtat = CompatibleEtat;
        }
    }
}
