/*
 * Stores a log entry with six values (timestamp, level, logger, message, exception text, user
 * name) and copies them to and from ModelLog. The class has no foreign-key properties, so each
 * conversion covers only the base members and these six fields.
 */
using data;

namespace SQLite
{

    public class SQLiteModelLog : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes
        public System.DateTime DateLog { get; set; }
        public string LevelLog { get; set; }
        public string Logger { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Exception is a plain string, so only text is stored and copied; no exception object
        /// survives a conversion.
        /// </summary>
        public string Exception { get; set; }
        public string Username { get; set; }

        // FK
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelLog element = (ModelLog)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes
            this.DateLog = element.DateLog;
            this.LevelLog = element.LevelLog;
            this.Logger = element.Logger;
            this.Message = element.Message;
            this.Exception = element.Exception;
            this.Username = element.Username;

            // FK
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // Writes into the ModelLog that is passed in, changing it in place. The caller
            // supplies the target instance and keeps it after the call.
            ModelLog element = (ModelLog)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes
            element.DateLog = this.DateLog;
            element.LevelLog = this.LevelLog;
            element.Logger = this.Logger;
            element.Message = this.Message;
            element.Exception = this.Exception;
            element.Username = this.Username;

            // FK
        }
        #endregion
    }
} //end of root namespace declaration
