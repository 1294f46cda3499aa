/*
 * Mirrors a dao.Article as bindable properties for a screen, copies them back to the entity and
 * checks required fields. BindToView fills every property from Entity, and each setter goes
 * through SetProperty. BindToEntity writes the properties back and rebuilds each reference from
 * its id string through DomainObjectFactory.GetObject. CheckMandatory reads only these properties,
 * never Entity, so it sees edits that have not yet been written back by BindToEntity.
 */
using System;
using System.Threading.Tasks;

using evrenix.mobility.Touch.ViewModels.Common;

using dao;

namespace evrenix.mobility.Touch.ViewModels
{
	/// <summary>
	/// Class de ViewModel generique pour Article.
	/// </summary>
	public class ArticleViewModel : EntityViewModel<dao.Article>
	{
		/// <summary>
		/// Created eagerly, so CheckMandatory has Required flags to read even if no customisation
		/// is ever assigned; assigning null through the setter would make CheckMandatory throw.
		/// </summary>
		private PersonnalisationArticle _personnalisation = new PersonnalisationArticle();

		public PersonnalisationArticle Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }

		private string _code;

		private string _designation;

		/// <summary>
		/// Display-only label for the unit: BindToView fills it, but BindToEntity never reads it,
		/// and the unit is rebuilt from the id in _uniteGestionProposee.
		/// </summary>
		private string _uniteGestionProposeeLibelle;

		private string _uniteGestionProposee;

		/// <summary>
		/// Like the other *Libelle fields, this label is filled on load only and is never written
		/// back to the entity.
		/// </summary>
		private string _familleArticleLibelle;

		private string _familleArticle;

		private string _note;

		/// <summary>
		/// Not covered by CheckMandatory; only ImagePath can be marked required.
		/// </summary>
		private byte[] _image;

		private string _imagePath;

		private string _refFabricant;

		/// <summary>
		/// The four booleans (Vendu, Achete, SuiviParLot, Stocke) have no Required check, since
		/// false is a valid value.
		/// </summary>
		private bool _vendu;

		private bool _achete;

		private bool _suiviParLot;

		private string _sitesUtilisateurs;

		private bool _stocke;

		private string _fabricantLibelle;

		private string _fabricant;

		private string _typeArticleLibelle;

		private string _typeArticle;

		/// <summary>
		/// CheckMandatory counts this date as filled only when its year is after 1901.
		/// </summary>
		private DateTime _dateDerniereSynchro;

		private string _libelle;

		/// <summary>
		/// Enregistrement Code.
		/// Code article.
		/// </summary>
		public string Code { get => _code; set => SetProperty(ref _code, value); }

		/// <summary>
		/// Enregistrement Designation.
		/// Désignation.
		/// </summary>
		public string Designation { get => _designation; set => SetProperty(ref _designation, value); }

		/// <summary>
		/// Enregistrement UniteGestionProposeeLibelle.
		/// Libellé Unité de gestion.
		/// </summary>
		public string UniteGestionProposeeLibelle { get => _uniteGestionProposeeLibelle; set => SetProperty(ref _uniteGestionProposeeLibelle, value); }

		/// <summary>
		/// Enregistrement UniteGestionProposee.
		/// Unité gestion.
		/// </summary>
		public string UniteGestionProposee { get => _uniteGestionProposee; set => SetProperty(ref _uniteGestionProposee, value); }

		/// <summary>
		/// Enregistrement FamilleArticleLibelle.
		/// Libellé Famille article.
		/// </summary>
		public string FamilleArticleLibelle { get => _familleArticleLibelle; set => SetProperty(ref _familleArticleLibelle, value); }

		/// <summary>
		/// Enregistrement FamilleArticle.
		/// Famille article.
		/// </summary>
		public string FamilleArticle { get => _familleArticle; set => SetProperty(ref _familleArticle, value); }

		/// <summary>
		/// Enregistrement Note.
		/// Notes.
		/// </summary>
		public string Note { get => _note; set => SetProperty(ref _note, value); }

		/// <summary>
		/// Enregistrement Image.
		/// Image.
		/// </summary>
		public byte[] Image { get => _image; set => SetProperty(ref _image, value); }

		/// <summary>
		/// Enregistrement ImagePath.
		/// Nom de l'image.
		/// </summary>
		public string ImagePath { get => _imagePath; set => SetProperty(ref _imagePath, value); }

		/// <summary>
		/// Enregistrement RefFabricant.
		/// Référence fabricant.
		/// </summary>
		public string RefFabricant { get => _refFabricant; set => SetProperty(ref _refFabricant, value); }

		/// <summary>
		/// Enregistrement Vendu.
		/// Vendu.
		/// </summary>
		public bool Vendu { get => _vendu; set => SetProperty(ref _vendu, value); }

		/// <summary>
		/// Enregistrement Achete.
		/// Acheté.
		/// </summary>
		public bool Achete { get => _achete; set => SetProperty(ref _achete, value); }

		/// <summary>
		/// Enregistrement SuiviParLot.
		/// Gestion par lot ?.
		/// </summary>
		public bool SuiviParLot { get => _suiviParLot; set => SetProperty(ref _suiviParLot, value); }

		/// <summary>
		/// Enregistrement SitesUtilisateurs.
		/// Sites utilisateurs.
		/// </summary>
		public string SitesUtilisateurs { get => _sitesUtilisateurs; set => SetProperty(ref _sitesUtilisateurs, value); }

		/// <summary>
		/// Enregistrement Stocke.
		/// Stocké.
		/// </summary>
		public bool Stocke { get => _stocke; set => SetProperty(ref _stocke, value); }

