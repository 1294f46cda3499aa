/*
 * Represents a general account that keeps its company, account type and category as string ids and
 * resolves each one to a full object only when it is first read, through DomainObjectFactory. Each
 * reference setter updates the id, records it in ModifiedProperty, raises a change notification
 * and then stores the object through SetValue. Load fills the ids, the rate and the inherited base
 * fields from a ModelCompteGeneral and finishes with AfterLoad.
 */
using dao;
using data;

namespace dao
{
  public class CompteGeneral : DomainObject
  {
    private string _societeId;
	private Etablissement _societe;
	private string _typeCompteId;
	private CodeLibelle _typeCompte;
	private string _rubriqueId;
	private CodeLibelle _rubrique;
	private decimal _tauxTva;

	public CompteGeneral() : this("") { }

	public CompteGeneral(string id) : base(id) { }

	public CompteGeneral(ModelBase model) : base(model) { }

	public string SocieteId => _societeId;

	public Etablissement Societe
	{
		get
		{
			// The lookup runs only when nothing is cached and an id is set; a null id gives null
			// without calling the factory.
			if (_societe == default(Etablissement) && _societeId != default(string))
			{
				_societe = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _societeId);
			}
			return _societe;
		}
		set
		{
			// Comparing against the getter rather than the field forces the lazy lookup first, so
			// assigning the object already referenced does nothing.
			if (value != Societe)
			{
				if (value != default(Etablissement))
				{
					_societeId = value.GetUniqueId();
					ModifiedProperty[nameof(SocieteId)] = value.GetUniqueId();
					OnPropertyChange(nameof(SocieteId), value.GetUniqueId());
					SetValue(ref _societe, value);
				}
				else
				{
					// Clearing the reference nulls both the id and its ModifiedProperty entry, so
					// the removal is recorded like any other change.
					_societeId = null;
					ModifiedProperty[nameof(SocieteId)] = null;
					OnPropertyChange(nameof(Societe), null);
					SetValue(ref _societe, value);
				}
			}
		}
	}
	public string TypeCompteId => _typeCompteId;

	public CodeLibelle TypeCompte
	{
		get
		{
			// Follows the same lazy rule as Societe, resolved with the CODELIBELLE key.
			if (_typeCompte == default(CodeLibelle) && _typeCompteId != default(string))
			{
				_typeCompte = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeCompteId);
			}
			return _typeCompte;
		}
		set
		{
			if (value != TypeCompte)
			{
				if (value != default(CodeLibelle))
				{
					_typeCompteId = value.GetUniqueId();
					ModifiedProperty[nameof(TypeCompteId)] = value.GetUniqueId();
					OnPropertyChange(nameof(TypeCompteId), value.GetUniqueId());
					SetValue(ref _typeCompte, value);
				}
				else
				{
					_typeCompteId = null;
					ModifiedProperty[nameof(TypeCompteId)] = null;
					OnPropertyChange(nameof(TypeCompte), null);
					SetValue(ref _typeCompte, value);
				}
			}
		}
	}
	public string RubriqueId => _rubriqueId;

	public CodeLibelle Rubrique
	{
		get
		{
			if (_rubrique == default(CodeLibelle) && _rubriqueId != default(string))
			{
				_rubrique = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _rubriqueId);
			}
			return _rubrique;
		}
		set
		{
			if (value != Rubrique)
			{
				if (value != default(CodeLibelle))
				{
					_rubriqueId = value.GetUniqueId();
					ModifiedProperty[nameof(RubriqueId)] = value.GetUniqueId();
					OnPropertyChange(nameof(RubriqueId), value.GetUniqueId());
					SetValue(ref _rubrique, value);
				}
				else
				{
					_rubriqueId = null;
					ModifiedProperty[nameof(RubriqueId)] = null;
					OnPropertyChange(nameof(Rubrique), null);
					SetValue(ref _rubrique, value);
				}
			}
		}
	}
	public decimal TauxTva
	{
		get => _tauxTva;
		set => SetValue(ref _tauxTva, value);
	}


	public override void Load(ModelBase modelBase)
	{
	  base.Load(modelBase);
	  // The cast throws if the model is not a ModelCompteGeneral.
	  var model = (ModelCompteGeneral)modelBase;
// Only ids are copied here, and the referenced objects are fetched on first access.
_societeId = model.SocieteId;
_typeCompteId = model.TypeCompteId;
_rubriqueId = model.RubriqueId;
_tauxTva = model.TauxTva;
	_dateCreation = model.DateCreation;
      _dateModif = model.DateModif;
      _dateDerniereSynchro = model.DateDerniereSynchro;
      _id = model.Id;
      _libelle = model.Libelle;
      _userModifId = model.UserModifId;
      _userCreationId = model.UserCreationId;
      _actif = model.Actif;
      _uniqueId = model.UniqueId;

      // AfterLoad runs last, after every field has been set from the model.
      AfterLoad(model);
		}	
	}
}
