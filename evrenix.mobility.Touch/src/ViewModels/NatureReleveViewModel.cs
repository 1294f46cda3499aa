/*
 * Holds an editable copy of a NatureReleve entity as bindable properties. BindToView copies the
 * entity's values out, including the TypeConsigne reference as an id and a display label, and
 * BindToEntity writes them back onto Entity. CheckMandatory reports whether every field marked
 * required in Personnalisation has a value.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
    public class NatureReleveViewModel : EntityViewModel<NatureReleve>
    {
        #region Fields
        private string _code;
		private string _note;
		private bool _releveObligatoire;
		private bool _duplicationRapport;
		private string _typeConsigneLibelle;
		private string _typeConsigne;
		private DateTime _dateDerniereSynchro;
		private string _libelle;
		#endregion

		#region Properties

        /// <summary>
        /// Must stay non-null, because CheckMandatory dereferences it for each field it checks.
        /// </summary>
        public PersonnalisationNatureReleve Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        public string Code { get => _code; set => SetProperty(ref _code, value); }
		public string Note { get => _note; set => SetProperty(ref _note, value); }
		public bool ReleveObligatoire { get => _releveObligatoire; set => SetProperty(ref _releveObligatoire, value); }
		public bool DuplicationRapport { get => _duplicationRapport; set => SetProperty(ref _duplicationRapport, value); }
		public string TypeConsigneLibelle { get => _typeConsigneLibelle; set => SetProperty(ref _typeConsigneLibelle, value); }
		public string TypeConsigne { get => _typeConsigne; set => SetProperty(ref _typeConsigne, value); }
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
		public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }

	
        /// <summary>
        /// Initialized here so Personnalisation already holds a default instance before anything
        /// assigns it.
        /// </summary>
        PersonnalisationNatureReleve _personnalisation = new PersonnalisationNatureReleve();
		#endregion
		///
		/// <inheritdoc />
		///
		public override Task Init(NatureReleve dao)
        {
            // Delegates unchanged to the base Init and returns its task.
            return base.Init(dao);
        }

        ///
        /// <inheritdoc />
        ///
        public override void BindToView()
        {
            if (Entity != null)
            {
				// Nothing is copied when Entity is null. A missing TypeConsigne gives
				// TypeConsigneLibelle an empty string instead of null.
				Code = Entity.Code;
				Note = Entity.Note;
				ReleveObligatoire = Entity.ReleveObligatoire;
				DuplicationRapport = Entity.DuplicationRapport;
				TypeConsigneLibelle = Entity.TypeConsigne?.Libelle ?? "";
				TypeConsigne = Entity.TypeConsigneId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
            }
        }

        ///
        /// <inheritdoc />
        ///
        public override void BindToEntity()
        {
            if (Entity != null)
            {
				Entity.Code = Code;
				Entity.Note = Note;
				Entity.ReleveObligatoire = ReleveObligatoire;
				Entity.DuplicationRapport = DuplicationRapport;
				// TypeConsigne is rebuilt from its id as a CodeLibelle, and the label property is
				// not written back.
				Entity.TypeConsigne = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeConsigne);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Returns false at the first required field that is null, "", or a date in year 1901 or
        /// earlier, and otherwise true. The two bool fields, ReleveObligatoire and
        /// DuplicationRapport, are not checked.
        /// </summary>
        public bool CheckMandatory()
        {
			if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code)) return false;
			else if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note)) return false;
			else if (Personnalisation.TypeConsigne.Required && string.IsNullOrEmpty(TypeConsigne)) return false;
			else if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
			else if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
			else return true;
        }
    }
}
