/*
 * Holds a record with a code, a note, two flags and a link to a CodeLibelle that is stored as an
 * id and resolved through DomainObjectFactory on first read. The link setter keeps the id, its
 * ModifiedProperty entry and the cached object together and raises change notices, while Load
 * copies a ModelNatureReleve straight into the fields. Two static properties return shared
 * instances whose ids come from configuration keys; each is fetched from DataManager.Offline and
 * then reused by every caller once found.
 */
using System;
using core;
using data;

namespace dao
{
    public class NatureReleve : DomainObject
    {
        public NatureReleve():this("")
        {
        }

        public NatureReleve(String id) : base(id)
        {
        }

        public NatureReleve(data.ModelBase model) : base(model)
        {

        }

        private String _code; 
        public string Code { 
            get{
                return this._code;
            } set
            {
                this.SetValue<string>(ref _code, value, "Code");
            }
        }

        private String _note; 
        public string Note { 
            get{
                return this._note;
            } set
            {
                this.SetValue<string>(ref _note, value, "Note");
            }
        }

        private Boolean _releveObligatoire; 
        public bool ReleveObligatoire { 
            get{
                return this._releveObligatoire;
            } set
            {
                this.SetValue<bool>(ref _releveObligatoire, value, "ReleveObligatoire");
            }
        }

        private Boolean _duplicationRapport; 
        public bool DuplicationRapport { 
            get{
                return this._duplicationRapport;
            } set
            {
                this.SetValue<bool>(ref _duplicationRapport, value, "DuplicationRapport");
            }
        }

        private String _typeConsigneId;
        /// <summary>
        /// Read-only, so the id changes only through the TypeConsigne setter or Load.
        /// </summary>
        public String TypeConsigneId
        {
            get{
                return _typeConsigneId;
            }
        }

        private CodeLibelle _typeConsigne; 
        public CodeLibelle TypeConsigne { 
            get{
                // The factory is queried only when nothing is cached and an id exists; a null id
                // gives null.
                if(_typeConsigne == null && _typeConsigneId != null){
                    _typeConsigne = (CodeLibelle) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.CODELIBELLE, _typeConsigneId);
                }
                return _typeConsigne;
            } set{
                // Comparing with the getter resolves a pending id first, so setting the object the
                // id already names does nothing.
                if(value != this.TypeConsigne)
                {
                if(value != null){
                    // The id, the ModifiedProperty entry under the id name and the change notice
                    // share one GetUniqueId value before the object is stored through SetValue.
                    _typeConsigneId = value.GetUniqueId();
                    ModifiedProperty["TypeConsigneId"] = value.GetUniqueId();
                    OnPropertyChange("TypeConsigneId", value.GetUniqueId());
                    this.SetValue<CodeLibelle>(ref _typeConsigne, value, "TypeConsigne");
                } else{
                    // Both the id and the cached object become null, so later reads return null
                    // without a lookup.
                    _typeConsigneId =  null;
                    ModifiedProperty["TypeConsigneId"] = null;
                    OnPropertyChange("TypeConsigne", null );
                    this.SetValue<CodeLibelle>(ref _typeConsigne, value, "TypeConsigne");
                }
                }
            }    
        }

        /// <summary>
        /// This copies the stored model without change tracking. Any TypeConsigne cached from an
        /// earlier load is dropped and resolved again from the loaded id.
        /// </summary>
        public override void Load(data.ModelBase modelBase)
        {
            // base.Load runs first; the cast throws InvalidCastException for any model that is not
            // a ModelNatureReleve.
            base.Load(modelBase);
            data.ModelNatureReleve obj = (data.ModelNatureReleve) modelBase;
            // Assigning fields directly keeps the load from adding ModifiedProperty entries.
            this._code = obj.Code;
            this._note = obj.Note;
            this._releveObligatoire = obj.ReleveObligatoire;
            this._duplicationRapport = obj.DuplicationRapport;
            this._typeConsigneId = obj.TypeConsigneId;    
            this._typeConsigne = null;
            this._dateCreation = obj.DateCreation;
            this._dateModif = obj.DateModif;
            this._dateDerniereSynchro = obj.DateDerniereSynchro;
            this._id = obj.Id;
            this._libelle = obj.Libelle;
            this._userModifId = obj.UserModifId;
            this._userCreationId = obj.UserCreationId;
            this._actif = obj.Actif;
            this._uniqueId = obj.UniqueId;
            // AfterLoad runs once every field, including the cleared TypeConsigne cache, holds the
            // loaded values.
            AfterLoad(obj);
        }

        /// <summary>
        /// Static, so one instance serves every caller; once set it is never reset, and later
        /// changes to the configuration key are not picked up.
        /// </summary>
        static NatureReleve _naturePose;
		public static NatureReleve Pose
        {
            get
            {
                if(_naturePose == null)
                {
                    // A missing key falls back to the empty default, which skips the lookup and
                    // leaves the field null, so the configuration is read again on the next
                    // access.
                    string value = ConfigurationManagerAccess.Manager.GetValue("synchro.compteur.naturePose", ""); 
                    if (!String.IsNullOrEmpty(value))
                    {
                        // If this lookup yields null the field stays null and the whole lookup
                        // repeats on the next read.
                        _naturePose = DataManager.Offline.GetObject<NatureReleve>(ZenriVan.Data.ShapeType.NATURERELEVE, value);
                    }
                }
                return _naturePose;
            }
        }

        /// <summary>
        /// Uses the same caching and retry rules as Pose, with its own configuration key and static
        /// field.
        /// </summary>
        static NatureReleve _natureDepose;
		public static NatureReleve Depose
        {
            get
            {
                if (_natureDepose == null)
                {
                    string value = ConfigurationManagerAccess.Manager.GetValue("synchro.compteur.natureDepose", ""); 
                    if (!String.IsNullOrEmpty(value))
                    {
                        // A null result leaves the cache empty, so the next read retries both the
                        // configuration and the lookup.
                        _natureDepose = DataManager.Offline.GetObject<NatureReleve>(ZenriVan.Data.ShapeType.NATURERELEVE, value);
                    }
                }
                return _natureDepose;
            }
        }
    }
}
