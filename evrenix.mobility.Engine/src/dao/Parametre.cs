

/*
 * Holds one set of application settings as a domain object: version strings, two type strings,
 * four flags and nine references to other domain objects kept as ids. Load fills every field from
 * a data.ModelParametre after base.Load, copying each reference id and clearing its cached object,
 * and ends with AfterLoad. Each reference getter resolves its id lazily through
 * DomainObjectFactory.GetObject and caches the result. Each reference setter keeps the id, its
 * ModifiedProperty entry and the cached object in step. Scalar setters go through SetValue under
 * the property's own name.
 */
namespace dao
{
    /// <summary>
    /// Derives from DomainObject, whose protected fields such as _id, _libelle and _uniqueId are
    /// also written by Load below.
    /// </summary>
    public class Parametre:DomainObject
    {
        /// <summary>
        /// Plain strings copied from the model in Load; nothing here parses them, so TypesArret and
        /// TypesPanne hold whatever text the model holds.
        /// </summary>
        private string _versionProduit;
        private string _versionFichier;
        private string _typesArret;
        private string _typesPanne;

        /// <summary>
        /// Flags copied from the model in Load with a (bool) cast, and false on a freshly
        /// constructed object until then.
        /// </summary>
        private bool _imputDirecteSectionAutorisee;
        private bool _imputationDirecteParcAutorisee;
        private bool _aDIArticleStockeAutorise;
        private bool _qteReceptionInfQteCmde;

        /// <summary>
        /// Each reference is held twice: an id string and a cached object. The object field stays
        /// null until its getter first resolves the id, and Load sets it back to null.
        /// </summary>
        private string _roleTechPrincipalId;
        private CodeLibelle _roleTechPrincipal;
        private string _roleTechSuppleantId;
        private CodeLibelle _roleTechSuppleant;
        private string _deviseDeBaseId;
        private Devise _deviseDeBase;
        private string _sousStatutDIITVPlanifieeId;
        private SousStatut _sousStatutDIITVPlanifiee;
        private string _sousStatutDIITVCreeeId;
        private SousStatut _sousStatutDIITVCreee;
        private string _statutCreationITVId;
        private Statut _statutCreationITV;
        private string _natureRelevePoseId;
        private NatureReleve _natureRelevePose;
        private string _natureReleveDeposeId;
        private NatureReleve _natureReleveDepose;
        private string _natureReleveDefautId;
        private NatureReleve _natureReleveDefaut;

		
        #region constructeur
        /// <summary>
        /// Chains to the id constructor with an empty string as the id.
        /// </summary>
        public Parametre():this(""){}
        public Parametre(string id) : base(id)
        {
        }
        /// <summary>
        /// Hands the model unchanged to the DomainObject constructor; no field of this class is set
        /// here.
        /// </summary>
        public Parametre(data.ModelBase model):base(model)
        {
        }
        #endregion
        #region propriétés
        /// <summary>
        /// Every scalar setter passes its field by ref, with the property name as a literal, to
        /// SetValue; renaming a property means updating that literal too.
        /// </summary>
        public string VersionProduit
        {
            get { return _versionProduit; }
            set
            {
                SetValue(ref _versionProduit, value, "VersionProduit");
            }
        }
        
        
        
        
        public string VersionFichier
        {
            get { return _versionFichier; }
            set
            {
                SetValue(ref _versionFichier, value, "VersionFichier");
            }
        }
        public string TypesArret
        {
            get { return _typesArret; }
            set
            {
                SetValue(ref _typesArret, value, "TypesArret");
            }
        }
        
        public string TypesPanne
        {
            get { return _typesPanne; }
            set
            {
                SetValue(ref _typesPanne, value, "TypesPanne");
            }
        }

        
        public bool ImputDirecteSectionAutorisee
        {
            get { return _imputDirecteSectionAutorisee; }
            set
            {
                SetValue(ref _imputDirecteSectionAutorisee, value, "ImputDirecteSectionAutorisee");
            }
        }
        public bool ImputationDirecteParcAutorisee
        {
            get { return _imputationDirecteParcAutorisee; }
            set
            {
                SetValue(ref _imputationDirecteParcAutorisee, value, "ImputationDirecteParcAutorisee");
            }
        }
        public bool ADIArticleStockeAutorise
        {
            get { return _aDIArticleStockeAutorise; }
            set
            {
                SetValue(ref _aDIArticleStockeAutorise, value, "ADIArticleStockeAutorise");
            }
        }
        public bool QteReceptionInfQteCmde
        {
            get { return _qteReceptionInfQteCmde; }
            set
            {
                SetValue(ref _qteReceptionInfQteCmde, value, "QteReceptionInfQteCmde");
            }
        }


