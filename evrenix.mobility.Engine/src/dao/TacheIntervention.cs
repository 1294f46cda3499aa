/*
 * Task instance attached to an intervention. It carries ordering, notes, report text, an
 * administrative flag and six references: task type, task template, status, sub-status,
 * intervention and non-completion cause. Each reference is stored as an id plus an object fetched
 * lazily from DomainObjectFactory. Load copies the ids and values from a ModelTacheIntervention
 * and ends in AfterLoad, which resolves the sub-status and discards it when its StatutPrincipalId
 * does not match this task's StatutId. After loading, reference ids change only through the object
 * setters, which also write ModifiedProperty and raise a notification.
 */
#region + Using Directives

using data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#endregion

namespace dao
{
	/// <summary>
	/// Classe Metier 
	/// Dao et Business avec l'ensemble des methodes
	/// </summary>
	public class TacheIntervention : DomainObject, IAvecStatut
		{
		private int _numeroOrdre;
		private string _note;
		private string _compteRendu;

		// Variables de gestion des liaisons
		private string _typeTacheId;

		/// <summary>
		/// Each reference below pairs an id field with a cached object; the getter fetches only
		/// while the cached object is null and the id is not null, then keeps the result.
		/// </summary>
		private CodeLibelle _typeTache;
		private string _tacheId;
		private Tache _tache;
		private string _statutId;
		private Statut _statut;
		private string _sousStatutId;
		private SousStatut _sousStatut;
		private bool _administrative;
		private string _interventionId;
		private Intervention _intervention;
		private string _descriptifCompteRendu;
		private string _causeNonRealisationId;
		private CodeLibelle _causeNonRealisation;

		public TacheIntervention() : this("")
			{}

		public TacheIntervention(string id) : base(id)
			{}

        public TacheIntervention(ModelBase model) : base(model)
        {
        }


		public int NumeroOrdre
			{
			get { return _numeroOrdre; }
			set { SetValue(ref _numeroOrdre, value, "NumeroOrdre"); }
			}

		public string Note
			{
			get { return _note; }
			set { SetValue(ref _note, value, "Note"); }
			}

		public string CompteRendu
			{
			get { return _compteRendu; }
			set { SetValue(ref _compteRendu, value, "CompteRendu"); }
			}

		public string TypeTacheId
			{
			get { return _typeTacheId; }
			}

		public CodeLibelle TypeTache
			{
			get {
				if (_typeTache == null && _typeTacheId != null)
					{
					_typeTache = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeTacheId);
					}
				return _typeTache; }
			// Reading TypeTache in the comparison can fetch the current object first. For a
			// non-null value, the id, the ModifiedProperty entry and the 'TypeTacheId'
			// notification come before SetValue; for null, the notification is named 'TypeTache'.
			// The other reference setters follow the same order.
			set { 	if (value != TypeTache)
						{               
						 if (value != null)
							 {
								_typeTacheId = value.GetUniqueId();
								ModifiedProperty["TypeTacheId"] = value.GetUniqueId();
								OnPropertyChange("TypeTacheId", value.GetUniqueId());
								SetValue(ref _typeTache, value, "TypeTache");
							 }
						 else
							 {
							 _typeTacheId = null;
							 ModifiedProperty["TypeTacheId"] = null;
							 OnPropertyChange("TypeTache", null);
							 SetValue(ref _typeTache, value, "TypeTache");
							 }
						}
			}
			}

		public string TacheId
			{
			get { return _tacheId; }
			}

		public Tache Tache
			{
			get {
				if (_tache == null && _tacheId != null)
					{
					_tache = (Tache)DomainObjectFactory.GetObject(TACHE, _tacheId);
					}
				return _tache; }
			set { 	if (value != Tache)
						{               
						 if (value != null)
							 {
								_tacheId = value.GetUniqueId();
								ModifiedProperty["TacheId"] = value.GetUniqueId();
								OnPropertyChange("TacheId", value.GetUniqueId());
								SetValue(ref _tache, value, "Tache");
							 }
						 else
							 {
							 _tacheId = null;
							 ModifiedProperty["TacheId"] = null;
							 OnPropertyChange("Tache", null);
							 SetValue(ref _tache, value, "Tache");
							 }
						}
			}
			}

		/// <summary>
		/// Read-only; StatutId changes only through the Statut setter or Load.
		/// </summary>
		public string StatutId
			{
			get { return _statutId; }
			}

		public Statut Statut
			{
			get {
				if (_statut == null && _statutId != null)
					{
					_statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
					}
				return _statut; }
			// This setter neither checks nor clears SousStatut; this class compares the sub-status
			// with StatutId in AfterLoad, so after a direct assignment the sub-status can still
			// point to another status.
			set { 	if (value != Statut)
						{               
						 if (value != null)
							 {
								_statutId = value.GetUniqueId();
								ModifiedProperty["StatutId"] = value.GetUniqueId();
								OnPropertyChange("StatutId", value.GetUniqueId());
								SetValue(ref _statut, value, "Statut");
							 }
						 else
							 {
							 _statutId = null;
							 ModifiedProperty["StatutId"] = null;
							 OnPropertyChange("Statut", null);
							 SetValue(ref _statut, value, "Statut");
							 }
						}
			}
			}

