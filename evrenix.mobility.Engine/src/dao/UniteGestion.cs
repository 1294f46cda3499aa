/*
 * Management unit holding only a Code besides the shared DomainObject fields; Code edits go
 * through SetValue, while Load copies it from a ModelUniteGestion.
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
	public class UniteGestion : DomainObject
		{
		private string _code;
		public UniteGestion() : this("")
			{}

		public UniteGestion(string id) : base(id)
			{}

        public UniteGestion(ModelBase model) : base(model)
        {
        }

		public string Code
			{
			get { return _code; }
			set { SetValue(ref _code, value, "Code"); }
			}

		/// <summary>
		/// Direct field writes keep loading silent; the cast throws for another model type, and
		/// AfterLoad runs once all fields are set.
		/// </summary>
		public override void Load(ModelBase modelBase)
			{
			base.Load(modelBase);

			ModelUniteGestion model = (ModelUniteGestion)modelBase;

			_code = model.Code;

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
