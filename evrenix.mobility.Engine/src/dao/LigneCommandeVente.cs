/*
 * Wraps a ModelLigneCommandeVente record as a change-tracked DomainObject with three linked
 * objects (an Intervention, an ElementParc and a SectionBudgetaire), a free CodeImputationParc
 * string and a LigneDevis reference. Load copies ids and the code straight from the model. Link
 * getters resolve an id into an object through DomainObjectFactory on first read and cache it.
 * Link setters keep the id, ModifiedProperty, the change notification and the cached object in
 * step.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelLigneCommandeVente.
    /// </summary>
    public class LigneCommandeVente : DomainObject
    {
        /// <summary>
        /// Every constructor defers to DomainObject; the parameterless one routes through the id
        /// overload.
        /// </summary>
        public LigneCommandeVente() : this("") { }
        public LigneCommandeVente(string id) : base(id) { }
        public LigneCommandeVente(ModelBase model) : base(model) { }

        private string _imputationInterventionId;
        /// <summary>
        /// Read-only; the id changes only through the ImputationIntervention setter or Load.
        /// </summary>
        public string ImputationInterventionId => _imputationInterventionId;
        private Intervention _imputationIntervention;
        public Intervention ImputationIntervention
        {
            get
            {
                // Looks up only when nothing is cached and an id exists; with no cached object a
                // null id yields null, and a fetched intervention is reused afterwards.
                if (_imputationIntervention == null && _imputationInterventionId != null) _imputationIntervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _imputationInterventionId);
                return _imputationIntervention;
            }
            set
            {
                // Comparing with the getter may trigger that fetch first; an equal value leaves
                // the fields, ModifiedProperty and notifications untouched.
                if (value != ImputationIntervention)
                    if (value != null)
                    {
                        // The id and ModifiedProperty are updated before SetValue stores the
                        // object, so both changes are visible together.
                        _imputationInterventionId = value.GetUniqueId();
                        ModifiedProperty["ImputationInterventionId"] = value.GetUniqueId();
                        OnPropertyChange("ImputationInterventionId", value.GetUniqueId());
                        SetValue(ref _imputationIntervention, value, "ImputationIntervention");
                    }
                    else
                    {
                        // Clearing nulls both id and object, but raises the change under the
                        // object name rather than ImputationInterventionId.
                        _imputationInterventionId = null;
                        ModifiedProperty["ImputationInterventionId"] = null;
                        OnPropertyChange("ImputationIntervention", null);
                        SetValue(ref _imputationIntervention, value, "ImputationIntervention");
                    }
            }
        }
        private string _imputationParcId;
        public string ImputationParcId => _imputationParcId;
        private ElementParc _imputationParc;
        public ElementParc ImputationParc
        {
            get
            {
                // Resolved with the ELEMENTPARC type constant and cached in _imputationParc.
                if (_imputationParc == null && _imputationParcId != null) _imputationParc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _imputationParcId);
                return _imputationParc;
            }
            set
            {
                if (value != ImputationParc)
                    if (value != null)
                    {
                        _imputationParcId = value.GetUniqueId();
                        ModifiedProperty["ImputationParcId"] = value.GetUniqueId();
                        OnPropertyChange("ImputationParcId", value.GetUniqueId());
                        SetValue(ref _imputationParc, value, "ImputationParc");
                    }
                    else
                    {
                        _imputationParcId = null;
                        ModifiedProperty["ImputationParcId"] = null;
                        OnPropertyChange("ImputationParc", null);
                        SetValue(ref _imputationParc, value, "ImputationParc");
                    }
            }
        }
        /// <summary>
        /// An independent string set through SetValue; nothing here keeps it in line with
        /// ImputationParcId, and setting one leaves the other as it was.
        /// </summary>
        private string _codeImputationParc;
        public string CodeImputationParc { get { return _codeImputationParc; } set { SetValue(ref _codeImputationParc, value, "CodeImputationParc"); } }
        private string _imputationSectionBudgetaireId;
        public string ImputationSectionBudgetaireId => _imputationSectionBudgetaireId;
        private SectionBudgetaire _imputationSectionBudgetaire;
        public SectionBudgetaire ImputationSectionBudgetaire
        {
            get
            {
                // Resolved with SECTIONBUDGETAIRE; the same null-id and caching rules apply as for
                // the other links.
                if (_imputationSectionBudgetaire == null && _imputationSectionBudgetaireId != null) _imputationSectionBudgetaire = (SectionBudgetaire)DomainObjectFactory.GetObject(SECTIONBUDGETAIRE, _imputationSectionBudgetaireId);
                return _imputationSectionBudgetaire;
            }
            set
            {
                if (value != ImputationSectionBudgetaire)
                    if (value != null)
                    {
                        _imputationSectionBudgetaireId = value.GetUniqueId();
                        ModifiedProperty["ImputationSectionBudgetaireId"] = value.GetUniqueId();
                        OnPropertyChange("ImputationSectionBudgetaireId", value.GetUniqueId());
                        SetValue(ref _imputationSectionBudgetaire, value, "ImputationSectionBudgetaire");
                    }
                    else
                    {
                        _imputationSectionBudgetaireId = null;
                        ModifiedProperty["ImputationSectionBudgetaireId"] = null;
                        OnPropertyChange("ImputationSectionBudgetaire", null);
                        SetValue(ref _imputationSectionBudgetaire, value, "ImputationSectionBudgetaire");
                    }
            }
        }

        /// <summary>
        /// The quote line the order line comes from; named in filters on sales order lines.
        /// </summary>
        public LigneDevis LigneDevis { get; set; }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // The base part loads first; the cast throws InvalidCastException for any record that
            // is not a ModelLigneCommandeVente.
            base.Load(modelBase);
            ModelLigneCommandeVente model = (ModelLigneCommandeVente)modelBase;
            // LigneDevis is not copied from the model, and its plain auto-property bypasses
            // SetValue, so assigning it is never tracked as a change.
            _imputationInterventionId = model.ImputationInterventionId;
            _imputationParcId = model.ImputationParcId;
            _codeImputationParc = model.CodeImputationParc;
            _imputationSectionBudgetaireId = model.ImputationSectionBudgetaireId;

            // Inherited common fields come after base.Load, so these values are the ones that
            // remain.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // Runs last, with the typed model, once all fields are populated.
            AfterLoad(model);
        }
    }
}
