/*
 * Holds one PersonnalisationViewModel for each of 13 named fields and rebuilds all of them from a
 * list of PersonnalisationModel entries. Each backing field starts as a parameterless instance, so
 * the properties return an object even before Load has run. Load passes the list to the base class
 * first. It then gives each field the entry whose Property string equals the C# property name from
 * nameof, and swaps in a new PersonnalisationViewModel built from that entry and this object's
 * ReadOnly flag. Every setter, including the ones Load uses, goes through the inherited
 * SetProperty.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de geo positionnement: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationGeoPositionnement : PersonnalisationObject
    {
        /// <summary>
        /// The constructor body is empty, so these field initializers are what give the getters an
        /// instance between construction and the first Load.
        /// </summary>
        private PersonnalisationViewModel _altitude = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateHeure = new PersonnalisationViewModel();
        private PersonnalisationViewModel _demandeIntervention = new PersonnalisationViewModel();
        private PersonnalisationViewModel _intervention = new PersonnalisationViewModel();
        private PersonnalisationViewModel _latitude = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _longitude = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _origine = new PersonnalisationViewModel();
        private PersonnalisationViewModel _parc = new PersonnalisationViewModel();
        private PersonnalisationViewModel _personne = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typePosition = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationGeoPositionnement()
        {
        }

        /// <summary>
        /// The property name is also the lookup key in Load, through nameof, so renaming Altitude
        /// renames the key; stored entries still named "Altitude" would stop matching, and Load
        /// would build the field from a null entry.
        /// </summary>
        public PersonnalisationViewModel Altitude
        {
            get { return _altitude; }
            // Writes go through SetProperty with the backing field passed by reference instead of
            // assigning _altitude directly, and Load relies on this same setter.
            set { SetProperty(ref _altitude, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DateHeure
        {
            get { return _dateHeure; }
            set { SetProperty(ref _dateHeure, value); }
        }

        public PersonnalisationViewModel DemandeIntervention
        {
            get { return _demandeIntervention; }
            set { SetProperty(ref _demandeIntervention, value); }
        }

        public PersonnalisationViewModel Intervention
        {
            get { return _intervention; }
            set { SetProperty(ref _intervention, value); }
        }

        public PersonnalisationViewModel Latitude
        {
            get { return _latitude; }
            set { SetProperty(ref _latitude, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Longitude
        {
            get { return _longitude; }
            set { SetProperty(ref _longitude, value); }
        }

        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public PersonnalisationViewModel Origine
        {
            get { return _origine; }
            set { SetProperty(ref _origine, value); }
        }

        public PersonnalisationViewModel Parc
        {
            get { return _parc; }
            set { SetProperty(ref _parc, value); }
        }

        public PersonnalisationViewModel Personne
        {
            get { return _personne; }
            set { SetProperty(ref _personne, value); }
        }

        public PersonnalisationViewModel TypePosition
        {
            get { return _typePosition; }
            set { SetProperty(ref _typePosition, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Runs before any lookup, so whatever the base derives from persos is settled before
            // this.ReadOnly is read for each field below.
            base.Load(persos);
            PersonnalisationModel pModel;

            // FirstOrDefault scans persos in list order and compares strings ordinally and
            // case-sensitively: given the entries "altitude", then "Altitude", then "Altitude",
            // only the second is used, and no match gives null. persos must not be null, and a
            // null element reached during a scan throws NullReferenceException when x.Property is
            // read.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(Altitude));
            // The old instance is replaced, not updated, so a reference a caller kept to the
            // previous Altitude stops following this object once Load runs.
            Altitude = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateHeure));
            DateHeure = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DemandeIntervention));
            DemandeIntervention = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Intervention));
            Intervention = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Latitude));
            Latitude = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Longitude));
            Longitude = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Origine));
            Origine = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Parc));
            Parc = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Personne));
            Personne = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypePosition));
            // Each of the 13 lookups scans the list on its own, so 40 stored entries cost at most
            // 13 × 40 = 520 comparisons; the steps do not depend on each other, so their order
            // only decides the order of setter calls.
            TypePosition = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
