/*
 * Holds one PersonnalisationViewModel per field and refills all of them in Load from a list of
 * PersonnalisationModel entries. After the base class has handled the list, each property receives
 * a new view model. It is built from the first entry whose Property string equals the property's
 * nameof name, plus the current ReadOnly flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationContexteActivation : PersonnalisationObject
    {
        /// <summary>
        /// Adds nothing; the field initializers already give every property a default view model.
        /// </summary>
        public PersonnalisationContexteActivation()
        {
        }

        /// <summary>
        /// The default instance keeps AImprimer non-null until Load assigns a fresh view model
        /// built from the list.
        /// </summary>
        private PersonnalisationViewModel _aImprimer = new PersonnalisationViewModel();
        public PersonnalisationViewModel AImprimer
        {
            get { return _aImprimer; }
            set
            {
                SetProperty(ref _aImprimer, value);
            }
        }
        private PersonnalisationViewModel _consigneParc = new PersonnalisationViewModel();
        public PersonnalisationViewModel ConsigneParc
        {
            get { return _consigneParc; }
            set
            {
                SetProperty(ref _consigneParc, value);
            }
        }
        private PersonnalisationViewModel _consignePerspective = new PersonnalisationViewModel();
        public PersonnalisationViewModel ConsignePerspective
        {
            get { return _consignePerspective; }
            set
            {
                SetProperty(ref _consignePerspective, value);
            }
        }
        private PersonnalisationViewModel _typeActivationConsigne = new PersonnalisationViewModel();
        public PersonnalisationViewModel TypeActivationConsigne
        {
            get { return _typeActivationConsigne; }
            set
            {
                SetProperty(ref _typeActivationConsigne, value);
            }
        }
        private PersonnalisationViewModel _entiteAlerteeConsigne = new PersonnalisationViewModel();
        public PersonnalisationViewModel EntiteAlerteeConsigne
        {
            get { return _entiteAlerteeConsigne; }
            set
            {
                SetProperty(ref _entiteAlerteeConsigne, value);
            }
        }
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set
            {
                SetProperty(ref _dateDerniereSynchro, value);
            }
        }
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set
            {
                SetProperty(ref _libelle, value);
            }
        }

        /// <summary>
        /// persos must be non-null, because FirstOrDefault throws ArgumentNullException on a null
        /// source. An empty list is accepted and gives every property a view model constructed with
        /// a null model.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Kept ahead of the lookups so ReadOnly, passed on every line below, holds its value
            // from after the base load.
            base.Load(persos);
            PersonnalisationModel perso = null;
            // An entry whose Property is "AImprimer" fills this property, while "aImprimer" does
            // not, since the comparison is case-sensitive. A second "AImprimer" entry is ignored.
            perso = persos.FirstOrDefault(x => x.Property == nameof(AImprimer));
            AImprimer = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(ConsigneParc));
            ConsigneParc = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(ConsignePerspective));
            ConsignePerspective = new PersonnalisationViewModel(perso, ReadOnly); 
            // Renaming a property changes the nameof key, so entries saved under the old name
            // would no longer be found.
            perso = persos.FirstOrDefault(x => x.Property == nameof(TypeActivationConsigne));
            TypeActivationConsigne = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(EntiteAlerteeConsigne));
            EntiteAlerteeConsigne = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(perso, ReadOnly); 
        }
    }
}
