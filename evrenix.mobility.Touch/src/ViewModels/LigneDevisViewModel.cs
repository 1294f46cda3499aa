/*
 * Mirrors a dao.LigneDevis entity as bindable properties for editing. Each reference on the entity
 * appears twice here: a ...Libelle string for display and a string id. Amounts, quantities,
 * ordering numbers and text are copied as they are. BindToView copies entity values into the
 * properties. BindToEntity copies them back and rebuilds each reference from its id through
 * dao.DomainObjectFactory.GetObject. CheckMandatory tests the edited values against the Required
 * flags in Personnalisation. Both bind methods do nothing while Entity is null, so Entity must be
 * set before either is useful.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
	public class LigneDevisViewModel : EntityViewModel<dao.LigneDevis>
	{

		/// <summary>
		/// Holds one Required flag per editable field. CheckMandatory consults it, so replacing
		/// this instance changes which fields must be filled.
		/// </summary>
		private PersonnalisationLigneDevis _personnalisation = new PersonnalisationLigneDevis();
		public PersonnalisationLigneDevis Personnalisation
		{
			get => _personnalisation;
			set => SetProperty(ref _personnalisation, value);
		}

		private string _designation;
		public string Designation
		{
			get => _designation;
			set => SetProperty(ref _designation, value);
		}

		/// <summary>
		/// Zero counts as unset for CheckMandatory, so a required NumeroOrdre or Niveau must be at
		/// least 1.
		/// </summary>
		private int _numeroOrdre;
		public int NumeroOrdre
		{
			get => _numeroOrdre;
			set => SetProperty(ref _numeroOrdre, value);
		}

		private int _niveau;
		public int Niveau
		{
			get => _niveau;
			set => SetProperty(ref _niveau, value);
		}

		/// <summary>
		/// Plain text copied both ways as it is. It differs from ImputationParc below, which holds
		/// the id of a dao.ElementParc reference.
		/// </summary>
		private string _codeImputationParc;
		public string CodeImputationParc
		{
			get => _codeImputationParc;
			set => SetProperty(ref _codeImputationParc, value);
		}

		/// <summary>
		/// BindToView fills this from the referenced object's Libelle, and BindToEntity ignores it.
		/// The same holds for every ...Libelle property in this class, so editing one changes
		/// nothing on the entity.
		/// </summary>
		private string _imputationParcLibelle;
		public string ImputationParcLibelle
		{
			get => _imputationParcLibelle;
			set => SetProperty(ref _imputationParcLibelle, value);
		}
		/// <summary>
		/// Id of the imputation reference. BindToEntity resolves it with
		/// GetObject&lt;dao.ElementParc&gt;.
		/// </summary>
		private string _imputationParc;
		public string ImputationParc
		{
			get => _imputationParc;
			set => SetProperty(ref _imputationParc, value);
		}

		private string _typeAchatVenteLibelle;
		public string TypeAchatVenteLibelle
		{
			get => _typeAchatVenteLibelle;
			set => SetProperty(ref _typeAchatVenteLibelle, value);
		}
		private string _typeAchatVente;
		public string TypeAchatVente
		{
			get => _typeAchatVente;
			set => SetProperty(ref _typeAchatVente, value);
		}

		private string _typeLigneLibelle;
		public string TypeLigneLibelle
		{
			get => _typeLigneLibelle;
			set => SetProperty(ref _typeLigneLibelle, value);
		}
		private string _typeLigne;
		public string TypeLigne
		{
			get => _typeLigne;
			set => SetProperty(ref _typeLigne, value);
		}

		/// <summary>
		/// Montant and MontantDevise are stored separately. Nothing in this class derives either
		/// one from PrixUnitaire, QuantiteAchatVente, Remise or TauxDevise, so any computation must
		/// set each property itself.
		/// </summary>
		private decimal _montant;
		public decimal Montant
		{
			get => _montant;
			set => SetProperty(ref _montant, value);
		}

		private decimal _montantDevise;
		public decimal MontantDevise
		{
			get => _montantDevise;
			set => SetProperty(ref _montantDevise, value);
		}

		private string _uniteAchatVenteLibelle;
		public string UniteAchatVenteLibelle
		{
			get => _uniteAchatVenteLibelle;
			set => SetProperty(ref _uniteAchatVenteLibelle, value);
		}
		private string _uniteAchatVente;
		public string UniteAchatVente
		{
			get => _uniteAchatVente;
			set => SetProperty(ref _uniteAchatVente, value);
		}

		private decimal _prixUnitaire;
		public decimal PrixUnitaire
		{
			get => _prixUnitaire;
			set => SetProperty(ref _prixUnitaire, value);
		}

		private decimal _prixUnitaireDevise;
		public decimal PrixUnitaireDevise
		{
			get => _prixUnitaireDevise;
			set => SetProperty(ref _prixUnitaireDevise, value);
		}

		/// <summary>
		/// A required quantity of 0 or below fails CheckMandatory, as do the other decimal fields
		/// under the same rule.
		/// </summary>
		private decimal _quantiteAchatVente;
		public decimal QuantiteAchatVente
		{
			get => _quantiteAchatVente;
			set => SetProperty(ref _quantiteAchatVente, value);
		}

		/// <summary>
		/// A required Remise must be strictly positive to pass CheckMandatory, so a required
		/// discount of exactly 0 is rejected.
		/// </summary>
		private decimal _remise;
		public decimal Remise
		{
			get => _remise;
			set => SetProperty(ref _remise, value);
		}

		private decimal _tauxDevise;
		public decimal TauxDevise
		{
			get => _tauxDevise;
			set => SetProperty(ref _tauxDevise, value);
		}

		private string _deviseLibelle;
		public string DeviseLibelle
		{
			get => _deviseLibelle;
			set => SetProperty(ref _deviseLibelle, value);
		}
		private string _devise;
		public string Devise
		{
			get => _devise;
			set => SetProperty(ref _devise, value);
		}

		private string _enteteLibelle;
		public string EnteteLibelle
		{
			get => _enteteLibelle;
			set => SetProperty(ref _enteteLibelle, value);
		}
		private string _entete;
		public string Entete
		{
			get => _entete;
			set => SetProperty(ref _entete, value);
		}

		private string _articleLibelle;
		public string ArticleLibelle
		{
			get => _articleLibelle;
			set => SetProperty(ref _articleLibelle, value);
		}
		private string _article;
		public string Article
		{
			get => _article;
			set => SetProperty(ref _article, value);
		}

		private string _contratLibelle;
		public string ContratLibelle
		{
			get => _contratLibelle;
			set => SetProperty(ref _contratLibelle, value);
		}
		private string _contrat;
		public string Contrat
		{
			get => _contrat;
			set => SetProperty(ref _contrat, value);
		}

		/// <summary>
		/// Treated like the other ints: a required Delai of 0 or less fails CheckMandatory.
		/// </summary>
		private int _delai;
		public int Delai
		{
			get => _delai;
			set => SetProperty(ref _delai, value);
		}

		private string _noteCalculPrix;
		public string NoteCalculPrix
		{
			get => _noteCalculPrix;
			set => SetProperty(ref _noteCalculPrix, value);
		}

		private string _statutLibelle;
		public string StatutLibelle
		{
			get => _statutLibelle;
			set => SetProperty(ref _statutLibelle, value);
		}
		private string _statut;
		public string Statut
		{
			get => _statut;
			set => SetProperty(ref _statut, value);
		}

		private string _sousStatutLibelle;
		public string SousStatutLibelle
		{
			get => _sousStatutLibelle;
			set => SetProperty(ref _sousStatutLibelle, value);
		}
		private string _sousStatut;
		public string SousStatut
		{
			get => _sousStatut;
			set => SetProperty(ref _sousStatut, value);
		}

		private string _mereLibelle;
		public string MereLibelle
		{
			get => _mereLibelle;
			set => SetProperty(ref _mereLibelle, value);
		}
		/// <summary>
		/// Id of a parent line. BindToEntity resolves it to another dao.LigneDevis.
		/// </summary>
		private string _mere;
		public string Mere
		{
			get => _mere;
			set => SetProperty(ref _mere, value);
		}

		/// <summary>
		/// Copied both ways unchanged. CheckMandatory treats any year up to 1901 as unset.
		/// </summary>
		private DateTime _dateDerniereSynchro;
		public DateTime DateDerniereSynchro
		{
			get => _dateDerniereSynchro;
			set => SetProperty(ref _dateDerniereSynchro, value);
		}

		private string _libelle;
		public string Libelle
		{
			get => _libelle;
			set => SetProperty(ref _libelle, value);
		}



		/// <summary>
		/// Only delegates to the base Init and adds no setup of its own.
		/// </summary>
		public override Task Init(dao.LigneDevis dao)
		{
			return base.Init(dao);
		}

		/// <summary>
		/// Copies scalars directly. For each reference, it takes the display text from the loaded
		/// object and the id from the matching ...Id property, not from the object.
		/// </summary>
		public override void BindToView()
		{
			if (Entity != null)
			{
				Designation = Entity.Designation;
				NumeroOrdre = Entity.NumeroOrdre;
				Niveau = Entity.Niveau;
				CodeImputationParc = Entity.CodeImputationParc;
				// The ?. and ?? pair gives an empty string when the reference object is null, so
				// bound text never shows null.
				ImputationParcLibelle = Entity.ImputationParc?.Libelle ?? "";
				ImputationParc = Entity.ImputationParcId;
				TypeAchatVenteLibelle = Entity.TypeAchatVente?.Libelle ?? "";
				TypeAchatVente = Entity.TypeAchatVenteId;
				TypeLigneLibelle = Entity.TypeLigne?.Libelle ?? "";
				TypeLigne = Entity.TypeLigneId;
				Montant = Entity.Montant;
				MontantDevise = Entity.MontantDevise;
				UniteAchatVenteLibelle = Entity.UniteAchatVente?.Libelle ?? "";
				UniteAchatVente = Entity.UniteAchatVenteId;
				PrixUnitaire = Entity.PrixUnitaire;
				PrixUnitaireDevise = Entity.PrixUnitaireDevise;
				QuantiteAchatVente = Entity.QuantiteAchatVente;
				Remise = Entity.Remise;
				TauxDevise = Entity.TauxDevise;
				DeviseLibelle = Entity.Devise?.Libelle ?? "";
				Devise = Entity.DeviseId;
				EnteteLibelle = Entity.Entete?.Libelle ?? "";
				Entete = Entity.EnteteId;
				ArticleLibelle = Entity.Article?.Libelle ?? "";
				Article = Entity.ArticleId;
				ContratLibelle = Entity.Contrat?.Libelle ?? "";
				Contrat = Entity.ContratId;
				Delai = Entity.Delai;
				NoteCalculPrix = Entity.NoteCalculPrix;
				StatutLibelle = Entity.Statut?.Libelle ?? "";
				Statut = Entity.StatutId;
				SousStatutLibelle = Entity.SousStatut?.Libelle ?? "";
				SousStatut = Entity.SousStatutId;
				MereLibelle = Entity.Mere?.Libelle ?? "";
				Mere = Entity.MereId;
				DateDerniereSynchro = Entity.DateDerniereSynchro;
				Libelle = Entity.Libelle;

			}
		}

		/// <summary>
		/// Writes every editable value back. The ...Libelle properties are not written, because the
		/// references are rebuilt from their ids.
		/// </summary>
		public override void BindToEntity()
		{
			if (Entity != null)
			{
				Entity.Designation = Designation;
				Entity.NumeroOrdre = NumeroOrdre;
				Entity.Niveau = Niveau;
				Entity.CodeImputationParc = CodeImputationParc;
				// Each reference is rebuilt from its id with GetObject, typed by the entity it
				// points at. TypeAchatVente and TypeLigne both resolve to dao.CodeLibelle.
				Entity.ImputationParc = dao.DomainObjectFactory.GetObject<dao.ElementParc>(ImputationParc);
				Entity.TypeAchatVente = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeAchatVente);
				Entity.TypeLigne = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(TypeLigne);
				Entity.Montant = Montant;
				Entity.MontantDevise = MontantDevise;
				Entity.UniteAchatVente = dao.DomainObjectFactory.GetObject<dao.UniteGestion>(UniteAchatVente);
				Entity.PrixUnitaire = PrixUnitaire;
				Entity.PrixUnitaireDevise = PrixUnitaireDevise;
				Entity.QuantiteAchatVente = QuantiteAchatVente;
				Entity.Remise = Remise;
				Entity.TauxDevise = TauxDevise;
				Entity.Devise = dao.DomainObjectFactory.GetObject<dao.Devise>(Devise);
				// Entete is resolved as a dao.Devis, not a type named after the property.
				Entity.Entete = dao.DomainObjectFactory.GetObject<dao.Devis>(Entete);
				Entity.Article = dao.DomainObjectFactory.GetObject<dao.Article>(Article);
				Entity.Contrat = dao.DomainObjectFactory.GetObject<dao.Contrat>(Contrat);
				Entity.Delai = Delai;
				Entity.NoteCalculPrix = NoteCalculPrix;
				Entity.Statut = dao.DomainObjectFactory.GetObject<dao.Statut>(Statut);
				Entity.SousStatut = dao.DomainObjectFactory.GetObject<dao.SousStatut>(SousStatut);
				// The parent line resolves to the same entity type as this one.
				Entity.Mere = dao.DomainObjectFactory.GetObject<dao.LigneDevis>(Mere);
				Entity.DateDerniereSynchro = DateDerniereSynchro;
				Entity.Libelle = Libelle;

			}
		}

		/// <summary>
		/// Walks the fields in declaration order and returns false at the first field whose
		/// Required flag is set and whose value counts as unset. Later fields are not examined once
		/// one fails.
		/// </summary>
		public bool CheckMandatory()
		{
			// Unset means a null or empty string, an int not above 0, a decimal at or below 0, or
			// a date whose year is not after 1901. For example, with Remise required, a Remise of
			// 0 fails. With Delai required, a Delai of -1 fails. A required DateDerniereSynchro
			// left at its default (year 1) fails.
			if (this.Personnalisation.Designation.Required && string.IsNullOrEmpty(this.Designation)) return false;
else if (this.Personnalisation.NumeroOrdre.Required && !(this.NumeroOrdre > 0)) return false;
else if (this.Personnalisation.Niveau.Required && !(this.Niveau > 0)) return false;
else if (this.Personnalisation.CodeImputationParc.Required && string.IsNullOrEmpty(this.CodeImputationParc)) return false;
else if (this.Personnalisation.ImputationParc.Required && string.IsNullOrEmpty(this.ImputationParc)) return false;
else if (this.Personnalisation.TypeAchatVente.Required && string.IsNullOrEmpty(this.TypeAchatVente)) return false;
else if (this.Personnalisation.TypeLigne.Required && string.IsNullOrEmpty(this.TypeLigne)) return false;
else if (this.Personnalisation.Montant.Required && this.Montant <= 0) return false;
else if (this.Personnalisation.MontantDevise.Required && this.MontantDevise <= 0) return false;
else if (this.Personnalisation.UniteAchatVente.Required && string.IsNullOrEmpty(this.UniteAchatVente)) return false;
else if (this.Personnalisation.PrixUnitaire.Required && this.PrixUnitaire <= 0) return false;
else if (this.Personnalisation.PrixUnitaireDevise.Required && this.PrixUnitaireDevise <= 0) return false;
else if (this.Personnalisation.QuantiteAchatVente.Required && this.QuantiteAchatVente <= 0) return false;
else if (this.Personnalisation.Remise.Required && this.Remise <= 0) return false;
else if (this.Personnalisation.TauxDevise.Required && this.TauxDevise <= 0) return false;
else if (this.Personnalisation.Devise.Required && string.IsNullOrEmpty(this.Devise)) return false;
else if (this.Personnalisation.Entete.Required && string.IsNullOrEmpty(this.Entete)) return false;
else if (this.Personnalisation.Article.Required && string.IsNullOrEmpty(this.Article)) return false;
else if (this.Personnalisation.Contrat.Required && string.IsNullOrEmpty(this.Contrat)) return false;
else if (this.Personnalisation.Delai.Required && !(this.Delai > 0)) return false;
else if (this.Personnalisation.NoteCalculPrix.Required && string.IsNullOrEmpty(this.NoteCalculPrix)) return false;
else if (this.Personnalisation.Statut.Required && string.IsNullOrEmpty(this.Statut)) return false;
else if (this.Personnalisation.SousStatut.Required && string.IsNullOrEmpty(this.SousStatut)) return false;
else if (this.Personnalisation.Mere.Required && string.IsNullOrEmpty(this.Mere)) return false;
else if (this.Personnalisation.DateDerniereSynchro.Required && !(this.DateDerniereSynchro.Year > 1901)) return false;
else if (this.Personnalisation.Libelle.Required && string.IsNullOrEmpty(this.Libelle)) return false;
			// Reached only when every required field passed, which includes the case where no
			// field is required.
			return true;
		}


	} // class
} // namespace
