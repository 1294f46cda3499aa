/*
 * Holds the reference settings of a Parametre entity as bindable properties for an edit screen.
 * BindToView fills them from the entity, the view edits them, and BindToEntity writes them back.
 * Every setter goes through SetProperty. On the way back, each stored ID is turned into a related
 * object through DomainObjectFactory. CheckMandatory reads the bindable properties rather than the
 * entity, so it judges the values as edited, whether or not they have been written back yet.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using static engine.Sync;
using tools;

namespace evrenix.mobility.Touch.ViewModels
{
	/// <summary>
	/// Edits the reference settings. Values are copied between the entity and the bindable
	/// properties by BindToView and BindToEntity, and CheckMandatory validates them against
	/// Personnalisation.
	/// </summary>
	public class ParametreViewModel : EntityViewModel<Parametre>
	{
		#region Properties

		/// <summary>
		/// CheckMandatory reads one Required flag per field from this object. Assigning null here
		/// would make CheckMandatory throw on its first check instead of returning false.
		/// </summary>
		public PersonnalisationParametre Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }

		/// <summary>
		/// Plain text settings are copied between the entity and these properties as they stand,
		/// with no conversion.
		/// </summary>
		public string VersionProduit { get => _versionProduit; set => SetProperty(ref _versionProduit, value); }
		public string VersionFichier { get => _versionFichier; set => SetProperty(ref _versionFichier, value); }
		public string TypesArret { get => _typesArret; set => SetProperty(ref _typesArret, value); }
		public string TypesPanne { get => _typesPanne; set => SetProperty(ref _typesPanne, value); }
		/// <summary>
		/// These three flags are copied both ways but are never checked by CheckMandatory, because
		/// a bool cannot be empty.
		/// </summary>
		public bool ImputDirecteSectionAutorisee { get => _imputDirecteSectionAutorisee; set => SetProperty(ref _imputDirecteSectionAutorisee, value); }
		public bool ImputationDirecteParcAutorisee { get => _imputationDirecteParcAutorisee; set => SetProperty(ref _imputationDirecteParcAutorisee, value); }
		public bool ADIArticleStockeAutorise { get => _aDIArticleStockeAutorise; set => SetProperty(ref _aDIArticleStockeAutorise, value); }
		/// <summary>
		/// Each reference setting has a pair of properties. The Libelle property is filled only by
		/// BindToView. The ID property is the one that BindToEntity and CheckMandatory read.
		/// </summary>
		public string RoleTechPrincipalLibelle { get => _roleTechPrincipalLibelle; set => SetProperty(ref _roleTechPrincipalLibelle, value); }
		public string RoleTechPrincipal { get => _roleTechPrincipal; set => SetProperty(ref _roleTechPrincipal, value); }
		public string RoleTechSuppleantLibelle { get => _roleTechSuppleantLibelle; set => SetProperty(ref _roleTechSuppleantLibelle, value); }
		public string RoleTechSuppleant { get => _roleTechSuppleant; set => SetProperty(ref _roleTechSuppleant, value); }
		public string DeviseDeBaseLibelle { get => _deviseDeBaseLibelle; set => SetProperty(ref _deviseDeBaseLibelle, value); }
		public string DeviseDeBase { get => _deviseDeBase; set => SetProperty(ref _deviseDeBase, value); }
		public string SousStatutDIITVPlanifieeLibelle { get => _sousStatutDIITVPlanifieeLibelle; set => SetProperty(ref _sousStatutDIITVPlanifieeLibelle, value); }
		public string SousStatutDIITVPlanifiee { get => _sousStatutDIITVPlanifiee; set => SetProperty(ref _sousStatutDIITVPlanifiee, value); }
		public string SousStatutDIITVCreeeLibelle { get => _sousStatutDIITVCreeeLibelle; set => SetProperty(ref _sousStatutDIITVCreeeLibelle, value); }
		public string SousStatutDIITVCreee { get => _sousStatutDIITVCreee; set => SetProperty(ref _sousStatutDIITVCreee, value); }
		public string StatutCreationITVLibelle { get => _statutCreationITVLibelle; set => SetProperty(ref _statutCreationITVLibelle, value); }
		public string StatutCreationITV { get => _statutCreationITV; set => SetProperty(ref _statutCreationITV, value); }
		public string NatureRelevePoseLibelle { get => _natureRelevePoseLibelle; set => SetProperty(ref _natureRelevePoseLibelle, value); }
		public string NatureRelevePose { get => _natureRelevePose; set => SetProperty(ref _natureRelevePose, value); }
		public string NatureReleveDeposeLibelle { get => _natureReleveDeposeLibelle; set => SetProperty(ref _natureReleveDeposeLibelle, value); }
		public string NatureReleveDepose { get => _natureReleveDepose; set => SetProperty(ref _natureReleveDepose, value); }
		public string NatureReleveDefautLibelle { get => _natureReleveDefautLibelle; set => SetProperty(ref _natureReleveDefautLibelle, value); }
		public string NatureReleveDefaut { get => _natureReleveDefaut; set => SetProperty(ref _natureReleveDefaut, value); }
		/// <summary>
		/// This is a non-nullable DateTime, so an unset date is not null. It is recognised only by
		/// an early year in CheckMandatory.
		/// </summary>
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
		public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }


		/// <summary>
		/// Created here so that Personnalisation is never null before a configuration is assigned.
		/// With this default object, the Required flags are whatever PersonnalisationParametre
		/// gives them on construction.
		/// </summary>
		private PersonnalisationParametre _personnalisation = new PersonnalisationParametre();

		/// <summary>
		/// The backing fields keep their language defaults (null, false or default(DateTime)) until
		/// BindToView copies an entity into them. With no entity they stay that way.
		/// </summary>
		private string _versionProduit;
		private string _versionFichier;
		private string _typesArret;
		private string _typesPanne;
		private bool _imputDirecteSectionAutorisee;
		private bool _imputationDirecteParcAutorisee;
		private bool _aDIArticleStockeAutorise;
		private string _roleTechPrincipalLibelle;
		private string _roleTechPrincipal;
		private string _roleTechSuppleantLibelle;
		private string _roleTechSuppleant;
		private string _deviseDeBaseLibelle;
		private string _deviseDeBase;
		private string _sousStatutDIITVPlanifieeLibelle;
		private string _sousStatutDIITVPlanifiee;
		private string _sousStatutDIITVCreeeLibelle;
		private string _sousStatutDIITVCreee;
		private string _statutCreationITVLibelle;
		private string _statutCreationITV;
		private string _natureRelevePoseLibelle;
		private string _natureRelevePose;
		private string _natureReleveDeposeLibelle;
		private string _natureReleveDepose;
		private string _natureReleveDefautLibelle;
		private string _natureReleveDefaut;
		private DateTime _dateDerniereSynchro;
		private string _libelle;
		#endregion

		#region Interface

		/// <summary>
		/// The override only forwards to the base class and adds no work of its own.
		/// </summary>
		public override Task Init(Parametre dao)
		{
			return base.Init(dao);
		}

		/// <summary>
		/// Binds the data from the data object to the view
		/// </summary>
		public override void BindToView()
		{
			// Nothing is bound when no entity is loaded, so the properties keep their defaults.
			if (Entity != null)
			{
				// Unlike the labels below, these values are copied without a fallback, so a null
				// on the entity stays null here.
				this.VersionProduit = Entity.VersionProduit;
				this.VersionFichier = Entity.VersionFichier;
				this.TypesArret = Entity.TypesArret;
				this.TypesPanne = Entity.TypesPanne;
				this.ImputDirecteSectionAutorisee = Entity.ImputDirecteSectionAutorisee;
				this.ImputationDirecteParcAutorisee = Entity.ImputationDirecteParcAutorisee;
				this.ADIArticleStockeAutorise = Entity.ADIArticleStockeAutorise;
				// Each reference setting is kept as a label for display and an ID for saving. A
				// missing related object shows an empty label instead of null.
				this.RoleTechPrincipalLibelle = Entity.RoleTechPrincipal?.Libelle ?? "";
				this.RoleTechPrincipal = Entity.RoleTechPrincipalId;
				this.RoleTechSuppleantLibelle = Entity.RoleTechSuppleant?.Libelle ?? "";
				this.RoleTechSuppleant = Entity.RoleTechSuppleantId;
				this.DeviseDeBaseLibelle = Entity.DeviseDeBase?.Libelle ?? "";
				this.DeviseDeBase = Entity.DeviseDeBaseId;
				this.SousStatutDIITVPlanifieeLibelle = Entity.SousStatutDIITVPlanifiee?.Libelle ?? "";
				this.SousStatutDIITVPlanifiee = Entity.SousStatutDIITVPlanifieeId;
				this.SousStatutDIITVCreeeLibelle = Entity.SousStatutDIITVCreee?.Libelle ?? "";
				this.SousStatutDIITVCreee = Entity.SousStatutDIITVCreeeId;
				this.StatutCreationITVLibelle = Entity.StatutCreationITV?.Libelle ?? "";
				this.StatutCreationITV = Entity.StatutCreationITVId;
				this.NatureRelevePoseLibelle = Entity.NatureRelevePose?.Libelle ?? "";
				this.NatureRelevePose = Entity.NatureRelevePoseId;
				this.NatureReleveDeposeLibelle = Entity.NatureReleveDepose?.Libelle ?? "";
				this.NatureReleveDepose = Entity.NatureReleveDeposeId;
				this.NatureReleveDefautLibelle = Entity.NatureReleveDefaut?.Libelle ?? "";
				this.NatureReleveDefaut = Entity.NatureReleveDefautId;
				// The date is copied as it stands. An entity with default(DateTime) will fail
				// CheckMandatory if the date is required.
				this.DateDerniereSynchro = Entity.DateDerniereSynchro;
				this.Libelle = Entity.Libelle;
			}
		}

		/// <summary>
		/// Binds the data from the view to the data object
		/// </summary>
		public override void BindToEntity()
		{
			// Nothing is written back when no entity is loaded.
			if (Entity != null)
			{
				// The plain values written back are the same ones BindToView read, so a round trip
				// with no edits leaves them unchanged.
				Entity.VersionProduit = this.VersionProduit;
				Entity.VersionFichier = this.VersionFichier;
				Entity.TypesArret = this.TypesArret;
				Entity.TypesPanne = this.TypesPanne;
				Entity.ImputDirecteSectionAutorisee = this.ImputDirecteSectionAutorisee;
				Entity.ImputationDirecteParcAutorisee = this.ImputationDirecteParcAutorisee;
				Entity.ADIArticleStockeAutorise = this.ADIArticleStockeAutorise;
				// Related objects are rebuilt from the ID properties only. The label properties
				// are never written back, so changing a label alone has no effect on the entity.
				Entity.RoleTechPrincipal = DomainObjectFactory.GetObject<dao.CodeLibelle>(RoleTechPrincipal);
				// Both technician roles are rebuilt as CodeLibelle. The other reference fields use
				// their own types: Devise, SousStatut, Statut and NatureReleve.
				Entity.RoleTechSuppleant = DomainObjectFactory.GetObject<dao.CodeLibelle>(RoleTechSuppleant);
				Entity.DeviseDeBase = DomainObjectFactory.GetObject<Devise>(DeviseDeBase);
				Entity.SousStatutDIITVPlanifiee = DomainObjectFactory.GetObject<SousStatut>(SousStatutDIITVPlanifiee);
				Entity.SousStatutDIITVCreee = DomainObjectFactory.GetObject<SousStatut>(SousStatutDIITVCreee);
				Entity.StatutCreationITV = DomainObjectFactory.GetObject<Statut>(StatutCreationITV);
				Entity.NatureRelevePose = DomainObjectFactory.GetObject<NatureReleve>(NatureRelevePose);
				Entity.NatureReleveDepose = DomainObjectFactory.GetObject<NatureReleve>(NatureReleveDepose);
				Entity.NatureReleveDefaut = DomainObjectFactory.GetObject<NatureReleve>(NatureReleveDefaut);
				// The date and the label are written back directly, alongside the rebuilt related
				// objects.
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle=Libelle;
			}
		}

		/// <summary>
		/// Checks fields according to personnalisation configuration
		/// </summary>
		/// <returns></returns>
		public bool CheckMandatory()
		{
				// Checks stop at the first required field that is empty and return false without
				// saying which one. Reference fields are checked by their ID, not their label. The
				// boolean settings have no empty state, so they are never checked.
				if (Personnalisation.VersionProduit.Required && string.IsNullOrEmpty(VersionProduit))
					return false;
				// The checks run in the same order as the properties are declared. When several
				// required fields are empty, only the first one ends the method, and the result is
				// the same false either way.
				if (Personnalisation.VersionFichier.Required && string.IsNullOrEmpty(VersionFichier))
					return false;
				if (Personnalisation.TypesArret.Required && string.IsNullOrEmpty(TypesArret))
					return false;
				if (Personnalisation.TypesPanne.Required && string.IsNullOrEmpty(TypesPanne))
					return false;
				// An empty label does not fail this check as long as the matching ID is set.
				if (Personnalisation.RoleTechPrincipal.Required && string.IsNullOrEmpty(RoleTechPrincipal))
					return false;
				if (Personnalisation.RoleTechSuppleant.Required && string.IsNullOrEmpty(RoleTechSuppleant))
					return false;
				if (Personnalisation.DeviseDeBase.Required && string.IsNullOrEmpty(DeviseDeBase))
					return false;
				if (Personnalisation.SousStatutDIITVPlanifiee.Required && string.IsNullOrEmpty(SousStatutDIITVPlanifiee))
					return false;
				if (Personnalisation.SousStatutDIITVCreee.Required && string.IsNullOrEmpty(SousStatutDIITVCreee))
					return false;
				if (Personnalisation.StatutCreationITV.Required && string.IsNullOrEmpty(StatutCreationITV))
					return false;
				if (Personnalisation.NatureRelevePose.Required && string.IsNullOrEmpty(NatureRelevePose))
					return false;
				if (Personnalisation.NatureReleveDepose.Required && string.IsNullOrEmpty(NatureReleveDepose))
					return false;
				if (Personnalisation.NatureReleveDefaut.Required && string.IsNullOrEmpty(NatureReleveDefaut))
					return false;
				// A date whose year is 1901 or earlier counts as unset. For example,
				// default(DateTime) has year 1, so it fails when the date is required, and so does
				// 1901-12-31.
				if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
					return false;
				// The label is the last field checked, after the date.
				if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
					return false;

			// Reached when no required field is empty. This also happens when no field is required
			// at all.
			return true;
		}
		#endregion
	}
}
