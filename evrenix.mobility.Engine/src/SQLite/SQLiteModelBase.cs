/*
 * Maps a record between a local SQLite row shape and a data.ModelBase object, copying the same
 * nine shared fields in either direction. SQLiteConverter fills this instance from the given
 * object, while SQLServerConverter writes this instance's values onto an object the caller must
 * already have created. Both methods are virtual, so derived models can extend them with their own
 * fields.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace SQLite
{
    public class SQLiteModelBase
    {
        #region Builder
        public SQLiteModelBase()
        {
        }
        #endregion

        #region Props
        public DateTime DateCreation { get; set; }
        public DateTime DateModif { get; set; }
        public DateTime DateDerniereSynchro { get; set; }
        /// <summary>
        /// Id is the SQLite primary key, whereas UniqueId is an ordinary column with no constraint.
        /// </summary>
        [PrimaryKey]
        [Unique]
        public string Id { get; set; }
        public string Libelle { get; set; }
        public string UserModifId { get; set; }
        public string UserCreationId { get; set; }
        public bool Actif { get; set; }
        public string UniqueId { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Overwrites every shared field, including Id, so the row takes on the source object's
        /// key.
        /// </summary>
        public virtual void SQLiteConverter(data.ModelBase sqlServerObject) {
            this.DateCreation = sqlServerObject.DateCreation;
            this.DateModif = sqlServerObject.DateModif;
            this.DateDerniereSynchro = sqlServerObject.DateDerniereSynchro;
            this.Id = sqlServerObject.Id;
            this.Libelle = sqlServerObject.Libelle;
            this.UserModifId = sqlServerObject.UserModifId;
            this.UserCreationId = sqlServerObject.UserCreationId;
            this.Actif = sqlServerObject.Actif;
            this.UniqueId = sqlServerObject.UniqueId;
        }
        public virtual void SQLServerConverter(data.ModelBase sqlServerObject) {
            sqlServerObject.DateCreation = this.DateCreation;
            sqlServerObject.DateModif = this.DateModif;
            sqlServerObject.DateDerniereSynchro = this.DateDerniereSynchro;
            sqlServerObject.Id = this.Id;
            sqlServerObject.Libelle = this.Libelle;
            sqlServerObject.UserModifId = this.UserModifId;
            sqlServerObject.UserCreationId = this.UserCreationId;
            sqlServerObject.Actif = this.Actif;
            sqlServerObject.UniqueId = this.UniqueId;
        }
        /// <summary>
        /// Static, so one instance is shared by all models and derived classes; null-valued
        /// properties are left out of JSON output.
        /// </summary>
        protected static JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };
        #endregion
    }
}
