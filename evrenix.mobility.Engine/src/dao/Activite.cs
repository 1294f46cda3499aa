/*
 * Holds an activity record with an absence flag and three references, to a type, a site and a
 * planning colour. Each reference is stored twice: as a unique id string, which Load fills from a
 * ModelActivite, and as an object field that the property getter fills from DomainObjectFactory on
 * first read. The reference setters write the id, the object and the ModifiedProperty entry
 * together and raise change notifications. The display colour is read through the colour
 * reference, so reading it may trigger a lookup.
 */
using data;

namespace dao
{
    public class Activite : DomainObject
    {
        private bool _absence;
        /// <summary>
        /// Each id field is the loaded or assigned key; the object field beside it stays null until
        /// a getter resolves that key.
        /// </summary>
        private string _typeActiviteId;
        private CodeLibelle _typeActivite;
        private string _siteId;
        private Etablissement _site;
        private string _couleurId;
        private CouleurPlanning _couleur;

        /// <summary>
        /// Reads Couleur, which can trigger a factory lookup, and yields an empty string when there
        /// is no colour or the colour's Couleur value is null.
        /// </summary>
        public string CouleurTechnique {
            get { return Couleur?.Couleur ?? string.Empty; }
        }

        /// <summary>
        /// Chains to the id constructor with an empty id.
        /// </summary>
        public Activite() : this("")
        {
        }

        public Activite(string id) : base(id)
        {
        }

        public Activite(ModelBase model) : base(model)
        {
        }

        public bool Absence
        {
            get
            {
                return this._absence;
            }
            set
            {
                // Goes through SetValue with the property name, unlike Load, which writes the
                // field directly.
                this.SetValue<bool>(ref this._absence, value, nameof(Absence));
            }
        }

        public string TypeActiviteId
        {
            get { return this._typeActiviteId; }
        }

        public CodeLibelle TypeActivite
        {
            get
            {
                // A lookup only happens while the cache is empty and an id is known; if the
                // factory returns null the cache stays empty and the next read tries again.
                if (this._typeActivite == null && _typeActiviteId != null)
                    this._typeActivite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeActiviteId);
                return this._typeActivite;
            }
            set
            {
                // Comparing against the getter, not the field, can trigger the lazy lookup before
                // the change test is made.
                if (value != this.TypeActivite)
                {
                    if (value != null)
                    {
                        this._typeActiviteId = value.GetUniqueId();
                        // ModifiedProperty is keyed by the id property name and holds the new
                        // unique id, or null when the reference is cleared.
                        this.ModifiedProperty["TypeActiviteId"] = value.GetUniqueId();
                        this.OnPropertyChange("TypeActiviteId", value.GetUniqueId());
                    }
                    else
                    {
                        this._typeActiviteId = null;
                        this.ModifiedProperty["TypeActiviteId"] = null;
                        // When cleared, the change is announced under the object property name
                        // with null; when set, it is announced under the id name with the new id.
                        this.OnPropertyChange("TypeActivite", null);
                    }
                    // The id is written first, so the id and the cached object agree once SetValue
                    // has run.
                    this.SetValue<CodeLibelle>(ref this._typeActivite, value, nameof(TypeActivite));
                }
            }
        }

        public string SiteId
        {
            get { return this._siteId; }
        }

        public Etablissement Site
        {
            get
            {
                // Same lazy pattern as TypeActivite, using the ETABLISSEMENT factory key and the
                // site id.
                if (this._site == null && _siteId != null)
                    this._site = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _siteId);
                return this._site;
            }
            set
            {
                if (value != this.Site)
                {
                    if (value != null)
                    {
                        this._siteId = value.GetUniqueId();
                        this.ModifiedProperty["SiteId"] = value.GetUniqueId();
                        this.OnPropertyChange("SiteId", value.GetUniqueId());
                    }
                    else
                    {
                        this._siteId = null;
                        this.ModifiedProperty["SiteId"] = null;
                        this.OnPropertyChange("Site", null);
                    }
                    // Site follows the same order as TypeActivite: id, ModifiedProperty entry and
                    // notification first, then the cached object.
                    this.SetValue<Etablissement>(ref this._site, value, nameof(Site));
                }
            }
        }

        public string CouleurId
        {
            get { return this._couleurId; }
        }

        public CouleurPlanning Couleur
        {
            get
            {
                // Resolved through the COULEURPLANNING factory key; CouleurTechnique depends on
                // this getter.
                if (this._couleur == null && _couleurId != null)
                    this._couleur = (CouleurPlanning)DomainObjectFactory.GetObject(COULEURPLANNING, _couleurId);
                return this._couleur;
            }
            set
            {
                if (value != this.Couleur)
                {
                    if (value != null)
                    {
                        this._couleurId = value.GetUniqueId();
                        this.ModifiedProperty["CouleurId"] = value.GetUniqueId();
                        this.OnPropertyChange("CouleurId", value.GetUniqueId());
                    }
                    else
                    {
                        this._couleurId = null;
                        this.ModifiedProperty["CouleurId"] = null;
                        this.OnPropertyChange("Couleur", null);
                    }
                    this.SetValue<CouleurPlanning>(ref this._couleur, value, nameof(Couleur));
                }
            }
        }

        /// <summary>
        /// Copies the model's values into the backing fields after the base load, then hands the
        /// model to AfterLoad.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // A model of any other type makes this cast throw InvalidCastException.
            ModelActivite model = (ModelActivite)modelBase;
            // Fields are assigned directly, so loading records nothing in ModifiedProperty and
            // raises no change notifications.
            this._absence = model.Absence;
            // Only the id strings are loaded; the matching objects are resolved later by the
            // getters.
            this._typeActiviteId = model.TypeActiviteId;
            this._siteId = model.SiteId;
            this._couleurId = model.CouleurId;
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // Runs last, once every field, inherited ones included, holds the model's values.
            this.AfterLoad((ModelBase)model);
        }
    }
}
