/*
 * Exposes one PersonnalisationViewModel per field of this entity and fills them in Load from a
 * list of PersonnalisationModel entries. Each property is paired with the first entry whose
 * Property string equals the property's name. The base class sees the list first, and ReadOnly is
 * then passed to every view model created. Before Load, properties hold default-constructed view
 * models.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationConsigneParc : PersonnalisationObject
    {
        public PersonnalisationConsigneParc()
        {
        }

        /// <summary>
        /// Initialised so Parc is non-null before the first Load; each later Load assigns a new
        /// instance instead of changing this one.
        /// </summary>
        private PersonnalisationViewModel _parc = new PersonnalisationViewModel();
        public PersonnalisationViewModel Parc
        {
            get { return _parc; }
            set
            {
                SetProperty(ref _parc, value);
            }
        }
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set
            {
                SetProperty(ref _note, value);
            }
        }
        private PersonnalisationViewModel _typeConsigne = new PersonnalisationViewModel();
        public PersonnalisationViewModel TypeConsigne
        {
            get { return _typeConsigne; }
            set
            {
                SetProperty(ref _typeConsigne, value);
            }
        }
        private PersonnalisationViewModel _codeSite = new PersonnalisationViewModel();
        public PersonnalisationViewModel CodeSite
        {
            get { return _codeSite; }
            set
            {
                SetProperty(ref _codeSite, value);
            }
        }
        private PersonnalisationViewModel _consigne = new PersonnalisationViewModel();
        public PersonnalisationViewModel Consigne
        {
            get { return _consigne; }
            set
            {
                SetProperty(ref _consigne, value);
            }
        }
        private PersonnalisationViewModel _pictogramme = new PersonnalisationViewModel();
        public PersonnalisationViewModel Pictogramme
        {
            get { return _pictogramme; }
            set
            {
                SetProperty(ref _pictogramme, value);
            }
        }
        private PersonnalisationViewModel _pictogrammePath = new PersonnalisationViewModel();
        public PersonnalisationViewModel PictogrammePath
        {
            get { return _pictogrammePath; }
            set
            {
                SetProperty(ref _pictogrammePath, value);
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
        /// Replaces all nine properties in declaration order. A list with no matching entries still
        /// replaces each one, passing null as the model to every constructor.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Must come first: ReadOnly is read on each line below, so moving this call later
            // would hand the view models ReadOnly as it was before the base load.
            base.Load(persos);
            PersonnalisationModel perso = null;
            // First match wins, so if two entries both say "Parc", the earlier one in the list is
            // used and the later one is ignored.
            perso = persos.FirstOrDefault(x => x.Property == nameof(Parc));
            Parc = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(TypeConsigne));
            TypeConsigne = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(CodeSite));
            CodeSite = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Consigne));
            Consigne = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(Pictogramme));
            Pictogramme = new PersonnalisationViewModel(perso, ReadOnly); 
            // Pictogramme and PictogrammePath are looked up separately, and the comparison is
            // exact, so an entry named "Pictogramme" never fills PictogrammePath.
            perso = persos.FirstOrDefault(x => x.Property == nameof(PictogrammePath));
            PictogrammePath = new PersonnalisationViewModel(perso, ReadOnly); 
            perso = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly); 
            // nameof ties the lookup key to the property name, so renaming Libelle means stored
            // entries with Property "Libelle" no longer match. A null persos makes FirstOrDefault
            // throw ArgumentNullException.
            perso = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(perso, ReadOnly); 
        }
    }
}
