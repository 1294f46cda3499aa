/*
 * Exposes a dao.JourFerie entity as bindable properties for editing. BindToView fills the
 * properties from Entity. BindToEntity writes them back, and CheckMandatory tests them against the
 * Required flags in Personnalisation.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
	public class JourFerieViewModel : EntityViewModel<dao.JourFerie>
	{

		/// <summary>
		/// Starts as a fresh instance. Only CheckMandatory reads its Required flags, so assigning
		/// another instance changes which fields must be filled.
		/// </summary>
		private PersonnalisationJourFerie _personnalisation = new PersonnalisationJourFerie();
		public PersonnalisationJourFerie Personnalisation
		{
			get => _personnalisation;
			set => SetProperty(ref _personnalisation, value);
		}

		private DateTime _jour;
		public DateTime Jour
		{
			get => _jour;
			set => SetProperty(ref _jour, value);
		}

		/// <summary>
		/// Display text only: BindToView fills it from the site object, and BindToEntity never
		/// writes it back.
		/// </summary>
		private string _siteLibelle;
		public string SiteLibelle
		{
			get => _siteLibelle;
			set => SetProperty(ref _siteLibelle, value);
		}
		/// <summary>
		/// Holds the site id. BindToEntity turns it back into a dao.Etablissement.
		/// </summary>
		private string _site;
		public string Site
		{
			get => _site;
			set => SetProperty(ref _site, value);
		}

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



		public override Task Init(dao.JourFerie dao)
		{
			return base.Init(dao);
		}

		public override void BindToView()
		{
			if (Entity != null)
			{
				Jour = Entity.Jour;
				// Yields an empty string instead of null when the entity has no site object.
				SiteLibelle = Entity.Site?.Libelle ?? "";
				Site = Entity.SiteId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;

			}
		}

		public override void BindToEntity()
		{
			if (Entity != null)
			{
				Entity.Jour = Jour;
				Entity.Site = dao.DomainObjectFactory.GetObject<dao.Etablissement>(Site);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;

			}
		}

		public bool CheckMandatory()
		{
			// Returns false at the first required field left unset. A date counts as unset unless
			// its year is after 1901, so a default DateTime (year 1) fails.
			if (this.Personnalisation.Jour.Required && !(this.Jour.Year > 1901)) return false;
else if (this.Personnalisation.Site.Required && string.IsNullOrEmpty(this.Site)) return false;
else if (this.Personnalisation.DateDerniereSynchro.Required && !(this.DateDerniereSynchro.Year > 1901)) return false;
else if (this.Personnalisation.Libelle.Required && string.IsNullOrEmpty(this.Libelle)) return false;
			return true;
		}


	} // class
} // namespace
