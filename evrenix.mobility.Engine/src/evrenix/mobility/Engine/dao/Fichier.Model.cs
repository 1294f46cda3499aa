using data;

namespace dao
{
	//====================================
	/// <summary>
	/// Classe pour gérer l'objet metier Fichier
	/// Created by modelmaker
	/// </summary>
	//====================================
	public class Fichier : DomainObject
	{
		#region Général
		private string _nom;
		private string _chemin;
		private string _note;
		/// <summary>
		/// Copied as stored; it is only a flag here, and this class never reads or writes file
		/// contents.
		/// </summary>
		private bool _enBase;
		#endregion


		#region Constructeur(s)

		/// <summary>
		/// Constructeur de base
		/// </summary>
		public Fichier() : this("")
		{
		}

		/// <summary>
		/// Constructeur de base 
		/// <param name="id">id (guid) d'instanciation</param>
		/// </summary>
		public Fichier(string id) : base(id)
		{
		}

		public Fichier(ModelBase model) : base(model)
		{

		}

		#endregion

		#region Propriétés

		public string Nom
		{
			get => _nom;
			set => SetValue(ref _nom, value);
		}

		public string Chemin
		{
			get => _chemin;
			set => SetValue(ref _chemin, value);
		}

		public string Note
		{
			get => _note;
			set => SetValue(ref _note, value);
		}

		public bool EnBase
		{
			get => _enBase;
			set => SetValue(ref _enBase, value);
		}

		#endregion

		#region Méthodes
		/// <summary>
		/// Casts to ModelFichier, so another row type throws InvalidCastException. Direct field
		/// writes keep a load from being tracked as user changes.
		/// </summary>
		public override void Load(ModelBase modelBase)
		{
			// chargement propriétés objets héritées

			base.Load(modelBase);

			ModelFichier model = (ModelFichier)modelBase;

			// chargement propriétés objet

			_nom = model.Nom;
			_chemin = model.Chemin;
			_note = model.Note;
			_enBase = model.EnBase;

			// chargement colonnes héritées

			_dateCreation = model.DateCreation;
			_dateModif = model.DateModif;
			_dateDerniereSynchro = model.DateDerniereSynchro;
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