		public string SousStatutId
			{
			get { return _sousStatutId; }
			}

		public SousStatut SousStatut
			{
			get {
				if (_sousStatut == null && _sousStatutId != null)
					{
					_sousStatut = (SousStatut)DomainObjectFactory.GetObject(SOUSSTATUT, _sousStatutId);
					}
				return _sousStatut; }
			set { 	if (value != SousStatut)
						{               
						 if (value != null)
							 {
								_sousStatutId = value.GetUniqueId();
								ModifiedProperty["SousStatutId"] = value.GetUniqueId();
								OnPropertyChange("SousStatutId", value.GetUniqueId());
								SetValue(ref _sousStatut, value, "SousStatut");
							 }
						 else
							 {
							 _sousStatutId = null;
							 ModifiedProperty["SousStatutId"] = null;
							 OnPropertyChange("SousStatut", null);
							 SetValue(ref _sousStatut, value, "SousStatut");
							 }
						}
			}
			}

		public bool Administrative
			{
			get { return _administrative; }
			set { SetValue(ref _administrative, value, "Administrative"); }
			}

		public string InterventionId
			{
			get { return _interventionId; }
			}

		/// <summary>
		/// Fetched with the INTERVENTION key; reading it calls the factory only while the cache is
		/// empty and the id is set.
		/// </summary>
		public Intervention Intervention
			{
			get {
				if (_intervention == null && _interventionId != null)
					{
					_intervention = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _interventionId);
					}
				return _intervention; }
			set { 	if (value != Intervention)
						{               
						 if (value != null)
							 {
								_interventionId = value.GetUniqueId();
								ModifiedProperty["InterventionId"] = value.GetUniqueId();
								OnPropertyChange("InterventionId", value.GetUniqueId());
								SetValue(ref _intervention, value, "Intervention");
							 }
						 else
							 {
							 _interventionId = null;
							 ModifiedProperty["InterventionId"] = null;
							 OnPropertyChange("Intervention", null);
							 SetValue(ref _intervention, value, "Intervention");
							 }
						}
			}
			}

		public string DescriptifCompteRendu
			{
			get { return _descriptifCompteRendu; }
			set { SetValue(ref _descriptifCompteRendu, value, "DescriptifCompteRendu"); }
			}

		public string CauseNonRealisationId
			{
			get { return _causeNonRealisationId; }
			}

		/// <summary>
		/// Resolved against CODELIBELLE, like TypeTache, so both references point at the same kind
		/// of object.
		/// </summary>
		public CodeLibelle CauseNonRealisation
			{
			get {
				if (_causeNonRealisation == null && _causeNonRealisationId != null)
					{
					_causeNonRealisation = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _causeNonRealisationId);
					}
				return _causeNonRealisation; }
			set { 	if (value != CauseNonRealisation)
						{               
						 if (value != null)
							 {
								_causeNonRealisationId = value.GetUniqueId();
								ModifiedProperty["CauseNonRealisationId"] = value.GetUniqueId();
								OnPropertyChange("CauseNonRealisationId", value.GetUniqueId());
								SetValue(ref _causeNonRealisation, value, "CauseNonRealisation");
							 }
						 else
							 {
							 _causeNonRealisationId = null;
							 ModifiedProperty["CauseNonRealisationId"] = null;
							 OnPropertyChange("CauseNonRealisation", null);
							 SetValue(ref _causeNonRealisation, value, "CauseNonRealisation");
							 }
						}
			}
			}

		/// <summary>
		/// Copies the eleven own fields, then the shared base fields, directly into storage, so no
		/// notification fires for them; AfterLoad must come last because it reads _statutId and
		/// _sousStatutId.
		/// </summary>
		public override void Load(ModelBase modelBase)
			{
			base.Load(modelBase);

			ModelTacheIntervention model = (ModelTacheIntervention)modelBase;

			_numeroOrdre = model.NumeroOrdre;
			_note = model.Note;
			_compteRendu = model.CompteRendu;
			_typeTacheId = model.TypeTacheId;
			_tacheId = model.TacheId;
			_statutId = model.StatutId;
			_sousStatutId = model.SousStatutId;
			_administrative = model.Administrative;
			_interventionId = model.InterventionId;
			_descriptifCompteRendu = model.DescriptifCompteRendu;
			_causeNonRealisationId = model.CauseNonRealisationId;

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
        /// Runs the base step first, then reads SousStatut, which can fetch the sub-status from the
        /// factory during loading. Example: a sub-status whose StatutPrincipalId is 'A' on a task
        /// whose StatutId is 'B' is dropped; with both ids null it is kept; when no sub-status
        /// resolves, nothing changes.
        /// </summary>
        public override void AfterLoad(ModelBase model)
        {
            base.AfterLoad(model);
            if ( this.SousStatut != null)
            {
                if ( this.SousStatut.StatutPrincipalId != this._statutId)
                {
                    // Clears the fields directly rather than through the SousStatut setter, so no
                    // ModifiedProperty entry or notification records the removal.
                    this._sousStatut = null;
                    this._sousStatutId = null;
                }
            }
        }
    }
	}
