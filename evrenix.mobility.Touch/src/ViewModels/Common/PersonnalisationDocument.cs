/*
 * Holds one PersonnalisationViewModel for each of the seven named fields of a document form and
 * fills them from a list of stored PersonnalisationModel entries. Load lets the base process the
 * list, then assigns every property a new view model. Each one is built from the first entry whose
 * Property equals the property's name, together with the ReadOnly flag. An entry with any other
 * name is ignored.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// Personnalisation des champs de document: one entry per field the form reads.
    /// </summary>
    public class PersonnalisationDocument : PersonnalisationObject
    {
        /// <summary>
        /// Initialized inline so bindings or callers reading a property before Load still get an
        /// instance.
        /// </summary>
        private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
        private PersonnalisationViewModel _dateMaJ = new PersonnalisationViewModel();
        private PersonnalisationViewModel _indice = new PersonnalisationViewModel();
        private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
        private PersonnalisationViewModel _note = new PersonnalisationViewModel();
        private PersonnalisationViewModel _typeDocument = new PersonnalisationViewModel();
        private PersonnalisationViewModel _url = new PersonnalisationViewModel();

        /// <summary>
        /// Constructeur
        /// </summary>
        public PersonnalisationDocument()
        {
        }

        public PersonnalisationViewModel DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        public PersonnalisationViewModel DateMaJ
        {
            get { return _dateMaJ; }
            set { SetProperty(ref _dateMaJ, value); }
        }

        public PersonnalisationViewModel Indice
        {
            get { return _indice; }
            set { SetProperty(ref _indice, value); }
        }

        public PersonnalisationViewModel Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        public PersonnalisationViewModel Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public PersonnalisationViewModel TypeDocument
        {
            get { return _typeDocument; }
            set { SetProperty(ref _typeDocument, value); }
        }

        public PersonnalisationViewModel Url
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }

        /// <summary>
        /// Initialise la personnalisation: each field takes the first stored entry of its name
        /// (defaults when there is none), read-only when the whole object is.
        /// </summary>
        public override void Load(List<PersonnalisationModel> persos)
        {
            // Comes first so the ReadOnly flag passed to all seven constructors reflects what the
            // base did with persos.
            base.Load(persos);
            PersonnalisationModel pModel;

            // Keys come from nameof, so "DateDerniereSynchro" must be spelled and cased exactly
            // like the property; the first matching entry in list order wins over later ones.
            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
            DateDerniereSynchro = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(DateMaJ));
            DateMaJ = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Indice));
            Indice = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
            Libelle = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Note));
            Note = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(TypeDocument));
            TypeDocument = new PersonnalisationViewModel(pModel, this.ReadOnly);

            pModel = persos.FirstOrDefault(x => x.Property == nameof(Url));
            // Last assignment; a value set on Url from outside is overwritten here on the next
            // Load, like every other property.
            Url = new PersonnalisationViewModel(pModel, this.ReadOnly);
        }
    }
}
