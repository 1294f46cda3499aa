using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using data;

namespace dao
{
    /// <summary>
    /// Base of every business object. It wraps the ModelBase read from the store, records each
    /// edit made through SetValue in ModifiedProperty, and on Save hands itself to the data
    /// manager, which turns the edits into a ModificationState for AppData and writes the model
    /// to the offline store. Inherits the shape type names so that subclasses use them unqualified.
    /// </summary>
    public abstract class DomainObject : ZenriVan.Data.ShapeType, IComparable, IComparable<DomainObject>, INotifyPropertyChanged
    {
        /// <summary>
        /// Shape types holding the day-to-day data (cleared on a partial resync), as opposed to
        /// the back office reference tables.
        /// </summary>
        public static readonly string[] ALIVE_DATA = new string[] {
            "CommandeAchat", "CommandeVente", "ConsigneIntervention", "DemandeAchat", "DemandeIntervention",
            "DemandeSortieMagasin", "DetailInventaire", "Devis", "Disponibilite", "HistoriqueCompteurMesure",
            "Inventaire", "Intervention", "LigneCommandeAchat", "LigneCommandeVente", "LigneDepense",
            "LigneDevis", "LigneLivraisonAchat", "LivraisonAchat", "PropositionPreparation",
            "SousLigneDepense", "TacheIntervention" };

        /// <summary>
        /// Shape type names the subclasses use that ZenriVan.Data.ShapeType does not list.
        /// </summary>
        public const string COULEURPLANNING = "CouleurPlanning";
        public const string INVENTAIRE = "Inventaire";

        protected string _id;
        protected string _uniqueId;
        protected string _libelle;
        protected bool _actif;
        protected DateTime _dateCreation;
        protected DateTime _dateModif;
        protected DateTime _dateDerniereSynchro;
        protected string _userCreationId;
        protected string _userModifId;

        private string _newId;
        private ModelBase _model;
        private Dictionary<string, object> _modifiedProperty = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected DomainObject()
            : this("")
        {
        }

        /// <summary>
        /// Builds the object around an empty model of its own shape type (data.Model + class name).
        /// </summary>
        protected DomainObject(string id)
        {
            Type modelType = Type.GetType("data.Model" + GetType().Name + ", ZenriVan");
            if (modelType != null)
            {
                _model = (ModelBase)Activator.CreateInstance(modelType);
                _model.Id = id;
            }
            _id = id;
        }

        protected DomainObject(ModelBase model)
        {
            if (model != null)
                Load(model);
        }

