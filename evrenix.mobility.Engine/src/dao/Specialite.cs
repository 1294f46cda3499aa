/*
 * Minimal entity that adds a free-text Note to the shared DomainObject fields, loaded from a
 * ModelSpecialite and edited through SetValue.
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
	public class Specialite : DomainObject
		{
		private string _note;
		public Specialite() : this("")
			{}

		public Specialite(string id) : base(id)
			{}

        public Specialite(ModelBase model) : base(model)
        {
        }

		public string Note
			{
			get { return _note; }
			set { SetValue(ref _note, value, "Note"); }
			}

        /// <summary>
        /// The cast throws when given another model type; fields are assigned directly, so loading
        /// raises no property change, and AfterLoad comes last so it sees the complete state.
        /// </summary>
        public override void Load(ModelBase modelBase)
			{
			base.Load(modelBase);

			ModelSpecialite model = (ModelSpecialite)modelBase;

			_note = model.Note;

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
