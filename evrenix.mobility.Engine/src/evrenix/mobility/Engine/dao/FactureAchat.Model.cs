/*
 * Domain object for a purchase invoice: number, dates, amounts excluding and including tax,
 * credit-note flag, note, external reference and four references to other domain objects. Each
 * reference is held as an id string next to a lazily resolved object. Getters fetch the object
 * from DomainObjectFactory on first read and cache it, and setters keep the id and the object in
 * step and record the id in ModifiedProperty. Load copies a ModelFactureAchat into the backing
 * fields, filling only the ids, then calls AfterLoad.
 */
using System;
using data;

namespace dao
{
	//====================================
	/// <summary>
	/// Classe pour gérer l'objet metier FactureAchat
	/// Created by modelmaker
	/// </summary>
	//====================================
	public class FactureAchat : DomainObject
	{
		#region Général
		private string _numeroFacture;
		/// <summary>
		/// Id and cached object pair: Load and the setter write the id, and only the Statut getter
		/// or setter fills the object.
		/// </summary>
		private string _statutId;
		private Statut _statut;
		private DateTime _dateFacture;
		private DateTime _dateComptable;
		private DateTime _dateEcheance;
		private string _deviseId;
		private Devise _devise;
		private decimal _montantHT;
		private decimal _montantTTC;
		private string _note;
		private bool _avoir;
		private string _modeReglementId;
		private CodeLibelle _modeReglement;
		private string _imputationSocieteId;
		private Etablissement _imputationSociete;
		private string _refExterne;
		private DateTime _dateTransfert;
		#endregion


		#region Constructeur(s)

		/// <summary>
		/// Constructeur de base
		/// </summary>
		public FactureAchat() : this("")
		{
		}

		/// <summary>
		/// Constructeur de base 
		/// <param name="id">id (guid) d'instanciation</param>
		/// </summary>
		public FactureAchat(string id) : base(id)
		{
		}

		public FactureAchat(ModelBase model) : base(model)
		{

		}

		#endregion

		#region Propriétés

		public string NumeroFacture
		{
			get => _numeroFacture;
			set => SetValue(ref _numeroFacture, value);
		}

		/// <summary>
		/// Read-only; the id changes only through Statut's setter or Load.
		/// </summary>
		public string StatutId => _statutId;

		public Statut Statut
		{
			get
			{
				// Resolves once per instance: after a fetch the cached object is returned with no
				// further lookup, and with a null id the result is null and nothing is fetched.
				if (_statut == null && _statutId != null)
					_statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
				return _statut;
			}
			set
			{
				// Comparing against the getter rather than the field may trigger the lazy fetch
				// first; assigning the current object does nothing, so no change is recorded.
				if (value != Statut)
					if (value != null)
					{
						// The id, the ModifiedProperty entry and the notification are all updated
						// before SetValue stores the object itself.
						_statutId = value.GetUniqueId();
						ModifiedProperty["StatutId"] = value.GetUniqueId();
						OnPropertyChange("StatutId", value.GetUniqueId());
						SetValue(ref _statut, value, STATUT);
					}
					else
					{
						// Clearing the reference records a null id in ModifiedProperty, so a
						// removal is tracked like any other change.
						_statutId = null;
						ModifiedProperty["StatutId"] = null;
						OnPropertyChange(STATUT, null);
						SetValue(ref _statut, value, STATUT);
					}
			}
		}

		public DateTime DateFacture
		{
			get => _dateFacture;
			set => SetValue(ref _dateFacture, value);
		}

		public DateTime DateComptable
		{
			get => _dateComptable;
			set => SetValue(ref _dateComptable, value);
		}

		public DateTime DateEcheance
		{
			get => _dateEcheance;
			set => SetValue(ref _dateEcheance, value);
		}

		public string DeviseId => _deviseId;

		public Devise Devise
		{
			get
			{
				// Devise, ModeReglement and ImputationSociete follow the same id-plus-lazy-object
				// pattern as Statut, each with its own factory key.
				if (_devise == null && _deviseId != null)
					_devise = (Devise)DomainObjectFactory.GetObject(DEVISE, _deviseId);
				return _devise;
			}
			set
			{
				if (value != Devise)
					if (value != null)
					{
						_deviseId = value.GetUniqueId();
						ModifiedProperty["DeviseId"] = value.GetUniqueId();
						OnPropertyChange("DeviseId", value.GetUniqueId());
						SetValue(ref _devise, value, DEVISE);
					}
					else
					{
						_deviseId = null;
						ModifiedProperty["DeviseId"] = null;
						OnPropertyChange(DEVISE, null);
						SetValue(ref _devise, value, DEVISE);
					}
			}
		}

