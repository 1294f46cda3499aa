/*
 * Keeps one relation record that joins a SectionBudgetaire, an Etablissement stored as
 * ImputationEtablissement and a Personne stored as Responsable, with an int
 * ImputationDirecteAutorisee and a ValideDepuis/ValideJusqua date pair. Each reference is held as
 * a unique id, which Load copies from the model, plus an object that the getter fetches through
 * DomainObjectFactory on first read. Setters update the id, its ModifiedProperty entry and a
 * notification, then let SetValue store the object. Scalar values go straight through SetValue.
 */
using tools;
using data;
using Newtonsoft.Json;
using System;

namespace dao
{
    public class RelSectionEtablissement : DomainObject
    {

        public RelSectionEtablissement() : this("")
        {
        }

        public RelSectionEtablissement(string id) : base(id)
        {
        }

        public RelSectionEtablissement(data.ModelBase model) : base(model)
        {
        }

        #region Propriétés
        /// <summary>
        /// Here the notification names are string literals matching the property names, while the
        /// factory lookups still use type constants.
        /// </summary>
        private string _imputationEtablissementId;
        private Etablissement _imputationEtablissement;
        private string _responsableId;
        private Personne _responsable;
        private string _sectionId;
        private SectionBudgetaire _section;
        private int _imputationDirecteAutorisee;
        private DateTime _valideDepuis;
        private DateTime _valideJusqua;

        public string ImputationEtablissementId => _imputationEtablissementId;

        public Etablissement ImputationEtablissement
        {
            get
            {
                if (_imputationEtablissement == null && _imputationEtablissementId != null)
                {
                    // A null id short-circuits to null without a lookup; once fetched, the
                    // Etablissement is reused on later reads.
                    _imputationEtablissement = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _imputationEtablissementId);
                }
                return _imputationEtablissement;
            }
            set
            {
                // Reading the getter here may trigger the factory lookup. An unchanged value
                // returns without recording anything.
                if (value != ImputationEtablissement)
                {
                    if (value != null)
                    {
                        _imputationEtablissementId = value.GetUniqueId();
                        ModifiedProperty["ImputationEtablissementId"] = value.GetUniqueId();
                        OnPropertyChange("ImputationEtablissementId", value.GetUniqueId());
                        SetValue(ref _imputationEtablissement, value, "ImputationEtablissement");
                    }
                    else
                    {
                        // Clearing records a null id in ModifiedProperty but notifies under
                        // "ImputationEtablissement", not under the id key.
                        _imputationEtablissementId = null;
                        ModifiedProperty["ImputationEtablissementId"] = null;
                        OnPropertyChange("ImputationEtablissement", null);
                        SetValue(ref _imputationEtablissement, value, "ImputationEtablissement");
                    }
                }
            }
        }

        public string ResponsableId => _responsableId;

        public Personne Responsable
        {
            get
            {
                if (_responsable == null && _responsableId != null)
                {
                    // Responsable is resolved with the PERSONNE type, like any other person
                    // reference.
                    _responsable = (Personne)DomainObjectFactory.GetObject(PERSONNE, _responsableId);
                }
                return _responsable;
            }
            set
            {
                if (value != Responsable)
                {
                    if (value != null)
                    {
                        _responsableId = value.GetUniqueId();
                        ModifiedProperty["ResponsableId"] = value.GetUniqueId();
                        OnPropertyChange("ResponsableId", value.GetUniqueId());
                        SetValue(ref _responsable, value, "Responsable");
                    }
                    else
                    {
                        _responsableId = null;
                        ModifiedProperty["ResponsableId"] = null;
                        OnPropertyChange("Responsable", null);
                        SetValue(ref _responsable, value, "Responsable");
                    }
                }
            }
        }

        public string SectionId => _sectionId;

        public SectionBudgetaire Section
        {
            get
            {
                if (_section == null && _sectionId != null)
                {
                    // The result is cast to SectionBudgetaire, which has its own
                    // ImputationDirecteAutorisee value; this record keeps a separate copy in
                    // _imputationDirecteAutorisee.
                    _section = (SectionBudgetaire)DomainObjectFactory.GetObject(SECTIONBUDGETAIRE, _sectionId);
                }
                return _section;
            }
            set
            {
                if (value != Section)
                {
                    if (value != null)
                    {
                        _sectionId = value.GetUniqueId();
                        ModifiedProperty["SectionId"] = value.GetUniqueId();
                        OnPropertyChange("SectionId", value.GetUniqueId());
                        SetValue(ref _section, value, "Section");
                    }
                    else
                    {
                        _sectionId = null;
                        ModifiedProperty["SectionId"] = null;
                        OnPropertyChange("Section", null);
                        SetValue(ref _section, value, "Section");
                    }
                }
            }
        }

        /// <summary>
        /// Stored as an int, not a bool; any value is kept as given.
        /// </summary>
        public int ImputationDirecteAutorisee
        {
            get => _imputationDirecteAutorisee;
            set => SetValue(ref _imputationDirecteAutorisee, value, "ImputationDirecteAutorisee");
        }

        public DateTime ValideDepuis
        {
            get => _valideDepuis;
            set => SetValue(ref _valideDepuis, value, "ValideDepuis");
        }

        /// <summary>
        /// ValideDepuis and ValideJusqua are set independently; nothing here checks their order or
        /// supplies a default.
        /// </summary>
        public DateTime ValideJusqua
        {
            get => _valideJusqua;
            set => SetValue(ref _valideJusqua, value, "ValideJusqua");
        }
        #endregion

        /// <summary>
        /// A model that is not a ModelRelSectionEtablissement fails at the cast, after base.Load
        /// has already run.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelRelSectionEtablissement model = (ModelRelSectionEtablissement)modelBase;

            // Only the three reference ids are copied; cached objects are left as they are, and
            // each getter resolves its id when nothing is cached.
            _imputationEtablissementId = model.ImputationEtablissementId;
            _responsableId = model.ResponsableId;
            _sectionId = model.SectionId;
            _imputationDirecteAutorisee = model.ImputationDirecteAutorisee;
            _valideDepuis = model.ValideDepuis;
            _valideJusqua = model.ValideJusqua;
            // The shared DomainObject fields are reassigned from the model after base.Load, and
            // AfterLoad runs only once all fields are set.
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
    }
}
