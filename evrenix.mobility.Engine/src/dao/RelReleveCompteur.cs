/*
 * Holds a RelReleveCompteur record: NumeroOrdre, ReleveObligatoire, and links to a CompteurMesure,
 * a NatureReleve, an OperationMaintenance and a ProprieteDesc. Each link pairs a read-only id with
 * an object fetched through DomainObjectFactory on first read and cached afterwards. Load sets
 * only the ids and plain values. The setters are the only way to change a link: each one updates
 * the id, records it in ModifiedProperty, notifies listeners, and then stores the object through
 * SetValue.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelRelReleveCompteur.
    /// </summary>
    public class RelReleveCompteur : DomainObject
    {
        public RelReleveCompteur() : this("") { }
        public RelReleveCompteur(string id) : base(id) { }
        public RelReleveCompteur(ModelBase model) : base(model) { }

        /// <summary>
        /// No bounds are applied, so any int, including zero or negative, reaches SetValue.
        /// </summary>
        private int _numeroOrdre;
        public int NumeroOrdre { get { return _numeroOrdre; } set { SetValue(ref _numeroOrdre, value, "NumeroOrdre"); } }
        private bool _releveObligatoire;
        public bool ReleveObligatoire { get { return _releveObligatoire; } set { SetValue(ref _releveObligatoire, value, "ReleveObligatoire"); } }
        private string _compteurId;
        public string CompteurId => _compteurId;
        private CompteurMesure _compteur;
        public CompteurMesure Compteur
        {
            get
            {
                // The property is named Compteur but fetches a CompteurMesure under the
                // COMPTEURMESURE key. It fetches only when nothing is cached and an id exists.
                if (_compteur == null && _compteurId != null) _compteur = (CompteurMesure)DomainObjectFactory.GetObject(COMPTEURMESURE, _compteurId);
                return _compteur;
            }
            set
            {
                // The comparison reads the getter, so an assignment can trigger the lazy fetch. If
                // the value equals what the getter returns, nothing is recorded.
                if (value != Compteur)
                    if (value != null)
                    {
                        // The id is set first so that CompteurId and the cached object agree once
                        // SetValue runs. For example, an object whose GetUniqueId gives "C2" sets
                        // CompteurId and ModifiedProperty["CompteurId"] to "C2".
                        _compteurId = value.GetUniqueId();
                        ModifiedProperty["CompteurId"] = value.GetUniqueId();
                        OnPropertyChange("CompteurId", value.GetUniqueId());
                        SetValue(ref _compteur, value, "Compteur");
                    }
                    else
                    {
                        // Clearing the link records null under CompteurId, so the removal counts
                        // as a modification.
                        _compteurId = null;
                        ModifiedProperty["CompteurId"] = null;
                        OnPropertyChange("Compteur", null);
                        SetValue(ref _compteur, value, "Compteur");
                    }
            }
        }
        private string _natureReleveId;
        public string NatureReleveId => _natureReleveId;
        private NatureReleve _natureReleve;
        public NatureReleve NatureReleve
        {
            get
            {
                // The id is resolved under the NATURERELEVE key. A null NatureReleveId yields null
                // without a lookup.
                if (_natureReleve == null && _natureReleveId != null) _natureReleve = (NatureReleve)DomainObjectFactory.GetObject(NATURERELEVE, _natureReleveId);
                return _natureReleve;
            }
            set
            {
                if (value != NatureReleve)
                    if (value != null)
                    {
                        _natureReleveId = value.GetUniqueId();
                        ModifiedProperty["NatureReleveId"] = value.GetUniqueId();
                        OnPropertyChange("NatureReleveId", value.GetUniqueId());
                        SetValue(ref _natureReleve, value, "NatureReleve");
                    }
                    else
                    {
                        // Setting null over an existing link clears the id and the
                        // ModifiedProperty entry before the object.
                        _natureReleveId = null;
                        ModifiedProperty["NatureReleveId"] = null;
                        OnPropertyChange("NatureReleve", null);
                        SetValue(ref _natureReleve, value, "NatureReleve");
                    }
            }
        }
        private string _operationId;
        public string OperationId => _operationId;
        private OperationMaintenance _operation;
        public OperationMaintenance Operation
        {
            get
            {
                // The property is named Operation but fetches an OperationMaintenance under the
                // OPERATIONMAINTENANCE key, and keeps it for later reads.
                if (_operation == null && _operationId != null) _operation = (OperationMaintenance)DomainObjectFactory.GetObject(OPERATIONMAINTENANCE, _operationId);
                return _operation;
            }
            set
            {
                if (value != Operation)
                    if (value != null)
                    {
                        // The new id is written to the field, ModifiedProperty and the
                        // notification from GetUniqueId before the object is stored.
                        _operationId = value.GetUniqueId();
                        ModifiedProperty["OperationId"] = value.GetUniqueId();
                        OnPropertyChange("OperationId", value.GetUniqueId());
                        SetValue(ref _operation, value, "Operation");
                    }
                    else
                    {
                        _operationId = null;
                        ModifiedProperty["OperationId"] = null;
                        OnPropertyChange("Operation", null);
                        SetValue(ref _operation, value, "Operation");
                    }
            }
        }
        private string _proprieteDescId;
        public string ProprieteDescId => _proprieteDescId;
        private ProprieteDesc _proprieteDesc;
        public ProprieteDesc ProprieteDesc
        {
            get
            {
                // The id is resolved under the PROPRIETEDESC key, the same key RelPropriete uses
                // for its Propriete link.
                if (_proprieteDesc == null && _proprieteDescId != null) _proprieteDesc = (ProprieteDesc)DomainObjectFactory.GetObject(PROPRIETEDESC, _proprieteDescId);
                return _proprieteDesc;
            }
            set
            {
                if (value != ProprieteDesc)
                    if (value != null)
                    {
                        _proprieteDescId = value.GetUniqueId();
                        ModifiedProperty["ProprieteDescId"] = value.GetUniqueId();
                        OnPropertyChange("ProprieteDescId", value.GetUniqueId());
                        SetValue(ref _proprieteDesc, value, "ProprieteDesc");
                    }
                    else
                    {
                        _proprieteDescId = null;
                        ModifiedProperty["ProprieteDescId"] = null;
                        OnPropertyChange("ProprieteDesc", null);
                        SetValue(ref _proprieteDesc, value, "ProprieteDesc");
                    }
            }
        }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // The base load comes first, so the values assigned below take precedence over
            // anything it set in the same fields.
            base.Load(modelBase);
            // A model that is not a ModelRelReleveCompteur throws InvalidCastException here, after
            // the base load has already run.
            ModelRelReleveCompteur model = (ModelRelReleveCompteur)modelBase;
            _numeroOrdre = model.NumeroOrdre;
            _releveObligatoire = model.ReleveObligatoire;
            _compteurId = model.CompteurId;
            _natureReleveId = model.NatureReleveId;
            _operationId = model.OperationId;
            _proprieteDescId = model.ProprieteDescId;

            // These shared fields are assigned from the same model so that AfterLoad receives an
            // object that is complete.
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
