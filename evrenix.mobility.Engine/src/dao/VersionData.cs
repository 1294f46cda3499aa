
/*
 * Domain object holding one version string, VersionDll, beside the base DomainObject attributes.
 * Load fills it from a data.ModelVersionData after base.Load, writing fields directly and calling
 * AfterLoad last.
 */
namespace dao
{
    public class VersionData:DomainObject
    {
        private string _versionDll;

        #region constructeur
        /// <summary>
        /// Chains to the id constructor with an empty string as the id.
        /// </summary>
        public VersionData():this(""){}
        public VersionData(string id):base(id)
        {
			
        }
        public VersionData(data.ModelBase model):base(model)
        {
			
        }
        #endregion
        #region propriétés
        public string VersionDll
        {
            get { return _versionDll; }
            set
            {
                SetValue(ref _versionDll, value, "VersionDll");
            }
        }
        



        public override void Load(data.ModelBase modelBase)
        {
            base.Load(modelBase);
            // Throws InvalidCastException for any other model type; fields set below bypass
            // SetValue, so no change is recorded during a load.
            data.ModelVersionData model = (data.ModelVersionData)modelBase;
            
            _versionDll=(string)model.VersionDll;
            //Attributs de base
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;

			
			AfterLoad(model);
        }
        #endregion

    }
}
