/*
 * Keeps one record with a status and an optional sub-status, two validation flags, an Astreinte
 * flag, a note, an Intervention used for imputation, and one timestamp for each of six statuses.
 * The status, sub-status and intervention are held as unique ids and resolved lazily through
 * DomainObjectFactory. GetDateStatut picks the timestamp that matches the current Statut, and
 * TraceStatut builds a localized display string from the status label and that timestamp. Working,
 * Going and Important classify the status by its code. PrepareState adds an extra save operation
 * when the imputed intervention has an EtapeApres.
 */
using tools;
using data;
using Newtonsoft.Json;
using System;
using System.Xml;

namespace dao
{
    public class SousLigneDepense : DomainObject
    {
        public SousLigneDepense() : this("")
        {
        }

        public SousLigneDepense(string id) : base(id)
        {
        }

        public SousLigneDepense(data.ModelBase model) : base(model)
        {
        }

        #region Propriétés
        private string _note;
        private string _statutId;
        private Statut _statut;
        private string _sousStatutId;
        private SousStatut _sousStatut;
        private bool _validation1;
        private bool _validation2;
        private bool _astreinte;
        /// <summary>
        /// GetDateStatut chooses among these fields by the current Statut. An unset field holds
        /// default(DateTime), which equals DateTime.MinValue and so reads as no date.
        /// </summary>
        private DateTime _sP10_Quand;
        private DateTime _sP30_Quand;
        private DateTime _sP40_Quand;
        private DateTime _sP50_Quand;
        private DateTime _sP60_Quand;
        private DateTime _sP70_Quand;
        private string _imputationInterventionId;
        private Intervention _imputationIntervention;

        public string Note
        {
            get => _note;
            set => SetValue(ref _note, value, "Note");
        }

        public string StatutId => _statutId;

        public Statut Statut
        {
            get
            {
                if (_statut == null && _statutId != null)
                {
                    // Resolved with the STATUT type. TraceStatut, GetDateStatut and the
                    // classification properties all read this getter, so their first call may
                    // trigger the lookup.
                    _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
                }
                return _statut;
            }
            set
            {
                if (value != Statut)
                {
                    if (value != null)
                    {
                        _statutId = value.GetUniqueId();
                        ModifiedProperty["StatutId"] = value.GetUniqueId();
                        OnPropertyChange("StatutId", value.GetUniqueId());
                        // Changing Statut does not touch any SPxx_Quand field, so GetDateStatut
                        // returns whatever that field already holds.
                        SetValue(ref _statut, value, STATUT);
                    }
                    else
                    {
                        _statutId = null;
                        ModifiedProperty["StatutId"] = null;
                        OnPropertyChange(STATUT, null);
                        SetValue(ref _statut, value, STATUT);
                    }
                }
            }
        }

        public string SousStatutId => _sousStatutId;

        public SousStatut SousStatut
        {
            get
            {
                if (_sousStatut == null && _sousStatutId != null)
                {
                    // Same lazy scheme with the SOUSSTATUT type; Important only checks whether the
                    // resolved object is non-null.
                    _sousStatut = (SousStatut)DomainObjectFactory.GetObject(SOUSSTATUT, _sousStatutId);
                }
                return _sousStatut;
            }
            set
            {
                if (value != SousStatut)
                {
                    if (value != null)
                    {
                        _sousStatutId = value.GetUniqueId();
                        ModifiedProperty["SousStatutId"] = value.GetUniqueId();
                        OnPropertyChange("SousStatutId", value.GetUniqueId());
                        SetValue(ref _sousStatut, value, SOUSSTATUT);
                    }
                    else
                    {
                        _sousStatutId = null;
                        ModifiedProperty["SousStatutId"] = null;
                        OnPropertyChange(SOUSSTATUT, null);
                        SetValue(ref _sousStatut, value, SOUSSTATUT);
                    }
                }
            }
        }

        public bool Validation1
        {
            get => _validation1;
            set => SetValue(ref _validation1, value, "Validation1");
        }

        public bool Validation2
        {
            get => _validation2;
            set => SetValue(ref _validation2, value, "Validation2");
        }

        public bool Astreinte
        {
            get => _astreinte;
            set => SetValue(ref _astreinte, value, "Astreinte");
        }

