/*
 * Domain object for a pointage state with a code and a note, plus two shared instances loaded on
 * demand from configured ids and cached in static fields. Load copies a ModelEtatPointage into the
 * backing fields after the base load, then passes the model to AfterLoad.
 */
using data;

namespace dao
{
	//====================================
	/// <summary>
	/// Classe pour gérer l'objet metier EtatPointage
	/// Created by modelmaker
	/// </summary>
	//====================================
	public class EtatPointage : DomainObject
	{
		#region Général
		private string _code;
		private string _note;
		/// <summary>
		/// Static caches shared by every instance; each stays null until its getter finds a
		/// non-empty configured id.
		/// </summary>
		private static EtatPointage _etatTrajet;
		private static EtatPointage _etatDiagnostic;
		#endregion


		#region Constructeur(s)

		/// <summary>
		/// Constructeur de base
		/// </summary>
		public EtatPointage() : this("")
		{
		}

		/// <summary>
		/// Constructeur de base 
		/// <param name="id">id (guid) d'instanciation</param>
		/// </summary>
		public EtatPointage(string id) : base(id)
		{
		}

		public EtatPointage(ModelBase model) : base(model)
		{

		}

		#endregion

		#region Propriétés

		public string Code
		{
			get => _code;
			set => SetValue(ref _code, value);
		}

		public string Note
		{
			get => _note;
			set => SetValue(ref _note, value);
		}

		public static EtatPointage EtatTrajet
		{
			get
			{
				// If the configured id is empty or missing, nothing is cached and every later read
				// queries the configuration again.
				if (_etatTrajet == null)
				{
					string lId = core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.rapport.trajet1");
					if (!string.IsNullOrEmpty(lId))
						_etatTrajet = DataManager.Offline.GetObject<EtatPointage>(ETATPOINTAGE, lId);
				}

				return _etatTrajet;
			}
			// The assigned value is discarded: setting the property, even to an object, only
			// clears the cache so the next read reloads from configuration.
			set => _etatTrajet = null;
		}

		public static EtatPointage EtatDiagnostic
		{
			get
			{
				if (_etatDiagnostic == null)
				{
					string lId = core.ConfigurationManagerAccess.Manager.GetValue("workflow.intervention.Diagnostique", "");
					if (!string.IsNullOrEmpty(lId))
						_etatDiagnostic = DataManager.Offline.GetObject<EtatPointage>(ETATPOINTAGE, lId);
				}

				return _etatDiagnostic;
			}
			set => _etatDiagnostic = null;
		}

		#endregion

		#region Méthodes
		public override void Load(ModelBase modelBase)
		{
			// chargement propriétés objets héritées

			base.Load(modelBase);

			// A model of another type makes this cast throw after base.Load has already run.
			ModelEtatPointage model = (ModelEtatPointage)modelBase;

			// chargement propriétés objet

			_code = model.Code;
			_note = model.Note;

			// chargement colonnes héritées

			_dateCreation = model.DateCreation;
			_dateModif = model.DateModif;
			_dateDerniereSynchro = model.DateDerniereSynchro;
			// Fields are written directly rather than through the setters, so SetValue is not
			// called while loading.
			_id = model.Id;
			_libelle = model.Libelle;
			_userModifId = model.UserModifId;
			_userCreationId = model.UserCreationId;
			_actif = model.Actif;
			_uniqueId = model.UniqueId;


			// post traitements métier

			AfterLoad(model);
		}

		#endregion
	}
}
