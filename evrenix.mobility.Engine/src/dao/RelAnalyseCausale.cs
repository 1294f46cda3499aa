/*
 * Links a service request, and optionally an intervention, to one causal-analysis entry: a
 * symptom, a cause or a remedy, each a CodeLibelle. Load copies the related ids from a
 * ModelRelAnalyseCausale. The getters resolve those ids lazily through DomainObjectFactory and
 * cache the result, and the setters keep the id, the ModifiedProperty entry and the cached object
 * in step. For a record still to be created, PrepareState adds one operation to the
 * ModificationState describing the new diagnostic entry, choosing its parent and its type from
 * which associations are set.
 */
using data;
using tools;


namespace dao
{
    /// <summary>Classe RelAnalyseCausale</summary>
    public class RelAnalyseCausale : DomainObject
    {

        #region Attributs


        #region Attributs associations 1-(1..N)

        /// <summary>
        /// Id of the DemandeIntervention; PrepareState falls back to this link when no Intervention
        /// is set.
        /// </summary>
        private string _demandeInterventionId;

        private DemandeIntervention _demandeIntervention;

        #endregion

        #region Attributs associations (0..1)-(0..1)

        /// <summary>
        /// Optional Intervention id; when it resolves to an object, PrepareState reports the
        /// Intervention instead of the DemandeIntervention.
        /// </summary>
        private string _interventionId;

        private Intervention _intervention;

        #endregion

        #region Attributs associations (0..1)-(0..1)

        /// <summary>
        /// Symptom, cause and remedy all point to CodeLibelle objects, so their getters use the
        /// same CODELIBELLE factory key and differ only in the id they pass.
        /// </summary>
        private string _symptomeId;

        private CodeLibelle _symptome;

        #endregion

        #region Attributs associations (0..1)-(0..1)

        private string _causeId;

        private CodeLibelle _cause;

        #endregion

        #region Attributs associations (0..1)-(0..1)

        private string _remedeId;

        private CodeLibelle _remede;

        #endregion



        #endregion Attributs


        #region Constructeurs

        /// <summary>
        /// Constructeur
        /// </summary>
        public RelAnalyseCausale() : this("") { }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id">Id unique</param>
        public RelAnalyseCausale(string id) : base(id) { }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="model">Modèle</param>
        public RelAnalyseCausale(ModelBase model) : base(model) { }

        #endregion


        #region Accesseurs

        #region Attributs associations 1-(1..N)


        /// <summary>DemandeIntervention. demandeInterventionId sur RelAnalyseCausale (0..N)</summary>
        public string DemandeInterventionId
        {
            get { return _demandeInterventionId; }
        }

        /// <summary>DemandeIntervention. demandeInterventionId sur RelAnalyseCausale (1..1)</summary>
        public DemandeIntervention DemandeIntervention
        {
            get
            {
                // Resolved through the factory only when nothing is cached and the id is not null;
                // with a null id the getter returns null.
                if (_demandeIntervention == null && _demandeInterventionId != null)
                {
                    _demandeIntervention = (DemandeIntervention)DomainObjectFactory.GetObject(DEMANDEINTERVENTION, _demandeInterventionId); ;
                }
                return _demandeIntervention;
            }
            set
            {
                // The comparison goes through the getter, so a pending id is resolved first;
                // assigning the current value changes nothing.
                if (value != DemandeIntervention)
                {
                    if (value != null)
                    {
                        // The id and its ModifiedProperty entry are written before SetValue stores
                        // the object.
                        _demandeInterventionId = value.GetUniqueId();
                        ModifiedProperty["DemandeInterventionId"] = value.GetUniqueId();
                        OnPropertyChange("DemandeInterventionId", value.GetUniqueId());
                        SetValue(ref _demandeIntervention, value, DEMANDEINTERVENTION);
                    }
                    else
                    {
                        // Nulling the id as well keeps the getter from reloading the previous
                        // request.
                        _demandeInterventionId = null;
                        ModifiedProperty["DemandeInterventionId"] = null;
                        OnPropertyChange(DEMANDEINTERVENTION, null);
                        SetValue(ref _demandeIntervention, value, DEMANDEINTERVENTION);
                    }
                }
            }
        }
        #endregion

