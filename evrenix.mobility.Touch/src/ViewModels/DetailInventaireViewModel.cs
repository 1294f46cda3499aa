/*
 * Holds an editable copy of one inventory-detail record for a Xamarin.Forms screen and moves data
 * both ways between that copy and the wrapped Entity. BindToView copies the Entity into bindable
 * properties and splits each related object into a display label and an id string. BindToEntity
 * writes the edited values back and rebuilds the related objects from those ids. CheckMandatory
 * tests the edited values against the per-field Required flags held in Personnalisation. If
 * BindToEntity runs before BindToView, the Entity is overwritten with the properties' default
 * values.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels
{
	public class DetailInventaireViewModel : EntityViewModel<DetailInventaire>
	{		
		public PersonnalisationDetailInventaire Personnalisation
		{
			get => _personnalisation;
			set
			{
				SetProperty(ref _personnalisation, value);
			}
		}
		/// <summary>
		/// Starts as a new instance so CheckMandatory can read Required flags before any other
		/// Personnalisation is assigned; assigning null here would make CheckMandatory throw.
		/// </summary>
		private PersonnalisationDetailInventaire _personnalisation = new PersonnalisationDetailInventaire();
		/// <summary>
		/// Display-only label filled by BindToView; BindToEntity never copies it back, so changing
		/// it has no effect on the Entity.
		/// </summary>
		public string ArticleLibelle
		{
			get => _articleLibelle;
			set
			{
				SetProperty(ref _articleLibelle, value);
			}
		}
		private string _articleLibelle;
		/// <summary>
		/// Id string of the related article; BindToEntity rebuilds the Article object from this
		/// value, so it must stay in step with ArticleLibelle.
		/// </summary>
		public string Article
		{
			get => _article;
			set
			{
				SetProperty(ref _article, value);
			}
		}
		private string _article;
		public string Emplacement
		{
			get => _emplacement;
			set
			{
				SetProperty(ref _emplacement, value);
			}
		}
		private string _emplacement;
		public decimal QuantiteStock
		{
			get => _quantiteStock;
			set
			{
				SetProperty(ref _quantiteStock, value);
			}
		}
		private decimal _quantiteStock;
		public decimal QuantiteReelle
		{
			get => _quantiteReelle;
			set
			{
				SetProperty(ref _quantiteReelle, value);
			}
		}
		private decimal _quantiteReelle;
		public DateTime DateComptage
		{
			get => _dateComptage;
			set
			{
				SetProperty(ref _dateComptage, value);
			}
		}
		private DateTime _dateComptage;
		public bool Valide
		{
			get => _valide;
			set
			{
				SetProperty(ref _valide, value);
			}
		}
		private bool _valide;
		public string InventaireLibelle
		{
			get => _inventaireLibelle;
			set
			{
				SetProperty(ref _inventaireLibelle, value);
			}
		}
		private string _inventaireLibelle;
		public string Inventaire
		{
			get => _inventaire;
			set
			{
				SetProperty(ref _inventaire, value);
			}
		}
		private string _inventaire;
		public string UniteGestionLibelle
		{
			get => _uniteGestionLibelle;
			set
			{
				SetProperty(ref _uniteGestionLibelle, value);
			}
		}
		private string _uniteGestionLibelle;
		public string UniteGestion
		{
			get => _uniteGestion;
			set
			{
				SetProperty(ref _uniteGestion, value);
			}
		}
		private string _uniteGestion;
		public DateTime DateDerniereSynchro
		{
			get => _dateDerniereSynchro;
			set
			{
				SetProperty(ref _dateDerniereSynchro, value);
			}
		}
		private DateTime _dateDerniereSynchro;
		public string Libelle
		{
			get => _libelle;
			set
			{
				SetProperty(ref _libelle, value);
			}
		}
		private string _libelle;

		/// <summary>
		/// Adds nothing to base.Init and only forwards the entity.
		/// </summary>
		public override Task Init(DetailInventaire dao)
		{
			return base.Init(dao);
		}

		/// <summary>
		/// Does nothing when Entity is null, so the properties keep their earlier values.
		/// </summary>
		public override void BindToView()
		{
			if (Entity != null)
			{
	                // A missing related object gives an empty label rather than null, while the id
	                // is still copied as it is on the next line.
	                ArticleLibelle = Entity.Article?.Libelle ?? ""; 
	                Article = Entity.ArticleId;
	                Emplacement = Entity.Emplacement;
	                QuantiteStock = Entity.QuantiteStock;
	                QuantiteReelle = Entity.QuantiteReelle;
	                DateComptage = Entity.DateComptage;
	                Valide = Entity.Valide;
	                InventaireLibelle = Entity.Inventaire?.Libelle ?? ""; 
	                Inventaire = Entity.InventaireId;
	                UniteGestionLibelle = Entity.UniteGestion?.Libelle ?? ""; 
	                UniteGestion = Entity.UniteGestionId;
	                DateDerniereSynchro = Entity.DateDerniereSynchro;
	                Libelle = Entity.Libelle;
			}
		}
		
		/// <summary>
		/// Each related object is rebuilt from its id string, and the label properties are ignored;
		/// like BindToView, it does nothing when Entity is null.
		/// </summary>
		public override void BindToEntity()
		{
			if (Entity != null) 
			{
		      	Entity.Article = DomainObjectFactory.GetObject<dao.Article>(Article);
	            Entity.Emplacement = Emplacement;
	            Entity.QuantiteStock = QuantiteStock;
	            Entity.QuantiteReelle = QuantiteReelle;
	            Entity.DateComptage = DateComptage;
	            Entity.Valide = Valide;
	            Entity.Inventaire = DomainObjectFactory.GetObject<Inventaire>(Inventaire);
	            Entity.UniteGestion = DomainObjectFactory.GetObject<UniteGestion>(UniteGestion);
	            Entity.DateDerniereSynchro = DateDerniereSynchro;
	            Entity.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Returns false at the first required field found unset and true only when every required
		/// field has a value; Valide is a bool and is never checked.
		/// </summary>
		public bool CheckMandatory()
		{
	    	if (Personnalisation.Article.Required && string.IsNullOrEmpty(Article)) return false;
	    	if (Personnalisation.Emplacement.Required && string.IsNullOrEmpty(Emplacement)) return false;
	    	// A required quantity must be strictly positive, so a counted quantity of 0 fails here
	    	// just like a missing one.
	    	if (Personnalisation.QuantiteStock.Required && QuantiteStock <= 0) return false;
	    	if (Personnalisation.QuantiteReelle.Required && QuantiteReelle <= 0) return false;
	    	// A year of 1901 or earlier counts as unset: a default DateTime (year 1) fails, and
	    	// any date from 1902 on passes.
	    	if (Personnalisation.DateComptage.Required && DateComptage.Year <= 1901) return false;
	    	if (Personnalisation.Inventaire.Required && string.IsNullOrEmpty(Inventaire)) return false;
	    	if (Personnalisation.UniteGestion.Required && string.IsNullOrEmpty(UniteGestion)) return false;
	    	if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
	    	if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
	    	return true;
		}
	}
}
