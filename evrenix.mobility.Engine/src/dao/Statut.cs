/*
 * Status entity with a code, a class name, background and text colours, a note and a visibility
 * condition, all plain values edited through SetValue. Load copies them from a ModelStatut without
 * notifications. TacheIntervention and SousStatut resolve Statut objects from their status ids.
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
	public class Statut : DomainObject
		{
		private string _code;
		private string _classe;
		private string _couleurFond;
		private string _couleurTexte;
		private string _note;
		private EvrenixVisibility _evrenixVisibilityCondition;

		public Statut() : this("")
			{}

		public Statut(string id) : base(id)
			{}

        public Statut(ModelBase model) : base(model)
        {
        }


		public string Code
			{
			get { return _code; }
			set { SetValue(ref _code, value, "Code"); }
			}

		public string Classe
			{
			get { return _classe; }
			set { SetValue(ref _classe, value, "Classe"); }
			}

		public string CouleurFond
			{
			get { return _couleurFond; }
			set { SetValue(ref _couleurFond, value, "CouleurFond"); }
			}

		public string CouleurTexte
			{
			get { return _couleurTexte; }
			set { SetValue(ref _couleurTexte, value, "CouleurTexte"); }
			}

		public string Note
			{
			get { return _note; }
			set { SetValue(ref _note, value, "Note"); }
			}

		public EvrenixVisibility EvrenixVisibilityCondition { get => _evrenixVisibilityCondition; set => SetValue(ref _evrenixVisibilityCondition, value, "EvrenixVisibilityCondition"); }

		/// <summary>
		/// Because fields are written directly, loading a Statut leaves no change records from
		/// these properties; the cast rejects any other model type.
		/// </summary>
		public override void Load(ModelBase modelBase)
			{
			base.Load(modelBase);

			ModelStatut model = (ModelStatut)modelBase;

			_code = model.Code;
			_classe = model.Classe;
			_couleurFond = model.CouleurFond;
			_couleurTexte = model.CouleurTexte;
			_note = model.Note;
            _evrenixVisibilityCondition = model.EvrenixVisibilityCondition;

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
        /// Runs base(id) first, so Code receives whatever Id the base constructor set. Code and
        /// Libelle are assigned through their properties, not written as fields the way Load does.
        /// For example, new Statut(x, label) leaves Code equal to Id and Libelle equal to label.
        /// </summary>
        public Statut(string id, string libelle) : base(id)
        {
            this.Code = this.Id;
            this.Libelle = libelle;
        }
    }
	}