        #region Attributs associations (0..1)-(0..1)


        /// <summary>Intervention. interventionId sur RelAnalyseCausale (0..1)</summary>
        public string InterventionId
        {
            get { return _interventionId; }
        }

        /// <summary>Intervention. interventionId sur RelAnalyseCausale (0..1)</summary>
        public Intervention Intervention
        {
            get
            {
                if (_intervention == null && _interventionId != null)
                {
                    _intervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _interventionId); ;
                }
                return _intervention;
            }
            set
            {
                if (value != Intervention)
                {
                    if (value != null)
                    {
                        _interventionId = value.GetUniqueId();
                        ModifiedProperty["InterventionId"] = value.GetUniqueId();
                        OnPropertyChange("InterventionId", value.GetUniqueId());
                        SetValue(ref _intervention, value, INTERVENTION);
                    }
                    else
                    {
                        _interventionId = null;
                        ModifiedProperty["InterventionId"] = null;
                        OnPropertyChange(INTERVENTION, null);
                        SetValue(ref _intervention, value, INTERVENTION);
                    }
                }
            }
        }
        #endregion

        #region Attributs associations (0..1)-(0..1)


        /// <summary>CodeLibelle. symptomeId sur RelAnalyseCausale (0..1)</summary>
        public string SymptomeId
        {
            get { return _symptomeId; }
        }

