/*
 * Copies a CouleurPlanning entity's fields into bindable properties and writes them back.
 * BindToView fills the properties from Entity, and BindToEntity copies them back into it. Both do
 * nothing while Entity is null. CheckMandatory checks the current property values against the
 * Required flags in Personnalisation.
 */
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.Services;
using System;
using System.Threading.Tasks;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
	public class CouleurPlanningViewModel : EntityViewModel<CouleurPlanning>
	{
		/// <summary>
		/// Starts as a new instance, so CheckMandatory can read the Required flags before anything
		/// assigns this property.
		/// </summary>
		private PersonnalisationCouleurPlanning _personnalisation = new PersonnalisationCouleurPlanning();

		public PersonnalisationCouleurPlanning Personnalisation
		{
			get => _personnalisation;
			set
			{
				 SetProperty(ref _personnalisation, value);
			}
		}
		string _couleur;
		public string Couleur
		{
			get => _couleur;
			set
			{
				 SetProperty(ref _couleur, value);
			}
		}
		string _typeCouleurLibelle;
		public string TypeCouleurLibelle
		{
			get => _typeCouleurLibelle;
			set
			{
				 SetProperty(ref _typeCouleurLibelle, value);
			}
		}
		string _typeCouleur;
		public string TypeCouleur
		{
			get => _typeCouleur;
			set
			{
				 SetProperty(ref _typeCouleur, value);
			}
		}
		string _siteLibelle;
		public string SiteLibelle
		{
			get => _siteLibelle;
			set
			{
				 SetProperty(ref _siteLibelle, value);
			}
		}
		string _site;
		public string Site
		{
			get => _site;
			set
			{
				 SetProperty(ref _site, value);
			}
		}
		DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro
		{
			get => _dateDerniereSynchro;
			set
			{
				 SetProperty(ref _dateDerniereSynchro, value);
			}
		}
		string _libelle;
		public string Libelle
		{
			get => _libelle;
			set
			{
				 SetProperty(ref _libelle, value);
			}
		}

		public override Task Init(CouleurPlanning dao)
		{
			return base.Init(dao);
		}

		public override void BindToView()
		{
			if (Entity != null)
			{
				Couleur = Entity.Couleur;
				// The type and site labels fall back to empty strings when the related object is
				// missing; they are for display only and BindToEntity never writes them back.
				TypeCouleurLibelle = Entity.TypeCouleur?.Libelle ?? "";
				TypeCouleur = Entity.TypeCouleurId;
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
				Entity.Couleur = Couleur;
				// The related objects are rebuilt from the stored ids, so only TypeCouleur and
				// Site, not their labels, decide what the entity references.
				Entity.TypeCouleur = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeCouleur);
				Entity.Site = DomainObjectFactory.GetObject<dao.Etablissement>(Site);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
		}



		/// <summary>
		/// Returns false at the first required field found empty and true only when every required
		/// field has a value.
		/// </summary>
		public bool CheckMandatory()
		{
			if (Personnalisation.Couleur.Required && string.IsNullOrEmpty(Couleur))
				return false;
			if (Personnalisation.TypeCouleur.Required && string.IsNullOrEmpty(TypeCouleur))
				return false;
			if (Personnalisation.Site.Required && string.IsNullOrEmpty(Site))
				return false;
			// A date counts as filled only when its year is after 1901, so the default DateTime,
			// year 1, fails when the date is required.
			if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901))
				return false;
			if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
				return false;
			return true;
		}
	}
}