        public DateTime SP10_Quand
        {
            get => _sP10_Quand;
            set => SetValue(ref _sP10_Quand, value, "SP10_Quand");
        }

        public DateTime SP30_Quand
        {
            get => _sP30_Quand;
            set => SetValue(ref _sP30_Quand, value, "SP30_Quand");
        }

        public DateTime SP40_Quand
        {
            get => _sP40_Quand;
            set => SetValue(ref _sP40_Quand, value, "SP40_Quand");
        }

        public DateTime SP50_Quand
        {
            get => _sP50_Quand;
            set => SetValue(ref _sP50_Quand, value, "SP50_Quand");
        }

        public DateTime SP60_Quand
        {
            get => _sP60_Quand;
            set => SetValue(ref _sP60_Quand, value, "SP60_Quand");
        }

        public DateTime SP70_Quand
        {
            get => _sP70_Quand;
            set => SetValue(ref _sP70_Quand, value, "SP70_Quand");
        }

        public string ImputationInterventionId => _imputationInterventionId;

        public Intervention ImputationIntervention
        {
            get
            {
                if (_imputationIntervention == null && _imputationInterventionId != null)
                {
                    // PrepareState reads this getter, so saving may load the intervention through
                    // the factory.
                    _imputationIntervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _imputationInterventionId);
                }
                return _imputationIntervention;
            }
            set
            {
                if (value != ImputationIntervention)
                {
                    if (value != null)
                    {
                        _imputationInterventionId = value.GetUniqueId();
                        ModifiedProperty["ImputationInterventionId"] = value.GetUniqueId();
                        OnPropertyChange("ImputationInterventionId", value.GetUniqueId());
                        SetValue(ref _imputationIntervention, value, "ImputationIntervention");
                    }
                    else
                    {
                        _imputationInterventionId = null;
                        ModifiedProperty["ImputationInterventionId"] = null;
                        OnPropertyChange("ImputationIntervention", null);
                        SetValue(ref _imputationIntervention, value, "ImputationIntervention");
                    }
                }
            }
        }
        #endregion

        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            // The cast throws InvalidCastException for any model other than ModelSousLigneDepense,
            // after base.Load has run.
            ModelSousLigneDepense model = (ModelSousLigneDepense)modelBase;

            _note = model.Note;
            // Only ids are copied for Statut, SousStatut and ImputationIntervention; their objects
            // are fetched later by the getters.
            _statutId = model.StatutId;
            _sousStatutId = model.SousStatutId;
            _validation1 = model.Validation1;
            _validation2 = model.Validation2;
            _astreinte = model.Astreinte;
            _sP10_Quand = model.SP10_Quand;
            _sP30_Quand = model.SP30_Quand;
            _sP40_Quand = model.SP40_Quand;
            _sP50_Quand = model.SP50_Quand;
            _sP60_Quand = model.SP60_Quand;
            _sP70_Quand = model.SP70_Quand;
            _imputationInterventionId = model.ImputationInterventionId;
            // The shared DomainObject fields are reassigned from the model after base.Load, and
            // AfterLoad runs last, once everything is set.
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

        /// <summary>
        /// True only when the status code equals CodeSP60SurSite; a null Statut gives false.
        /// </summary>
        public bool Working
        {
            get
            {
                if (Statut == null)
                {
                    return false;
                }
                else
                {
                    return Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite;
                }
            }
        }

