/*
 * Mirrors one ProprieteValeur entity as a set of bindable properties, each setter going through
 * SetProperty from the base view model. BindToView copies the entity's fields into these
 * properties, and BindToEntity writes them back. On the way back, stored ids are turned into
 * related objects through DomainObjectFactory. CheckMandatory then checks the current values
 * against the Required flags held in Personnalisation.
 */
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using System;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels
{
	public class ProprieteValeurViewModel : EntityViewModel<ProprieteValeur>
	{
		/// <summary>
		/// Holds the per-field Required flags read by CheckMandatory. It is created here, so it is
		/// non-null unless a caller assigns null.
		/// </summary>
		PersonnalisationProprieteValeur _personnalisation = new PersonnalisationProprieteValeur();
		public PersonnalisationProprieteValeur Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }

		string _identifiant;
		public string Identifiant { get => _identifiant; set => SetProperty(ref _identifiant, value); }

		string _shapetype;
		public string Shapetype { get => _shapetype; set => SetProperty(ref _shapetype, value); }

		string _valeurString;
		public string ValeurString { get => _valeurString; set => SetProperty(ref _valeurString, value); }

		int _valeurInt;
		public int ValeurInt { get => _valeurInt; set => SetProperty(ref _valeurInt, value); }

		bool _valeurBool;
		public bool ValeurBool { get => _valeurBool; set => SetProperty(ref _valeurBool, value); }

		string _valeurId;
		public string ValeurId { get => _valeurId; set => SetProperty(ref _valeurId, value); }

		decimal _valeurDecimal;
		public decimal ValeurDecimal { get => _valeurDecimal; set => SetProperty(ref _valeurDecimal, value); }

		DateTime _valeurDate;
		public DateTime ValeurDate { get => _valeurDate; set => SetProperty(ref _valeurDate, value); }

		string _valeurTexte;
		public string ValeurTexte { get => _valeurTexte; set => SetProperty(ref _valeurTexte, value); }

		/// <summary>
		/// Display text only. It is filled from the related object in BindToView, but BindToEntity
		/// never writes it back; only the id in Description is saved.
		/// </summary>
		string _descriptionLibelle;
		public string DescriptionLibelle { get => _descriptionLibelle; set => SetProperty(ref _descriptionLibelle, value); }

		string _description;
		/// <summary>
		/// Despite its name, this holds Entity.DescriptionId rather than text. BindToEntity
		/// resolves it back into a ProprieteDesc object.
		/// </summary>
		public string Description { get => _description; set => SetProperty(ref _description, value); }

		string _typeElementParcLibelle;
		public string TypeElementParcLibelle { get => _typeElementParcLibelle; set => SetProperty(ref _typeElementParcLibelle, value); }

		string _typeElementParc;
		public string TypeElementParc { get => _typeElementParc; set => SetProperty(ref _typeElementParc, value); }

		string _entiteLibelle;
		public string EntiteLibelle { get => _entiteLibelle; set => SetProperty(ref _entiteLibelle, value); }

		string _entite;
		public string Entite { get => _entite; set => SetProperty(ref _entite, value); }

		string _elementPerspectiveLibelle;
		public string ElementPerspectiveLibelle { get => _elementPerspectiveLibelle; set => SetProperty(ref _elementPerspectiveLibelle, value); }

		string _elementPerspective;
		public string ElementPerspective { get => _elementPerspective; set => SetProperty(ref _elementPerspective, value); }

		DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }

		string _libelle;
		public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }

		/// <summary>
		/// Adds nothing to the base Init. Any handling of the dao lives in the base class.
		/// </summary>
		public override Task Init(ProprieteValeur dao)
		{
			return base.Init(dao);
		}

		/// <summary>
		/// Does nothing while Entity is null. Each label falls back to "" when its related object
		/// is missing, so a null Entite gives EntiteLibelle "" while Entite still takes EntiteId.
		/// </summary>
		public override void BindToView()
		{
			if (Entity != null)
			{
				Identifiant = Entity.Identifiant;
				Shapetype = Entity.Shapetype;
				ValeurString = Entity.ValeurString;
				ValeurInt = Entity.ValeurInt;
				ValeurBool = Entity.ValeurBool;
				ValeurId = Entity.ValeurId;
				ValeurDecimal = Entity.ValeurDecimal;
				ValeurDate = Entity.ValeurDate;
				ValeurTexte = Entity.ValeurTexte;
				DescriptionLibelle = Entity.Description?.Libelle ?? "";
				Description = Entity.DescriptionId;
				TypeElementParcLibelle = Entity.TypeElementParc?.Libelle ?? "";
				TypeElementParc = Entity.TypeElementParcId;
				EntiteLibelle = Entity.Entite?.Libelle ?? "";
				Entite = Entity.EntiteId;
				ElementPerspectiveLibelle = Entity.ElementPerspective?.Libelle ?? "";
				ElementPerspective = Entity.ElementPerspectiveId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
			}
		}

		/// <summary>
		/// Copies values back only when Entity is set. The four related objects are rebuilt from
		/// their ids instead of being kept from the load, and the label properties are not copied
		/// back.
		/// </summary>
		public override void BindToEntity()
		{
			if (Entity != null)
			{
				Entity.Identifiant = Identifiant;
				Entity.Shapetype = Shapetype;
				Entity.ValeurString = ValeurString;
				Entity.ValeurInt = ValeurInt;
				Entity.ValeurBool = ValeurBool;
				Entity.ValeurId = ValeurId;
				Entity.ValeurDecimal = ValeurDecimal;
				Entity.ValeurDate = ValeurDate;
				Entity.ValeurTexte = ValeurTexte;
				Entity.Description = DomainObjectFactory.GetObject<ProprieteDesc>(Description);
				Entity.TypeElementParc = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeElementParc);
				Entity.Entite = DomainObjectFactory.GetObject<dao.CodeLibelle>(Entite);
				Entity.ElementPerspective = DomainObjectFactory.GetObject<ElementPerspective>(ElementPerspective);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Returns false at the first required field that fails and true when none fails. Text
		/// counts as missing when null or empty. Numbers must be strictly positive, so a required
		/// ValeurInt of 0 or -3 fails. ValeurBool is never checked.
		/// </summary>
		public bool CheckMandatory()
		{
			if (Personnalisation.Identifiant.Required && String.IsNullOrEmpty(Identifiant))
				return false;
			if (Personnalisation.Shapetype.Required && String.IsNullOrEmpty(Shapetype))
				return false;
			if (Personnalisation.ValeurString.Required && String.IsNullOrEmpty(ValeurString))
				return false;
			if (Personnalisation.ValeurInt.Required && !(ValeurInt > 0))
				return false;
			if (Personnalisation.ValeurId.Required && String.IsNullOrEmpty(ValeurId))
				return false;
			if (Personnalisation.ValeurDecimal.Required && !(ValeurDecimal > 0))
				return false;
			// A DateTime counts as set only when its year is after 1901. The default DateTime has
			// year 1, so a required date left unset fails here, and so does any date in 1901 or
			// earlier.
			if (Personnalisation.ValeurDate.Required && !(ValeurDate.Year > 1901))
				return false;
			if (Personnalisation.ValeurTexte.Required && String.IsNullOrEmpty(ValeurTexte))
				return false;
			if (Personnalisation.Description.Required && String.IsNullOrEmpty(Description))
				return false;
			if (Personnalisation.TypeElementParc.Required && String.IsNullOrEmpty(TypeElementParc))
				return false;
			if (Personnalisation.Entite.Required && String.IsNullOrEmpty(Entite))
				return false;
			if (Personnalisation.ElementPerspective.Required && String.IsNullOrEmpty(ElementPerspective))
				return false;
			if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901))
				return false;
			if (Personnalisation.Libelle.Required && String.IsNullOrEmpty(Libelle))
				return false;
			return true;
		}

    }
}
