/*
 * Holds one customization view model for each of seventeen article fields and rebuilds all of them
 * from a list of customization records. Load first runs the base class's Load. Then, for each
 * field name, it takes the first record whose Property equals that name and wraps it, together
 * with the object's ReadOnly value, in a new PersonnalisationViewModel assigned through the
 * matching setter. Until Load runs, every property holds an instance built with the parameterless
 * constructor.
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
    public class PersonnalisationArticle : PersonnalisationObject
    {
        /// <summary>
        /// Each backing field starts with a parameterless instance, so the getters return a
        /// non-null object before Load unless a caller assigns null through a setter.
        /// </summary>
        PersonnalisationViewModel _code = new PersonnalisationViewModel();
        PersonnalisationViewModel _designation = new PersonnalisationViewModel();
        PersonnalisationViewModel _uniteGestionProposee = new PersonnalisationViewModel();
        PersonnalisationViewModel _familleArticle = new PersonnalisationViewModel();
        PersonnalisationViewModel _note = new PersonnalisationViewModel();
        PersonnalisationViewModel _image = new PersonnalisationViewModel();
        PersonnalisationViewModel _imagePath = new PersonnalisationViewModel();
        PersonnalisationViewModel _refFabricant = new PersonnalisationViewModel();
        PersonnalisationViewModel _vendu = new PersonnalisationViewModel();
        PersonnalisationViewModel _achete = new PersonnalisationViewModel();
        PersonnalisationViewModel _suiviParLot = new PersonnalisationViewModel();
        PersonnalisationViewModel _sitesUtilisateurs = new PersonnalisationViewModel();
        PersonnalisationViewModel _stocke = new PersonnalisationViewModel();
        PersonnalisationViewModel _fabricant = new PersonnalisationViewModel();
        PersonnalisationViewModel _typeArticle = new PersonnalisationViewModel();
        PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        public PersonnalisationArticle()
        {
        }
        /// <summary>
        /// Every setter passes its backing field by reference to SetProperty, so Load's assignments
        /// take the same path as assignments made from outside.
        /// </summary>
        public PersonnalisationViewModel Code { get => _code; set => SetProperty(ref _code, value); }
        public PersonnalisationViewModel Designation { get => _designation; set => SetProperty(ref _designation, value); }
        public PersonnalisationViewModel UniteGestionProposee { get => _uniteGestionProposee; set => SetProperty(ref _uniteGestionProposee, value); }
        public PersonnalisationViewModel FamilleArticle { get => _familleArticle; set => SetProperty(ref _familleArticle, value); }
        public PersonnalisationViewModel Note { get => _note; set => SetProperty(ref _note, value); }
        public PersonnalisationViewModel Image { get => _image; set => SetProperty(ref _image, value); }
        public PersonnalisationViewModel ImagePath { get => _imagePath; set => SetProperty(ref _imagePath, value); }
        public PersonnalisationViewModel RefFabricant { get => _refFabricant; set => SetProperty(ref _refFabricant, value); }
        public PersonnalisationViewModel Vendu { get => _vendu; set => SetProperty(ref _vendu, value); }
        public PersonnalisationViewModel Achete { get => _achete; set => SetProperty(ref _achete, value); }
        public PersonnalisationViewModel SuiviParLot { get => _suiviParLot; set => SetProperty(ref _suiviParLot, value); }
        public PersonnalisationViewModel SitesUtilisateurs { get => _sitesUtilisateurs; set => SetProperty(ref _sitesUtilisateurs, value); }
        public PersonnalisationViewModel Stocke { get => _stocke; set => SetProperty(ref _stocke, value); }
        public PersonnalisationViewModel Fabricant { get => _fabricant; set => SetProperty(ref _fabricant, value); }
        public PersonnalisationViewModel TypeArticle { get => _typeArticle; set => SetProperty(ref _typeArticle, value); }
        public PersonnalisationViewModel DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
        public PersonnalisationViewModel Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }


        /// <summary>
        /// Each field makes its own pass over the list, so the work grows with the number of
        /// records times seventeen. Records whose Property matches none of the seventeen names are
        /// ignored.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // base.Load runs before any lookup, so the ReadOnly value handed to every wrapper is
            // the one in place after it returns.
            base.Load(persos);
            // pm is reused for every lookup and is overwritten before each use.
            PersonnalisationModel pm = null;

            // Matching is exact, case-sensitive string equality. If the list holds two "Code"
            // records, the first in list order wins. A list with no "Code" record passes null to
            // the constructor. A null list makes FirstOrDefault throw ArgumentNullException,
            // unless base.Load has already thrown.
            pm = persos.FirstOrDefault(x => x.Property == "Code");
            // A new wrapper is created on every Load, so the previous Code instance is replaced
            // rather than updated in place.
            Code = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Designation");
            Designation = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "UniteGestionProposee");
            UniteGestionProposee = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "FamilleArticle");
            FamilleArticle = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new PersonnalisationViewModel(pm, ReadOnly);

            // Image and ImagePath are matched separately, so a record named "Image" never fills
            // ImagePath.
            pm = persos.FirstOrDefault(x => x.Property == "Image");
            Image = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "ImagePath");
            ImagePath = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "RefFabricant");
            RefFabricant = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Vendu");
            Vendu = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Achete");
            Achete = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "SuiviParLot");
            SuiviParLot = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "SitesUtilisateurs");
            SitesUtilisateurs = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Stocke");
            Stocke = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Fabricant");
            Fabricant = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "TypeArticle");
            TypeArticle = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(pm, ReadOnly);

            pm = persos.FirstOrDefault(x => x.Property == "Libelle");
            // The lookups are independent: each reads only its own name, so reordering these pairs
            // does not change the result.
            Libelle = new PersonnalisationViewModel(pm, ReadOnly);
        }
    }
}
