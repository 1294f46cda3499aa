/*
 * Keeps one synchronisation log record and moves its nine values between this object and a
 * ModelLogSyncData. SQLiteConverter fills this object from the argument, and SQLServerConverter
 * fills the argument from this object. In both methods the argument is cast first and the base
 * class copies its shared members before the nine assignments. The base state is therefore in
 * place before the derived fields are set.
 */
using data;

namespace SQLite
{

    public class SQLiteModelLogSyncData : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes
        public string Utilisateur { get; set; }
        public System.DateTime DateLog { get; set; }
        public string ModuleEmetteur { get; set; }
        public string Token { get; set; }
        public string Action { get; set; }
        /// <summary>
        /// Direction is a bool, so it has only two values, and both conversions copy it unchanged.
        /// Which value stands for which way is not decided in this class.
        /// </summary>
        public bool Direction { get; set; }
        public string Data { get; set; }
        /// <summary>
        /// TransactionFailed and TransactionRepaired are independent flags. Nothing here ties one
        /// to the other, so a copy can carry both as true.
        /// </summary>
        public bool TransactionFailed { get; set; }
        public bool TransactionRepaired { get; set; }

        // FK
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelLogSyncData element = (ModelLogSyncData)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes
            this.Utilisateur = element.Utilisateur;
            this.DateLog = element.DateLog;
            this.ModuleEmetteur = element.ModuleEmetteur;
            this.Token = element.Token;
            this.Action = element.Action;
            this.Direction = element.Direction;
            this.Data = element.Data;
            this.TransactionFailed = element.TransactionFailed;
            this.TransactionRepaired = element.TransactionRepaired;

            // FK
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelLogSyncData element = (ModelLogSyncData)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes
            element.Utilisateur = this.Utilisateur;
            element.DateLog = this.DateLog;
            element.ModuleEmetteur = this.ModuleEmetteur;
            element.Token = this.Token;
            element.Action = this.Action;
            element.Direction = this.Direction;
            element.Data = this.Data;
            element.TransactionFailed = this.TransactionFailed;
            element.TransactionRepaired = this.TransactionRepaired;

            // FK
        }
        #endregion
    }
} //end of root namespace declaration
