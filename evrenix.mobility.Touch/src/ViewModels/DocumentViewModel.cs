/*
 * Keeps editable copies of a document entity's fields for a view and validates them against
 * per-field settings. Init hands the entity to the base class, which exposes it as Entity.
 * BindToView copies the entity's fields into the properties, BindToEntity copies them back, and
 * both do nothing while Entity is null. The document type is held as an id string on the view side
 * and turned back into a CodeLibelle object when written to the entity.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
	public class DocumentViewModel : EntityViewModel<dao.Document>
	{
		/// <summary>
		/// Per-field settings, of which only each field's Required flag is read, by CheckMandatory;
		/// the initializer keeps CheckMandatory from reading a null unless null is assigned later.
		/// </summary>
		private PersonnalisationDocument _personnalisation = new PersonnalisationDocument();
		private string _note;
		private string _indice;
		private string _url;
		private DateTime _dateMaJ;
		private string _typeDocumentLibelle;
		private string _typeDocument;
		private DateTime _dateDerniereSynchro;
		private string _libelle;
		
		public PersonnalisationDocument Personnalisation
		{
			get => _personnalisation;
			set => SetProperty(ref _personnalisation,value);
		}
		
		public string Note
		{
			get => _note;
			set => SetProperty(ref _note,value);
		}
	
		public string Indice
		{
			get => _indice;
			set => SetProperty(ref _indice,value);
		}
	
		public string Url
		{
			get => _url;
			set => SetProperty(ref _url,value);
		}
	
		public DateTime DateMaJ
		{
			get => _dateMaJ;
			set => SetProperty(ref _dateMaJ,value);
		}
	
		public string TypeDocumentLibelle
		{
			get => _typeDocumentLibelle;
			set => SetProperty(ref _typeDocumentLibelle,value);
		}
	
		public string TypeDocument
		{
			get => _typeDocument;
			set => SetProperty(ref _typeDocument,value);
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
		/// Adds nothing to the base behaviour; kept as the override point for this entity type.
		/// </summary>
		public override Task Init(dao.Document dao)
		{
			return base.Init(dao);
		}
		
		
		public override void BindToView()
		{
			
			if (Entity != null)
			{
				
				Note = Entity.Note;
				Indice = Entity.Indice;
				Url = Entity.Url;
				DateMaJ = Entity.DateMaJ;
				// Display-only label, falling back to "" when the entity has no type or the type
				// has no label; BindToEntity never writes it back.
				TypeDocumentLibelle = Entity.TypeDocument?.Libelle ?? "";
				TypeDocument = Entity.TypeDocumentId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
				
			}
		}
	
		public override void BindToEntity()
		{
			if (Entity != null)
			{
				Entity.Note = Note;
				Entity.Indice = Indice;
				Entity.Url = Url;
				Entity.DateMaJ = DateMaJ;
				// The id string is looked up through DomainObjectFactory and assigned as the type
				// object, so TypeDocumentId is not set directly here.
				Entity.TypeDocument = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeDocument);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
				
			}
		}
	
		/// <summary>
		/// Stops at the first required field found empty and returns false, otherwise true; strings
		/// fail when null or "" (a single space passes), and dates fail when their year is 1901 or
		/// earlier, so a default DateTime (year 1) fails while 1902-01-01 passes.
		/// </summary>
		public bool CheckMandatory()
      {
         if(Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
         	return false;
          if(Personnalisation.Indice.Required && string.IsNullOrEmpty(Indice))
         	return false;
          if(Personnalisation.Url.Required && string.IsNullOrEmpty(Url))
         	return false;
          if(Personnalisation.DateMaJ.Required && DateMaJ.Year <= 1901)
         	return false;
          if(Personnalisation.TypeDocument.Required && string.IsNullOrEmpty(TypeDocument))
         	return false;
          if(Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
         	return false;
          if(Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
         	return false;
		
		
		return true;
      }
	}
}