		/// <summary>
		/// Enregistrement FabricantLibelle.
		/// Libellé Fabricant.
		/// </summary>
		public string FabricantLibelle { get => _fabricantLibelle; set => SetProperty(ref _fabricantLibelle, value); }

		/// <summary>
		/// Enregistrement Fabricant.
		/// Fabricant.
		/// </summary>
		public string Fabricant { get => _fabricant; set => SetProperty(ref _fabricant, value); }

		/// <summary>
		/// Enregistrement TypeArticleLibelle.
		/// Libellé Type Article.
		/// </summary>
		public string TypeArticleLibelle { get => _typeArticleLibelle; set => SetProperty(ref _typeArticleLibelle, value); }

		/// <summary>
		/// Enregistrement TypeArticle.
		/// Type Article.
		/// </summary>
		public string TypeArticle { get => _typeArticle; set => SetProperty(ref _typeArticle, value); }

		/// <summary>
		/// Enregistrement DateDerniereSynchro.
		/// Date synchro.
		/// </summary>
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }

		/// <summary>
		/// Enregistrement Libelle.
		/// Libellé.
		/// </summary>
		public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }

		/// <summary>
		/// Adds nothing to the base setup; all entity-to-property copying happens in BindToView.
		/// </summary>
		public override Task Init(dao.Article dao)
		{
			return base.Init(dao);
		}

		public override void BindToView()
		{
			// With no entity the call does nothing, and the properties keep their previous values.
			if (Entity != null)
			{
				Code = Entity.Code;
				Designation = Entity.Designation;
				// A missing related unit gives an empty label instead of null, while the id on the
				// next line is copied as-is; for example, a null UniteGestionProposee with id "U1"
				// gives label "" and id "U1".
				UniteGestionProposeeLibelle = Entity.UniteGestionProposee?.Libelle ?? "";
				UniteGestionProposee = Entity.UniteGestionProposeeId;
				FamilleArticleLibelle = Entity.FamilleArticle?.Libelle ?? "";
				FamilleArticle = Entity.FamilleArticleId;
				Note = Entity.Note;
				Image = Entity.Image;
				ImagePath = Entity.ImagePath;
				RefFabricant = Entity.RefFabricant;
				Vendu = Entity.Vendu;
				Achete = Entity.Achete;
				SuiviParLot = Entity.SuiviParLot;
				SitesUtilisateurs = Entity.SitesUtilisateurs;
				Stocke = Entity.Stocke;
				FabricantLibelle = Entity.Fabricant?.Libelle ?? "";
				Fabricant = Entity.FabricantId;
				TypeArticleLibelle = Entity.TypeArticle?.Libelle ?? "";
				TypeArticle = Entity.TypeArticleId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;
			}
		}

		public override void BindToEntity()
		{
			// With no entity nothing is written, and the view-model edits stay only in the
			// properties.
			if (Entity != null)
			{
				Entity.Code = Code;
				Entity.Designation = Designation;
				// The related object is rebuilt from the id string held in the property, not from
				// the label shown to the user.
				Entity.UniteGestionProposee = DomainObjectFactory.GetObject<UniteGestion>(UniteGestionProposee);
				Entity.FamilleArticle = DomainObjectFactory.GetObject<ElementPerspective>(FamilleArticle);
				Entity.Note = Note;
				Entity.Image = Image;
				Entity.ImagePath = ImagePath;
				Entity.RefFabricant = RefFabricant;
				Entity.Vendu = Vendu;
				Entity.Achete = Achete;
				Entity.SuiviParLot = SuiviParLot;
				Entity.SitesUtilisateurs = SitesUtilisateurs;
				Entity.Stocke = Stocke;
				// Fabricant is resolved as a dao.Etablissement, the same type the Activite view
				// model uses for its site.
				Entity.Fabricant = DomainObjectFactory.GetObject<dao.Etablissement>(Fabricant);
				Entity.TypeArticle = DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeArticle);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;
			}
		}

		/// <summary>
		/// Permet de verifier que les champs obligatoires sont bases sur la personnalisation
		/// </summary>
		/// <returns>Vrai si les champs obligatoires sont remplis</returns>
		public bool CheckMandatory()
		{
			// Checks run in a fixed order and return false at the first required field that is
			// empty, so a caller only learns that some field failed, not which one.
			if (Personnalisation.Code.Required && string.IsNullOrEmpty(Code))
				return false;
			if (Personnalisation.Designation.Required && string.IsNullOrEmpty(Designation))
				return false;
			if (Personnalisation.UniteGestionProposee.Required && string.IsNullOrEmpty(UniteGestionProposee))
				return false;
			if (Personnalisation.FamilleArticle.Required && string.IsNullOrEmpty(FamilleArticle))
				return false;
			// A string counts as filled when it is neither null nor "", so a value of only spaces
			// passes.
			if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
				return false;
			if (Personnalisation.ImagePath.Required && string.IsNullOrEmpty(ImagePath))
				return false;
			if (Personnalisation.RefFabricant.Required && string.IsNullOrEmpty(RefFabricant))
				return false;
			if (Personnalisation.SitesUtilisateurs.Required && string.IsNullOrEmpty(SitesUtilisateurs))
				return false;
			if (Personnalisation.Fabricant.Required && string.IsNullOrEmpty(Fabricant))
				return false;
			if (Personnalisation.TypeArticle.Required && string.IsNullOrEmpty(TypeArticle))
				return false;
			// The default DateTime (year 1) and any date in 1901 fail the test, while 1902-01-01
			// passes; the date is checked only when Personnalisation marks it required.
			if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901))
				return false;
			if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
				return false;
			// Reached only when every field that Personnalisation marks required holds a value.
			return true;
		}
	}
}