        #region Propriétés communes
        public string ShapeType
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// The wrapped model, as last loaded or saved.
        /// </summary>
        public ModelBase Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Changes not yet saved: property name and new value.
        /// </summary>
        public Dictionary<string, object> ModifiedProperty
        {
            get { return _modifiedProperty; }
        }

        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
                if (_model != null) _model.Id = value;
            }
        }

        /// <summary>
        /// Temporary id of an object created here and not yet created on the server. The model
        /// takes it as its Id, so the offline store and the pending states find it by that id.
        /// </summary>
        public string NewId
        {
            get { return _newId; }
            set
            {
                _newId = value;
                if (!string.IsNullOrEmpty(value))
                {
                    _id = value;
                    _uniqueId = value;
                    if (_model != null)
                    {
                        _model.Id = value;
                        _model.UniqueId = value;
                    }
                }
            }
        }

        public bool ToCreate
        {
            get { return !string.IsNullOrEmpty(_newId); }
        }

        public bool ToDelete { get; set; }

        public bool HaveChanged
        {
            get { return _modifiedProperty.Count > 0; }
        }

        public virtual string Libelle
        {
            get { return _libelle; }
            set { SetValue(ref _libelle, value); }
        }

        public string UniqueId
        {
            get { return _uniqueId; }
        }

        public bool Actif
        {
            get { return _actif; }
            set { SetValue(ref _actif, value); }
        }

        public DateTime DateCreation
        {
            get { return _dateCreation; }
            set { SetValue(ref _dateCreation, value); }
        }

        public DateTime DateModif
        {
            get { return _dateModif; }
            set { SetValue(ref _dateModif, value); }
        }

        public DateTime DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetValue(ref _dateDerniereSynchro, value); }
        }

        public string UserCreationId
        {
            get { return _userCreationId; }
            set { SetValue(ref _userCreationId, value); }
        }

        public string UserModifId
        {
            get { return _userModifId; }
            set { SetValue(ref _userModifId, value); }
        }
        #endregion

        /// <summary>
        /// The id other objects use to refer to this one: the temporary id while the creation is
        /// pending, the server id afterwards.
        /// </summary>
        public string GetUniqueId()
        {
            return ToCreate ? _newId : _id;
        }

        #region Chargement
        /// <summary>
        /// Keeps the model and copies the common columns. Overrides copy their own columns after
        /// calling this, then call AfterLoad.
        /// </summary>
        public virtual void Load(ModelBase model)
        {
            _model = model;
            _id = model.Id;
            _uniqueId = model.UniqueId;
            _libelle = model.Libelle;
            _actif = model.Actif;
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _userCreationId = model.UserCreationId;
            _userModifId = model.UserModifId;
        }

        public virtual void AfterLoad(ModelBase model)
        {
        }

        /// <summary>
        /// Builds the business object of the shape type's class (dao.X) around each model.
        /// </summary>
        public static List<T> FromModels<T>(string shapeType, IEnumerable<ModelBase> models)
        {
            List<T> retour = new List<T>();
            if (models == null) return retour;
            Type daoType = DaoType(shapeType);
            foreach (ModelBase model in models)
            {
                if (model == null) continue;
                retour.Add((T)Activator.CreateInstance(daoType ?? DaoType(model.GetType().Name.Substring("Model".Length)), model));
            }
            return retour;
        }

        public static T FromModel<T>(string shapeType, ModelBase model)
        {
            if (model == null) return default(T);
            return FromModels<T>(shapeType, new[] { model }).FirstOrDefault();
        }

        private static Type DaoType(string shapeType)
        {
            if (string.IsNullOrEmpty(shapeType)) return null;
            string name = shapeType.Contains(".") ? shapeType.Substring(0, shapeType.IndexOf('.')) : shapeType;
            return Type.GetType("dao." + name + ", evrenix.mobility.Engine");
        }
        #endregion

        #region Modifications
        /// <summary>
        /// Stores the value and records it in ModifiedProperty when it differs from the current one.
        /// </summary>
        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            _modifiedProperty[propertyName] = value;
            OnPropertyChange(propertyName, value);
        }

        protected virtual void OnPropertyChange(string property, object newValue)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Called before anything of a save batch is written; false refuses the whole batch.
        /// </summary>
        internal virtual bool BeforeSave()
        {
            return true;
        }

        /// <summary>
        /// Lets the object complete its ModificationState (operation type, operations) before it
        /// is stored. By default the operation type is the shape type, and the operation list is ready.
        /// </summary>
        internal virtual void PrepareState(ref ModificationState state)
        {
            if (string.IsNullOrEmpty(state.OperationType))
                state.OperationType = ShapeType;
            if (state.Operations == null)
                state.Operations = new List<OperationState>();
        }

        internal virtual void FinalizeState(ref ModificationState state, List<SaveState> states)
        {
        }

        /// <summary>
        /// The edits are in the store: nothing is pending any more.
        /// </summary>
        public virtual void AfterSave()
        {
            _modifiedProperty.Clear();
        }

        public virtual void AfterCreated()
        {
        }

        public virtual void AfterModification()
        {
        }

        public bool Save()
        {
            IDataManager manager = DataManager.Offline != null ? (IDataManager)DataManager.Offline : DataManager.Online;
            return manager.Save(this);
        }

        public bool Delete(string operationType = "")
        {
            ToDelete = true;
            IDataManager manager = DataManager.Offline != null ? (IDataManager)DataManager.Offline : DataManager.Online;
            return manager.Delete(this, operationType);
        }
        #endregion

        #region Comparaison
        /// <summary>
        /// Two business objects are the same when they have the same shape type and id.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            DomainObject other = obj as DomainObject;
            if (other == null) return false;
            return ShapeType == other.ShapeType && GetUniqueId() == other.GetUniqueId() && !string.IsNullOrEmpty(GetUniqueId());
        }

        public override int GetHashCode()
        {
            return (ShapeType + "." + GetUniqueId()).GetHashCode();
        }

        public static bool operator ==(DomainObject a, DomainObject b)
        {
            if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static bool operator !=(DomainObject a, DomainObject b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Orders by label, then by id.
        /// </summary>
        public virtual int CompareTo(DomainObject other)
        {
            if (ReferenceEquals(other, null)) return 1;
            int cmp = string.Compare(Libelle, other.Libelle, StringComparison.CurrentCulture);
            return cmp != 0 ? cmp : string.Compare(GetUniqueId(), other.GetUniqueId(), StringComparison.Ordinal);
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as DomainObject);
        }
        #endregion

        public override string ToString()
        {
            return Libelle;
        }
    }
}
