/*
 * Holds one request line that ties an article and a store (Magasin) to a status and to optional
 * person, intervention and establishment charges, with a wanted date and quantities. Each related
 * object is kept as an id plus a cached object, fetched through DomainObjectFactory on first read.
 * Setters keep the id and the object in step, record the id in ModifiedProperty and raise change
 * notifications. Load copies raw fields from a ModelDemandeSortieMagasin and then calls AfterLoad,
 * which replaces the label with the article's label. The class also serves as an ILigneAchatVente
 * by mapping that interface's date and quantity onto its own fields.
 */
using System;
using data;


namespace dao {

	public class DemandeSortieMagasin : DomainObject, dao.ILigneAchatVente {
		private string _statutId;
		private Statut _statut;
		private string _imputationPersonneId;
		private Personne _imputationPersonne;
		private string _imputationInterventionId;
		private Intervention _imputationIntervention;
		private string _imputationEtablissementId;
		private Etablissement _imputationEtablissement;
		private string _articleId;
		private Article _article;
		private string _magasinId;
		private Magasin _magasin;
		private DateTime _dateSouhaitee;
		private Decimal _quantiteDemande;
		private Decimal _quantiteServieTotale;
		private string _note;
		private string _casier;
		private string _refExterne;
		private DateTime _dateTransfert;


		/// <summary>
		/// Load never fills this, so it stays null until outside code assigns it.
		/// </summary>
		public RelQteArticleMagasin Stock { get; set; }
		#region ILigneAchatVente
		/// <summary>
		/// Always returns the DEMANDESORTIEMAGASIN constant; assigned values are dropped, so every
		/// instance reports the same kind.
		/// </summary>
		public string Besoin {
			get => DEMANDESORTIEMAGASIN;
			set {}
		}

		/// <summary>
		/// Alias of DateSouhaitee; writes pass through its SetValue, so they are tracked like a
		/// direct assignment.
		/// </summary>
		public DateTime DateAchatVente { 
			get => DateSouhaitee;
			set { DateSouhaitee = value; }
		}

		/// <summary>
		/// Montant, PrixUnitaire, ReferenceFournisseur, Remise and UniteAchatVente are plain
		/// auto-properties that Load does not copy, so a loaded instance has their default values.
		/// </summary>
		public decimal Montant { get; set; }
		public Decimal PrixUnitaire { get; set; }
		/// <summary>
		/// Alias of QuantiteDemande; setting 5 here makes QuantiteDemande 5.
		/// </summary>
		public decimal QuantiteAchatVente {
			get => QuantiteDemande;
			set { QuantiteDemande = value; }
		}
		public string ReferenceFournisseur { get; set; }
		public Decimal Remise { get; set; }

		public UniteGestion UniteAchatVente { get; set; }
		#endregion ILigneAchatVente

		/// <summary>
		/// The base runs first; for a save, the operation type is then overwritten, while a delete
		/// keeps whatever the base set.
		/// </summary>
		internal override void PrepareState(ref data.ModificationState state) {
			base.PrepareState(ref state);
			if(!ToDelete) {
				state.OperationType = "achatWeb.enregistrerDSM";
			}
		}


		/// <summary>
		/// Reading Article may trigger a factory fetch; with no article id the label becomes null,
		/// replacing the label that Load copied from the model.
		/// </summary>
		public override void AfterLoad(ModelBase model) {
			base.AfterLoad(model);
			_libelle = Article?.Libelle;
		}


