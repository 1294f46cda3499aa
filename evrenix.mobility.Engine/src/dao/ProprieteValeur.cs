/*
 * Holds one property value in separate typed slots (string, int, bool, id, decimal, date, text),
 * plus a link to the ProprieteDesc whose type says which slot counts. Links to that description, a
 * TypeElementParc, an Entite and an ElementPerspective are stored as ids. Load fills those ids,
 * and each getter resolves its object lazily through DomainObjectFactory. ValeurInfos turns the
 * relevant slot into text by checking the description's TypePropriete code. The static Get*Value
 * helpers read raw form entries whose keys carry a "ProprieteValue_" prefix. PrepareState adds an
 * operation carrying the description.
 */
using data;
using System;
using System.Collections.Generic;
using tools;

namespace dao
{
    public class ProprieteValeur : DomainObject
    {
        /// <summary>
        /// The parameterless form passes an empty id to the id constructor; Load later sets the
        /// identity from a model.
        /// </summary>
        public ProprieteValeur() : this(string.Empty)
        {
        }

        public ProprieteValeur(string id) : base(id)
        {
        }

        public ProprieteValeur(ModelBase model) : base(model)
        {
        }

        private string _identifiant;
        public string Identifiant
        {
            get => _identifiant;
            set => SetValue(ref _identifiant, value);
        }

        private string _shapetype;
        public string Shapetype
        {
            get => _shapetype;
            set => SetValue(ref _shapetype, value);
        }

        /// <summary>
        /// The Valeur* slots are independent: setting one leaves the others as they are, and
        /// ValeurInfos reads only the slot matching the description's type.
        /// </summary>
        private string _valeurString;
        public string ValeurString
        {
            get => _valeurString;
            set => SetValue(ref _valeurString, value);
        }

        /// <summary>
        /// Until set or loaded, the value-type slots hold 0, false and DateTime.MinValue, so an
        /// unset int or decimal reads as zero rather than missing.
        /// </summary>
        private int _valeurInt;
        public int ValeurInt
        {
            get => _valeurInt;
            set => SetValue(ref _valeurInt, value);
        }

        private bool _valeurBool;
        public bool ValeurBool
        {
            get => _valeurBool;
            set => SetValue(ref _valeurBool, value);
        }

        private string _valeurId;
        public string ValeurId
        {
            get => _valeurId;
            set => SetValue(ref _valeurId, value);
        }

        private decimal _valeurDecimal;
        public decimal ValeurDecimal
        {
            get => _valeurDecimal;
            set => SetValue(ref _valeurDecimal, value);
        }

        private DateTime _valeurDate;
        public DateTime ValeurDate
        {
            get => _valeurDate;
            set => SetValue(ref _valeurDate, value);
        }

        private string _valeurTexte;
        public string ValeurTexte
        {
            get => _valeurTexte;
            set => SetValue(ref _valeurTexte, value);
        }

        #region description

        private string _descriptionId;
        /// <summary>
        /// Read-only; it changes only through the Description setter or Load.
        /// </summary>
        public string DescriptionId { get => _descriptionId; }

        private ProprieteDesc _description;
        public ProprieteDesc Description
        {
            get
            {
                // Looked up under PROPRIETEDESC only when no object is cached and an id is known,
                // then cached; a null id gives null.
                if (_description == null && _descriptionId != null)
                {
                    _description = (ProprieteDesc)DomainObjectFactory.GetObject(PROPRIETEDESC, _descriptionId);
                }
                return _description;
            }
            set
            {
                // Comparing with the getter resolves the current description first, so reassigning
                // the same object does nothing.
                if (value != Description)
                {
                    if (value != null)
                    {
                        _descriptionId = value.GetUniqueId();
                        // The change is recorded under the id key "DescriptionId" in
                        // ModifiedProperty.
                        ModifiedProperty["DescriptionId"] = value.GetUniqueId();
                        OnPropertyChange("DescriptionId", value.GetUniqueId());
                        SetValue(ref _description, value);
                    }
                    else
                    {
                        // Clearing the id too keeps the getter from reloading the previous
                        // description.
                        _descriptionId = null;
                        ModifiedProperty["DescriptionId"] = null;
                        OnPropertyChange("Description", null);
                        SetValue(ref _description, value);
                    }
                }
            }
        }
        #endregion

        #region typeElementParc

        private string _typeElementParcId;
        public string TypeElementParcId
        {
            get
            {
                return _typeElementParcId;
            }
        }

