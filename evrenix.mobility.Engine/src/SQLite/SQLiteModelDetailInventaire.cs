/*
 * Copies an inventory-detail record between ModelDetailInventaire and this object, in both
 * directions. SQLiteConverter pulls the eight properties of the argument into this instance, and
 * SQLServerConverter pushes this instance's eight properties into the argument, changing it in
 * place. Both methods cast the argument first, then let the base class copy its own members, and
 * only then assign the fields one by one.
 */
using data;

namespace SQLite
{

    public class SQLiteModelDetailInventaire : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes
        public string ArticleId { get; set; }
        public string Emplacement { get; set; }
        /// <summary>
        /// Decimals are copied as they are in both directions, so no rounding or change of scale
        /// happens here. QuantiteStock and QuantiteReelle travel independently, and no difference
        /// between them is computed.
        /// </summary>
        public decimal QuantiteStock { get; set; }
        public decimal QuantiteReelle { get; set; }
        public System.DateTime DateComptage { get; set; }
        public bool Valide { get; set; }

        // FK
        public string InventaireId { get; set; }
        public string UniteGestionId { get; set; }
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // Any other ModelBase subtype throws InvalidCastException here, before the base copy
            // runs. A null argument is not stopped by this cast.
            ModelDetailInventaire element = (ModelDetailInventaire)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes
            this.ArticleId = element.ArticleId;
            this.Emplacement = element.Emplacement;
            this.QuantiteStock = element.QuantiteStock;
            this.QuantiteReelle = element.QuantiteReelle;
            this.DateComptage = element.DateComptage;
            this.Valide = element.Valide;

            // FK
            this.InventaireId = element.InventaireId;
            this.UniteGestionId = element.UniteGestionId;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelDetailInventaire element = (ModelDetailInventaire)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes
            element.ArticleId = this.ArticleId;
            element.Emplacement = this.Emplacement;
            element.QuantiteStock = this.QuantiteStock;
            element.QuantiteReelle = this.QuantiteReelle;
            element.DateComptage = this.DateComptage;
            element.Valide = this.Valide;

            // FK
            element.InventaireId = this.InventaireId;
            element.UniteGestionId = this.UniteGestionId;
        }
        #endregion
    }
} //end of root namespace declaration
