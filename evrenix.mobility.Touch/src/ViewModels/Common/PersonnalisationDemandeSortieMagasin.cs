/*
 * Maps a list of PersonnalisationModel records onto 15 named PersonnalisationViewModel properties,
 * one for each field name that Load looks up. Load first runs the inherited
 * PersonnalisationObject.Load. It then picks, for each field, the first record whose Property
 * string equals the field's name and wraps it with the inherited ReadOnly value in a new
 * PersonnalisationViewModel set through the property. Until Load runs, each property holds a
 * parameterless view model rather than null.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Shares the mechanics of the other PersonnalisationObject subclasses but owns a different
    /// field list, for example Casier and DateSouhaitee. A record keyed by a name not looked up in
    /// Load, such as "Designation", is ignored here.
    /// </summary>
    public class PersonnalisationDemandeSortieMagasin : PersonnalisationObject
    {
        #region Construct

        /// <summary>
        /// All 15 properties stay at their default-constructed view models until Load is called.
        /// </summary>
        public PersonnalisationDemandeSortieMagasin() { }

        #endregion

        #region Property

        /// <summary>
        /// Initialised eagerly so any binding made before Load reads a non-null object. Load swaps
        /// each one for a record-backed instance through its property.
        /// </summary>
        private PersonnalisationViewModel _statut = new PersonnalisationViewModel();

        private PersonnalisationViewModel _imputationPersonne = new PersonnalisationViewModel();

        private PersonnalisationViewModel _imputationIntervention = new PersonnalisationViewModel();

        private PersonnalisationViewModel _imputationEtablissement = new PersonnalisationViewModel();

        private PersonnalisationViewModel _article = new PersonnalisationViewModel();

        private PersonnalisationViewModel _magasin = new PersonnalisationViewModel();

        private PersonnalisationViewModel _dateSouhaitee = new PersonnalisationViewModel();

        private PersonnalisationViewModel _quantiteDemande = new PersonnalisationViewModel();

        private PersonnalisationViewModel _quantiteServieTotale = new PersonnalisationViewModel();

        private PersonnalisationViewModel _note = new PersonnalisationViewModel();

        private PersonnalisationViewModel _casier = new PersonnalisationViewModel();

        private PersonnalisationViewModel _refExterne = new PersonnalisationViewModel();

        private PersonnalisationViewModel _dateTransfert = new PersonnalisationViewModel();

        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();

        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();

        /// <summary>
        /// The getter returns the backing field as is. The setter passes it by ref to the inherited
        /// SetProperty, and every property below follows the same pattern.
        /// </summary>
        public PersonnalisationViewModel Statut
        {
            get { return _statut; }
            set { SetProperty(ref _statut, value); }
        }

        public PersonnalisationViewModel ImputationPersonne
        {
            get { return _imputationPersonne; }
            set { SetProperty(ref _imputationPersonne, value); }
        }

        public PersonnalisationViewModel ImputationIntervention
        {
            get { return _imputationIntervention; }
            set { SetProperty(ref _imputationIntervention, value); }
        }

        public PersonnalisationViewModel ImputationEtablissement
        {
            get { return _imputationEtablissement; }
            set { SetProperty(ref _imputationEtablissement, value); }
        }

        public PersonnalisationViewModel Article
        {
            get { return _article; }
            set { SetProperty(ref _article, value); }
        }

        public PersonnalisationViewModel Magasin
        {
            get { return _magasin; }
            set { SetProperty(ref _magasin, value); }
        }

        public PersonnalisationViewModel DateSouhaitee
        {
            get { return _dateSouhaitee; }
            set { SetProperty(ref _dateSouhaitee, value); }
        }

        public PersonnalisationViewModel QuantiteDemande
        {
            get { return _quantiteDemande; }
            set { SetProperty(ref _quantiteDemande, value); }
        }

        public PersonnalisationViewModel QuantiteServieTotale
        {
            get { return _quantiteServieTotale; }
            set { SetProperty(ref _quantiteServieTotale, value); }
        }

        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public PersonnalisationViewModel Casier
        {
            get { return _casier; }
            set { SetProperty(ref _casier, value); }
        }

        public PersonnalisationViewModel RefExterne
        {
            get { return _refExterne; }
            set { SetProperty(ref _refExterne, value); }
        }

        public PersonnalisationViewModel DateTransfert
        {
            get { return _dateTransfert; }
            set { SetProperty(ref _dateTransfert, value); }
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        #endregion

        #region Method

        /// <summary>
        /// persos must not be null, since FirstOrDefault throws ArgumentNullException on a null
        /// source. A name with no record yields null, and that null goes straight to the
        /// PersonnalisationViewModel constructor.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // ReadOnly is read only after this base call returns, so every field below gets the
            // same value, whatever ReadOnly holds at that point.
            base.Load(persos);

            // Comparison is ordinal and case-sensitive, and the first match in list order wins.
            // Given [Statut(A), Statut(B)], Statut is built from A.
            var perso = persos.FirstOrDefault(x => x.Property == "Statut");
            Statut = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ImputationPersonne");
            ImputationPersonne = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ImputationIntervention");
            ImputationIntervention = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "ImputationEtablissement");
            ImputationEtablissement = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Article");
            Article = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Magasin");
            Magasin = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateSouhaitee");
            DateSouhaitee = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "QuantiteDemande");
            QuantiteDemande = new PersonnalisationViewModel(perso, ReadOnly);

            // "QuantiteServieTotale" and "QuantiteDemande" are matched as whole strings, so each
            // gets only its own record. Neither is computed from the other here.
            perso = persos.FirstOrDefault(x => x.Property == "QuantiteServieTotale");
            QuantiteServieTotale = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "Note");
            Note = new PersonnalisationViewModel(perso, ReadOnly);

            // Each lookup is a fresh linear scan. With n records, Load makes up to 15n
            // comparisons.
            perso = persos.FirstOrDefault(x => x.Property == "Casier");
            Casier = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "RefExterne");
            RefExterne = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateTransfert");
            DateTransfert = new PersonnalisationViewModel(perso, ReadOnly);

            perso = persos.FirstOrDefault(x => x.Property == "DateDerniereSynchro");
            DateDerniereSynchro = new PersonnalisationViewModel(perso, ReadOnly);

            // Final lookup. After it, every one of the 15 properties holds a new instance created
            // in this call, so references taken before the reload are stale.
            perso = persos.FirstOrDefault(x => x.Property == "Libelle");
            Libelle = new PersonnalisationViewModel(perso, ReadOnly);

        }

        #endregion

    }
}
