/*
 * Describes one kind of property: a Code, a Format string, and links to a TypePropriete, a
 * NatureReleve, a UniteTechnique and a CategoriePropriete. Each link is kept as an id plus a
 * cached object. Load fills the ids straight from a ModelProprieteDesc, and each getter fetches
 * its object through DomainObjectFactory only on first read. Setters keep the id, the cached
 * object and the ModifiedProperty entry in step. NumberOfDigits and NumberOfDecimalDigits read
 * Format as either one number or two numbers separated by a bar, and only for the decimal or int
 * property types.
 */
using data;
using System;
using tools;

namespace dao
{
    public class ProprieteDesc : DomainObject
    {
        /// <summary>
        /// The parameterless form passes an empty id to the id constructor; Load later copies the
        /// real _id and _uniqueId from a model.
        /// </summary>
        public ProprieteDesc() : this(string.Empty)
        {
        }

        public ProprieteDesc(string id) : base(id)
        {
        }

        public ProprieteDesc(ModelBase model) : base(model)
        {
        }

        private string _code;
        public string Code
        {
            get => _code;
            set => SetValue(ref _code, value);
        }

        /// <summary>
        /// Read by NumberOfDigits and NumberOfDecimalDigits, which expect either "n" or "n|d"; any
        /// other text makes both return 0.
        /// </summary>
        private string _format;
        public string Format
        {
            get => _format;
            set => SetValue(ref _format, value);
        }

        #region typePropriete

        /// <summary>
        /// Has no setter, so only the TypePropriete setter and Load write this id.
        /// </summary>
        private string _typeProprieteId;
        public string TypeProprieteId
        {
            get
            {
                return _typeProprieteId;
            }
        }

        private CodeLibelle _typePropriete;
        public CodeLibelle TypePropriete
        {
            get
            {
                // The CodeLibelle is looked up only when no object is cached and an id is known,
                // then cached, so later reads do no lookup; a null id gives null.
                if (_typePropriete == null && _typeProprieteId != null)
                {
                    _typePropriete = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeProprieteId);
                }
                return _typePropriete;
            }
            set
            {
                // Comparing against the getter rather than the field first resolves the object
                // from its id, so assigning the object the getter already returns changes nothing.
                if (value != TypePropriete)
                {
                    if (value != null)
                    {
                        _typeProprieteId = value.GetUniqueId();
                        // ModifiedProperty is keyed by the id name, so the change is recorded as
                        // an id change rather than an object change.
                        ModifiedProperty["TypeProprieteId"] = value.GetUniqueId();
                        OnPropertyChange("TypeProprieteId", value.GetUniqueId());
                        SetValue(ref _typePropriete, value);
                    }
                    else
                    {
                        // Nulling the id as well as the object stops the getter from reloading the
                        // old object on the next read.
                        _typeProprieteId = null;
                        ModifiedProperty["TypeProprieteId"] = null;
                        OnPropertyChange("TypePropriete", null);
                        SetValue(ref _typePropriete, value);
                    }
                }
            }
        }
        #endregion

        #region natureRelevé

        private string _natureReleveId;
        public string NatureReleveId
        {
            get
            {
                return _natureReleveId;
            }
        }

        private NatureReleve _natureReleve;
        public NatureReleve NatureReleve
        {
            get
            {
                // Same lazy lookup as TypePropriete, but under the NATURERELEVE key and cast to
                // NatureReleve.
                if (_natureReleve == null && _natureReleveId != null)
                {
                    _natureReleve = (NatureReleve)DomainObjectFactory.GetObject(NATURERELEVE, _natureReleveId);
                }
                return _natureReleve;
            }
            set
            {
                if (value != NatureReleve)
                {
                    if (value != null)
                    {
                        _natureReleveId = value.GetUniqueId();
                        ModifiedProperty["NatureReleveId"] = value.GetUniqueId();
                        OnPropertyChange("NatureReleveId", value.GetUniqueId());
                        // Unlike the CodeLibelle links, both branches here also pass the
                        // NATURERELEVE key to SetValue.
                        SetValue(ref _natureReleve, value, NATURERELEVE);
                    }
                    else
                    {
                        _natureReleveId = null;
                        ModifiedProperty["NatureReleveId"] = null;
                        OnPropertyChange(NATURERELEVE, null);
                        SetValue(ref _natureReleve, value, NATURERELEVE);
                    }
                }
            }
        }
        #endregion

        #region uniteTechnique

        private string _uniteTechniqueId;
        public string UniteTechniqueId
        {
            get
            {
                return _uniteTechniqueId;
            }
        }