		#region constructors
		/// <summary>
		/// Passes an empty id to the base rather than null.
		/// </summary>
		public DemandeSortieMagasin() : this("") { }
		public DemandeSortieMagasin(string id) : base(id) { }
		public DemandeSortieMagasin(ModelBase model) : base(model) { }
		#endregion
		#region properties
		public string StatutId {
			get => _statutId;
		}
		/// <summary>
		/// Fetched only when the cache is empty and an id exists, so a null id always yields null
		/// without calling the factory.
		/// </summary>
		public Statut Statut {
			get {
				if(_statut == null && _statutId != null) {
					_statut = (Statut)DomainObjectFactory.GetObject(Statut.STATUT, _statutId);
				}
				return _statut;
			}
			set {
				// Comparing against the property, not the field, first resolves any pending lazy
				// load, so assigning the object already referenced by the id changes nothing.
				if(value != Statut) {
					if(value != null) {
						// ModifiedProperty is keyed by the id property name and receives the
						// unique id, so the pending change is stored as an id, not as the object.
						_statutId = value.GetUniqueId();
						this.ModifiedProperty["StatutId"] = value.GetUniqueId();
						OnPropertyChange("StatutId", value.GetUniqueId());
						SetValue(ref _statut, value, Statut.STATUT);
					} else {
						// Clearing sets both the id and the cached object to null, so the getter
						// will not fetch it again.
						_statutId = null;
						this.ModifiedProperty["StatutId"] = null;
						OnPropertyChange(Statut.STATUT, null);
						SetValue(ref _statut, value, Statut.STATUT);
					}
				}
			}
		}
		public string ImputationPersonneId {
			get => _imputationPersonneId;
		}
		/// <summary>
		/// Same lazy fetch and id/object sync as Statut, using ImputationPersonneId.
		/// </summary>
		public Personne ImputationPersonne {
			get {
				if(_imputationPersonne == null && _imputationPersonneId != null) {
					_imputationPersonne = (Personne)DomainObjectFactory.GetObject(Personne.PERSONNE, _imputationPersonneId);
				}
				return _imputationPersonne;
			}
			set {
				if(value != ImputationPersonne) {
					if(value != null) {
						_imputationPersonneId = value.GetUniqueId();
						this.ModifiedProperty["ImputationPersonneId"] = value.GetUniqueId();
						OnPropertyChange("ImputationPersonneId", value.GetUniqueId());
						SetValue(ref _imputationPersonne, value, "ImputationPersonne");
					} else {
						_imputationPersonneId = null;
						this.ModifiedProperty["ImputationPersonneId"] = null;
						OnPropertyChange("ImputationPersonne", null);
						SetValue(ref _imputationPersonne, value, "ImputationPersonne");
					}
				}
			}
		}
		public string ImputationInterventionId {
			get => _imputationInterventionId;
		}
		/// <summary>
		/// Same pattern as Statut, using ImputationInterventionId.
		/// </summary>
		public Intervention ImputationIntervention {
			get {
				if(_imputationIntervention == null && _imputationInterventionId != null) {
					_imputationIntervention = (Intervention)DomainObjectFactory.GetObject(Intervention.INTERVENTION, _imputationInterventionId);
				}
				return _imputationIntervention;
			}
			set {
				if(value != ImputationIntervention) {
					if(value != null) {
						_imputationInterventionId = value.GetUniqueId();
						this.ModifiedProperty["ImputationInterventionId"] = value.GetUniqueId();
						OnPropertyChange("ImputationInterventionId", value.GetUniqueId());
						SetValue(ref _imputationIntervention, value, "ImputationIntervention");
					} else {
						_imputationInterventionId = null;
						this.ModifiedProperty["ImputationInterventionId"] = null;
						OnPropertyChange("ImputationIntervention", null);
						SetValue(ref _imputationIntervention, value, "ImputationIntervention");
					}
				}
			}
		}
		public string ImputationEtablissementId {
			get => _imputationEtablissementId;
		}
		/// <summary>
		/// Same pattern as Statut, using ImputationEtablissementId.
		/// </summary>
		public Etablissement ImputationEtablissement {
			get {
				if(_imputationEtablissement == null && _imputationEtablissementId != null) {
					_imputationEtablissement = (Etablissement)DomainObjectFactory.GetObject(Etablissement.ETABLISSEMENT, _imputationEtablissementId);
				}
				return _imputationEtablissement;
			}
			set {
				if(value != ImputationEtablissement) {
					if(value != null) {
						_imputationEtablissementId = value.GetUniqueId();
						this.ModifiedProperty["ImputationEtablissementId"] = value.GetUniqueId();
						OnPropertyChange("ImputationEtablissementId", value.GetUniqueId());
						SetValue(ref _imputationEtablissement, value, "ImputationEtablissement");
					} else {
						_imputationEtablissementId = null;
						this.ModifiedProperty["ImputationEtablissementId"] = null;
						OnPropertyChange("ImputationEtablissement", null);
						SetValue(ref _imputationEtablissement, value, "ImputationEtablissement");
					}
				}
			}
		}
		public string ArticleId {
			get => _articleId;
		}
		/// <summary>
		/// Same pattern as Statut; this article also supplies the label in AfterLoad.
		/// </summary>
		public Article Article {
			get {
				if(_article == null && _articleId != null) {
					_article = (Article)DomainObjectFactory.GetObject(Article.ARTICLE, _articleId);
				}
				return _article;
			}
			set {
				if(value != Article) {
					if(value != null) {
						_articleId = value.GetUniqueId();
						this.ModifiedProperty["ArticleId"] = value.GetUniqueId();
						OnPropertyChange("ArticleId", value.GetUniqueId());
						SetValue(ref _article, value, Article.ARTICLE);
					} else {
						_articleId = null;
						this.ModifiedProperty["ArticleId"] = null;
						OnPropertyChange(Article.ARTICLE, null);
						SetValue(ref _article, value, Article.ARTICLE);
					}
				}
			}
		}
		public string MagasinId {
			get => _magasinId;
		}
		/// <summary>
		/// Same pattern as Statut, using MagasinId.
		/// </summary>
		public Magasin Magasin {
			get {
				if(_magasin == null && _magasinId != null) {
					_magasin = (Magasin)DomainObjectFactory.GetObject(Magasin.MAGASIN, _magasinId);
				}
				return _magasin;
			}
			set {
				if(value != Magasin) {
					if(value != null) {
						_magasinId = value.GetUniqueId();
						this.ModifiedProperty["MagasinId"] = value.GetUniqueId();
						OnPropertyChange("MagasinId", value.GetUniqueId());
						SetValue(ref _magasin, value, Magasin.MAGASIN);
					} else {
						_magasinId = null;
						this.ModifiedProperty["MagasinId"] = null;
						OnPropertyChange(Magasin.MAGASIN, null);
						SetValue(ref _magasin, value, Magasin.MAGASIN);
					}
				}
			}
		}
		/// <summary>
		/// Also reached through DateAchatVente.
		/// </summary>
		public DateTime DateSouhaitee {
			get => _dateSouhaitee;
			set { SetValue(ref _dateSouhaitee, value, "DateSouhaitee" ); }
		}
		/// <summary>
		/// Also reached through QuantiteAchatVente.
		/// </summary>
		public Decimal QuantiteDemande {
			get => _quantiteDemande;
			set { SetValue(ref _quantiteDemande, value, "QuantiteDemande" ); }
		}
		/// <summary>
		/// Stored independently of QuantiteDemande; nothing here relates the two values.
		/// </summary>
		public Decimal QuantiteServieTotale {
			get => _quantiteServieTotale;
			set { SetValue(ref _quantiteServieTotale, value, "QuantiteServieTotale" ); }
		}
		public string Note {
			get => _note;
			set { SetValue(ref _note, value, "Note" ); }
		}
		public string Casier {
			get => _casier;
			set { SetValue(ref _casier, value, "Casier" ); }
		}
		public string RefExterne {
			get => _refExterne;
			set { SetValue(ref _refExterne, value, "RefExterne" ); }
		}
		public DateTime DateTransfert {
			get => _dateTransfert;
			set { SetValue(ref _dateTransfert, value, "DateTransfert" ); }
		}
		#endregion properties
		/// <summary>
		/// The cast throws InvalidCastException if the model is not a ModelDemandeSortieMagasin.
		/// </summary>
		public override void Load(ModelBase modelBase) {
			base.Load(modelBase);
			data.ModelDemandeSortieMagasin model = (data.ModelDemandeSortieMagasin)modelBase;
			// Fields are written directly, bypassing SetValue, so loading records no
			// ModifiedProperty entries and raises no notifications; only ids are copied, and
			// related objects are fetched later on first read.
			_statutId = model.StatutId;
			_imputationPersonneId = model.ImputationPersonneId;
			_imputationInterventionId = model.ImputationInterventionId;
			_imputationEtablissementId = model.ImputationEtablissementId;
			_articleId = model.ArticleId;
			_magasinId = model.MagasinId;
			_dateSouhaitee = model.DateSouhaitee;
			_quantiteDemande = model.QuantiteDemande;
			_quantiteServieTotale = model.QuantiteServieTotale;
			_note = model.Note;
			_casier = model.Casier;
			_refExterne = model.RefExterne;
			_dateTransfert = model.DateTransfert;
			// The shared base fields are also assigned here straight from the model.
			_dateCreation = model.DateCreation;
			_dateModif = model.DateModif;
			_dateDerniereSynchro = model.DateDerniereSynchro;
			_id = model.Id;
			_libelle = model.Libelle;
			_userModifId = model.UserModifId;
			_userCreationId = model.UserCreationId;
			_actif = model.Actif;
			_uniqueId = model.UniqueId;
			// Must stay last, because AfterLoad resolves Article from the _articleId set above and
			// overwrites the _libelle copied earlier.
			AfterLoad(model);
		}
	}
}
