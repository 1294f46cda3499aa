/*
 * Keeps one PersonnalisationViewModel per displayed field (Code, CouleurFond, CouleurTexte, Note,
 * DateDerniereSynchro, Libelle), each starting as a default instance so bindings always find an
 * object. Load runs the base load, then rebuilds all six fields in declaration order from the
 * model list. Each field takes the first model whose Property string equals that field's name,
 * together with the current ReadOnly value. Because every lookup scans the whole list, entries may
 * appear in any order, and entries whose Property matches no field are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationStatut : PersonnalisationObject
    {
        /// <summary>
        /// Placeholder until Load runs. Load assigns a new instance rather than updating this one,
        /// so anything bound to the old object keeps the old object.
        /// </summary>
        private PersonnalisationViewModel _code = new PersonnalisationViewModel();
        public PersonnalisationViewModel Code
        {
            get { return _code; }
            set
            {
                SetProperty(ref _code, value);
            }
        }

        private PersonnalisationViewModel _couleurFond = new PersonnalisationViewModel();
        public PersonnalisationViewModel CouleurFond
        {
            get { return _couleurFond; }
            set
            {
                SetProperty(ref _couleurFond, value);
            }
        }

        private PersonnalisationViewModel _couleurTexte = new PersonnalisationViewModel();
        public PersonnalisationViewModel CouleurTexte
        {
            get { return _couleurTexte; }
            set
            {
                SetProperty(ref _couleurTexte, value);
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



        public override void Load(List<PersonnalisationModel> persos)
        {
            // Called before the lookups, so the ReadOnly passed to all six constructors reflects
            // any change base.Load makes to it.
            base.Load(persos);
            // Matching uses nameof, an exact string comparison. An entry with Property "code" does
            // not match Code. With duplicates, FirstOrDefault keeps the earliest. With no match,
            // null is passed as the model.
            var perso = persos.FirstOrDefault(x => x.Property == nameof(Code));
            Code = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == nameof(CouleurFond));
            CouleurFond = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == nameof(CouleurTexte));
            CouleurTexte = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            // The last assignment. By this point all six fields have been replaced, including
            // those whose lookup found nothing, so a partial list still resets every field.
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }
    }

}