		public decimal MontantHT
		{
			get => _montantHT;
			set => SetValue(ref _montantHT, value);
		}

		public decimal MontantTTC
		{
			get => _montantTTC;
			set => SetValue(ref _montantTTC, value);
		}

		public string Note
		{
			get => _note;
			set => SetValue(ref _note, value);
		}

		public bool Avoir
		{
			get => _avoir;
			set => SetValue(ref _avoir, value);
		}

		public string ModeReglementId => _modeReglementId;

		public CodeLibelle ModeReglement
		{
			get
			{
				if (_modeReglement == null && _modeReglementId != null)
					_modeReglement = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _modeReglementId);
				return _modeReglement;
			}
			set
			{
				if (value != ModeReglement)
					if (value != null)
					{
						_modeReglementId = value.GetUniqueId();
						ModifiedProperty["ModeReglementId"] = value.GetUniqueId();
						OnPropertyChange("ModeReglementId", value.GetUniqueId());
						// Here the property name is passed as a string literal rather than as a
						// constant.
						SetValue(ref _modeReglement, value, "ModeReglement");
					}
					else
					{
						_modeReglementId = null;
						ModifiedProperty["ModeReglementId"] = null;
						OnPropertyChange("ModeReglement", null);
						SetValue(ref _modeReglement, value, "ModeReglement");
					}
			}
		}

		public string ImputationSocieteId => _imputationSocieteId;

		public Etablissement ImputationSociete
		{
			get
			{
				if (_imputationSociete == null && _imputationSocieteId != null)
					_imputationSociete = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _imputationSocieteId);
				return _imputationSociete;
			}
			set
			{
				if (value != ImputationSociete)
					if (value != null)
					{
						_imputationSocieteId = value.GetUniqueId();
						ModifiedProperty["ImputationSocieteId"] = value.GetUniqueId();
						OnPropertyChange("ImputationSocieteId", value.GetUniqueId());
						SetValue(ref _imputationSociete, value, "ImputationSociete");
					}
					else
					{
						_imputationSocieteId = null;
						ModifiedProperty["ImputationSocieteId"] = null;
						OnPropertyChange("ImputationSociete", null);
						SetValue(ref _imputationSociete, value, "ImputationSociete");
					}
			}
		}

		public string RefExterne
		{
			get => _refExterne;
			set => SetValue(ref _refExterne, value);
		}

		public DateTime DateTransfert
		{
			get => _dateTransfert;
			set => SetValue(ref _dateTransfert, value);
		}

		#endregion

		#region Méthodes
		public override void Load(ModelBase modelBase)
		{
			// chargement propriétés objets héritées

			base.Load(modelBase);

			// A model of another type makes this cast throw after base.Load has already run.
			ModelFactureAchat model = (ModelFactureAchat)modelBase;

			// chargement propriétés objet

			_numeroFacture = model.NumeroFacture;
			// Only the id is copied; the Statut object, like the other references, is fetched on
			// first access through its getter.
			_statutId = model.StatutId;
			_dateFacture = model.DateFacture;
			_dateComptable = model.DateComptable;
			_dateEcheance = model.DateEcheance;
			_deviseId = model.DeviseId;
			// Fields are assigned directly, so SetValue and OnPropertyChange are not called, and
			// nothing in this method writes ModifiedProperty.
			_montantHT = model.MontantHT;
			_montantTTC = model.MontantTTC;
			_note = model.Note;
			_avoir = model.Avoir;
			_modeReglementId = model.ModeReglementId;
			_imputationSocieteId = model.ImputationSocieteId;
			_refExterne = model.RefExterne;
			_dateTransfert = model.DateTransfert;

			// chargement colonnes héritées

			_dateCreation = model.DateCreation;
			_dateModif = model.DateModif;
			_dateDerniereSynchro = model.DateDerniereSynchro;
			_id = model.Id;
			_libelle = model.Libelle;
			_userModifId = model.UserModifId;
			_userCreationId = model.UserCreationId;
			_actif = model.Actif;
			// AfterLoad runs only once every field, inherited ones included, holds the model's
			// values.
			_uniqueId = model.UniqueId;


			// post traitements métier

			AfterLoad(model);
		}

		#endregion
	}
}
