/*
 * Holds a planning colour linked to a colour-type code and to a site, each kept as an id plus a
 * cached object fetched by id on first read. The reference setters keep the id, the
 * ModifiedProperty entry and the cached object in step while raising change notifications. Load
 * fills the fields straight from a ModelCouleurPlanning instead of going through the setters.
 */
namespace dao
{
    public class CouleurPlanning : DomainObject
    {
        string _couleur;
        string _typeCouleurId;
        CodeLibelle _typeCouleur;
        string _siteId;
        Etablissement _site;
        public CouleurPlanning()
            : this("")
        {
        }
        public CouleurPlanning(string id)
            : base(id)
        {
        }
        public CouleurPlanning(data.ModelBase model)
            : base(model)
        {

        }
        public string Couleur
        {
            get { return _couleur; }
            set { SetValue(ref _couleur, value, "Couleur"); }
        }
        public string TypeCouleurId
        {
            get { return _typeCouleurId; }

        }
        public CodeLibelle TypeCouleur
        {
            get
            {
                // Looks the code up through DomainObjectFactory only when nothing is cached and an
                // id is present. With a null id the getter returns null without a lookup.
                if (_typeCouleur == null && _typeCouleurId != null)
                {
                    _typeCouleur = (CodeLibelle)DomainObjectFactory.GetObject(DomainObject.CODELIBELLE, _typeCouleurId);
                }
                return _typeCouleur;

            }
            set
            {
                // Compares against the getter rather than the field, so a not-yet-fetched current
                // value is loaded before the comparison. Assigning the object already linked
                // changes nothing.
                if (value != TypeCouleur)
                {
                    if (value != null)
                    {
                        // The id, the ModifiedProperty entry and the cached object are all
                        // updated, so the id read by TypeCouleurId and the recorded change agree
                        // with the new object.
                        _typeCouleurId = value.GetUniqueId();
                        ModifiedProperty["TypeCouleurId"] = value.GetUniqueId();

                        OnPropertyChange("TypeCouleurId", value.GetUniqueId());

                        SetValue(ref _typeCouleur, value, "TypeCouleur");

                    }
                    else
                    {
                        // Clearing records a null id in ModifiedProperty, so the removal of the
                        // link is tracked as a change.
                        _typeCouleurId = null; ModifiedProperty["TypeCouleurId"] = null;
                        OnPropertyChange("TypeCouleur", null);
                        SetValue(ref _typeCouleur, value, "TypeCouleur");
                    }
                }

            }
        }
        public string SiteId
        {
            get { return _siteId; }

        }
        public dao.Etablissement Site
        {
            get
            {
                if (_site == null && _siteId != null)
                {
                    _site = (dao.Etablissement)DomainObjectFactory.GetObject(DomainObject.ETABLISSEMENT, _siteId);
                }
                return _site;

            }
            set
            {
                // Follows the same pattern as TypeCouleur: the getter is compared first, then the
                // id, the ModifiedProperty entry and the cached Etablissement are kept together.
                if (value != Site)
                {
                    if (value != null)
                    {
                        _siteId = value.GetUniqueId();
                        ModifiedProperty["SiteId"] = value.GetUniqueId();

                        OnPropertyChange("SiteId", value.GetUniqueId());

                        SetValue(ref _site, value, "Site");

                    }
                    else
                    {
                        _siteId = null; ModifiedProperty["SiteId"] = null;
                        OnPropertyChange("Site", null);
                        SetValue(ref _site, value, "Site");
                    }
                }

            }
        }
        public override void Load(data.ModelBase modelBase)
        {
            base.Load(modelBase);
            // Passing any other model type makes this cast throw an InvalidCastException.
            data.ModelCouleurPlanning model = (data.ModelCouleurPlanning)modelBase;
            _couleur = model.Couleur;

            _typeCouleurId = model.TypeCouleurId;
            _siteId = model.SiteId;


            // The inherited fields are assigned directly after base.Load. AfterLoad runs last,
            // once every field is set.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            this.AfterLoad(model);

        }

    }
}
