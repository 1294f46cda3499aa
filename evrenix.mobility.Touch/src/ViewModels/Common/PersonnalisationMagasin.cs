/*
 * Keeps one PersonnalisationViewModel for each of the fields Code, ImputationEtablissement,
 * LieuDeLivraison, DateDerniereSynchro and Libelle, and rebuilds them from a list of
 * PersonnalisationModel entries. Load runs the base load first. It then finds each field's entry
 * by name and wraps it with the inherited ReadOnly flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    public class PersonnalisationMagasin : PersonnalisationObject
    {
		#region Properties

		/// <summary>
		/// Starts as a default instance so the property is not null before Load runs. Every backing
		/// field below follows the same pattern.
		/// </summary>
		private PersonnalisationViewModel _code = new PersonnalisationViewModel();
		public PersonnalisationViewModel Code
		{
			get { return _code; }
			set { SetProperty(ref _code, value); }
		}
		private PersonnalisationViewModel _imputationEtablissement = new PersonnalisationViewModel();
		public PersonnalisationViewModel ImputationEtablissement
		{
			get { return _imputationEtablissement; }
			set { SetProperty(ref _imputationEtablissement, value); }
		}
		private PersonnalisationViewModel _lieuDeLivraison = new PersonnalisationViewModel();
		public PersonnalisationViewModel LieuDeLivraison
		{
			get { return _lieuDeLivraison; }
			set { SetProperty(ref _lieuDeLivraison, value); }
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
		/// ReadOnly is read only after base.Load has run, so each entry built here gets its value
		/// as of that point. persos must not be null, because FirstOrDefault throws on a null
		/// source.
		/// </summary>
		public override void Load(System.Collections.Generic.List<PersonnalisationModel> persos)
        {
            base.Load(persos);
			PersonnalisationModel p = null;
			// The key is the C# property name taken through nameof, so renaming a property changes
			// which model it matches. With duplicate keys the first one wins; with no match p is
			// null and is passed on as null.
			p = persos.FirstOrDefault(x => x.Property == nameof(Code));
			Code = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(ImputationEtablissement));
			ImputationEtablissement = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(LieuDeLivraison));
			LieuDeLivraison = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(DateDerniereSynchro));
			DateDerniereSynchro = new PersonnalisationViewModel(p, ReadOnly);
			p = persos.FirstOrDefault(x => x.Property == nameof(Libelle));
			Libelle = new PersonnalisationViewModel(p, ReadOnly);
		}
    }
}
