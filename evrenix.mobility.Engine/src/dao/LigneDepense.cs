/*
 * Holds one expense line as a domain object: scalar columns plus twenty-two id-backed references
 * to other domain objects, each kept as an id that Load copies from a ModelLigneDepense and an
 * instance fetched lazily from DomainObjectFactory on first read. Setters go through SetValue and,
 * for references, also record the change in ModifiedProperty and raise OnPropertyChange. A second
 * layer adapts the line to ILigneAchatVente: QuantiteAchatVente is read as a duration in decimal
 * hours, and DateAchatVente, DureeAchatVente and DateAchatVenteFin are kept consistent through the
 * finInitialise flag. BeforeSave may update and save the imputed intervention when the line turns
 * realised, PrepareState picks the operations sent with the save from the movement type, and
 * CompareTo orders lines by person, then start time, then address.
 */
using System;
using tools;
using static data.Referentiel;
using core;
using evrenix.mobility.Engine;


using Cultures = evrenix.mobility.Engine.Cultures;

namespace dao
{	
	//classe objet métier LigneDepense


	public class LigneDepense : DomainObject, ILigneAchatVente
	{
		//Constructeurs
		public LigneDepense() : this("")
		{
			// The string constructor has already run with an empty id. The flag is false here, so
			// until DateAchatVenteFin is assigned, a duration change keeps the start and moves the
			// end.
			finInitialise = false;
		}
		/// <summary>
		/// Set to true by the DateAchatVenteFin setter and never reset in this class. While false,
		/// assigning DureeAchatVente keeps DateAchatVente and moves the end. Once true, it keeps
		/// the end and moves DateAchatVente back.
		/// </summary>
		private bool finInitialise = false;

		/// <summary>
		/// Creates a line with the given id. References stay unresolved until they are assigned or
		/// loaded.
		/// </summary>
		public LigneDepense(string id) : base(id)
		{
			
		}

		public LigneDepense(data.ModelBase model) : base(model)
		{

		}
		#region Attributs

		string _numero;
		/// <summary>
		/// Each reference below is held as an id plus a cached instance. Load fills only the id,
		/// and the property getter resolves the instance from DomainObjectFactory on first read.
		/// </summary>
		string _tauxHoraireId;
		TauxHoraire _tauxHoraire;
		DateTime _dateAchatVente;
		/// <summary>
		/// Read by DureeAchatVente as a duration in decimal hours, so 1.5 means 1 h 30 min. Load
		/// copies it unchanged from the model.
		/// </summary>
		decimal _quantiteAchatVente;
		decimal _quantiteReintegree;
		decimal _montant;
		decimal _prixUnitaire;
		decimal _remise;
		bool _realise;
		bool _regularisee;
		bool _figeeDate;
		bool _figeePersonne;
		string _imputationPersonneId;
		Personne _imputationPersonne;
		string _ressourceId;
		Ressource _ressource;
		string _imputationInterventionId;
		Intervention _imputationIntervention;
		string _imputationActiviteId;
		Activite _imputationActivite;
		string _imputationParcId;
		ElementParc _imputationParc;
		string _elementPayeId;
		ElementPaye _elementPaye;
		string _sousLigneDepenseId;
		SousLigneDepense _sousLigneDepense;
		string _imputationAdresseItvId;
		Etablissement _imputationAdresseItv;
		string _imputationSocieteId;
		Etablissement _imputationSociete;
		string _imputationEtablissementId;
		Etablissement _imputationEtablissement;
		string _imputationClientId;
		Etablissement _imputationClient;
		string _typeMouvementId;
		CodeLibelle _typeMouvement;
		string _sensStockId;
		CodeLibelle _sensStock;
		string _typeAchatVenteId;
		CodeLibelle _typeAchatVente;
		string _etatId;
		EtatPointage _etat;
		string _imputationSectionBudgetaireId;
		SectionBudgetaire _imputationSectionBudgetaire;
		string _articleId;
		Article _article;
		string _magasinId;
		Magasin _magasin;
		string _uniteAchatVenteId;
		UniteGestion _uniteAchatVente;
		string _dSMId;
		DemandeSortieMagasin _dSM;
		string _lotId;
		Lot _lot;
		string _refExterne;
		DateTime _dateTransfert;
		bool _versCalendrierExterne;
		#endregion
		//propriétés
		//publiques
		public string Numero
		{
			get
			{
				return _numero;
			}
			set
			{
                // Scalar columns all follow this pattern: SetValue gets the field by reference and
                // the name under which the change is keyed.
                SetValue<string>(ref _numero, value, "Numero");
			}
		}

		public string TauxHoraireId
		{
			get
			{
				return _tauxHoraireId;
			}
		}
		public TauxHoraire TauxHoraire
		{
			get
			{
				// The factory is asked only when nothing is cached and an id is known. If it
				// returns null, the cache stays empty and the next read asks again. With a null id
				// the result is null without any lookup.
				if (_tauxHoraire == null && _tauxHoraireId != null)
				{
					_tauxHoraire = (TauxHoraire)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.TAUXHORAIRE, _tauxHoraireId);
				}
				return _tauxHoraire;
			}
			set
			{
				// The comparison goes through the getter, so it may fetch the current instance
				// first. Assigning the object already held does nothing at all.
				if (value != this.TauxHoraire)
				{
					if (value != null)
					{
						// The id, the ModifiedProperty entry keyed TauxHoraireId and the
						// notification are updated before SetValue stores the instance, so both
						// halves of the reference change together.
						_tauxHoraireId = value.GetUniqueId();
						this.ModifiedProperty["TauxHoraireId"] = (object)value.GetUniqueId();
						OnPropertyChange("TauxHoraireId", value.GetUniqueId());
						this.SetValue<TauxHoraire>(ref _tauxHoraire, value, ZenriVan.Data.ShapeType.TAUXHORAIRE);
					}
					else
					{
						// Clearing sets the id and its ModifiedProperty entry to null. The
						// notification here is raised under the shape-type key, not under
						// TauxHoraireId.
						_tauxHoraireId = null;
						this.ModifiedProperty["TauxHoraireId"] = (object)null;
						OnPropertyChange(ZenriVan.Data.ShapeType.TAUXHORAIRE, null);
						this.SetValue<TauxHoraire>(ref _tauxHoraire, value, ZenriVan.Data.ShapeType.TAUXHORAIRE);
					}
				}
			}
		}

