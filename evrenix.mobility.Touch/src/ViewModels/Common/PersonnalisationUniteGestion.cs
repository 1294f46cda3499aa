/*
 * Holds display customization settings for three fields of a management unit: Code,
 * DateDerniereSynchro and Libelle. Each field has its own PersonnalisationViewModel. Load first
 * lets the base class process the list of PersonnalisationModel entries. It then picks each
 * field's entry by its Property name and rebuilds that field's view model from it, passing along
 * the current ReadOnly value.
 */
using evrenix.mobility.Engine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationUniteGestion : PersonnalisationObject
    {
        /// <summary>
        /// Each backing field starts as a parameterless instance, so the properties are non-null
        /// even before Load runs.
        /// </summary>
        PersonnalisationViewModel _code = new PersonnalisationViewModel();
        public PersonnalisationViewModel Code
        {
            get => _code;
            set
            {
                SetProperty(ref _code, value);
            }
        }
        PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        public PersonnalisationViewModel DateDerniereSynchro
        {
            get => _dateDerniereSynchro;
            set
            {
                SetProperty(ref _dateDerniereSynchro, value);
            }
        }
        PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        public PersonnalisationViewModel Libelle
        {
            get => _libelle;
            set
            {
                SetProperty(ref _libelle, value);
            }
        }
        public PersonnalisationUniteGestion()
        {
        }


        #region Object
        public override void Load(List<PersonnalisationModel> persos)
        {
            // The base load runs first, before ReadOnly is read for the new view models.
            base.Load(persos);
            PersonnalisationModel p = null;
            // Matching is exact and case-sensitive. With duplicate entries the first one wins.
            // With no match, p is null and is passed to the constructor as is.
            p = persos.FirstOrDefault(x => x.Property == "Code");
            Code = new PersonnalisationViewModel(p,ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(p, ReadOnly);
            p = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(p, ReadOnly);
        }
        #endregion 

    }
}
