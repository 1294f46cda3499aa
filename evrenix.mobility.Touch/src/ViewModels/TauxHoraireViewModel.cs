/*
 * Holds a TauxHoraire entity's fields as bindable properties for a screen. BindToView copies the
 * entity into the properties, splitting ArticlePrestation into an id and a label. BindToEntity
 * writes them back, rebuilding the article from its id through DomainObjectFactory. CheckMandatory
 * compares the edited values with the Required flags in Personnalisation. Both bind methods do
 * nothing while Entity is null.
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
	public class TauxHoraireViewModel : EntityViewModel<TauxHoraire>
    {
		#region Propriétés

		// Désigne les habilitations de personnalisation de l'objet
		private PersonnalisationTauxHoraire _personnalisation = new PersonnalisationTauxHoraire();
		/// <summary>
		/// Starts as a new instance, so its flags can be read as soon as the view model exists.
		/// </summary>
		public PersonnalisationTauxHoraire Personnalisation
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
		private int _numeroOrdre;
		public int NumeroOrdre
		{
			get { return _numeroOrdre; }
			set { SetProperty(ref _numeroOrdre, value); }
		}
		private bool _astreinte;
		public bool Astreinte
		{
			get { return _astreinte; }
			set { SetProperty(ref _astreinte, value); }
		}
		private string _articlePrestationLibelle;
		public string ArticlePrestationLibelle
		{
			get { return _articlePrestationLibelle; }
			set { SetProperty(ref _articlePrestationLibelle, value); }
		}
		private string _articlePrestation;
		public string ArticlePrestation
		{
			get { return _articlePrestation; }
			set { SetProperty(ref _articlePrestation, value); }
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

		public override Task Init(TauxHoraire dao)
		{
			return base.Init(dao);
		}

		public override void BindToView()
		{
			if (Entity != null)
			{
				Code = Entity.Code;
				NumeroOrdre = Entity.NumeroOrdre;
				Astreinte = Entity.Astreinte;
				// A missing article gives an empty label instead of null. The id is copied
				// separately from ArticlePrestationId.
				ArticlePrestationLibelle = Entity.ArticlePrestation?.Libelle ?? "";
				ArticlePrestation = Entity.ArticlePrestationId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
			}
        }

		public override void BindToEntity()
		{
			if (Entity != null)
			{
				Entity.Code = Code;
				Entity.NumeroOrdre = NumeroOrdre;
				Entity.Astreinte = Astreinte;
				// The article object comes from the factory using the id alone.
				// ArticlePrestationLibelle is not written back.
				Entity.ArticlePrestation = DomainObjectFactory.GetObject<dao.Article>(ArticlePrestation);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Returns false at the first required field left unfilled. Astreinte is a bool and has no
		/// check.
		/// </summary>
		public bool CheckMandatory()
		{
			if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code)) return false;
			// The number counts as filled only when it is above zero, so 0 or a negative value
			// fails when it is required.
			if (Personnalisation.NumeroOrdre.Required && !(NumeroOrdre > 0)) return false;
			if (Personnalisation.ArticlePrestation.Required && string.IsNullOrEmpty(ArticlePrestation)) return false;
			// The year must be after 1901, so a default DateTime (year 1) is treated as empty.
			if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901)) return false;
			if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
			return true;
		}

		#endregion
	}
}