		public DateTime DateAchatVente
		{
			get
			{
				return _dateAchatVente;
			}
			set
			{
                SetValue<DateTime>(ref _dateAchatVente, value, "DateAchatVente");
			}
		}

		public decimal QuantiteAchatVente
		{
			get
			{
				return _quantiteAchatVente;
			}
			set
			{
                SetValue<decimal>(ref _quantiteAchatVente, value, "QuantiteAchatVente");
			}
		}

		public decimal QuantiteReintegree
		{
			get
			{
				return _quantiteReintegree;
			}
			set
			{
                SetValue<decimal>(ref _quantiteReintegree, value, "QuantiteReintegree");
			}
		}

		public decimal Montant
		{
			get
			{
				return _montant;
			}
			set
			{
                SetValue<decimal>(ref _montant, value, "Montant");
			}
		}

		public decimal PrixUnitaire
		{
			get
			{
				return _prixUnitaire;
			}
			set
			{
                SetValue<decimal>(ref _prixUnitaire, value, "PrixUnitaire");
			}
		}

		public decimal Remise
		{
			get
			{
				return _remise;
			}
			set
			{
                SetValue<decimal>(ref _remise, value, "Remise");
			}
		}

		public bool Realise
		{
			get
			{
				return _realise;
			}
			set
			{
                SetValue<bool>(ref _realise, value, "Realise");
			}
		}

		public bool Regularisee
		{
			get
			{
				return _regularisee;
			}
			set
			{
                SetValue<bool>(ref _regularisee, value, "Regularisee");
			}
		}

		public bool FigeeDate
		{
			get
			{
				return _figeeDate;
			}
			set
			{
                SetValue<bool>(ref _figeeDate, value, "FigeeDate");
			}
		}

		public bool FigeePersonne
		{
			get
			{
				return _figeePersonne;
			}
			set
			{
                SetValue<bool>(ref _figeePersonne, value, "FigeePersonne");
			}
		}

