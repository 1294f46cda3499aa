/*
 * Holds a personalization view model for each of nine properties, each starting as a default
 * instance. Load replaces all nine with view models built from the matching entries of a
 * personalization model list. The flow follows the base Load first, then one first-match lookup
 * per property name. Each match is wrapped with the inherited ReadOnly flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationRapportReleve : PersonnalisationObject
    {
        /// <summary>
        /// The default instance keeps PrenomSignataire non-null before the first Load, and each
        /// field below is initialized the same way.
        /// </summary>
        private PersonnalisationViewModel _prenomSignataire = new PersonnalisationViewModel();
        public PersonnalisationViewModel PrenomSignataire
        {
            get => _prenomSignataire;
            // Like every setter here, it routes through SetProperty instead of assigning the field
            // directly.
            set => SetProperty(ref _prenomSignataire, value);
        }

        private PersonnalisationViewModel _nomSignataire = new PersonnalisationViewModel();
        public PersonnalisationViewModel NomSignataire
        {
            get => _nomSignataire;
            set => SetProperty(ref _nomSignataire, value);
        }

        private PersonnalisationViewModel _complementAdresse = new PersonnalisationViewModel();
        public PersonnalisationViewModel ComplementAdresse
        {
            get => _complementAdresse;
            set => SetProperty(ref _complementAdresse, value);
        }

        private PersonnalisationViewModel _commentaire = new PersonnalisationViewModel();
        public PersonnalisationViewModel Commentaire
        {
            get => _commentaire;
            set => SetProperty(ref _commentaire, value);
        }

        private PersonnalisationViewModel _signe = new PersonnalisationViewModel();
        public PersonnalisationViewModel Signe
        {
            get => _signe;
            set => SetProperty(ref _signe, value);
        }

        private PersonnalisationViewModel _intervention = new PersonnalisationViewModel();
        public PersonnalisationViewModel Intervention
        {
            get => _intervention;
            set => SetProperty(ref _intervention, value);
        }

        private PersonnalisationViewModel _typeRapportReleve = new PersonnalisationViewModel();
        public PersonnalisationViewModel TypeRapportReleve
        {
            get => _typeRapportReleve;
            set => SetProperty(ref _typeRapportReleve, value);
        }

        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get => _dateDerniereSynchro;
            set => SetProperty(ref _dateDerniereSynchro, value);
        }

        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle
        {
            get => _libelle;
            set => SetProperty(ref _libelle, value);
        }

        /// <summary>
        /// Adds no work of its own. The field initializers run before the base constructor is
        /// called.
        /// </summary>
        public PersonnalisationRapportReleve() : base() { }

        /// <summary>
        /// persos must not be null, because FirstOrDefault throws ArgumentNullException on a null
        /// source.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Must come first: each constructor call below reads ReadOnly, so it receives whatever
            // value base.Load sets.
            base.Load(persos);
            PersonnalisationModel perso = null;

            // Picks the first entry whose Property equals "PrenomSignataire" exactly, with case
            // sensitivity, or null if there is none. Later duplicates are ignored.
            perso = persos.FirstOrDefault(x => x.Property == "PrenomSignataire");
            // Replaced with a fresh view model even when perso is null, so no value from a
            // previous Load survives.
            PrenomSignataire = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "NomSignataire");
            NomSignataire = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "ComplementAdresse");
            ComplementAdresse = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Commentaire");
            Commentaire = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Signe");
            Signe = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Intervention");
            Intervention = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "TypeRapportReleve");
            TypeRapportReleve = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            // Entries whose Property matches none of the nine names are not used by this override.
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }
    }
}
