/*
 * Holds an editable copy of a Magasin entity as bindable properties. BindToView copies the
 * entity's code, label, date and two establishment references out into the properties, and
 * BindToEntity writes them back. Each reference is carried as an id plus a display label, and only
 * the id returns to the entity. CheckMandatory tests the fields marked required in
 * Personnalisation.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
    public class MagasinViewModel : EntityViewModel<Magasin>
    {
        #region Fields
        private string _code;
		private string _imputationEtablissementLibelle;
		private string _imputationEtablissement;
		private string _lieuDeLivraisonLibelle;
		private string _lieuDeLivraison;
		private DateTime _dateDerniereSynchro;
		private string _libelle;
		#endregion

		#region Properties

        /// <summary>
        /// Must stay non-null, because CheckMandatory reads a Required flag from it for each field.
        /// </summary>
        public PersonnalisationMagasin Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
        public string Code { get => _code; set => SetProperty(ref _code, value); }
		public string ImputationEtablissementLibelle { get => _imputationEtablissementLibelle; set => SetProperty(ref _imputationEtablissementLibelle, value); }
		public string ImputationEtablissement { get => _imputationEtablissement; set => SetProperty(ref _imputationEtablissement, value); }
		public string LieuDeLivraisonLibelle { get => _lieuDeLivraisonLibelle; set => SetProperty(ref _lieuDeLivraisonLibelle, value); }
		public string LieuDeLivraison { get => _lieuDeLivraison; set => SetProperty(ref _lieuDeLivraison, value); }
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
		public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }

	
        /// <summary>
        /// Initialized here so Personnalisation has a default instance before any caller sets one.
        /// </summary>
        PersonnalisationMagasin _personnalisation = new PersonnalisationMagasin();
		#endregion
		///
		/// <inheritdoc />
		///
		public override Task Init(Magasin dao)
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
				// Nothing is copied when Entity is null. A missing establishment reference gives
				// an empty label instead of null.
				Code = Entity.Code;
				ImputationEtablissementLibelle = Entity.ImputationEtablissement?.Libelle ?? "";
				ImputationEtablissement = Entity.ImputationEtablissementId;
				LieuDeLivraisonLibelle = Entity.LieuDeLivraison?.Libelle ?? "";
				LieuDeLivraison = Entity.LieuDeLivraisonId;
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
				// Both references are rebuilt from their ids through DomainObjectFactory, and the
				// two Libelle properties are not written back.
				Entity.ImputationEtablissement = DomainObjectFactory.GetObject<dao.Etablissement>(ImputationEtablissement);
				Entity.LieuDeLivraison = DomainObjectFactory.GetObject<dao.Etablissement>(LieuDeLivraison);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
            }
        }

        /// <summary>
        /// Returns false at the first required field found empty, in the order listed, and
        /// otherwise true. Strings fail only when null or "". The date fails when its year is 1901
        /// or earlier, which includes the default year 1.
        /// </summary>
        public bool CheckMandatory()
        {
			if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code)) return false;
			else if (Personnalisation.ImputationEtablissement.Required && string.IsNullOrEmpty(ImputationEtablissement)) return false;
			else if (Personnalisation.LieuDeLivraison.Required && string.IsNullOrEmpty(LieuDeLivraison)) return false;
			else if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901) return false;
			else if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
			else return true;
        }
    }
}