		public string ImputationPersonneId
		{
			get
			{
				return _imputationPersonneId;
			}
		}
		public Personne ImputationPersonne
		{
			get
			{
				if (_imputationPersonne == null && _imputationPersonneId != null)
				{
					_imputationPersonne = (Personne)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.PERSONNE, _imputationPersonneId);
				}
				return _imputationPersonne;
			}
			set
			{
				// Same steps as TauxHoraire, except that SetValue and the clearing notification
				// use the property name ImputationPersonne. The assignment notification uses
				// ImputationPersonneId.
				if (value != ImputationPersonne)
				{
					if (value != null)
					{
						_imputationPersonneId = value.GetUniqueId();
						this.ModifiedProperty["ImputationPersonneId"] = (object)value.GetUniqueId();
						OnPropertyChange("ImputationPersonneId", value.GetUniqueId());
						this.SetValue<Personne>(ref _imputationPersonne, value, "ImputationPersonne");
					}
					else
					{
						_imputationPersonneId = null;
						this.ModifiedProperty["ImputationPersonneId"] = (object)null;
						OnPropertyChange("ImputationPersonne", null);
						this.SetValue<Personne>(ref _imputationPersonne, value, "ImputationPersonne");
					}
				}
			}
		}

		public string RessourceId
		{
			get
			{
				return _ressourceId;
			}
		}
		public Ressource Ressource
		{
			get
			{
				if (_ressource == null && _ressourceId != null)
				{
					_ressource = (Ressource)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.RESSOURCE, _ressourceId);
				}
				return _ressource;
			}
			set
			{
				if (value != this.Ressource)
				{
					if (value != null)
					{
						_ressourceId = value.GetUniqueId();
						this.ModifiedProperty["RessourceId"] = (object)value.GetUniqueId();
						OnPropertyChange("RessourceId", value.GetUniqueId());
						this.SetValue<Ressource>(ref _ressource, value, ZenriVan.Data.ShapeType.RESSOURCE);
					}
					else
					{
						_ressourceId = null;
						this.ModifiedProperty["RessourceId"] = (object)null;
						OnPropertyChange(ZenriVan.Data.ShapeType.RESSOURCE, null);
						this.SetValue<Ressource>(ref _ressource, value, ZenriVan.Data.ShapeType.RESSOURCE);
					}
				}
			}
		}

		public string ImputationInterventionId
		{
			get
			{
				return _imputationInterventionId;
			}
		}
		public Intervention ImputationIntervention
		{
			get
			{
				if (_imputationIntervention == null && _imputationInterventionId != null)
				{
					_imputationIntervention = (Intervention)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.INTERVENTION, _imputationInterventionId);
				}
				return _imputationIntervention;
			}
			set
			{
				// BeforeSave reads this reference to decide whether the intervention's status must
				// change when the line turns realised.
				if (value != ImputationIntervention)
				{
					if (value != null)
					{
						_imputationInterventionId = value.GetUniqueId();
						this.ModifiedProperty["ImputationInterventionId"] = (object)value.GetUniqueId();
						OnPropertyChange("ImputationInterventionId", value.GetUniqueId());
						this.SetValue<Intervention>(ref _imputationIntervention, value, "ImputationIntervention");
					}
					else
					{
						_imputationInterventionId = null;
						this.ModifiedProperty["ImputationInterventionId"] = (object)null;
						OnPropertyChange("ImputationIntervention", null);
						this.SetValue<Intervention>(ref _imputationIntervention, value, "ImputationIntervention");
					}
				}
			}
		}

		public string ImputationActiviteId
		{
			get
			{
				return _imputationActiviteId;
			}
		}
		public Activite ImputationActivite
		{
			get
			{
				if (_imputationActivite == null && _imputationActiviteId != null)
				{
					_imputationActivite = (Activite)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ACTIVITE, _imputationActiviteId);
				}
				return _imputationActivite;
			}
			set
			{
				if (value != ImputationActivite)
				{
					if (value != null)
					{
						_imputationActiviteId = value.GetUniqueId();
						this.ModifiedProperty["ImputationActiviteId"] = (object)value.GetUniqueId();
						OnPropertyChange("ImputationActiviteId", value.GetUniqueId());
						this.SetValue<Activite>(ref _imputationActivite, value, "ImputationActivite");
					}
					else
					{
						_imputationActiviteId = null;
						this.ModifiedProperty["ImputationActiviteId"] = (object)null;
						OnPropertyChange("ImputationActivite", null);
						this.SetValue<Activite>(ref _imputationActivite, value, "ImputationActivite");
					}
				}
			}
		}

		public string ImputationParcId
		{
			get
			{
				return _imputationParcId;
			}
		}
		public ElementParc ImputationParc
		{
			get
			{
				if (_imputationParc == null && _imputationParcId != null)
				{
					_imputationParc = (ElementParc)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ELEMENTPARC, _imputationParcId);
				}
				return _imputationParc;
			}
			set
			{
				if (value != ImputationParc)
				{
					if (value != null)
					{
						_imputationParcId = value.GetUniqueId();
						this.ModifiedProperty["ImputationParcId"] = (object)value.GetUniqueId();
						OnPropertyChange("ImputationParcId", value.GetUniqueId());
						this.SetValue<ElementParc>(ref _imputationParc, value, "ImputationParc");
					}
					else
					{
						_imputationParcId = null;
						this.ModifiedProperty["ImputationParcId"] = (object)null;
						OnPropertyChange("ImputationParc", null);
						this.SetValue<ElementParc>(ref _imputationParc, value, "ImputationParc");
					}
				}
			}
		}

		public string ElementPayeId
		{
			get
			{
				return _elementPayeId;
			}
		}
		public ElementPaye ElementPaye
		{
			get
			{
				if (_elementPaye == null && _elementPayeId != null)
				{
					_elementPaye = (ElementPaye)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ELEMENTPAYE, _elementPayeId);
				}
				return _elementPaye;
			}
			set
			{
				if (value != this.ElementPaye)
				{
					if (value != null)
					{
						_elementPayeId = value.GetUniqueId();
						this.ModifiedProperty["ElementPayeId"] = (object)value.GetUniqueId();
						OnPropertyChange("ElementPayeId", value.GetUniqueId());
						this.SetValue<ElementPaye>(ref _elementPaye, value, ZenriVan.Data.ShapeType.ELEMENTPAYE);
					}
					else
					{
						_elementPayeId = null;
						this.ModifiedProperty["ElementPayeId"] = (object)null;
						OnPropertyChange(ZenriVan.Data.ShapeType.ELEMENTPAYE, null);
						this.SetValue<ElementPaye>(ref _elementPaye, value, ZenriVan.Data.ShapeType.ELEMENTPAYE);
					}
				}
			}
		}

		public string SousLigneDepenseId
		{
			get
			{
				return _sousLigneDepenseId;
			}
		}
		public SousLigneDepense SousLigneDepense
		{
			get
			{
				if (_sousLigneDepense == null && _sousLigneDepenseId != null)
				{
					_sousLigneDepense = (SousLigneDepense)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.SOUSLIGNEDEPENSE, _sousLigneDepenseId);
				}
				return _sousLigneDepense;
			}
			set
			{
				if (value != this.SousLigneDepense)
				{
					if (value != null)
					{
						_sousLigneDepenseId = value.GetUniqueId();
						// Unlike the other references, the change is recorded under
						// SousLigneDepenseDB and holds the whole ModelSousLigneDepense of the
						// value rather than its id. Load reads the id back from that same member.
						// The value's Model must be a ModelSousLigneDepense or the cast throws.
						this.ModifiedProperty["SousLigneDepenseDB"] = (object)(data.ModelSousLigneDepense)value.Model;
						OnPropertyChange("SousLigneDepenseDB", value.GetUniqueId());
						this.SetValue<SousLigneDepense>(ref _sousLigneDepense, value, ZenriVan.Data.ShapeType.SOUSLIGNEDEPENSE);
					}
					else
					{
						_sousLigneDepenseId = null;
						this.ModifiedProperty["SousLigneDepenseDB"] = (object)null;
						OnPropertyChange(ZenriVan.Data.ShapeType.SOUSLIGNEDEPENSE, null);
						this.SetValue<SousLigneDepense>(ref _sousLigneDepense, value, ZenriVan.Data.ShapeType.SOUSLIGNEDEPENSE);
					}
				}
			}
		}

		public string ImputationAdresseItvId
		{
			get
			{
				return _imputationAdresseItvId;
			}
		}
		public Etablissement ImputationAdresseItv
		{
			get
			{
				if (_imputationAdresseItv == null && _imputationAdresseItvId != null)
				{
					// The intervention address, company, establishment and client all resolve as
					// Etablissement under the same ETABLISSEMENT shape type. Only the id each one
					// holds tells them apart.
					_imputationAdresseItv = (Etablissement)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETABLISSEMENT, _imputationAdresseItvId);
				}
				return _imputationAdresseItv;
			}
			set
			{
				if (value != ImputationAdresseItv)
				{
					if (value != null)
					{
						_imputationAdresseItvId = value.GetUniqueId();
						this.ModifiedProperty["ImputationAdresseItvId"] = (object)value.GetUniqueId();
						OnPropertyChange("ImputationAdresseItvId", value.GetUniqueId());
						this.SetValue<Etablissement>(ref _imputationAdresseItv, value, "ImputationAdresseItv");
					}
					else
					{
						_imputationAdresseItvId = null;
						this.ModifiedProperty["ImputationAdresseItvId"] = (object)null;
						OnPropertyChange("ImputationAdresseItv", null);
						this.SetValue<Etablissement>(ref _imputationAdresseItv, value, "ImputationAdresseItv");
					}
				}
			}
		}

		public string ImputationSocieteId
		{
			get
			{
				return _imputationSocieteId;
			}
		}
		public Etablissement ImputationSociete
		{
			get
			{
				if (_imputationSociete == null && _imputationSocieteId != null)
				{
					_imputationSociete = (Etablissement)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETABLISSEMENT, _imputationSocieteId);
				}
				return _imputationSociete;
			}
			set
			{
				if (value != ImputationSociete)
				{
					if (value != null)
					{
						_imputationSocieteId = value.GetUniqueId();
						this.ModifiedProperty["ImputationSocieteId"] = (object)value.GetUniqueId();
						OnPropertyChange("ImputationSocieteId", value.GetUniqueId());
						this.SetValue<Etablissement>(ref _imputationSociete, value, "ImputationSociete");
					}
					else
					{
						_imputationSocieteId = null;
						this.ModifiedProperty["ImputationSocieteId"] = (object)null;
						OnPropertyChange("ImputationSociete", null);
						this.SetValue<Etablissement>(ref _imputationSociete, value, "ImputationSociete");
					}
				}
			}
		}

		public string ImputationEtablissementId
		{
			get
			{
				return _imputationEtablissementId;
			}
		}
		public Etablissement ImputationEtablissement
		{
			get
			{
				if (_imputationEtablissement == null && _imputationEtablissementId != null)
				{
					_imputationEtablissement = (Etablissement)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETABLISSEMENT, _imputationEtablissementId);
				}
				return _imputationEtablissement;
			}
			set
			{
				if (value != ImputationEtablissement)
				{
					if (value != null)
					{
						_imputationEtablissementId = value.GetUniqueId();
						this.ModifiedProperty["ImputationEtablissementId"] = (object)value.GetUniqueId();
						OnPropertyChange("ImputationEtablissementId", value.GetUniqueId());
						this.SetValue<Etablissement>(ref _imputationEtablissement, value, "ImputationEtablissement");
					}
					else
					{
						_imputationEtablissementId = null;
						this.ModifiedProperty["ImputationEtablissementId"] = (object)null;
						OnPropertyChange("ImputationEtablissement", null);
						this.SetValue<Etablissement>(ref _imputationEtablissement, value, "ImputationEtablissement");
					}
				}
			}
		}

		public string ImputationClientId
		{
			get
			{
				return _imputationClientId;
			}
		}
		public Etablissement ImputationClient
		{
			get
			{
				if (_imputationClient == null && _imputationClientId != null)
				{
					_imputationClient = (Etablissement)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETABLISSEMENT, _imputationClientId);
				}
				return _imputationClient;
			}
			set
			{
				if (value != ImputationClient)
				{
					if (value != null)
					{
						_imputationClientId = value.GetUniqueId();
						this.ModifiedProperty["ImputationClientId"] = (object)value.GetUniqueId();
						OnPropertyChange("ImputationClientId", value.GetUniqueId());
						this.SetValue<Etablissement>(ref _imputationClient, value, "ImputationClient");
					}
					else
					{
						_imputationClientId = null;
						this.ModifiedProperty["ImputationClientId"] = (object)null;
						OnPropertyChange("ImputationClient", null);
						this.SetValue<Etablissement>(ref _imputationClient, value, "ImputationClient");
					}
				}
			}
		}

		public string TypeMouvementId
		{
			get
			{
				return _typeMouvementId;
			}
		}
		public CodeLibelle TypeMouvement
		{
			get
			{
				if (_typeMouvement == null && _typeMouvementId != null)
				{
					// TypeMouvement, SensStock and TypeAchatVente are all CodeLibelle entries
					// fetched under CODELIBELLE. PrepareState branches on TypeMouvement.Code, and
					// a null TypeMouvement is grouped there with codes T40, T41, T42 and T60.
					_typeMouvement = (CodeLibelle)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.CODELIBELLE, _typeMouvementId);
				}
				return _typeMouvement;
			}
			set
			{
				if (value != TypeMouvement)
				{
					if (value != null)
					{
						_typeMouvementId = value.GetUniqueId();
						this.ModifiedProperty["TypeMouvementId"] = (object)value.GetUniqueId();
						OnPropertyChange("TypeMouvementId", value.GetUniqueId());
						this.SetValue<CodeLibelle>(ref _typeMouvement, value, "TypeMouvement");
					}
					else
					{
						_typeMouvementId = null;
						this.ModifiedProperty["TypeMouvementId"] = (object)null;
						OnPropertyChange("TypeMouvement", null);
						this.SetValue<CodeLibelle>(ref _typeMouvement, value, "TypeMouvement");
					}
				}
			}
		}

		public string SensStockId
		{
			get
			{
				return _sensStockId;
			}
		}
		public CodeLibelle SensStock
		{
			get
			{
				if (_sensStock == null && _sensStockId != null)
				{
					_sensStock = (CodeLibelle)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.CODELIBELLE, _sensStockId);
				}
				return _sensStock;
			}
			set
			{
				if (value != SensStock)
				{
					if (value != null)
					{
						_sensStockId = value.GetUniqueId();
						this.ModifiedProperty["SensStockId"] = (object)value.GetUniqueId();
						OnPropertyChange("SensStockId", value.GetUniqueId());
						this.SetValue<CodeLibelle>(ref _sensStock, value, "SensStock");
					}
					else
					{
						_sensStockId = null;
						this.ModifiedProperty["SensStockId"] = (object)null;
						OnPropertyChange("SensStock", null);
						this.SetValue<CodeLibelle>(ref _sensStock, value, "SensStock");
					}
				}
			}
		}

		public string TypeAchatVenteId
		{
			get
			{
				return _typeAchatVenteId;
			}
		}
		public CodeLibelle TypeAchatVente
		{
			get
			{
				if (_typeAchatVente == null && _typeAchatVenteId != null)
				{
					_typeAchatVente = (CodeLibelle)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.CODELIBELLE, _typeAchatVenteId);
				}
				return _typeAchatVente;
			}
			set
			{
				if (value != TypeAchatVente)
				{
					if (value != null)
					{
						_typeAchatVenteId = value.GetUniqueId();
						this.ModifiedProperty["TypeAchatVenteId"] = (object)value.GetUniqueId();
						OnPropertyChange("TypeAchatVenteId", value.GetUniqueId());
						this.SetValue<CodeLibelle>(ref _typeAchatVente, value, "TypeAchatVente");
					}
					else
					{
						_typeAchatVenteId = null;
						this.ModifiedProperty["TypeAchatVenteId"] = (object)null;
						OnPropertyChange("TypeAchatVente", null);
						this.SetValue<CodeLibelle>(ref _typeAchatVente, value, "TypeAchatVente");
					}
				}
			}
		}

		public string EtatId
		{
			get
			{
				return _etatId;
			}
		}
		public EtatPointage Etat
		{
			get
			{
				if (_etat == null && _etatId != null)
				{
					// BeforeSave compares this instance with EtatPointage.EtatTrajet. When they
					// match, a line turning realised leaves its intervention untouched.
					_etat = (EtatPointage)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETATPOINTAGE, _etatId);
				}
				return _etat;
			}
			set
			{
				if (value != Etat)
				{
					if (value != null)
					{
						_etatId = value.GetUniqueId();
						this.ModifiedProperty["EtatId"] = (object)value.GetUniqueId();
						OnPropertyChange("EtatId", value.GetUniqueId());
						this.SetValue<EtatPointage>(ref _etat, value, "Etat");
					}
					else
					{
						_etatId = null;
						this.ModifiedProperty["EtatId"] = (object)null;
						OnPropertyChange("Etat", null);
						this.SetValue<EtatPointage>(ref _etat, value, "Etat");
					}
				}
			}
		}

		public string ImputationSectionBudgetaireId
		{
			get
			{
				return _imputationSectionBudgetaireId;
			}
		}
		public SectionBudgetaire ImputationSectionBudgetaire
		{
			get
			{
				if (_imputationSectionBudgetaire == null && _imputationSectionBudgetaireId != null)
				{
					_imputationSectionBudgetaire = (SectionBudgetaire)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.SECTIONBUDGETAIRE, _imputationSectionBudgetaireId);
				}
				return _imputationSectionBudgetaire;
			}
			set
			{
				if (value != ImputationSectionBudgetaire)
				{
					if (value != null)
					{
						_imputationSectionBudgetaireId = value.GetUniqueId();
						this.ModifiedProperty["ImputationSectionBudgetaireId"] = (object)value.GetUniqueId();
						OnPropertyChange("ImputationSectionBudgetaireId", value.GetUniqueId());
						this.SetValue<SectionBudgetaire>(ref _imputationSectionBudgetaire, value, "ImputationSectionBudgetaire");
					}
					else
					{
						_imputationSectionBudgetaireId = null;
						this.ModifiedProperty["ImputationSectionBudgetaireId"] = (object)null;
						OnPropertyChange("ImputationSectionBudgetaire", null);
						this.SetValue<SectionBudgetaire>(ref _imputationSectionBudgetaire, value, "ImputationSectionBudgetaire");
					}
				}
			}
		}

		public string ArticleId
		{
			get
			{
				return _articleId;
			}
		}
		public Article Article
		{
			get
			{
				if (_article == null && _articleId != null)
				{
					_article = (Article)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ARTICLE, _articleId);
				}
				return _article;
			}
			set
			{
				if (value != this.Article)
				{
					if (value != null)
					{
						_articleId = value.GetUniqueId();
						this.ModifiedProperty["ArticleId"] = (object)value.GetUniqueId();
						OnPropertyChange("ArticleId", value.GetUniqueId());
						this.SetValue<Article>(ref _article, value, ZenriVan.Data.ShapeType.ARTICLE);
					}
					else
					{
						_articleId = null;
						this.ModifiedProperty["ArticleId"] = (object)null;
						OnPropertyChange(ZenriVan.Data.ShapeType.ARTICLE, null);
						this.SetValue<Article>(ref _article, value, ZenriVan.Data.ShapeType.ARTICLE);
					}
				}
			}
		}

		public string MagasinId
		{
			get
			{
				return _magasinId;
			}
		}
		public Magasin Magasin
		{
			get
			{
				if (_magasin == null && _magasinId != null)
				{
					_magasin = (Magasin)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.MAGASIN, _magasinId);
				}
				return _magasin;
			}
			set
			{
				if (value != this.Magasin)
				{
					if (value != null)
					{
						_magasinId = value.GetUniqueId();
						this.ModifiedProperty["MagasinId"] = (object)value.GetUniqueId();
						OnPropertyChange("MagasinId", value.GetUniqueId());
						this.SetValue<Magasin>(ref _magasin, value, ZenriVan.Data.ShapeType.MAGASIN);
					}
					else
					{
						_magasinId = null;
						this.ModifiedProperty["MagasinId"] = (object)null;
						OnPropertyChange(ZenriVan.Data.ShapeType.MAGASIN, null);
						this.SetValue<Magasin>(ref _magasin, value, ZenriVan.Data.ShapeType.MAGASIN);
					}
				}
			}
		}

		public string UniteAchatVenteId
		{
			get
			{
				return _uniteAchatVenteId;
			}
		}
		public UniteGestion UniteAchatVente
		{
			get
			{
				if (_uniteAchatVente == null && _uniteAchatVenteId != null)
				{
					_uniteAchatVente = (UniteGestion)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.UNITEGESTION, _uniteAchatVenteId);
				}
				return _uniteAchatVente;
			}
			set
			{
				if (value != UniteAchatVente)
				{
					if (value != null)
					{
						_uniteAchatVenteId = value.GetUniqueId();
						this.ModifiedProperty["UniteAchatVenteId"] = (object)value.GetUniqueId();
						OnPropertyChange("UniteAchatVenteId", value.GetUniqueId());
						this.SetValue<UniteGestion>(ref _uniteAchatVente, value, "UniteAchatVente");
					}
					else
					{
						_uniteAchatVenteId = null;
						this.ModifiedProperty["UniteAchatVenteId"] = (object)null;
						OnPropertyChange("UniteAchatVente", null);
						this.SetValue<UniteGestion>(ref _uniteAchatVente, value, "UniteAchatVente");
					}
				}
			}
		}

		public string DSMId
		{
			get
			{
				return _dSMId;
			}
		}
		public DemandeSortieMagasin DSM
		{
			get
			{
				if (_dSM == null && _dSMId != null)
				{
					_dSM = (DemandeSortieMagasin)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.DEMANDESORTIEMAGASIN, _dSMId);
				}
				return _dSM;
			}
			set
			{
				if (value != DSM)
				{
					if (value != null)
					{
						_dSMId = value.GetUniqueId();
						this.ModifiedProperty["DSMId"] = (object)value.GetUniqueId();
						OnPropertyChange("DSMId", value.GetUniqueId());
						this.SetValue<DemandeSortieMagasin>(ref _dSM, value, "DSM");
					}
					else
					{
						_dSMId = null;
						this.ModifiedProperty["DSMId"] = (object)null;
						OnPropertyChange("DSM", null);
						this.SetValue<DemandeSortieMagasin>(ref _dSM, value, "DSM");
					}
				}
			}
		}

		public string LotId
		{
			get
			{
				return _lotId;
			}
		}
		public Lot Lot
		{
			get
			{
				if (_lot == null && _lotId != null)
				{
					_lot = (Lot)DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.LOT, _lotId);
				}
				return _lot;
			}
			set
			{
				if (value != this.Lot)
				{
					if (value != null)
					{
						_lotId = value.GetUniqueId();
						this.ModifiedProperty["LotId"] = (object)value.GetUniqueId();
						OnPropertyChange("LotId", value.GetUniqueId());
						this.SetValue<Lot>(ref _lot, value, ZenriVan.Data.ShapeType.LOT);
					}
					else
					{
						_lotId = null;
						this.ModifiedProperty["LotId"] = (object)null;
						OnPropertyChange(ZenriVan.Data.ShapeType.LOT, null);
						this.SetValue<Lot>(ref _lot, value, ZenriVan.Data.ShapeType.LOT);
					}
				}
			}
		}
		public string RefExterne
		{
			get
			{
				return _refExterne;
			}
			set
			{
                SetValue<string>(ref _refExterne, value, "RefExterne");
			}
		}

		public DateTime DateTransfert
		{
			get
			{
				return _dateTransfert;
			}
			set
			{
                SetValue<DateTime>(ref _dateTransfert, value, "DateTransfert");
			}
		}

		public bool VersCalendrierExterne
		{
			get
			{
				return _versCalendrierExterne;
			}
			set
			{
                SetValue<bool>(ref _versCalendrierExterne, value, "VersCalendrierExterne");
			}
		}
		/// <summary>
		/// Copies every column from a ModelLigneDepense, so modelBase must be that type or the cast
		/// throws. References get only their ids, and their instances are fetched later on first
		/// read.
		/// </summary>
		public override void Load(data.ModelBase modelBase)
		{
			base.Load(modelBase);
			data.ModelLigneDepense model = (data.ModelLigneDepense)modelBase;
			_numero = model.Numero;
			_tauxHoraireId = model.TauxHoraireId;
			_dateAchatVente = model.DateAchatVente;
			_quantiteAchatVente = model.QuantiteAchatVente;
			_quantiteReintegree = model.QuantiteReintegree;
			_montant = model.Montant;
			_prixUnitaire = model.PrixUnitaire;
			_remise = model.Remise;
			_realise = model.Realise;
			_regularisee = model.Regularisee;
			_figeeDate = model.FigeeDate;
			_figeePersonne = model.FigeePersonne;
			_imputationPersonneId = model.ImputationPersonneId;
			_ressourceId = model.RessourceId;
			_imputationInterventionId = model.ImputationInterventionId;
			_imputationActiviteId = model.ImputationActiviteId;
			_imputationParcId = model.ImputationParcId;
			_elementPayeId = model.ElementPayeId;
			// The sub-line comes as a nested model rather than an id column. A null
			// SousLigneDepenseDB leaves the id null.
			_sousLigneDepenseId =  model.SousLigneDepenseDB?.Id;
			_imputationAdresseItvId = model.ImputationAdresseItvId;
			_imputationSocieteId = model.ImputationSocieteId;
			_imputationEtablissementId = model.ImputationEtablissementId;
			_imputationClientId = model.ImputationClientId;
			_typeMouvementId = model.TypeMouvementId;
			_sensStockId = model.SensStockId;
			_typeAchatVenteId = model.TypeAchatVenteId;
			_etatId = model.EtatId;
			_imputationSectionBudgetaireId = model.ImputationSectionBudgetaireId;
			_articleId = model.ArticleId;
			_magasinId = model.MagasinId;
			_uniteAchatVenteId = model.UniteAchatVenteId;
			_dSMId = model.DSMId;
			_lotId = model.LotId;
			_refExterne = model.RefExterne;
			_dateTransfert = model.DateTransfert;
			_versCalendrierExterne = model.VersCalendrierExterne;
			// These shared DomainObject fields are reassigned after base.Load, so the values taken
			// from this model are the ones that remain.
			this._dateCreation = model.DateCreation;
			this._dateModif = model.DateModif;
			this._dateDerniereSynchro = model.DateDerniereSynchro;
			this._id = model.Id;
			this._libelle = model.Libelle;
			this._userModifId = model.UserModifId;
			this._userCreationId = model.UserCreationId;
			this._actif = model.Actif;
			this._uniqueId = model.UniqueId;
			// The post-load hook runs last, once every id above is in place.
			AfterLoad(model);
		}

		public string TracePointage
		{
			get
			{
				// A null sub-line, a null status, or one of the five listed pointage statuses
				// gives a text built here. Any other status defers to the sub-line's own
				// TraceStatut.
				if (this.SousLigneDepense == null 
					|| this.SousLigneDepense.Statut == null 
					|| this.SousLigneDepense.Statut == data.Referentiel.Statuts.Pointage.ObjSP0APlanifier
					|| this.SousLigneDepense.Statut == data.Referentiel.Statuts.Pointage.ObjSP10Planifie
					|| this.SousLigneDepense.Statut == data.Referentiel.Statuts.Pointage.ObjSP30Commite
					|| this.SousLigneDepense.Statut == data.Referentiel.Statuts.Pointage.ObjSP40Accepte
					|| this.SousLigneDepense.Statut == data.Referentiel.Statuts.Pointage.ObjSP70Termine)
				{
					// The text starts with the realised or planned label, chosen by Realise and
					// capitalised by UpperFirstChar.
					string retour = this.Realise ? Cultures.Trad.realise.UpperFirstChar() : Cultures.Trad.prevu.UpperFirstChar();
					// The date part is added unless the line is for today with a time set. A line
					// today at 14:30 shows only the time. A line tomorrow at 00:00 shows only the
					// date. A line tomorrow at 14:30 shows both.
					if (this.DateAchatVente.Date != DateTime.Today || this.DateAchatVente.TimeOfDay == TimeSpan.Zero)
					{
						// The planned label is removed from the prevu_le translation, so only its
						// remaining words follow the leading label. The time part below trims
						// prevu_a the same way.
						retour += $"{Cultures.Trad.prevu_le.Replace(Cultures.Trad.prevu, "")}"
						+ $" {tools.EvrenixUtils.DateToString(this.DateAchatVente.Date)}";
					}
					// Midnight is treated as no time: a TimeOfDay of zero adds no time part.
					if (this.DateAchatVente.TimeOfDay != TimeSpan.Zero)
					{
						retour += $"{Cultures.Trad.prevu_a.Replace(Cultures.Trad.prevu, "")}"
						+ $" {tools.EvrenixUtils.TimeToString(this.DateAchatVente.TimeOfDay)}";
					}
					// Only the accepted status adds a suffix in parentheses. The other listed
					// statuses end the text after the date and time.
					if (this.SousLigneDepense?.Statut == data.Referentiel.Statuts.Pointage.ObjSP40Accepte)
					{
						retour += $" ({Cultures.Trad.accepte.UpperFirstChar()})";
					}
					return retour;
				}
				else
				{
					// Reached only with a non-null sub-line whose status is outside the list
					// above.
					return this.SousLigneDepense.TraceStatut;
				}
			}
		}

		public bool Astreinte
		{
			get
			{
                // Delegates to the sub-line. With no sub-line it reads false and a write is
                // dropped, so the value is never held on the line itself.
                return SousLigneDepense?.Astreinte ?? false;
            }
            set
            {
				if (SousLigneDepense != null)
				{
					SousLigneDepense.Astreinte = value;
				}
			}
		}

		public string Besoin
		{
			get
			{
				// Always the LIGNEDEPENSE constant from data.Referentiel. The setter ignores its
				// value.
				return LIGNEDEPENSE;
			}
			set
			{
				//Read Only
			}
		}

		/// <summary>
		/// Not filled by Load and not read anywhere in this class; it holds whatever a caller sets.
		/// </summary>
		public RelQteArticleMagasin Stock { get; set; }

		// propriétés d'adaptation pour ILigneAchatVente
		public DateTime JourAchatVente { get => DateAchatVente.Date; }
		public DateTime DateAchatVenteFin
		{
			// pour cette classe, la date de fin de l'achat/vente (pose d'un composant, achat d'article ou pointage d'heures)
			// = date de début + la valeur du champ durée stockée en base de données
			// les temps alloués à un achat/vente sont saisie (depuis cette mise à jour) par duree expressément 
			// et non plus avec une heure de début et une heure de fin.
			get
			{
				// The end is derived, not stored. With DateAchatVente at 08:00 and
				// QuantiteAchatVente 2.5, the end is 10:30.
				return DateAchatVente.Add(DureeAchatVente);
			}
			set
			{
				//lors de l'édition d'un devis ou associé au devis lors de la création d'une intervention
				//Le set est appelé en premier, on stocke le fait que la fin est initialisée pour le get de DureeAchatVente
                finInitialise = true;
                // Setting the end moves the start back by the current duration. An end of 17:00
                // with a quantity of 1.5 puts DateAchatVente at 15:30. It also turns finInitialise
                // on for later duration changes.
                DateAchatVente =  value.Subtract(DureeAchatVente);
			}
		}
		public TimeSpan DureeAchatVente
		{
			get
			{
				// Whole hours come from truncating the decimal quantity, and minutes from rounding
				// the rest times 60, so 1.75 gives 1 h 45 min. A rest that rounds to 60, as with
				// 1.999, still works because TimeSpan carries it over to 2 h 00.
				int heures = (int)QuantiteAchatVente;
				int minutes = (int)Math.Round((QuantiteAchatVente - (decimal)heures) * 60, 0);
				return new TimeSpan(heures, minutes, 0);
			}
			set
			{
				//La date de fin garde sa valeur si la durée est modifiée
                DateTime fin = DateAchatVenteFin;
                // The end was read just before the quantity changes. Days, hours and minutes are
                // converted to decimal hours and seconds are dropped, so 1 day 2 h 30 min becomes
                // 26.5.
                QuantiteAchatVente = (decimal)(value.Days * 24 + value.Hours + value.Minutes / 60d);
                // With finInitialise set, writing the saved end back moves the start. A start of
                // 08:00 with quantity 2 ends at 10:00, so a new 3-hour duration gives 07:00 to
                // 10:00. Without the flag the start stays at 08:00 and the end becomes 11:00.
                if (finInitialise)
                {
                    DateAchatVenteFin = fin;
                }
			}
		}
		public TimeSpan HeureAchatVente
		{
			get
			{
				return DateAchatVente.TimeOfDay;
			}
			set
			{
				// Replaces only the time of day on the current date, so 08:15 set to 14:00 gives
				// 14:00 on the same day. A value of 24 hours or more carries into later days
				// through Add.
				DateTime date = DateAchatVente;
                date = date.Date;
				date = date.Add(value);
				DateAchatVente = date;
			}
		}
		public string ReferenceFournisseur
		{
			get
			{
                // Always empty for this line type. The setter ignores its value.
                return string.Empty;
            }
            set
            {
				//Read Only
			}
		}
		public string Note
		{
			get
			{
                // As with ReferenceFournisseur, reads are always empty and writes are ignored.
                return string.Empty;
			}
			set
			{
				//Read Only
			}
		}
		/// <summary>
		/// Returns true unless the intervention save attempted here fails.
		/// </summary>
		internal override bool BeforeSave()
		{
			bool retour = true;
			Intervention itv = this.ImputationIntervention;

			// All four must hold: an intervention is imputed, it has status ObjAFaire or
			// ObjPreparee, the line is realised now, and the loaded model still has Realise false.
			// So only the change to realised triggers the update, not every save of a realised
			// line.
			if (itv != null // pointage d'heures sur une intervention
				&& (itv.Statut == Statuts.Intervention.ObjAFaire || itv.Statut == Statuts.Intervention.ObjPreparee)
				&& this.Realise
				&& !((data.ModelLigneDepense)this.Model).Realise
				)
			{
				// A line whose Etat is EtatTrajet returns true here with the intervention left
				// unchanged. The null checks stop a missing EtatTrajet from matching a null Etat.
				if (this.Etat != null && EtatPointage.EtatTrajet != null && this.Etat == EtatPointage.EtatTrajet)
				{
					return retour;
				}

				// The personalisation option picks the new intervention status: CodeEnCours gives
				// ObjEnCours, and CodePreparee gives ObjPreparee. Any other value, including none,
				// leaves the status as it is.
				string optionItv = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.statutItvPointageRealise");
				if (optionItv == Statuts.Intervention.CodeEnCours)
				{
					this.ImputationIntervention.Statut = Statuts.Intervention.ObjEnCours;
				}
				else if (optionItv == Statuts.Intervention.CodePreparee)
				{
					this.ImputationIntervention.Statut = Statuts.Intervention.ObjPreparee;
				}
				// The intervention is saved even when its status did not change. A failed save
				// makes this method return false.
				retour = this.ImputationIntervention.Save();
				if (!retour) 
				{
					return false;
				}
			}

			return retour;
		}
        public void Realiser(DateTime? date = null, TimeSpan? duree = null, bool? realise = null)
        {
            if (date != null)
            {
				// Writing DateTime.MinValue first means the second write always differs from the
				// value just stored. The requested date therefore goes through SetValue as a
				// change, even when it equals the previous one.
				DateAchatVente = DateTime.MinValue; //Annule l'automatisation implicite de DateAchatVenteFin
                DateAchatVente = date.Value;
            }
            if (duree != null)
            {
                // The duration is set to zero and then to the target. With finInitialise set, both
                // writes keep the end fixed, so the final start is the old end minus duree.
                // Without the flag the start is kept and the end follows.
                DureeAchatVente = TimeSpan.Zero; //Annule l'automatisation implicite de DateAchatVenteFin
                DureeAchatVente = duree.Value;
            }
            if (realise != null)
            {
                // Flipping Realise first makes the final write a change from the value just before
                // it, even when realise equals the original value.
                Realise = !Realise; //Raz automatisation implicite de Etat
                Realise = realise.Value;
            }
        }

		public LigneDepense LigneDepenseSortie
		{
			// Used by PrepareState for a T21 movement, where it is passed as the persistent
			// parameter named sortie. Load does not fill it.
			get => _ligneDepenseSortie;
			set => SetValue(ref _ligneDepenseSortie, value, "LigneDepenseSortie");
		}
		private LigneDepense _ligneDepenseSortie;

		internal override void PrepareState(ref data.ModificationState state)
        {
            base.PrepareState(ref state);
            // A null movement type and codes T40, T41, T42 and T60 all use rapportWeb, even when
            // the line is being deleted.
            if (this.TypeMouvement == null
                || this.TypeMouvement.Code == CodeLibelles.TypeMouvement.CodeT40PointageHeures
                || this.TypeMouvement.Code == CodeLibelles.TypeMouvement.CodeT41ElementPaye
                || this.TypeMouvement.Code == CodeLibelles.TypeMouvement.CodeT42Frais
				|| this.TypeMouvement.Code == CodeLibelles.TypeMouvement.CodeT60RessourceMaterielle)
            {
                state.OperationType = "rapportWeb";
            }
            else if (this.TypeMouvement.Code == CodeLibelles.TypeMouvement.CodeT20SortieDeStock)
            {
                // For T20 the operation type is set only when the line is not marked for deletion.
                // Otherwise the value left by base.PrepareState stays.
                if (!ToDelete)

                {
                    state.OperationType = "achatWeb.enregistrerSortie";
                }
            }
            else if (this.TypeMouvement.Code == CodeLibelles.TypeMouvement.CodeT21ReintegrationEnStock)
            {
                if (!ToDelete)
                {
                    state.OperationType = "achatWeb.enregistrerSortie";
                    // T21 uses the same operation type as T20. It also adds an enregistrer
                    // operation carrying LigneDepenseSortie under the key sortie.
                    var op = new data.OperationState("operation." + state.OperationType + ".enregistrer");
					tools.EvrenixUtils.AddPersistentParametre(op, "sortie", this.LigneDepenseSortie);
					state.Operations.Add(op);
                }
            }
			else if (this.TypeMouvement.Code == CodeLibelles.TypeMouvement.CodeT50OperationDiverse)
			{
				if (!ToDelete)
				{
					// T50 sets its own operation type and adds a nouveau operation with no
					// parameters.
					state.OperationType = "achatWeb.enregistrerOperation";
					var op = new data.OperationState("operation." + state.OperationType + ".nouveau");
					state.Operations.Add(op);
                }
			}
			// Any other code leaves the operation type from base.PrepareState. When the imputed
			// intervention has an EtapeApres, one more enregistrer operation is added for whatever
			// operation type is current at this point, deletions included.
			if (this.ImputationIntervention?.EtapeApres != null)
            {
				var op = new data.OperationState("operation." + state.OperationType + ".enregistrer");
				// The flag key is the lowercase form of ModePauseTouch.
				tools.EvrenixUtils.AddFlag(op, "ModePauseTouch".ToLower(), true);
				state.Operations.Add(op);
			}
        }

        public override int CompareTo(DomainObject other)
		{
			// A null other sorts this line after it. Any non-null other must be a LigneDepense,
			// because it is cast without a check.
			if (other == null) return 1;

			if (this.ImputationPersonne != null)
			{
				// Lines with a person sort by person first. The person's own CompareTo receives
				// the other line's person, which may be null.
				int cmp1 = this.ImputationPersonne.CompareTo(((LigneDepense)other).ImputationPersonne);
				if (cmp1 == 0)
				{
                    DateTime début = this.DateAchatVente;
					// An untimed start at midnight is moved to 23:59:59 of the same day, so it
					// sorts after every timed line of that day: 00:00 compares as later than
					// 14:00.
					if (début.TimeOfDay == TimeSpan.Zero)
					{
						début = début.AddDays(1).AddSeconds(-1);
					}
					DateTime debutOther = ((LigneDepense)other).DateAchatVente;
					if (debutOther.TimeOfDay == TimeSpan.Zero)
					{
						debutOther = debutOther.AddDays(1).AddSeconds(-1);
					}
					int retour = début.CompareTo(debutOther);
					if (retour == 0)
					{
						// With the same person and time, a line with an intervention address comes
						// before one without. Two addresses are compared with each other, and with
						// neither the unique ids decide.
						if (this.ImputationAdresseItv != null
							&& ((LigneDepense)other).ImputationAdresseItv != null)
						{
							return ImputationAdresseItv.CompareTo(((LigneDepense)other).ImputationAdresseItv);
						}
						else if (this.ImputationAdresseItv != null)
						{
							return -1;
						}
						else if (((LigneDepense)other).ImputationAdresseItv != null)
						{
							return 1;
						}
						else return (GetUniqueId().CompareTo(other.GetUniqueId()));
					}
					else return retour;
				}
				else return cmp1;
			}
			else 
			{
				// Without a person on this line, only the raw DateAchatVente is compared, with no
				// midnight shift and whatever the other line's person is.
				return this.DateAchatVente.CompareTo(((LigneDepense)other).DateAchatVente);
			}
		}

		/// <summary>
		/// After the base hook, the cached sub-line is discarded, so the next SousLigneDepense read
		/// fetches it again by id.
		/// </summary>
		public override void AfterLoad(data.ModelBase model)
		{
			base.AfterLoad(model);
			this._sousLigneDepense = null;
		}
	}
}
