/*
 * Sub-status record carrying a code, a visibility condition and a link to its parent Statut,
 * stored as StatutPrincipalId plus a cached object fetched from DomainObjectFactory on first read.
 * Load copies these from a ModelSousStatut straight into fields; later edits go through SetValue,
 * and the StatutPrincipal setter also keeps the id and ModifiedProperty in step.
 * TacheIntervention.AfterLoad compares StatutPrincipalId with a task's status id and drops the
 * sub-status when they differ.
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
	public class SousStatut : DomainObject
		{
		private string _code;      

		// Variables de gestion des liaisons
		private string _statutPrincipalId;

		private Statut _statutPrincipal;
		private EvrenixVisibility _evrenixVisibilityCondition;

		public SousStatut() : this("")
			{}

		public SousStatut(string id) : base(id)
			{}

        public SousStatut(ModelBase model) : base(model)
        {
        }

		public string Code
			{
			get { return _code; }
			set { SetValue(ref _code, value, "Code"); }
			}

		public string StatutPrincipalId
			{
			get { return _statutPrincipalId; }
			}

		public Statut StatutPrincipal
			{
			get {
				if (_statutPrincipal == null && _statutPrincipalId != null)
					{
					_statutPrincipal = (Statut)DomainObjectFactory.GetObject(STATUT, _statutPrincipalId);
					}
				return _statutPrincipal; }
			// Assigning a Statut writes its unique id into StatutPrincipalId before the object is
			// stored; assigning null clears both and records null under 'StatutPrincipalId' in
			// ModifiedProperty.
			set { 	if (value != StatutPrincipal)
						{               
						 if (value != null)
							 {
								_statutPrincipalId = value.GetUniqueId();
								ModifiedProperty["StatutPrincipalId"] = value.GetUniqueId();
								OnPropertyChange("StatutPrincipalId", value.GetUniqueId());
								SetValue(ref _statutPrincipal, value, "StatutPrincipal");
							 }
						 else
							 {
							 _statutPrincipalId = null;
							 ModifiedProperty["StatutPrincipalId"] = null;
							 OnPropertyChange("StatutPrincipal", null);
							 SetValue(ref _statutPrincipal, value, "StatutPrincipal");
							 }
						}
			}
			}

    public EvrenixVisibility EvrenixVisibilityCondition { get => _evrenixVisibilityCondition; set => SetValue(ref _evrenixVisibilityCondition, value, "EvrenixVisibilityCondition"); }

    /// <summary>
    /// Field writes bypass the property setters, so no change notification fires; AfterLoad runs
    /// only after every field, including UniqueId, is set.
    /// </summary>
    public override void Load(ModelBase modelBase)
			{
			base.Load(modelBase);

			ModelSousStatut model = (ModelSousStatut)modelBase;

			_code = model.Code;
			_statutPrincipalId = model.StatutPrincipalId;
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
		}
	}