        public string TraceStatut
        {
            get
            {
                // Compares the status objects themselves, not their codes, with ObjSP0APlanifier
                // and ObjSP10Planifie. For those two statuses and for a null status, the trace is
                // empty.
                if (Statut == null || Statut == data.Referentiel.Statuts.Pointage.ObjSP0APlanifier || Statut == data.Referentiel.Statuts.Pointage.ObjSP10Planifie)
                {
                    return "";
                }
                else
                {
                    // The label comes first, followed by optional pieces: Trad.depuis for the SP50
                    // and SP60 codes, Trad.le plus the date when the day is not today, and the
                    // time when it is not midnight.
                    string ret = Statut.Libelle;
                    string depuis = evrenix.mobility.Engine.Cultures.Trad.depuis;
                    DateTime date = GetDateStatut();
                    // DateTime.MinValue means no timestamp applies, so the trace is just the
                    // label.
                    if (date != DateTime.MinValue)
                    {
                        // This check compares Statut.Code with code constants, as Working and
                        // Going do.
                        if (Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP50EnTrajet || Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite)
                        {
                            ret += " " + depuis;
                        }
                        // Example: status SP60 with SP60_Quand today at 14:30 gives label, depuis,
                        // then the time. The same time yesterday gives label, depuis, Trad.le and
                        // the date, Trad.a, then the time, because the date piece now follows
                        // depuis.
                        if (date.Date != DateTime.Today)
                        {
                            ret += string.Format(" {0} {1}", evrenix.mobility.Engine.Cultures.Trad.le, tools.EvrenixUtils.DateToString(date.Date));
                        }
                        // A timestamp at exactly midnight prints no time, so a date-only value
                        // shows only its day.
                        if (date.TimeOfDay != TimeSpan.Zero)
                        {
                            // Trad.a is left out when ret ends with depuis, which after the steps
                            // above happens for an SP50 or SP60 code on today's date.
                            if (!ret.EndsWith(depuis))
                            {
                                ret += " " + evrenix.mobility.Engine.Cultures.Trad.a;
                            }
                            ret += " " + tools.EvrenixUtils.TimeToString(date.TimeOfDay);
                        }
                    }
                    return ret;
                }
            }
        }

        /// <summary>
        /// True for the SP50 and SP60 codes, so whenever Working is true, Going is true as well.
        /// </summary>
        public bool Going
        {
            get
            {
                if (Statut == null)
                {
                    return false;
                }
                else
                {
                    return Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP50EnTrajet || Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite;
                }
            }
        }

        public bool Important
        {
            get
            {
                // A null Statut returns false even when SousStatut is set.
                if (Statut == null)
                {
                    return false;
                }
                else
                {
                    // Otherwise the SP30, SP40, SP50 or SP60 codes, or any non-null SousStatut,
                    // make the line Important.
                    return Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP50EnTrajet
                        || Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite
                        || Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP30Commite
                        || Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP40Accepte
                        || Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite
                        || SousStatut != null;
                }
            }
        }

        /// <summary>
        /// Compares Statut against the referential status objects, not codes, and returns the
        /// matching SPxx_Quand value. A null status, SP0, or any status not listed gives
        /// DateTime.MinValue, which TraceStatut treats as having no date.
        /// </summary>
        public DateTime GetDateStatut()
        {
            if (Statut == null || Statut == data.Referentiel.Statuts.Pointage.ObjSP0APlanifier)
            {
                return DateTime.MinValue;
            }
            if (Statut == data.Referentiel.Statuts.Pointage.ObjSP10Planifie)
            {
                return SP10_Quand;
            }
            else if (Statut == data.Referentiel.Statuts.Pointage.ObjSP30Commite)
            {
                return SP30_Quand;
            }
            else if (Statut == data.Referentiel.Statuts.Pointage.ObjSP40Accepte)
            {
                return SP40_Quand;
            }
            else if (Statut == data.Referentiel.Statuts.Pointage.ObjSP50EnTrajet)
            {
                return SP50_Quand;
            }
            else if (Statut == data.Referentiel.Statuts.Pointage.ObjSP60SurSite)
            {
                return SP60_Quand;
            }
            else if (Statut == data.Referentiel.Statuts.Pointage.ObjSP70Termine)
            {
                return SP70_Quand;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// The base preparation runs first; this override can only append to state.Operations and
        /// never removes anything.
        /// </summary>
        internal override void PrepareState(ref data.ModificationState state)
        {
            base.PrepareState(ref state);
            // The null-conditional read skips the extra operation when ImputationIntervention is
            // null or has no EtapeApres.
            if (this.ImputationIntervention?.EtapeApres != null)
            {
                // The operation name is built from the state's OperationType; for example, an
                // OperationType of "X" gives "operation.X.enregistrer".
                OperationState os = new OperationState("operation." + state.OperationType + ".enregistrer", null, null);
                // The flag key is the lowercased form of "ModePauseTouch", set to true on this
                // operation only.
                tools.EvrenixUtils.AddFlag(os, "ModePauseTouch".ToLower(), true, null);
                state.Operations.Add(os);
            }
        }
    }
}
