/*
 * Holds one customization view model for each of ten fields of a code/label entry and rebuilds
 * them from a list of customization records. Load runs the base Load first. It then pairs each
 * field name with the first record whose Property equals it and wraps that record, with ReadOnly,
 * in a fresh PersonnalisationViewModel set through the property's setter.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Dynamic;
using evrenix.mobility.Touch.Services;
using System.Windows.Input;
using Xamarin.Forms;
using SignaturePad.Forms;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationCodeLibelle : PersonnalisationObject
    {
        /// <summary>
        /// The fields start as parameterless instances, so reads before Load get an object rather
        /// than null.
        /// </summary>
        PersonnalisationViewModel _code = new PersonnalisationViewModel();
        PersonnalisationViewModel _numeroOrdre = new PersonnalisationViewModel();
        PersonnalisationViewModel _couleurFond = new PersonnalisationViewModel();
        PersonnalisationViewModel _couleurTexte = new PersonnalisationViewModel();
        PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();
        PersonnalisationViewModel _note = new PersonnalisationViewModel();
        PersonnalisationViewModel _parent = new PersonnalisationViewModel();
        PersonnalisationViewModel _classe = new PersonnalisationViewModel();
        PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        public PersonnalisationCodeLibelle()
        {
        }
        /// <summary>
        /// Setters go through SetProperty with a reference to the backing field, the same path Load
        /// uses.
        /// </summary>
        public PersonnalisationViewModel Code { get => _code; set => SetProperty(ref _code, value); }
        public PersonnalisationViewModel NumeroOrdre { get => _numeroOrdre; set => SetProperty(ref _numeroOrdre, value); }
        public PersonnalisationViewModel CouleurFond { get => _couleurFond; set => SetProperty(ref _couleurFond, value); }
        public PersonnalisationViewModel CouleurTexte { get => _couleurTexte; set => SetProperty(ref _couleurTexte, value); }
        public PersonnalisationViewModel RefExterne { get => _refExterne; set => SetProperty(ref _refExterne, value); }
        public PersonnalisationViewModel Note { get => _note; set => SetProperty(ref _note, value); }
        public PersonnalisationViewModel Parent { get => _parent; set => SetProperty(ref _parent, value); }
        public PersonnalisationViewModel Classe { get => _classe; set => SetProperty(ref _classe, value); }
        public PersonnalisationViewModel DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        public PersonnalisationViewModel Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }


        /// <summary>
        /// Records whose Property is none of the ten names are skipped, and each name triggers a
        /// separate scan of the list.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // ReadOnly is read only after base.Load returns, so every wrapper gets the value as it
            // stands then.
            base.Load(persos);
            PersonnalisationModel pm = null;

            // Equality is ordinal and case-sensitive, and the first match in list order wins. For
            // example, records "code" and "Code" give Code the second one. A missing name passes
            // null to the constructor.
            pm = persos.FirstOrDefault(x => x.Property == "Code");
            // Each Load builds a new instance, replacing the earlier one instead of changing it.
            Code = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "NumeroOrdre");
            NumeroOrdre = new PersonnalisationViewModel(pm, ReadOnly);

            // CouleurFond and CouleurTexte are looked up by distinct names, so one record never
            // fills both.
            pm = persos.FirstOrDefault(x => x.Property == "CouleurFond");
            CouleurFond = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "CouleurTexte");
            CouleurTexte = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "RefExterne");
            RefExterne = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Parent");
            Parent = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Classe");
            Classe = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(pm, ReadOnly);
        }
    }
}
