/*
 * Keeps editable copies of a history trace entity's fields for a view and validates them against
 * per-field settings. Init passes the entity to the base class, where it becomes Entity;
 * BindToView then fills the properties from it and BindToEntity writes them back, each skipped
 * while Entity is null. Unlike the document view model, every field here is a plain string or date
 * copied both ways without lookups, so a round trip leaves the entity's values as they were unless
 * a property was edited in between. CheckMandatory reads only the Required flag of each field's
 * setting.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
	public class HistoryTraceViewModel : EntityViewModel<HistoryTrace>
	{
		/// <summary>
		/// Created up front so CheckMandatory can dereference it before anything assigns it;
		/// replacing it with null would make CheckMandatory throw.
		/// </summary>
		private PersonnalisationHistoryTrace _personnalisation = new PersonnalisationHistoryTrace();
		private string _shapetype;
		private string _identifiant;
		private string _typeAction;
		private DateTime _dateAction;
		private string _motifModification;
		private string _machine;
		private string _codeUtilisateur;
		private DateTime _dateDerniereSynchro;
		private string _libelle;
		
		public PersonnalisationHistoryTrace Personnalisation
		{
			get => _personnalisation;
			set => SetProperty(ref _personnalisation,value);
		}
		
		public string Shapetype
		{
			get => _shapetype;
			set => SetProperty(ref _shapetype,value);
		}
	
		public string Identifiant
		{
			get => _identifiant;
			set => SetProperty(ref _identifiant,value);
		}
	
		public string TypeAction
		{
			get => _typeAction;
			set => SetProperty(ref _typeAction,value);
		}
	
		public DateTime DateAction
		{
			get => _dateAction;
			set => SetProperty(ref _dateAction,value);
		}
	
		public string MotifModification
		{
			get => _motifModification;
			set => SetProperty(ref _motifModification,value);
		}
	
		public string Machine
		{
			get => _machine;
			set => SetProperty(ref _machine,value);
		}
	
		public string CodeUtilisateur
		{
			get => _codeUtilisateur;
			set => SetProperty(ref _codeUtilisateur,value);
		}
	
		public DateTime DateDerniereSynchro
		{
			get => _dateDerniereSynchro;
			set => SetProperty(ref _dateDerniereSynchro,value);
		}
	
		public string Libelle
		{
			get => _libelle;
			set => SetProperty(ref _libelle,value);
		}
	
		/// <summary>
		/// Only delegates to the base class, which keeps the entity for the bind methods.
		/// </summary>
		public override Task Init(HistoryTrace dao)
		{
			return base.Init(dao);
		}
		
		
		/// <summary>
		/// Pulls every entity field into its property, one assignment each, so a new field needs a
		/// line here and in BindToEntity to survive a round trip.
		/// </summary>
		public override void BindToView()
		{
			
			if (Entity != null)
			{
				
				Shapetype = Entity.Shapetype;
				Identifiant = Entity.Identifiant;
				TypeAction = Entity.TypeAction;
				DateAction = Entity.DateAction;
				MotifModification = Entity.MotifModification;
				Machine = Entity.Machine;
				CodeUtilisateur = Entity.CodeUtilisateur;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
				
			}
		}
	
		/// <summary>
		/// Mirror of BindToView: the same nine fields are written back unchanged, with no
		/// conversion or lookup.
		/// </summary>
		public override void BindToEntity()
		{
			if (Entity != null)
			{
				Entity.Shapetype = Shapetype;
				Entity.Identifiant = Identifiant;
				Entity.TypeAction = TypeAction;
				Entity.DateAction = DateAction;
				Entity.MotifModification = MotifModification;
				Entity.Machine = Machine;
				Entity.CodeUtilisateur = CodeUtilisateur;
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
				
			}
		}
	
		/// <summary>
		/// Returns false at the first required field that is empty and true when none is; strings
		/// count as empty when null or "", and the checks run in declaration order, so with both
		/// Shapetype and Libelle required and empty, Shapetype is the one that stops it.
		/// </summary>
		public bool CheckMandatory()
      {
         if(Personnalisation.Shapetype.Required && string.IsNullOrEmpty(Shapetype))
         	return false;
          if(Personnalisation.Identifiant.Required && string.IsNullOrEmpty(Identifiant))
         	return false;
          if(Personnalisation.TypeAction.Required && string.IsNullOrEmpty(TypeAction))
         	return false;
          // A year of 1901 or earlier counts as no date, which covers the default DateTime of year
          // 1; 1902-01-01 passes.
          if(Personnalisation.DateAction.Required && DateAction.Year <= 1901)
         	return false;
          if(Personnalisation.MotifModification.Required && string.IsNullOrEmpty(MotifModification))
         	return false;
          if(Personnalisation.Machine.Required && string.IsNullOrEmpty(Machine))
         	return false;
          if(Personnalisation.CodeUtilisateur.Required && string.IsNullOrEmpty(CodeUtilisateur))
         	return false;
          if(Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
         	return false;
          if(Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
         	return false;
		
		
		return true;
      }
	}
}
