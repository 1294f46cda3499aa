/*
 * Holds one PersonnalisationViewModel for each of eight fields, on top of the shared
 * PersonnalisationObject behaviour. Fields start as default wrappers, so the getters return
 * objects before loading. Load lets the base class handle the list first. It then looks up each
 * field's entry by its Property string and replaces that field's wrapper with one built from the
 * entry and the current ReadOnly value.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationRelFournisseur : PersonnalisationObject
    {

        /// <summary>
        /// Each backing field starts as a parameterless wrapper, so a getter returns an object
        /// rather than null until a setter or Load assigns another.
        /// </summary>
        private PersonnalisationViewModel _codeClient = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _fournisseurComptoir = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _acheteur = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _fournisseur = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _siteImpute = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _commercial = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        
		public PersonnalisationRelFournisseur()
        {
        }
        
		/// <summary>
		/// Setters hand the new wrapper and the backing field by reference to the base SetProperty,
		/// so assignments made by Load go through the same path.
		/// </summary>
		public PersonnalisationViewModel CodeClient
        {
            get
            {
                return _codeClient;
            }
            set
            {
                SetProperty(ref _codeClient, value);
            }
        }
        
		public PersonnalisationViewModel FournisseurComptoir
        {
            get
            {
                return _fournisseurComptoir;
            }
            set
            {
                SetProperty(ref _fournisseurComptoir, value);
            }
        }
        
		public PersonnalisationViewModel Acheteur
        {
            get
            {
                return _acheteur;
            }
            set
            {
                SetProperty(ref _acheteur, value);
            }
        }
        
		public PersonnalisationViewModel Fournisseur
        {
            get
            {
                return _fournisseur;
            }
            set
            {
                SetProperty(ref _fournisseur, value);
            }
        }
        
		public PersonnalisationViewModel SiteImpute
        {
            get
            {
                return _siteImpute;
            }
            set
            {
                SetProperty(ref _siteImpute, value);
            }
        }
        
		public PersonnalisationViewModel Commercial
        {
            get
            {
                return _commercial;
            }
            set
            {
                SetProperty(ref _commercial, value);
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
		/// base.Load is called before any lookup, so the ReadOnly value each wrapper receives
		/// reflects whatever base.Load changed. A null persos makes the first FirstOrDefault throw
		/// ArgumentNullException if base.Load has not thrown already. All eight fields are
		/// reassigned to new wrappers, so references kept to the old ones go stale.
		/// </summary>
		public override void Load(List<PersonnalisationModel> persos)
        {
            base.Load(persos);
            PersonnalisationModel ptmp = null;
            // Lookup is an ordinal, case-sensitive == on Property. The first match is used and
            // later duplicates are ignored. A missing key leaves ptmp null, and that null goes
            // straight to the constructor. For example, with a single "Acheteur" entry, Acheteur
            // wraps that model and the other seven fields wrap null.
            ptmp = persos.FirstOrDefault(x => x.Property == "CodeClient"); 
CodeClient = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "FournisseurComptoir"); 
FournisseurComptoir = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "Acheteur"); 
Acheteur = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "Fournisseur"); 
Fournisseur = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "SiteImpute"); 
SiteImpute = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "Commercial"); 
Commercial = new PersonnalisationViewModel(ptmp, ReadOnly); 
			ptmp = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro"); 
DateDerniereSynchro = new PersonnalisationViewModel(ptmp, ReadOnly); 
			// Every lookup rescans the list, so Load makes up to eight passes over persos.
			ptmp = persos.FirstOrDefault(x => x.Property == "Libelle"); 
Libelle = new PersonnalisationViewModel(ptmp, ReadOnly); 

        }
    }
}
