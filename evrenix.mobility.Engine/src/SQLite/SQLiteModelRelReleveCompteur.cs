using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row linking a meter to an operation, giving the reading order and whether the reading
    /// is required.
    /// </summary>
    public class SQLiteModelRelReleveCompteur : SQLiteModelBase
    {
        public int NumeroOrdre { get; set; } = 0;
        /// <summary>
        /// Unlike its neighbours this has no initializer, but a bool still defaults to false.
        /// </summary>
        public bool ReleveObligatoire { get; set; }
        public string CompteurId { get; set; } = null;
        public string NatureReleveId { get; set; } = null;
        public string OperationId { get; set; } = null;
        public string ProprieteDescId { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelRelReleveCompteur.
            data.ModelRelReleveCompteur child = (data.ModelRelReleveCompteur)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            NumeroOrdre = child.NumeroOrdre;
            ReleveObligatoire = child.ReleveObligatoire;
            CompteurId = child.CompteurId;
            NatureReleveId = child.NatureReleveId;
            OperationId = child.OperationId;
            ProprieteDescId = child.ProprieteDescId;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelRelReleveCompteur.
            data.ModelRelReleveCompteur child = (data.ModelRelReleveCompteur)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.NumeroOrdre = NumeroOrdre;
            child.ReleveObligatoire = ReleveObligatoire;
            child.CompteurId = CompteurId;
            child.NatureReleveId = NatureReleveId;
            child.OperationId = OperationId;
            child.ProprieteDescId = ProprieteDescId;
        }
    }
}