        /// <summary>
        /// Read-only: the id changes only through the RoleTechPrincipal setter or through Load.
        /// </summary>
        public string RoleTechPrincipalId
        {
            get { return _roleTechPrincipalId; }
        }
        public CodeLibelle RoleTechPrincipal
        {
            get
            {
                // Looks up only when nothing is cached and an id exists; if GetObject returns
                // null, nothing is cached and the lookup is tried again on the next read.
                if (_roleTechPrincipal == null && _roleTechPrincipalId != null)
                {
                    // The cast throws if the factory returns an object that is not a CodeLibelle
                    // for this id.
                    _roleTechPrincipal = (CodeLibelle)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.CODELIBELLE, _roleTechPrincipalId);
                }
                return _roleTechPrincipal;
            }
            set
            {
                // Compares with the getter, not the field, so a set can first trigger the lazy
                // lookup of the old value; a value that compares equal to the current one leaves
                // id, ModifiedProperty and cache untouched.
                if (value != RoleTechPrincipal)
                {
                    if (value != null)
                    {
                        // The id and its ModifiedProperty entry are updated before SetValue stores
                        // the object, so the id is already current when OnPropertyChange and
                        // SetValue run.
                        _roleTechPrincipalId = value.GetUniqueId();
                        ModifiedProperty["RoleTechPrincipalId"] = value.GetUniqueId();
                        OnPropertyChange("RoleTechPrincipalId", value.GetUniqueId());

                        SetValue(ref _roleTechPrincipal, value, "RoleTechPrincipal");

                    }
                    else
                    {
                        // Clearing writes a null entry into ModifiedProperty rather than removing
                        // the key, and this branch passes RoleTechPrincipal, not
                        // RoleTechPrincipalId, to OnPropertyChange.
                        _roleTechPrincipalId = null;
                        ModifiedProperty["RoleTechPrincipalId"] = null;
                        OnPropertyChange("RoleTechPrincipal", null);

                        SetValue(ref _roleTechPrincipal, value, "RoleTechPrincipal");

                    }
                }
            }
        }
        /// <summary>
        /// Same id-plus-cache pattern as RoleTechPrincipal, also resolved as a CodeLibelle through
        /// CODELIBELLE.
        /// </summary>
        public string RoleTechSuppleantId
        {
            get { return _roleTechSuppleantId; }
        }
        public CodeLibelle RoleTechSuppleant
        {
            get
            {
                // Example: after Load sets the id and resets the cache, the first read calls
                // GetObject once and later reads return the cached object without a lookup.
                if (_roleTechSuppleant == null && _roleTechSuppleantId != null)
                {
                    _roleTechSuppleant = (CodeLibelle)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.CODELIBELLE, _roleTechSuppleantId);
                }
                return _roleTechSuppleant;
            }
            set
            {
                // Example: with an id set and nothing cached, assigning a new CodeLibelle first
                // loads the old object through the getter to compare, then replaces the id and the
                // cache.
                if (value != RoleTechSuppleant)
                {
                    if (value != null)
                    {
                        // GetUniqueId is called once for each use, three times in this branch, so
                        // the id, the ModifiedProperty entry and the change notice all take the
                        // value it returns.
                        _roleTechSuppleantId = value.GetUniqueId();
                        ModifiedProperty["RoleTechSuppleantId"] = value.GetUniqueId();
                        OnPropertyChange("RoleTechSuppleantId", value.GetUniqueId());

                        SetValue(ref _roleTechSuppleant, value, "RoleTechSuppleant");

                    }
                    else
                    {
                        _roleTechSuppleantId = null;
                        ModifiedProperty["RoleTechSuppleantId"] = null;
                        // As with RoleTechPrincipal, the null branch raises the change under the
                        // object property name rather than the Id name.
                        OnPropertyChange("RoleTechSuppleant", null);

                        SetValue(ref _roleTechSuppleant, value, "RoleTechSuppleant");

                    }
                }
            }
        }
        

        /// <summary>
        /// Read-only; the stored id is what Load copies from the model and what the DeviseDeBase
        /// setter writes.
        /// </summary>
        public string DeviseDeBaseId
        {
            get { return _deviseDeBaseId; }
        }
        /// <summary>
        /// Resolved as a Devise through ZenriVan.Data.ShapeType.DEVISE; the cast throws if the factory returns
        /// another type for this id.
        /// </summary>
        public Devise DeviseDeBase
        {
            get
            {
                if (_deviseDeBase == null && _deviseDeBaseId != null)
                {
                    _deviseDeBase = (Devise)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.DEVISE, _deviseDeBaseId);
                }
                return _deviseDeBase;
            }
            set
            {
                // Equality test runs against the lazily loaded current value, so setting
                // DeviseDeBase can cost one factory lookup even when the value turns out
                // unchanged.
                if (value != DeviseDeBase)
                {
                    if (value != null)
                    {
                        // The Devise's unique id, not its Id property, is what gets stored and
                        // recorded in ModifiedProperty.
                        _deviseDeBaseId = value.GetUniqueId();
                        ModifiedProperty["DeviseDeBaseId"] = value.GetUniqueId();
                        OnPropertyChange("DeviseDeBaseId", value.GetUniqueId());

                        SetValue(ref _deviseDeBase, value, "DeviseDeBase");

                    }
                    else
                    {
                        // Setting null clears both the id and the cached Devise, so the getter
                        // returns null afterwards without any lookup.
                        _deviseDeBaseId = null;
                        ModifiedProperty["DeviseDeBaseId"] = null;
                        OnPropertyChange("DeviseDeBase", null);

                        SetValue(ref _deviseDeBase, value, "DeviseDeBase");

                    }
                }
            }
        }


        public string SousStatutDIITVPlanifieeId
        {
            // Read-only; changed only by the SousStatutDIITVPlanifiee setter or by Load.
            get { return _sousStatutDIITVPlanifieeId; }
        }
        /// <summary>
        /// Resolved through ZenriVan.Data.ShapeType.SOUSSTATUT, the same type used for SousStatutDIITVCreee.
        /// </summary>
        public SousStatut SousStatutDIITVPlanifiee
        {
            get
            {
                if (_sousStatutDIITVPlanifiee == null && _sousStatutDIITVPlanifieeId != null)
                {
                    // The cast throws if the factory returns something other than a SousStatut for
                    // this id.
                    _sousStatutDIITVPlanifiee = (SousStatut)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.SOUSSTATUT, _sousStatutDIITVPlanifieeId);
                }
                return _sousStatutDIITVPlanifiee;
            }
            set
            {
                if (value != SousStatutDIITVPlanifiee)
                {
                    if (value != null)
                    {
                        // Id first, then the ModifiedProperty entry under the Id name, then the
                        // change notice, then SetValue for the object; the other reference setters
                        // keep this same order.
                        _sousStatutDIITVPlanifieeId = value.GetUniqueId();
                        ModifiedProperty["SousStatutDIITVPlanifieeId"] = value.GetUniqueId();
                        OnPropertyChange("SousStatutDIITVPlanifieeId", value.GetUniqueId());

                        SetValue(ref _sousStatutDIITVPlanifiee, value, "SousStatutDIITVPlanifiee");

                    }
                    else
                    {
                        _sousStatutDIITVPlanifieeId = null;
                        ModifiedProperty["SousStatutDIITVPlanifieeId"] = null;
                        OnPropertyChange("SousStatutDIITVPlanifiee", null);

                        SetValue(ref _sousStatutDIITVPlanifiee, value, "SousStatutDIITVPlanifiee");

                    }
                }
            }
        }


        public string SousStatutDIITVCreeeId
        {
            // Read-only; changed only by the SousStatutDIITVCreee setter or by Load.
            get { return _sousStatutDIITVCreeeId; }
        }
        public SousStatut SousStatutDIITVCreee
        {
            get
            {
                if (_sousStatutDIITVCreee == null && _sousStatutDIITVCreeeId != null)
                {
                    // Resolved as a SousStatut through SOUSSTATUT, independently of
                    // SousStatutDIITVPlanifiee even when both ids are equal: each property caches
                    // its own result.
                    _sousStatutDIITVCreee = (SousStatut)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.SOUSSTATUT, _sousStatutDIITVCreeeId);
                }
                return _sousStatutDIITVCreee;
            }
            set
            {
                if (value != SousStatutDIITVCreee)
                {
                    if (value != null)
                    {
                        _sousStatutDIITVCreeeId = value.GetUniqueId();
                        ModifiedProperty["SousStatutDIITVCreeeId"] = value.GetUniqueId();
                        OnPropertyChange("SousStatutDIITVCreeeId", value.GetUniqueId());

                        SetValue(ref _sousStatutDIITVCreee, value, "SousStatutDIITVCreee");

                    }
                    else
                    {
                        // Clearing leaves the ModifiedProperty key present with a null value, so
                        // the change to no sub-status is still recorded.
                        _sousStatutDIITVCreeeId = null;
                        ModifiedProperty["SousStatutDIITVCreeeId"] = null;
                        OnPropertyChange("SousStatutDIITVCreee", null);

                        SetValue(ref _sousStatutDIITVCreee, value, "SousStatutDIITVCreee");

                    }
                }
            }
        }


        public string StatutCreationITVId
        {
            // Read-only; changed only by the StatutCreationITV setter or by Load.
            get { return _statutCreationITVId; }
        }
        /// <summary>
        /// Resolved through ZenriVan.Data.ShapeType.STATUT, not SOUSSTATUT, so it takes a status, not a
        /// sub-status.
        /// </summary>
        public Statut StatutCreationITV
        {
            get
            {
                if (_statutCreationITV == null && _statutCreationITVId != null)
                {
                    _statutCreationITV = (Statut)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.STATUT, _statutCreationITVId);
                }
                return _statutCreationITV;
            }
            set
            {
                if (value != StatutCreationITV)
                {
                    if (value != null)
                    {
                        // The id stored here is what Load later overwrites from the model; a value
                        // set here but not persisted is lost on the next Load.
                        _statutCreationITVId = value.GetUniqueId();
                        ModifiedProperty["StatutCreationITVId"] = value.GetUniqueId();
                        OnPropertyChange("StatutCreationITVId", value.GetUniqueId());

                        SetValue(ref _statutCreationITV, value, "StatutCreationITV");

                    }
                    else
                    {
                        _statutCreationITVId = null;
                        ModifiedProperty["StatutCreationITVId"] = null;
                        OnPropertyChange("StatutCreationITV", null);

                        SetValue(ref _statutCreationITV, value, "StatutCreationITV");

                    }
                }
            }
        }


        /// <summary>
        /// Read-only; changed only by the NatureRelevePose setter or by Load.
        /// </summary>
        public string NatureRelevePoseId
        {
            get { return _natureRelevePoseId; }
        }
        public NatureReleve NatureRelevePose
        {
            get
            {
                if (_natureRelevePose == null && _natureRelevePoseId != null)
                {
                    // The three NatureReleve references (Pose, Depose, Defaut) share the
                    // NATURERELEVE shape type but each keeps its own id and cache.
                    _natureRelevePose = (NatureReleve)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.NATURERELEVE, _natureRelevePoseId);
                }
                return _natureRelevePose;
            }
            set
            {
                // Example: with NatureRelevePose cached as an object A, assigning A again passes
                // no test and changes nothing; assigning B updates the id, ModifiedProperty, the
                // notice and the cache.
                if (value != NatureRelevePose)
                {
                    if (value != null)
                    {
                        _natureRelevePoseId = value.GetUniqueId();
                        ModifiedProperty["NatureRelevePoseId"] = value.GetUniqueId();
                        OnPropertyChange("NatureRelevePoseId", value.GetUniqueId());

                        SetValue(ref _natureRelevePose, value, "NatureRelevePose");

                    }
                    else
                    {
                        _natureRelevePoseId = null;
                        ModifiedProperty["NatureRelevePoseId"] = null;
                        OnPropertyChange("NatureRelevePose", null);

                        SetValue(ref _natureRelevePose, value, "NatureRelevePose");

                    }
                }
            }
        }


        public string NatureReleveDeposeId
        {
            // Read-only; changed only by the NatureReleveDepose setter or by Load.
            get { return _natureReleveDeposeId; }
        }
        public NatureReleve NatureReleveDepose
        {
            get
            {
                if (_natureReleveDepose == null && _natureReleveDeposeId != null)
                {
                    // The cast throws if the factory returns something other than a NatureReleve
                    // for this id.
                    _natureReleveDepose = (NatureReleve)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.NATURERELEVE, _natureReleveDeposeId);
                }
                return _natureReleveDepose;
            }
            set
            {
                if (value != NatureReleveDepose)
                {
                    if (value != null)
                    {
                        _natureReleveDeposeId = value.GetUniqueId();
                        ModifiedProperty["NatureReleveDeposeId"] = value.GetUniqueId();
                        OnPropertyChange("NatureReleveDeposeId", value.GetUniqueId());

                        SetValue(ref _natureReleveDepose, value, "NatureReleveDepose");

                    }
                    else
                    {
                        _natureReleveDeposeId = null;
                        ModifiedProperty["NatureReleveDeposeId"] = null;
                        OnPropertyChange("NatureReleveDepose", null);

                        SetValue(ref _natureReleveDepose, value, "NatureReleveDepose");

                    }
                }
            }
        }


        public string NatureReleveDefautId
        {
            // Read-only; changed only by the NatureReleveDefaut setter or by Load.
            get { return _natureReleveDefautId; }
        }
        public NatureReleve NatureReleveDefaut
        {
            get
            {
                if (_natureReleveDefaut == null && _natureReleveDefautId != null)
                {
                    // Cached after the first successful lookup until the setter or Load replaces
                    // it.
                    _natureReleveDefaut = (NatureReleve)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.NATURERELEVE, _natureReleveDefautId);
                }
                return _natureReleveDefaut;
            }
            set
            {
                if (value != NatureReleveDefaut)
                {
                    if (value != null)
                    {
                        _natureReleveDefautId = value.GetUniqueId();
                        ModifiedProperty["NatureReleveDefautId"] = value.GetUniqueId();
                        OnPropertyChange("NatureReleveDefautId", value.GetUniqueId());

                        SetValue(ref _natureReleveDefaut, value, "NatureReleveDefaut");

                    }
                    else
                    {
                        _natureReleveDefautId = null;
                        ModifiedProperty["NatureReleveDefautId"] = null;
                        // Raises the change under NatureReleveDefaut, while the non-null branch
                        // uses NatureReleveDefautId.
                        OnPropertyChange("NatureReleveDefaut", null);

                        SetValue(ref _natureReleveDefaut, value, "NatureReleveDefaut");

                    }
                }
            }
        }



        /// <summary>
        /// Refreshes the object from a stored model; the argument must be a data.ModelParametre or
        /// the cast throws InvalidCastException after base.Load has already run.
        /// </summary>
        public override void Load(data.ModelBase modelBase)
        {
            // Runs first, so every field assigned below, the base attributes included, ends with
            // the model's value whatever base.Load wrote to it.
            base.Load(modelBase);
            data.ModelParametre model = (data.ModelParametre)modelBase;
            
            // Fields are assigned directly, so none of the setters' SetValue, ModifiedProperty or
            // OnPropertyChange calls happen during a load.
            _versionProduit=(string)model.VersionProduit;
        
            _versionFichier=(string)model.VersionFichier;
            _typesArret=(string)model.TypesArret;
        
            _typesPanne=(string)model.TypesPanne;

            //Récupération des valeurs depuis le model
            _imputDirecteSectionAutorisee=(bool)model.ImputDirecteSectionAutorisee;
            _imputationDirecteParcAutorisee=(bool)model.ImputationDirecteParcAutorisee;
            _aDIArticleStockeAutorise=(bool)model.ADIArticleStockeAutorise;
            _qteReceptionInfQteCmde=(bool)model.QteReceptionInfQteCmde;

            // Ids are copied here and cached objects are reset, so the getters resolve the new
            // ids on their next read.
            _roleTechPrincipalId = model.RoleTechPrincipalId;
            // Ids are taken from the model as they are, null included; a null id makes the
            // matching getter return null without calling the factory.
            _roleTechSuppleantId = model.RoleTechSuppleantId;
            _deviseDeBaseId = model.DeviseDeBaseId;
            _sousStatutDIITVPlanifieeId = model.SousStatutDIITVPlanifieeId;
            _sousStatutDIITVCreeeId = model.SousStatutDIITVCreeeId;
            _statutCreationITVId = model.StatutCreationITVId;
            _natureRelevePoseId = model.NatureRelevePoseId;
            _natureReleveDeposeId = model.NatureReleveDeposeId;
            _natureReleveDefautId = model.NatureReleveDefautId;
            // Without these resets a cached object from an earlier id would keep being returned,
            // since each getter looks up only when its cache is null.
            _roleTechPrincipal = null;
            _roleTechSuppleant = null;
            _deviseDeBase = null;
            _sousStatutDIITVPlanifiee = null;
            _sousStatutDIITVCreee = null;
            _statutCreationITV = null;
            _natureRelevePose = null;
            _natureReleveDepose = null;
            _natureReleveDefaut = null;
            //Attributs de base
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            // Both _id and _uniqueId come from the model; the reference setters of this class
            // store the referenced object's GetUniqueId value, not its Id.
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;

			
			// Runs last, once every field, base attributes included, holds the model's values.
			AfterLoad(model);
        }
        #endregion

    }
}