        /// <summary>CodeLibelle. symptomeId sur RelAnalyseCausale (0..1)</summary>
        public CodeLibelle Symptome
        {
            get
            {
                if (_symptome == null && _symptomeId != null)
                {
                    // Uses the CODELIBELLE key with the symptom id; the cause and remedy getters
                    // do the same with their own ids.
                    _symptome = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _symptomeId); ;
                }
                return _symptome;
            }
            set
            {
                if (value != Symptome)
                {
                    if (value != null)
                    {
                        _symptomeId = value.GetUniqueId();
                        // Here the property names are built from string literals instead of
                        // constants: "Symptome" + "Id" gives "SymptomeId", matching the SymptomeId
                        // property.
                        ModifiedProperty["Symptome" + "Id"] = value.GetUniqueId();
                        OnPropertyChange("Symptome" + "Id", value.GetUniqueId());
                        SetValue(ref _symptome, value, "Symptome");
                    }
                    else
                    {
                        _symptomeId = null;
                        ModifiedProperty["Symptome" + "Id"] = null;
                        OnPropertyChange("Symptome", null);
                        SetValue(ref _symptome, value, "Symptome");
                    }
                }
            }
        }
        #endregion

        #region Attributs associations (0..1)-(0..1)


        /// <summary>CodeLibelle. causeId sur RelAnalyseCausale (0..1)</summary>
        public string CauseId
        {
            get { return _causeId; }
        }

        /// <summary>CodeLibelle. causeId sur RelAnalyseCausale (0..1)</summary>
        public CodeLibelle Cause
        {
            get
            {
                if (_cause == null && _causeId != null)
                {
                    _cause = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _causeId); ;
                }
                return _cause;
            }
            set
            {
                if (value != Cause)
                {
                    if (value != null)
                    {
                        _causeId = value.GetUniqueId();
                        // Same pattern as Symptome: the key becomes "CauseId" and SetValue
                        // receives "Cause".
                        ModifiedProperty["Cause" + "Id"] = value.GetUniqueId();
                        OnPropertyChange("Cause" + "Id", value.GetUniqueId());
                        SetValue(ref _cause, value, "Cause");
                    }
                    else
                    {
                        _causeId = null;
                        ModifiedProperty["Cause" + "Id"] = null;
                        OnPropertyChange("Cause", null);
                        SetValue(ref _cause, value, "Cause");
                    }
                }
            }
        }
        #endregion

        #region Attributs associations (0..1)-(0..1)


        /// <summary>CodeLibelle. remedeId sur RelAnalyseCausale (0..1)</summary>
        public string RemedeId
        {
            get { return _remedeId; }
        }

        /// <summary>CodeLibelle. remedeId sur RelAnalyseCausale (0..1)</summary>
        public CodeLibelle Remede
        {
            get
            {
                if (_remede == null && _remedeId != null)
                {
                    _remede = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _remedeId); ;
                }
                return _remede;
            }
            set
            {
                if (value != Remede)
                {
                    if (value != null)
                    {
                        _remedeId = value.GetUniqueId();
                        // Same pattern again, giving "RemedeId" for the entry and "Remede" for
                        // SetValue.
                        ModifiedProperty["Remede" + "Id"] = value.GetUniqueId();
                        OnPropertyChange("Remede" + "Id", value.GetUniqueId());
                        SetValue(ref _remede, value, "Remede");
                    }
                    else
                    {
                        _remedeId = null;
                        ModifiedProperty["Remede" + "Id"] = null;
                        OnPropertyChange("Remede", null);
                        SetValue(ref _remede, value, "Remede");
                    }
                }
            }
        }
        #endregion




        #endregion


        #region Méthodes

        /// <summary>
        /// Initialisation depuis un ModelBase
        /// </summary>
        /// <param name="modelBase">modelBase</param>
        public override void Load(ModelBase modelBase)
        {
            // Base loading runs first; the cast throws InvalidCastException for any other model
            // type.
            base.Load(modelBase);

            ModelRelAnalyseCausale model = (ModelRelAnalyseCausale)modelBase;
            // Only ids are copied; the related objects are fetched on demand by the getters,
            // including while PrepareState runs.
            _demandeInterventionId = model.DemandeInterventionId;

            _interventionId = model.InterventionId;

            _symptomeId = model.SymptomeId;

            _causeId = model.CauseId;

            _remedeId = model.RemedeId;

            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad is called once every field holds the model's values.
            AfterLoad(model);
        }

        /// <summary>
        /// Extends the base preparation. Only records flagged ToCreate get an extra operation; any
        /// other record leaves the state as the base call left it.
        /// </summary>
        internal override void PrepareState(ref ModificationState state)
        {
            base.PrepareState(ref state);
            if (ToCreate)
            {
                // Cause has priority over Remede, and Symptome is the fallback. With Cause null
                // and Remede set, the type is ObjRemede; with none of the three set, it is still
                // ObjSymptome.
                CodeLibelle typeDiagnostic = Cause != null ? Referentiel.CodeLibelles.TypeDiagnostic.ObjCause : (Remede != null ? Referentiel.CodeLibelles.TypeDiagnostic.ObjRemede : Referentiel.CodeLibelles.TypeDiagnostic.ObjSymptome);
                // The operation name embeds the state's operation type: an OperationType of "X"
                // yields "operation.X.nouveau".
                OperationState operation = new OperationState("operation." + state.OperationType + ".nouveau");
                // Intervention takes precedence. Only when there is no Intervention is the
                // DemandeIntervention added, and it is added as null if that id is also null.
                if (Intervention != null)
                {
                    operation.AddParametre(INTERVENTION, Intervention);
                }
                else
                    operation.AddParametre(DEMANDEINTERVENTION, DemandeIntervention);
                operation.AddParametre("TypeDiagnostique", typeDiagnostic);
                // Uses the same priority as the type above, so the object passed matches
                // typeDiagnostic; it is null when none of the three is set.
                operation.AddParametre("SympCauseRemede", Cause ?? Remede ?? Symptome);
                // The operation is appended to the state's list only after all its parameters are
                // added.
                state.Operations.Add(operation);
            }

        }

        #endregion

    }


}
