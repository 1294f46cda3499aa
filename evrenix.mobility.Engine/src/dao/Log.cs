/*
 * Holds one log entry as a DomainObject: its timestamp, level, logger, message, exception text and
 * user name. Each property setter goes through the inherited SetValue with a property name. Load
 * fills the same fields straight from a ModelLog and then passes the model to AfterLoad.
 */
using System;
using data;

namespace dao
{
    public class Log : DomainObject
    {
        private DateTime _dateLog;
        private string _levelLog;
        private string _logger;
        private string _message;
        private string _exception;
        private string _username;

        public Log() : this(string.Empty) { }

        public Log(string id) : base(id) { }

        public Log(ModelBase model) : base(model) { }

        public DateTime DateLog
        {
            get { return _dateLog; }
            set { SetValue(ref _dateLog, value, "DateLog"); }
        }

        public string LevelLog
        {
            get { return _levelLog; }
            set { SetValue(ref _levelLog, value, "LevelLog"); }
        }

        public string Logger
        {
            get { return _logger; }
            set { SetValue(ref _logger, value, "Logger"); }
        }

        public string Message
        {
            get { return _message; }
            set { SetValue(ref _message, value, MESSAGE); }
        }

        public string Exception
        {
            get { return _exception; }
            set { SetValue(ref _exception, value, "Exception"); }
        }

        public string Username
        {
            get { return _username; }
            set { SetValue(ref _username, value, "Username"); }
        }

        /// <summary>
        /// Calls base.Load first, then assigns the backing fields directly, so SetValue does not
        /// run for any of them while loading. The inherited fields are assigned again from the same
        /// model after base.Load. The cast throws InvalidCastException if the model is not a
        /// ModelLog.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);

            ModelLog model = (ModelLog)modelBase;

            _dateLog = model.DateLog;
            _levelLog = model.LevelLog;
            _logger = model.Logger;
            _message = model.Message;
            _exception = model.Exception;
            _username = model.Username;

            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;

            // Runs last, so it sees every field already copied from the model.
            AfterLoad(model);
        }
    }
}
