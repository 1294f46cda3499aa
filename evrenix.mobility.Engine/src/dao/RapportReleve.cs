/*
 * Represents a report tied to an Intervention. It holds the signatory's first and last names, an
 * address complement, a comment, a Signe flag and a CodeLibelle type. Both links are stored as ids
 * copied by Load, and each is resolved on first read through DomainObjectFactory. The setters keep
 * the id, the cached object and the ModifiedProperty entry aligned. NomComplet and Adresse build
 * display text from the stored fields.
 */
using data;

namespace dao
{
    /// <summary>
    /// Il est possible de justifier l'absence de rapport de visite à l'aide de ce tag
    /// </summary>
    public class RapportReleve : DomainObject
    {
        public const string AUCUN_RAPPORT = "aucunRapport";

        /// <summary>
        /// The parameterless form passes an empty id to the id constructor; Load later sets the
        /// identity from a model.
        /// </summary>
        public RapportReleve() : this(string.Empty)
        {
        }

        public RapportReleve(string id) : base(id)
        {
        }

        public RapportReleve(ModelBase model) : base(model)
        {
        }

        private string _prenomSignataire;
        public string PrenomSignataire
        {
            get => _prenomSignataire;
            set => SetValue(ref _prenomSignataire, value);
        }

        private string _nomSignataire;
        public string NomSignataire
        {
            get => _nomSignataire;
            set => SetValue(ref _nomSignataire, value);
        }

        private string _complementAdresse;
        public string ComplementAdresse
        {
            get => _complementAdresse;
            set => SetValue(ref _complementAdresse, value);
        }

        private string _commentaire;
        public string Commentaire
        {
            get => _commentaire;
            set => SetValue(ref _commentaire, value);
        }

        private bool _signe;
        public bool Signe
        {
            get => _signe;
            set => SetValue(ref _signe, value);
        }

        #region intervention

        /// <summary>
        /// Has no setter; only the Intervention setter and Load write it.
        /// </summary>
        private string _interventionId;
        public string InterventionId
        {
            get
            {
                return _interventionId;
            }
        }

        private Intervention _intervention;
        public Intervention Intervention
        {
            get
            {
                // Looked up under INTERVENTION only when nothing is cached and an id is known,
                // then cached; a null id gives null.
                if (_intervention == null && _interventionId != null)
                {
                    _intervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _interventionId);
                }
                return _intervention;
            }
            set
            {
                // Comparing with the getter resolves the current intervention first, so
                // reassigning it does nothing.
                if (value != Intervention)
                {
                    if (value != null)
                    {
                        _interventionId = value.GetUniqueId();
                        ModifiedProperty["InterventionId"] = value.GetUniqueId();
                        OnPropertyChange("InterventionId", value.GetUniqueId());
                        // Both branches pass the INTERVENTION key to SetValue as a third argument.
                        SetValue(ref _intervention, value, INTERVENTION);
                    }
                    else
                    {
                        // Clearing the id as well as the object keeps the getter from reloading
                        // the old intervention.
                        _interventionId = null;
                        ModifiedProperty["InterventionId"] = null;
                        OnPropertyChange(INTERVENTION, null);
                        SetValue(ref _intervention, value, INTERVENTION);
                    }
                }
            }
        }
        #endregion

        #region typeRapportReleve

        private string _typeRapportReleveId;
        public string TypeRapportReleveId
        {
            get
            {
                return _typeRapportReleveId;
            }
        }

        private CodeLibelle _typeRapportReleve;
        public CodeLibelle TypeRapportReleve
        {
            get
            {
                // Same lazy CODELIBELLE lookup and caching as the other CodeLibelle links.
                if (_typeRapportReleve == null && _typeRapportReleveId != null)
                {
                    _typeRapportReleve = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeRapportReleveId);
                }
                return _typeRapportReleve;
            }
            set
            {
                if (value != TypeRapportReleve)
                {
                    if (value != null)
                    {
                        _typeRapportReleveId = value.GetUniqueId();
                        ModifiedProperty["TypeRapportReleveId"] = value.GetUniqueId();
                        OnPropertyChange("TypeRapportReleveId", value.GetUniqueId());
                        SetValue(ref _typeRapportReleve, value);
                    }
                    else
                    {
                        _typeRapportReleveId = null;
                        ModifiedProperty["TypeRapportReleveId"] = null;
                        OnPropertyChange("TypeRapportReleve", null);
                        SetValue(ref _typeRapportReleve, value);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Copies the model into the backing fields directly, so loading records no
        /// ModifiedProperty entries; both links are loaded as ids only. The cast throws
        /// InvalidCastException on another non-null model type.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelRapportReleve model = (ModelRapportReleve)modelBase;
            this._prenomSignataire = model.PrenomSignataire;
            this._nomSignataire = model.NomSignataire;
            this._complementAdresse = model.ComplementAdresse;
            this._commentaire = model.Commentaire;
            this._signe = model.Signe;
            this._interventionId = model.InterventionId;
            this._typeRapportReleveId = model.TypeRapportReleveId;
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad runs once every field, including the inherited ones, has been copied.
            AfterLoad(model);
        }

        public string NomComplet
        {
            get
            {
                // The last name comes first, then the first name. Null parts become empty in the
                // interpolation, and Trim removes the spare space, so a last name "X" with no
                // first name gives "X".
                return $"{NomSignataire} {PrenomSignataire}".Trim();
            }
        }

        public string Adresse
        {
            get
            {
                // The name and the complement are joined by CRLF. Trim also strips a line break
                // left at either end when one part is empty, so a missing complement yields just
                // the name.
                return (NomComplet + "\r\n" + ComplementAdresse).Trim();
            }
        }
    }
}