        private CodeLibelle _typeElementParc;
        public CodeLibelle TypeElementParc
        {
            get
            {
                // Same lazy CODELIBELLE lookup and caching as Description.
                if (_typeElementParc == null && _typeElementParcId != null)
                {
                    _typeElementParc = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeElementParcId);
                }
                return _typeElementParc;
            }
            set
            {
                // Same pattern as Description: the id, the ModifiedProperty entry and the cached
                // object are updated together, and clearing nulls all three.
                if (value != TypeElementParc)
                {
                    if (value != null)
                    {
                        _typeElementParcId = value.GetUniqueId();
                        ModifiedProperty["TypeElementParcId"] = value.GetUniqueId();
                        OnPropertyChange("TypeElementParcId", value.GetUniqueId());
                        SetValue(ref _typeElementParc, value);
                    }
                    else
                    {
                        _typeElementParcId = null;
                        ModifiedProperty["TypeElementParcId"] = null;
                        OnPropertyChange("TypeElementParc", null);
                        SetValue(ref _typeElementParc, value);
                    }
                }
            }
        }
        #endregion

        #region entite

        private string _entiteId;
        public string EntiteId
        {
            get
            {
                return _entiteId;
            }
        }

        private CodeLibelle _entite;
        public CodeLibelle Entite
        {
            get
            {
                // Entite is also a CodeLibelle, resolved under CODELIBELLE like TypeElementParc.
                if (_entite == null && _entiteId != null)
                {
                    _entite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _entiteId);
                }
                return _entite;
            }
            set
            {
                if (value != Entite)
                {
                    if (value != null)
                    {
                        _entiteId = value.GetUniqueId();
                        ModifiedProperty["EntiteId"] = value.GetUniqueId();
                        OnPropertyChange("EntiteId", value.GetUniqueId());
                        SetValue(ref _entite, value);
                    }
                    else
                    {
                        _entiteId = null;
                        ModifiedProperty["EntiteId"] = null;
                        OnPropertyChange("Entite", null);
                        SetValue(ref _entite, value);
                    }
                }
            }
        }
        #endregion

        #region elementPerspective

        private string _elementPerspectiveId;
        public string ElementPerspectiveId
        {
            get
            {
                return _elementPerspectiveId;
            }
        }

        private ElementPerspective _elementPerspective;
        public ElementPerspective ElementPerspective
        {
            get
            {
                if (_elementPerspective == null && _elementPerspectiveId != null)
                {
                    // Resolved under ELEMENTPERSPECTIVE and cast to ElementPerspective, cached
                    // after the first read.
                    _elementPerspective = (ElementPerspective)DomainObjectFactory.GetObject(ELEMENTPERSPECTIVE, _elementPerspectiveId);
                }
                return _elementPerspective;
            }
            set
            {
                if (value != ElementPerspective)
                {
                    if (value != null)
                    {
                        _elementPerspectiveId = value.GetUniqueId();
                        ModifiedProperty["ElementPerspectiveId"] = value.GetUniqueId();
                        OnPropertyChange("ElementPerspectiveId", value.GetUniqueId());
                        // Both branches here pass the ELEMENTPERSPECTIVE key to SetValue, unlike
                        // the CodeLibelle links.
                        SetValue(ref _elementPerspective, value, ELEMENTPERSPECTIVE);
                    }
                    else
                    {
                        _elementPerspectiveId = null;
                        ModifiedProperty["ElementPerspectiveId"] = null;
                        OnPropertyChange(ELEMENTPERSPECTIVE, null);
                        SetValue(ref _elementPerspective, value, ELEMENTPERSPECTIVE);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes the backing fields directly rather than through the setters, so no
        /// ModifiedProperty entries or change notifications come from loading. The cast throws
        /// InvalidCastException if another non-null model type is passed.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelProprieteValeur model = (ModelProprieteValeur)modelBase;
            this._identifiant = model.Identifiant;
            this._shapetype = model.Shapetype;
            this._valeurString = model.ValeurString;
            this._valeurInt = model.ValeurInt;
            this._valeurBool = model.ValeurBool;
            this._valeurId = model.ValeurId;
            this._valeurDecimal = model.ValeurDecimal;
            this._valeurDate = model.ValeurDate;
            this._valeurTexte = model.ValeurTexte;
            // Only the four link ids are copied; the linked objects are fetched the first time
            // their getters are read.
            this._descriptionId = model.DescriptionId;
            this._typeElementParcId = model.TypeElementParcId;
            this._entiteId = model.EntiteId;
            this._elementPerspectiveId = model.ElementPerspectiveId;
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;
            // AfterLoad is called last, after every field, including the inherited ones, holds the
            // model's value.
            AfterLoad(model);
        }

        /// <summary>
        /// The key is the property name with a "ProprieteValue_" prefix. A missing key, an empty
        /// value or any text other than on, 1 or true in any case gives false: "On" and "TRUE" give
        /// true, "yes" gives false. A null form throws on ContainsKey.
        /// </summary>
        public static bool GetBoolValue(IDictionary<string, string> form, string property)
        {
            property = "ProprieteValue_" + property;
            if (!form.ContainsKey(property))
            {
                return false;
            }
            string v = form[property];
            if (string.IsNullOrEmpty(v))
            {
                return false;
            }
            else
            {
                // Parameterless ToLower follows the current culture.
                string t = v.ToLower();
                if (t == "on" || t == "1" || t == "true")
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// A missing or empty entry gives 0. Any other text goes to decimal.Parse, which uses the
        /// current culture's separators and throws FormatException on non-numeric text, so whether
        /// "12,5" or "12.5" parses depends on that culture.
        /// </summary>
        public static decimal GetDecimalValue(IDictionary<string, string> form, string property)
        {
            property = "ProprieteValue_" + property;
            if (!form.ContainsKey(property))
            {
                return decimal.Zero;
            }
            string v = form[property];
            if (string.IsNullOrEmpty(v))
            {
                return decimal.Zero;
            }
            else
            {
                return decimal.Parse(v);
            }
        }

        /// <summary>
        /// Empty text comes back as null, so a blank field and an absent one give the same result.
        /// </summary>
        public static string GetStringValue(IDictionary<string, string> form, string property)
        {
            property = "ProprieteValue_" + property;
            if (!form.ContainsKey(property))
            {
                return null;
            }
            string v = form[property];
            if (string.IsNullOrEmpty(v))
            {
                return null;
            }
            else
            {
                return v;
            }
        }

        /// <summary>
        /// Returns string.Empty when there is no description, no TypePropriete, or a code matching
        /// none of the branches; otherwise it returns the matching slot as text. String, enum and
        /// id types all read ValeurString, not ValeurId. A null ValeurString or ValeurTexte makes
        /// the result null rather than empty.
        /// </summary>
        public string ValeurInfos()
        {
            string value = string.Empty;
            // On first call, reading Description and then TypePropriete can trigger two lazy
            // lookups.
            if (Description != null && Description.TypePropriete != null)
            {
                if (Description.TypePropriete.Code == Referentiel.CodeLibelles.TypePropriete.CodeInt)
                {
                    value = ValeurInt.ToString();
                }
                else if (Description.TypePropriete.Code == Referentiel.CodeLibelles.TypePropriete.CodeDecimal)
                {
                    // The number of decimal places comes from the description's Format through
                    // NumberOfDecimalDigits, e.g. Format "10|2" on a decimal description passes 2.
                    value = EvrenixUtils.DecimalTostring(ValeurDecimal, Description.NumberOfDecimalDigits);
                }
                else if (Description.TypePropriete.Code == Referentiel.CodeLibelles.TypePropriete.CodeString
                    || Description.TypePropriete.Code == Referentiel.CodeLibelles.TypePropriete.CodeEnum
                    || Description.TypePropriete.Code == Referentiel.CodeLibelles.TypePropriete.CodeId)
                {
                    value = ValeurString;
                }
                else if (Description.TypePropriete.Code == Referentiel.CodeLibelles.TypePropriete.CodeBool)
                {
                    // A boolean is written as "1" or "0"; GetBoolValue reads "1" back as true.
                    value = ValeurBool ? "1" : "0";
                }
                else if (Description.TypePropriete.Code == Referentiel.CodeLibelles.TypePropriete.CodeDate)
                {
                    value = EvrenixUtils.DateToString(ValeurDate);
                }
                else if (Description.TypePropriete.Code == Referentiel.CodeLibelles.TypePropriete.CodeText)
                {
                    value = ValeurTexte;
                }
            }
            return value;
        }

        public DomainObject Persistent { get; set; }

        /// <summary>
        /// After the base preparation, adds one operation named from the state's OperationType (an
        /// OperationType X gives "operation.X.nouveau") and carries the linked description as its
        /// "proprieteDesc" parameter. Nothing is added when there is no description, and reading
        /// Description here may load it from its id.
        /// </summary>
        internal override void PrepareState(ref ModificationState state)
        {
            base.PrepareState(ref state);
            if (Description != null)
            {
                OperationState os = new OperationState($"operation.{state.OperationType}.nouveau");
                EvrenixUtils.AddPersistentParametre(os, "proprieteDesc", Description);
                state.Operations.Add(os);
            }
        }
    }
}
