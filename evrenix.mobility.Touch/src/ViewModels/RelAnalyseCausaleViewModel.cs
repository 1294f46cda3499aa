/*
 * Holds an editable copy of one causal-analysis link for a Xamarin.Forms screen, tying a request,
 * an intervention, a symptom, a cause and a remedy together. BindToView fills bindable properties
 * from the wrapped Entity, splitting each related object into a label and an id string.
 * BindToEntity writes the ids back as rebuilt objects, along with the sync date and label.
 * CheckMandatory tests the edited values against the Required flags in Personnalisation.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels
{
	public class RelAnalyseCausaleViewModel : EntityViewModel<RelAnalyseCausale>
	{		
		public PersonnalisationRelAnalyseCausale Personnalisation
		{
			get => _personnalisation;
			set
			{
				SetProperty(ref _personnalisation, value);
			}
		}
		/// <summary>
		/// A new instance by default, so CheckMandatory can read Required flags even if the screen
		/// never assigns its own settings.
		/// </summary>
		private PersonnalisationRelAnalyseCausale _personnalisation = new PersonnalisationRelAnalyseCausale();
		/// <summary>
		/// Display-only label; BindToEntity does not read it, so only DemandeIntervention decides
		/// the linked request.
		/// </summary>
		public string DemandeInterventionLibelle
		{
			get => _demandeInterventionLibelle;
			set
			{
				SetProperty(ref _demandeInterventionLibelle, value);
			}
		}
		private string _demandeInterventionLibelle;
		public string DemandeIntervention
		{
			get => _demandeIntervention;
			set
			{
				SetProperty(ref _demandeIntervention, value);
			}
		}
		private string _demandeIntervention;
		public string InterventionLibelle
		{
			get => _interventionLibelle;
			set
			{
				SetProperty(ref _interventionLibelle, value);
			}
		}
		private string _interventionLibelle;
		public string Intervention
		{
			get => _intervention;
			set
			{
				SetProperty(ref _intervention, value);
			}
		}
		private string _intervention;
		/// <summary>
		/// The symptom, cause and remedy all come from the same CodeLibelle type and differ only by
		/// which Entity slot they fill.
		/// </summary>
		public string SymptomeLibelle
		{
			get => _symptomeLibelle;
			set
			{
				SetProperty(ref _symptomeLibelle, value);
			}
		}
		private string _symptomeLibelle;
		public string Symptome
		{
			get => _symptome;
			set
			{
				SetProperty(ref _symptome, value);
			}
		}
		private string _symptome;
		public string CauseLibelle
		{
			get => _causeLibelle;
			set
			{
				SetProperty(ref _causeLibelle, value);
			}
		}
		private string _causeLibelle;
		public string Cause
		{
			get => _cause;
			set
			{
				SetProperty(ref _cause, value);
			}
		}
		private string _cause;
		public string RemedeLibelle
		{
			get => _remedeLibelle;
			set
			{
				SetProperty(ref _remedeLibelle, value);
			}
		}
		private string _remedeLibelle;
		public string Remede
		{
			get => _remede;
			set
			{
				SetProperty(ref _remede, value);
			}
		}
		private string _remede;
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
		/// Only forwards to base.Init and adds no setup of its own.
		/// </summary>
		public override Task Init(RelAnalyseCausale dao)
		{
			return base.Init(dao);
		}

		/// <summary>
		/// Skipped when Entity is null; null related objects give empty labels, while their ids are
		/// copied unchanged.
		/// </summary>
		public override void BindToView()
		{
			if (Entity != null)
			{
	                DemandeInterventionLibelle = Entity.DemandeIntervention?.Libelle ?? ""; 
	                DemandeIntervention = Entity.DemandeInterventionId;
	                InterventionLibelle = Entity.Intervention?.Libelle ?? ""; 
	                Intervention = Entity.InterventionId;
	                // Each line sets both the label and the id for one code so the pair stays
	                // matched.
	                SymptomeLibelle = Entity.Symptome?.Libelle ?? ""; Symptome = Entity.SymptomeId;
	                CauseLibelle = Entity.Cause?.Libelle ?? ""; Cause = Entity.CauseId;
	                RemedeLibelle = Entity.Remede?.Libelle ?? ""; Remede = Entity.RemedeId;
	                DateDerniereSynchro = Entity.DateDerniereSynchro;
	                Libelle = Entity.Libelle;
			}
		}
		
		/// <summary>
		/// Rebuilds every related object from its id string; labels are not written back, and
		/// nothing happens when Entity is null.
		/// </summary>
		public override void BindToEntity()
		{
			if (Entity != null) 
			{
		      	Entity.DemandeIntervention = DomainObjectFactory.GetObject<dao.DemandeIntervention>(DemandeIntervention);
	            Entity.Intervention = DomainObjectFactory.GetObject<dao.Intervention>(Intervention);
	            // Symptome, Cause and Remede use the same GetObject<dao.CodeLibelle> lookup, so a
	            // wrong id goes unnoticed here.
	            Entity.Symptome = DomainObjectFactory.GetObject<dao.CodeLibelle>(Symptome);
	            Entity.Cause = DomainObjectFactory.GetObject<dao.CodeLibelle>(Cause);
	            Entity.Remede = DomainObjectFactory.GetObject<dao.CodeLibelle>(Remede);
	            Entity.DateDerniereSynchro = DateDerniereSynchro;
	            Entity.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Stops at the first required field that is empty and returns false; it returns true when
		/// no required field is empty.
		/// </summary>
		public bool CheckMandatory()
		{
	    	if (Personnalisation.DemandeIntervention.Required && string.IsNullOrEmpty(DemandeIntervention)) return false;
	    	if (Personnalisation.Intervention.Required && string.IsNullOrEmpty(Intervention)) return false;
	    	if (Personnalisation.Symptome.Required && string.IsNullOrEmpty(Symptome)) return false;
	    	if (Personnalisation.Cause.Required && string.IsNullOrEmpty(Cause)) return false;
	    	if (Personnalisation.Remede.Required && string.IsNullOrEmpty(Remede)) return false;
	    	// The sync date counts as unset when its year is 1901 or earlier, so the default
	    	// DateTime (year 1) fails when this field is required.
	    	if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
	    	if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
	    	return true;
		}
	}
}
