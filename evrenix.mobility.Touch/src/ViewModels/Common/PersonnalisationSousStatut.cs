/*
 * Keeps one PersonnalisationViewModel per displayed field (Code, StatutPrincipal,
 * DateDerniereSynchro, Libelle), each starting as a default instance so the property never returns
 * null before loading. Load runs the base load first, then replaces every field with a new
 * instance built from the first model whose Property equals that field's name.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationSousStatut : PersonnalisationObject
    {
        /// <summary>
        /// This default instance is only a placeholder: Load discards it and assigns a fresh one,
        /// so state set on it before Load is lost.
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

        private PersonnalisationViewModel _statutPrincipal = new PersonnalisationViewModel();
        public PersonnalisationViewModel StatutPrincipal
        {
            get { return _statutPrincipal; }
            set
            {
                SetProperty(ref _statutPrincipal, value);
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
            // Runs before the lookups, so each field receives ReadOnly as it stands after
            // base.Load.
            base.Load(persos);
            // The key is nameof(Code), so renaming the property changes which entry matches. If
            // two entries have Property "Code", the first wins. If none does, perso is null and
            // null reaches the constructor. A null list makes FirstOrDefault throw
            // ArgumentNullException, unless base.Load throws first.
            var perso = persos.FirstOrDefault(x => x.Property == nameof(Code));
            Code = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == nameof(StatutPrincipal));
            StatutPrincipal = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);
            perso = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);
        }
    }

}
