/*
 * Holds one PersonnalisationViewModel for each of eleven fields, on top of the shared
 * PersonnalisationObject behaviour. Every field starts as a default wrapper, so the getters return
 * an object before any loading. Load takes a list of PersonnalisationModel entries and lets the
 * base class process it first. It then matches entries to fields by their Property string and
 * replaces each wrapper with one built from the match and the current ReadOnly value. Until Load
 * runs or a setter is called, callers see only the default wrappers.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationRelDocumentFichier : PersonnalisationObject
    {

        /// <summary>
        /// Every backing field starts as a parameterless PersonnalisationViewModel, so each getter
        /// returns an object rather than null until a setter or Load replaces it.
        /// </summary>
        private PersonnalisationViewModel _identifiant = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _shapetype = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _vuEnDeporte = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _document = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _fichier = new PersonnalisationViewModel();
        
		private PersonnalisationViewModel _binaryData = new PersonnalisationViewModel();
		
        private PersonnalisationViewModel _nomFichierLocal = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
		
		public PersonnalisationRelDocumentFichier()
        {
        }
        
		/// <summary>
		/// Each setter passes the new wrapper, with the backing field by reference, to the base
		/// SetProperty. Any logic the base class attaches to assignment therefore also runs when
		/// Load replaces the wrappers.
		/// </summary>
		public PersonnalisationViewModel Identifiant
        {
            get
            {
                return _identifiant;
            }
            set
            {
                SetProperty(ref _identifiant, value);
            }
        }
        
		public PersonnalisationViewModel Shapetype
        {
            get
            {
                return _shapetype;
            }
            set
            {
                SetProperty(ref _shapetype, value);
            }
        }
        
		public PersonnalisationViewModel NumeroOrdre
        {
            get
            {
                return _numeroOrdre;
            }
            set
            {
                SetProperty(ref _numeroOrdre, value);
            }
        }
        
		public PersonnalisationViewModel Note
        {
            get
            {
                return _note;
            }
            set
            {
                SetProperty(ref _note, value);
            }
        }
        
		public PersonnalisationViewModel VuEnDeporte
        {
            get
            {
                return _vuEnDeporte;
            }
            set
            {
                SetProperty(ref _vuEnDeporte, value);
            }
        }
        
		public PersonnalisationViewModel Document
        {
            get
            {
                return _document;
            }
            set
            {
                SetProperty(ref _document, value);
            }
        }
        
		public PersonnalisationViewModel Fichier
        {
            get
            {
                return _fichier;
            }
            set
            {
                SetProperty(ref _fichier, value);
            }
        }
        
		public PersonnalisationViewModel BinaryData
        {
            get
            {
                return _binaryData;
            }
            set
            {
                SetProperty(ref _binaryData, value);
            }
        }
		
		
		public PersonnalisationViewModel NomFichierLocal
        {
            get
            {
                return _nomFichierLocal;
            }
            set
            {
                SetProperty(ref _nomFichierLocal, value);
            }
        }
        
		public PersonnalisationViewModel DateDerniereSynchro
        {
            get
            {
                return _dateDerniereSynchro;
            }
            set
            {
                SetProperty(ref _dateDerniereSynchro, value);
            }
        }
        
		public PersonnalisationViewModel Libelle
        {
            get
            {
                return _libelle;
            }
            set
            {
                SetProperty(ref _libelle, value);
            }
        }
		
		/// <summary>
		/// Order matters here. base.Load runs first, so whatever state it sets, ReadOnly included
		/// if it sets that, is what each new wrapper below receives. All eleven fields then get a
		/// fresh wrapper even when no entry matches, so references kept to the earlier wrapper
		/// objects do not see the loaded values. If persos is null, the first FirstOrDefault call
		/// throws ArgumentNullException, unless base.Load has already thrown.
		/// </summary>
		public override void Load(List<PersonnalisationModel> persos)
        {
            base.Load(persos);
            PersonnalisationModel ptmp = null;
            
// Matching uses string == on Property, which is ordinal and case-sensitive. The first match wins
// and later duplicates are ignored. With no match, ptmp is null and is passed as is to the
// constructor. For example, a list holding two "Note" entries and one "Libelle" entry gives Note
// the first "Note" model and Libelle its model. The other nine fields get wrappers built from
// null.
ptmp = persos.FirstOrDefault(x => x.Property == "Identifiant"); 
Identifiant = new PersonnalisationViewModel(ptmp, ReadOnly); 
			// Each lookup scans persos from the start, so Load makes up to eleven passes over the
			// list.
			ptmp = persos.FirstOrDefault(x => x.Property == "Shapetype"); 
Shapetype = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "NumeroOrdre"); 
NumeroOrdre = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "Note"); 
Note = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "VuEnDeporte"); 
VuEnDeporte = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "Document"); 
Document = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "Fichier"); 
Fichier = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "BinaryData"); 
BinaryData = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "NomFichierLocal"); 
NomFichierLocal = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro"); 
DateDerniereSynchro = new PersonnalisationViewModel(ptmp, ReadOnly); 
			// The keys are literals equal to the property names. Renaming a property therefore
			// does not change which stored Property value it reads, and the key must be kept in
			// step with the stored data.
			ptmp = persos.FirstOrDefault(x => x.Property == "Libelle"); 
Libelle = new PersonnalisationViewModel(ptmp, ReadOnly); 

        }
    }
}
