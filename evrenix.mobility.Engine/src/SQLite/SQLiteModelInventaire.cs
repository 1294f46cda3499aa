/*
 * Holds an inventory header and converts it to and from ModelInventaire by plain assignment of its
 * eight properties. SQLiteConverter copies values into this object. SQLServerConverter copies them
 * back into an existing ModelInventaire, overwriting the target's values rather than creating a
 * new instance. Each method casts first, so a mismatched model type fails before anything is
 * copied.
 */
using data;

namespace SQLite
{

    public class SQLiteModelInventaire : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes

        // FK
        public string ImputationEtablissementId { get; set; }
        public string StatutId { get; set; }
        public string SousStatutId { get; set; }
        public string Description { get; set; }
        public string RefExterne { get; set; }
        public string Numero { get; set; }
        /// <summary>
        /// DateTime is a struct, so the whole value, including its Kind, is copied unchanged. No
        /// time-zone conversion happens in either direction.
        /// </summary>
        public System.DateTime DateTransfert { get; set; }
        public string MagasinId { get; set; }
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // The cast comes before base.SQLiteConverter, so a different ModelBase subtype throws
            // InvalidCastException without partly filling this object.
            ModelInventaire element = (ModelInventaire)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes

            // FK
            this.ImputationEtablissementId = element.ImputationEtablissementId;
            this.StatutId = element.StatutId;
            this.SousStatutId = element.SousStatutId;
            this.Description = element.Description;
            this.RefExterne = element.RefExterne;
            this.Numero = element.Numero;
            this.DateTransfert = element.DateTransfert;
            this.MagasinId = element.MagasinId;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelInventaire element = (ModelInventaire)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes

            // FK
            element.ImputationEtablissementId = this.ImputationEtablissementId;
            element.StatutId = this.StatutId;
            element.SousStatutId = this.SousStatutId;
            element.Description = this.Description;
            element.RefExterne = this.RefExterne;
            element.Numero = this.Numero;
            element.DateTransfert = this.DateTransfert;
            element.MagasinId = this.MagasinId;
        }
        #endregion
    }
} //end of root namespace declaration
