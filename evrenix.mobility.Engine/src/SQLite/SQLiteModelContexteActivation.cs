using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row for an activation context; it can reference an asset instruction and a perspective
    /// instruction, and both ids may be null.
    /// </summary>
    public class SQLiteModelContexteActivation : SQLiteModelBase
    {
        public bool AImprimer { get; set; } = false;
        public string ConsigneParcId { get; set; } = null;
        public string ConsignePerspectiveId { get; set; } = null;
        public string TypeActivationConsigneId { get; set; } = null;
        public string EntiteAlerteeConsigneId { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelContexteActivation.
            data.ModelContexteActivation child = (data.ModelContexteActivation)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            AImprimer = child.AImprimer;
            ConsigneParcId = child.ConsigneParcId;
            ConsignePerspectiveId = child.ConsignePerspectiveId;
            TypeActivationConsigneId = child.TypeActivationConsigneId;
            EntiteAlerteeConsigneId = child.EntiteAlerteeConsigneId;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelContexteActivation.
            data.ModelContexteActivation child = (data.ModelContexteActivation)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.AImprimer = AImprimer;
            child.ConsigneParcId = ConsigneParcId;
            child.ConsignePerspectiveId = ConsignePerspectiveId;
            child.TypeActivationConsigneId = TypeActivationConsigneId;
            child.EntiteAlerteeConsigneId = EntiteAlerteeConsigneId;
        }
    }
}
