using System;
using System.Threading.Tasks;

using evrenix.mobility.Touch.ViewModels.Common;

using dao;

namespace evrenix.mobility.Touch.ViewModels
{
	/// <summary>
	/// Class de ViewModel generique pour Activite.
	/// </summary>
	public class ActiviteViewModel : EntityViewModel<dao.Activite>
	{
		/// <summary>
		/// Starts with an empty settings object, so CheckMandatory can run before the customer's
		/// settings are assigned.
		/// </summary>
		private PersonnalisationActivite _personnalisation = new PersonnalisationActivite();

		public PersonnalisationActivite Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }

		private bool _absence;

		private string _typeActiviteLibelle;

		private string _typeActivite;

		private string _siteLibelle;

		private string _site;

		private string _couleurLibelle;

		private string _couleur;

		private DateTime _dateDerniereSynchro;

		private string _libelle;

		/// <summary>
		/// Enregistrement Absence.
		/// Absence.
		/// </summary>
		public bool Absence { get => _absence; set => SetProperty(ref _absence, value); }

		/// <summary>
		/// Enregistrement TypeActiviteLibelle.
		/// Libellé Type d'activité.
		/// </summary>
		public string TypeActiviteLibelle { get => _typeActiviteLibelle; set => SetProperty(ref _typeActiviteLibelle, value); }

		/// <summary>
		/// Enregistrement TypeActivite.
		/// Type d'activité.
		/// </summary>
		public string TypeActivite { get => _typeActivite; set => SetProperty(ref _typeActivite, value); }

		/// <summary>
		/// Enregistrement SiteLibelle.
		/// Libellé Établissement.
		/// </summary>
		public string SiteLibelle { get => _siteLibelle; set => SetProperty(ref _siteLibelle, value); }

		/// <summary>
		/// Enregistrement Site.
		/// Établissement.
		/// </summary>
		public string Site { get => _site; set => SetProperty(ref _site, value); }

		/// <summary>
		/// Enregistrement CouleurLibelle.
		/// Libellé Couleur.
		/// </summary>
		public string CouleurLibelle { get => _couleurLibelle; set => SetProperty(ref _couleurLibelle, value); }

		/// <summary>
		/// Enregistrement Couleur.
		/// Couleur.
		/// </summary>
		public string Couleur { get => _couleur; set => SetProperty(ref _couleur, value); }

		/// <summary>
		/// Enregistrement DateDerniereSynchro.
		/// Date synchro.
		/// </summary>
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }

		/// <summary>
		/// Enregistrement Libelle.
		/// Libellé.
		/// </summary>
		public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }

		public override Task Init(dao.Activite dao)
		{
			return base.Init(dao);
		}

		public override void BindToView()
		{
			if (Entity != null)
			{
				Absence = Entity.Absence;
				// Labels fall back to an empty string when the linked record is missing, so the
				// screen never shows null. The id is copied as it is and may be null.
				TypeActiviteLibelle = Entity.TypeActivite?.Libelle ?? "";
				TypeActivite = Entity.TypeActiviteId;
				SiteLibelle = Entity.Site?.Libelle ?? "";
				Site = Entity.SiteId;
				CouleurLibelle = Entity.Couleur?.Libelle ?? "";
				Couleur = Entity.CouleurId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
			}
		}

		public override void BindToEntity()
		{
			if (Entity != null)
			{
				Entity.Absence = Absence;
				// Labels are never written back. Each linked record is fetched again from its id
				// through DomainObjectFactory, so only the id fields decide what the record points
				// to.
				Entity.TypeActivite = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeActivite);
				Entity.Site = DomainObjectFactory.GetObject<dao.Etablissement>(Site);
				Entity.Couleur = DomainObjectFactory.GetObject<CouleurPlanning>(Couleur);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Permet de verifier que les champs obligatoires sont bases sur la personnalisation
		/// </summary>
		/// <returns>Vrai si les champs obligatoires sont remplis</returns>
		public bool CheckMandatory()
		{
			// Returns false at the first required field that is null or empty. Absence is a
			// boolean, so it always holds a value and is not checked.
			if (Personnalisation.TypeActivite.Required && string.IsNullOrEmpty(TypeActivite))
				return false;
			if (Personnalisation.Site.Required && string.IsNullOrEmpty(Site))
				return false;
			if (Personnalisation.Couleur.Required && string.IsNullOrEmpty(Couleur))
				return false;
			// A date counts as filled only from year 1902 on. For example, an unset DateTime (year
			// 1) fails, and so does any date in 1901.
			if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901))
				return false;
			if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
				return false;
			return true;
		}
	}
}