        private CodeLibelle _uniteTechnique;
        public CodeLibelle UniteTechnique
        {
            get
            {
                if (_uniteTechnique == null && _uniteTechniqueId != null)
                {
                    // Same lazy lookup under CODELIBELLE as TypePropriete.
                    _uniteTechnique = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _uniteTechniqueId);
                }
                return _uniteTechnique;
            }
            set
            {
                if (value != UniteTechnique)
                {
                    if (value != null)
                    {
                        _uniteTechniqueId = value.GetUniqueId();
                        ModifiedProperty["UniteTechniqueId"] = value.GetUniqueId();
                        OnPropertyChange("UniteTechniqueId", value.GetUniqueId());
                        SetValue(ref _uniteTechnique, value);
                    }
                    else
                    {
                        _uniteTechniqueId = null;
                        ModifiedProperty["UniteTechniqueId"] = null;
                        OnPropertyChange("UniteTechnique", null);
                        SetValue(ref _uniteTechnique, value);
                    }
                }
            }
        }
        #endregion

        #region categoriePropriete

        private string _categorieProprieteId;
        public string CategorieProprieteId
        {
            get
            {
                return _categorieProprieteId;
            }
        }

        private CodeLibelle _categoriePropriete;
        public CodeLibelle CategoriePropriete
        {
            get
            {
                if (_categoriePropriete == null && _categorieProprieteId != null)
                {
                    // Same lazy lookup under CODELIBELLE; null while CategorieProprieteId is null.
                    _categoriePropriete = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _categorieProprieteId);
                }
                return _categoriePropriete;
            }
            set
            {
                if (value != CategoriePropriete)
                {
                    if (value != null)
                    {
                        _categorieProprieteId = value.GetUniqueId();
                        ModifiedProperty["CategorieProprieteId"] = value.GetUniqueId();
                        OnPropertyChange("CategorieProprieteId", value.GetUniqueId());
                        SetValue(ref _categoriePropriete, value);
                    }
                    else
                    {
                        _categorieProprieteId = null;
                        ModifiedProperty["CategorieProprieteId"] = null;
                        OnPropertyChange("CategoriePropriete", null);
                        SetValue(ref _categoriePropriete, value);
                    }
                }
            }
        }
        #endregion

        private string _note;
        public string Note
        {
            get => _note;
            set => SetValue(ref _note, value);
        }

        /// <summary>
        /// Writes the backing fields directly instead of going through the setters, so the setters'
        /// ModifiedProperty writes and notifications do not run for loaded data. Only the four link
        /// ids are taken; their objects resolve on first read. The cast throws InvalidCastException
        /// if a different non-null model type is passed.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelProprieteDesc model = (ModelProprieteDesc)modelBase;
            this._code = model.Code;
            this._format = model.Format;
            this._typeProprieteId = model.TypeProprieteId;
            this._natureReleveId = model.NatureReleveId;
            this._uniteTechniqueId = model.UniteTechniqueId;
            this._categorieProprieteId = model.CategorieProprieteId;
            this._note = model.Note;
            // The shared identity and audit fields are copied here as well, after base.Load has
            // run.
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad runs last, once every field holds the model's value.
            AfterLoad(model);
        }

        public int NumberOfDigits
        {
            get {
                // && binds tighter than ||, so this returns 0 when Format is null or empty, or
                // when the type id is neither the decimal id nor the int id.
                if (string.IsNullOrEmpty(Format) || TypeProprieteId != Referentiel.CodeLibelles.TypePropriete.ObjDecimal.Id && TypeProprieteId != Referentiel.CodeLibelles.TypePropriete.ObjInt.Id) return 0;
                // The bar form needs at least three characters. "10|2" gives 10 - 2 = 8. "3|7"
                // gives Max(-4, 0) = 0. "10|" or "10|x" leave lower at 0 and give 10. A
                // non-numeric first part falls through to 0. "5|" has length 2, so it goes to the
                // else branch, where TryParse of the whole text fails and the result is 0.
                if (Format.Contains("|") && Format.Length > 2)
                {
                    int lower = 0;
                    if (int.TryParse(Format.Split('|')[1], out int i)) lower = i;
                    if (int.TryParse(Format.Split('|')[0], out int t)) return Math.Max(t - lower, 0);
                }
                else
                {
                    // A plain number is returned as parsed, e.g. "6" gives 6.
                    if (int.TryParse(Format, out int nn))
                    {
                        return nn;
                    }
                }
                return 0;
            }
        }
        public int NumberOfDecimalDigits
        {
            get
            {
                // Only the decimal type qualifies, so an int property gets 0 decimal places.
                if (string.IsNullOrEmpty(Format) || TypeProprieteId != Referentiel.CodeLibelles.TypePropriete.ObjDecimal.Id) return 0;
                // "10|2" gives 2. A plain "6" has no bar and gives 0, as does a non-numeric part
                // after the bar.
                if (Format.Contains("|") && Format.Length > 2)
                {
                    if (int.TryParse(Format.Split('|')[1], out int i)) return i;
                }
                return 0;
            }
        }
    }
}
