/*
 * Holds an ElementPerspective entity's fields as bindable properties for a screen. BindToView
 * copies the entity into the properties, splitting the Pere and TypePerspective references into an
 * id and a label. BindToEntity writes the properties back, rebuilding those references from their
 * ids through DomainObjectFactory. CheckMandatory compares the edited values with the Required
 * flags in Personnalisation. Both bind methods do nothing while Entity is null.
 */
using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.ViewModels.Common;
using AsyncAwaitBestPractices.MVVM;
using Xamarin.Essentials;
using evrenix.mobility.Touch;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels
{
	public class ElementPerspectiveViewModel : EntityViewModel<ElementPerspective>
    {
		#region Propriétés

		// Désigne les habilitations de personnalisation de l'objet
		private PersonnalisationElementPerspective _personnalisation = new PersonnalisationElementPerspective();
		/// <summary>
		/// Starts as a new instance, so CheckMandatory can read its flags before anything assigns a
		/// value here.
		/// </summary>
		public PersonnalisationElementPerspective Personnalisation
		{
			get => _personnalisation;
			set { SetProperty(ref _personnalisation, value); }
		}

		private string _code;
		public string Code
		{
			get { return _code; }
			set { SetProperty(ref _code, value); }
		}
		private string _codePerspective;
		public string CodePerspective
		{
			get { return _codePerspective; }
			set { SetProperty(ref _codePerspective, value); }
		}
		private string _appellation;
		public string Appellation
		{
			get { return _appellation; }
			set { SetProperty(ref _appellation, value); }
		}
		private string _pereLibelle;
		public string PereLibelle
		{
			get { return _pereLibelle; }
			set { SetProperty(ref _pereLibelle, value); }
		}
		private string _pere;
		public string Pere
		{
			get { return _pere; }
			set { SetProperty(ref _pere, value); }
		}
		private string _typePerspectiveLibelle;
		public string TypePerspectiveLibelle
		{
			get { return _typePerspectiveLibelle; }
			set { SetProperty(ref _typePerspectiveLibelle, value); }
		}
		private string _typePerspective;
		public string TypePerspective
		{
			get { return _typePerspective; }
			set { SetProperty(ref _typePerspective, value); }
		}
		private DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro
		{
			get { return _dateDerniereSynchro; }
			set { SetProperty(ref _dateDerniereSynchro, value); }
		}
		private string _libelle;
		public string Libelle
		{
			get { return _libelle; }
			set { SetProperty(ref _libelle, value); }
		}

		#endregion


		#region Méthodes

		/// <summary>
		/// Adds nothing to the base Init; it only passes the entity through.
		/// </summary>
		public override Task Init(ElementPerspective dao)
		{
			return base.Init(dao);
		}

		public override void BindToView()
		{
			if (Entity != null)
			{
				Code = Entity.Code;
				CodePerspective = Entity.CodePerspective;
				Appellation = Entity.Appellation;
				// A missing reference gives an empty label rather than null. The id is still taken
				// from PereId.
				PereLibelle = Entity.Pere?.Libelle ?? "";
				Pere = Entity.PereId;
				TypePerspectiveLibelle = Entity.TypePerspective?.Libelle ?? "";
				TypePerspective = Entity.TypePerspectiveId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
			}
        }

		public override void BindToEntity()
		{
			if (Entity != null)
			{
				Entity.Code = Code;
				Entity.CodePerspective = CodePerspective;
				Entity.Appellation = Appellation;
				// Only the ids go back to the entity; PereLibelle and TypePerspectiveLibelle are
				// never written back. The referenced objects are fetched by id from the factory.
				Entity.Pere = DomainObjectFactory.GetObject<ElementPerspective>(Pere);
				Entity.TypePerspective = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypePerspective);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Returns false at the first required field that is still empty; fields not marked
		/// Required are never examined. For example, Code "A1" with a required but empty Pere gives
		/// false.
		/// </summary>
		public bool CheckMandatory()
		{
			if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code)) return false;
			if (Personnalisation.CodePerspective.Required && string.IsNullOrEmpty(CodePerspective)) return false;
			if (Personnalisation.Appellation.Required && string.IsNullOrEmpty(Appellation)) return false;
			if (Personnalisation.Pere.Required && string.IsNullOrEmpty(Pere)) return false;
			if (Personnalisation.TypePerspective.Required && string.IsNullOrEmpty(TypePerspective)) return false;
			// A date counts as filled only when its year is after 1901, so a never-set DateTime
			// (year 1) fails when the date is required.
			if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901)) return false;
			if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
			return true;
		}

		#endregion
	}
}
