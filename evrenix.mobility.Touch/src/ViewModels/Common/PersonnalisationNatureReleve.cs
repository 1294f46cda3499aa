/*
 * Keeps one PersonnalisationViewModel for each of seven fields (Code, Note, ReleveObligatoire,
 * DuplicationRapport, TypeConsigne, DateDerniereSynchro, Libelle) and rebuilds them from a list of
 * PersonnalisationModel entries. The fields start as default instances. Load then replaces every
 * one of them, matching each model by the name of its property. Every property setter goes through
 * the inherited SetProperty.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationNatureReleve : PersonnalisationObject
    {

		#region Properties

		/// <summary>
		/// This default instance keeps the property non-null until Load replaces it. Every backing
		/// field below follows this pattern.
		/// </summary>
		private PersonnalisationViewModel _code = new PersonnalisationViewModel();
		public PersonnalisationViewModel Code
		{
			get { return _code; }
			set { SetProperty(ref _code, value); }
		}
		private PersonnalisationViewModel _note = new PersonnalisationViewModel();
		public PersonnalisationViewModel Note
		{
			get { return _note; }
			set { SetProperty(ref _note, value); }
		}
		private PersonnalisationViewModel _releveObligatoire = new PersonnalisationViewModel();
		public PersonnalisationViewModel ReleveObligatoire
		{
			get { return _releveObligatoire; }
			set { SetProperty(ref _releveObligatoire, value); }
		}
		private PersonnalisationViewModel _duplicationRapport = new PersonnalisationViewModel();
		public PersonnalisationViewModel DuplicationRapport
		{
			get { return _duplicationRapport; }
			set { SetProperty(ref _duplicationRapport, value); }
		}
		private PersonnalisationViewModel _typeConsigne = new PersonnalisationViewModel();
		public PersonnalisationViewModel TypeConsigne
		{
			get { return _typeConsigne; }
			set { SetProperty(ref _typeConsigne, value); }
		}
		private PersonnalisationViewModel _dateDerniereSynchro = new PersonnalisationViewModel();
		public PersonnalisationViewModel DateDerniereSynchro
		{
			get { return _dateDerniereSynchro; }
			set { SetProperty(ref _dateDerniereSynchro, value); }
		}
		private PersonnalisationViewModel _libelle = new PersonnalisationViewModel();
		public PersonnalisationViewModel Libelle
		{
			get { return _libelle; }
			set { SetProperty(ref _libelle, value); }
		}

		#endregion

		/// <summary>
		/// Load creates new view model instances instead of updating the existing ones, so
		/// references taken before the call still point to the old objects. ReadOnly is read only
		/// after base.Load, so each entry gets the value it has at that point.
		/// </summary>
		public override void Load(List<PersonnalisationModel> persos)
        {
            base.Load(persos);

			PersonnalisationModel p = null;
			// Matching compares against nameof(Code), which is the string "Code". If persos holds
			// two models with that Property, the first is used. If it holds none, a null model
			// goes to the constructor.
			p = persos.FirstOrDefault(x => x.Property == nameof(Code));
			Code = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(Note));
			Note = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(ReleveObligatoire));
			ReleveObligatoire = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(DuplicationRapport));
			DuplicationRapport = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(TypeConsigne));
			TypeConsigne = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
			DateDerniereSynchro = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
			// Each of the seven lookups reads persos on its own, so the order in which they run
			// does not change the result.
			Libelle = new PersonnalisationViewModel(p, ReadOnly);
		}
    }
}
