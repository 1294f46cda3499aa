/*
 * Keeps an editable set of fields for a location-tracking record and moves them between the record
 * and the screen. BindToView copies the record into the properties, and BindToEntity copies them
 * back, turning each stored id into a related object through the domain factory. CheckMandatory
 * tests the current property values against the Required flags held in Personnalisation. The
 * properties start at their defaults, so calling BindToEntity before BindToView would write nulls,
 * zeros and the minimum DateTime into the record.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
	/// <summary>
	/// Editable copy of a location-tracking record. Each related record is held as an id plus a
	/// display label. Nothing is copied in either direction while Entity is null.
	/// </summary>
	public class GeoPositionnementViewModel : EntityViewModel<dao.GeoPositionnement>
	{

		/// <summary>
		/// Created up front because CheckMandatory reads its flags with no null check, so it must
		/// not be set to null.
		/// </summary>
		private PersonnalisationGeoPositionnement _personnalisation = new PersonnalisationGeoPositionnement();
		public PersonnalisationGeoPositionnement Personnalisation
		{
			get => _personnalisation;
			set => SetProperty(ref _personnalisation, value);
		}

		private string _note;
		public string Note
		{
			get => _note;
			set => SetProperty(ref _note, value);
		}

		/// <summary>
		/// A longitude of exactly 0 counts as missing when required, even though it is a real
		/// meridian.
		/// </summary>
		private decimal _longitude;
		public decimal Longitude
		{
			get => _longitude;
			set => SetProperty(ref _longitude, value);
		}

		private decimal _latitude;
		public decimal Latitude
		{
			get => _latitude;
			set => SetProperty(ref _latitude, value);
		}

		/// <summary>
		/// Unlike the coordinates, a required altitude must be strictly positive: 0 and, for
		/// example, -5 both make CheckMandatory return false.
		/// </summary>
		private decimal _altitude;
		public decimal Altitude
		{
			get => _altitude;
			set => SetProperty(ref _altitude, value);
		}

		/// <summary>
		/// The default DateTime has year 1 and so fails the required check, which only accepts
		/// years after 1901; a date in 1901 fails too.
		/// </summary>
		private DateTime _dateHeure;
		public DateTime DateHeure
		{
			get => _dateHeure;
			set => SetProperty(ref _dateHeure, value);
		}

		private bool _mesureFaite;
		public bool MesureFaite
		{
			get => _mesureFaite;
			set => SetProperty(ref _mesureFaite, value);
		}

		private string _origine;
		public string Origine
		{
			get => _origine;
			set => SetProperty(ref _origine, value);
		}

		private string _personneLibelle;
		public string PersonneLibelle
		{
			get => _personneLibelle;
			set => SetProperty(ref _personneLibelle, value);
		}
		/// <summary>
		/// Personne holds the related record's id and PersonneLibelle its display text; the pairs
		/// below follow the same pattern.
		/// </summary>
		private string _personne;
		public string Personne
		{
			get => _personne;
			set => SetProperty(ref _personne, value);
		}

		private string _interventionLibelle;
		public string InterventionLibelle
		{
			get => _interventionLibelle;
			set => SetProperty(ref _interventionLibelle, value);
		}
		private string _intervention;
		public string Intervention
		{
			get => _intervention;
			set => SetProperty(ref _intervention, value);
		}

		private string _typePositionLibelle;
		public string TypePositionLibelle
		{
			get => _typePositionLibelle;
			set => SetProperty(ref _typePositionLibelle, value);
		}
		private string _typePosition;
		public string TypePosition
		{
			get => _typePosition;
			set => SetProperty(ref _typePosition, value);
		}

		private string _demandeInterventionLibelle;
		public string DemandeInterventionLibelle
		{
			get => _demandeInterventionLibelle;
			set => SetProperty(ref _demandeInterventionLibelle, value);
		}
		private string _demandeIntervention;
		public string DemandeIntervention
		{
			get => _demandeIntervention;
			set => SetProperty(ref _demandeIntervention, value);
		}

		private string _parcLibelle;
		public string ParcLibelle
		{
			get => _parcLibelle;
			set => SetProperty(ref _parcLibelle, value);
		}
		private string _parc;
		public string Parc
		{
			get => _parc;
			set => SetProperty(ref _parc, value);
		}

		/// <summary>
		/// This date is only copied in each direction and follows the same year-after-1901 rule as
		/// DateHeure when required.
		/// </summary>
		private DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro
		{
			get => _dateDerniereSynchro;
			set => SetProperty(ref _dateDerniereSynchro, value);
		}

		private string _libelle;
		public string Libelle
		{
			get => _libelle;
			set => SetProperty(ref _libelle, value);
		}



		/// <summary>
		/// Adds nothing to the base behaviour and only returns its task.
		/// </summary>
		public override Task Init(dao.GeoPositionnement dao)
		{
			return base.Init(dao);
		}

		/// <summary>
		/// When Entity is null, nothing is assigned, so the properties keep whatever values they
		/// already had.
		/// </summary>
		public override void BindToView()
		{
			if (Entity != null)
			{
				// Unlike the labels below, scalar strings such as Note and Origine are copied
				// without a fallback and may remain null.
				Note = Entity.Note;
				Longitude = Entity.Longitude;
				Latitude = Entity.Latitude;
				Altitude = Entity.Altitude;
				DateHeure = Entity.DateHeure;
				MesureFaite = Entity.MesureFaite;
				Origine = Entity.Origine;
				// Each label falls back to an empty string when the relation is null, while the id
				// is copied as stored.
				PersonneLibelle = Entity.Personne?.Libelle ?? "";
				// A null id stays null here, so a required relation with no id is caught by
				// CheckMandatory.
				Personne = Entity.PersonneId;
				InterventionLibelle = Entity.Intervention?.Libelle ?? "";
				Intervention = Entity.InterventionId;
				TypePositionLibelle = Entity.TypePosition?.Libelle ?? "";
				TypePosition = Entity.TypePositionId;
				DemandeInterventionLibelle = Entity.DemandeIntervention?.Libelle ?? "";
				DemandeIntervention = Entity.DemandeInterventionId;
				ParcLibelle = Entity.Parc?.Libelle ?? "";
				Parc = Entity.ParcId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;

			}
		}

		/// <summary>
		/// When Entity is null, nothing is written. Otherwise every listed field is overwritten,
		/// including any the user never touched.
		/// </summary>
		public override void BindToEntity()
		{
			if (Entity != null)
			{
				Entity.Note = Note;
				Entity.Longitude = Longitude;
				Entity.Latitude = Latitude;
				Entity.Altitude = Altitude;
				Entity.DateHeure = DateHeure;
				Entity.MesureFaite = MesureFaite;
				Entity.Origine = Origine;
				// Relations are rebuilt from the ids through the factory. The label fields are
				// never written back, so a changed label does not reach the entity.
				Entity.Personne = dao.DomainObjectFactory.GetObject<dao.Personne>(Personne);
				Entity.Intervention = dao.DomainObjectFactory.GetObject<dao.Intervention>(Intervention);
				// TypePosition is resolved as a generic code-and-label object rather than a
				// dedicated type. What a null or unknown id yields is decided by the factory, not
				// here.
				Entity.TypePosition = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(TypePosition);
				Entity.DemandeIntervention = dao.DomainObjectFactory.GetObject<dao.DemandeIntervention>(DemandeIntervention);
				Entity.Parc = dao.DomainObjectFactory.GetObject<dao.ElementParc>(Parc);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;

			}
		}

		/// <summary>
		/// Returns false at the first required field found empty, checking in the order below,
		/// without reporting which one failed. A field not flagged Required is never inspected.
		/// </summary>
		public bool CheckMandatory()
		{
			// Strings count as missing only when null or empty, so a value made only of spaces
			// passes.
			if (this.Personnalisation.Note.Required && string.IsNullOrEmpty(this.Note)) return false;
else if (this.Personnalisation.Longitude.Required && this.Longitude == 0) return false;
else if (this.Personnalisation.Latitude.Required && this.Latitude == 0) return false;
else if (this.Personnalisation.Altitude.Required && this.Altitude <= 0) return false;
else if (this.Personnalisation.DateHeure.Required && !(this.DateHeure.Year > 1901)) return false;
else if (this.Personnalisation.Origine.Required && string.IsNullOrEmpty(this.Origine)) return false;
else if (this.Personnalisation.Personne.Required && string.IsNullOrEmpty(this.Personne)) return false;
else if (this.Personnalisation.Intervention.Required && string.IsNullOrEmpty(this.Intervention)) return false;
else if (this.Personnalisation.TypePosition.Required && string.IsNullOrEmpty(this.TypePosition)) return false;
else if (this.Personnalisation.DemandeIntervention.Required && string.IsNullOrEmpty(this.DemandeIntervention)) return false;
else if (this.Personnalisation.Parc.Required && string.IsNullOrEmpty(this.Parc)) return false;
else if (this.Personnalisation.DateDerniereSynchro.Required && !(this.DateDerniereSynchro.Year > 1901)) return false;
else if (this.Personnalisation.Libelle.Required && string.IsNullOrEmpty(this.Libelle)) return false;
			// Also returned when no field is flagged Required, so a blank record passes in that
			// case.
			return true;
		}


	} // class
} // namespace
