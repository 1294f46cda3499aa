/*
 * Exposes one dao.LigneDepense entity to a Xamarin.Forms view as bindable properties, and writes
 * the edits back. BindToView copies the entity's plain values, related-object ids and
 * related-object labels into these properties. BindToEntity does the reverse: it copies the plain
 * values back and rebuilds each related object from its id string through
 * DomainObjectFactory.GetObject. CheckMandatory tests the current property values against the
 * per-field Required flags held in Personnalisation. Both bind methods read and write the
 * inherited Entity, and they do nothing while it is null.
 */
using dao;
using data;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.Services;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Every public property follows the same pattern: a backing field plus SetProperty, so a
    /// change to the value notifies bound views. Related objects appear as pairs of properties, an
    /// id string and a matching label string. For example, there is ImputationClient and
    /// ImputationClientLibelle.
    /// </summary>
    public class LigneDepenseViewModel : EntityViewModel<dao.LigneDepense>
    {
		/// <summary>
		/// Starts as a fresh instance, so CheckMandatory can read its per-field Required flags
		/// before any other personalisation is assigned. If it is replaced with null,
		/// CheckMandatory throws on its first test.
		/// </summary>
		public PersonnalisationLigneDepense Personnalisation { get => _personnalisation; set => SetProperty(ref _personnalisation, value); }
		private PersonnalisationLigneDepense _personnalisation = new PersonnalisationLigneDepense();
	
		/// <summary>
		/// The label half of the TauxHoraire pair. BindToView fills it from the related object's
		/// Libelle, but BindToEntity never reads it, so edits to it never reach the entity. All the
		/// other properties ending in Libelle behave the same way, except the plain Libelle
		/// property.
		/// </summary>
		public string TauxHoraireLibelle { get => _tauxHoraireLibelle; set => SetProperty(ref _tauxHoraireLibelle, value); }
		private string _tauxHoraireLibelle;
		
		/// <summary>
		/// Holds the related object's id as a string. BindToEntity passes it to
		/// DomainObjectFactory.GetObject to rebuild the entity's TauxHoraire reference.
		/// CheckMandatory treats null or an empty string as missing.
		/// </summary>
		public string TauxHoraire { get => _tauxHoraire; set => SetProperty(ref _tauxHoraire, value); }
		private string _tauxHoraire;
		
		/// <summary>
		/// A DateTime that has never been set holds year 1, which CheckMandatory counts as empty.
		/// It applies the same year-1901 threshold to DateTransfert and DateDerniereSynchro.
		/// </summary>
		public DateTime DateAchatVente { get => _dateAchatVente; set => SetProperty(ref _dateAchatVente, value); }
		private DateTime _dateAchatVente;
		
		/// <summary>
		/// When QuantiteAchatVente is required, CheckMandatory accepts only a strictly positive
		/// value. Zero and negative quantities count as missing. The same rule applies to every
		/// decimal property below it.
		/// </summary>
		public decimal QuantiteAchatVente { get => _quantiteAchatVente; set => SetProperty(ref _quantiteAchatVente, value); }
		private decimal _quantiteAchatVente;
		
		public decimal QuantiteReintegree { get => _quantiteReintegree; set => SetProperty(ref _quantiteReintegree, value); }
		private decimal _quantiteReintegree;
		
		public decimal Montant { get => _montant; set => SetProperty(ref _montant, value); }
		private decimal _montant;
		
		public decimal PrixUnitaire { get => _prixUnitaire; set => SetProperty(ref _prixUnitaire, value); }
		private decimal _prixUnitaire;
		
		public decimal Remise { get => _remise; set => SetProperty(ref _remise, value); }
		private decimal _remise;
		
		/// <summary>
		/// Realise and the other boolean properties, Regularisee, FigeeDate, FigeePersonne and
		/// VersCalendrierExterne, are copied in both directions. CheckMandatory never tests them,
		/// so they can never make a line fail the mandatory check.
		/// </summary>
		public bool Realise { get => _realise; set => SetProperty(ref _realise, value); }
		private bool _realise;
		
		public bool Regularisee { get => _regularisee; set => SetProperty(ref _regularisee, value); }
		private bool _regularisee;
		
		public bool FigeeDate { get => _figeeDate; set => SetProperty(ref _figeeDate, value); }
		private bool _figeeDate;
		
		public bool FigeePersonne { get => _figeePersonne; set => SetProperty(ref _figeePersonne, value); }
		private bool _figeePersonne;
		
		public string ImputationPersonneLibelle { get => _imputationPersonneLibelle; set => SetProperty(ref _imputationPersonneLibelle, value); }
		private string _imputationPersonneLibelle;
		
		public string ImputationPersonne { get => _imputationPersonne; set => SetProperty(ref _imputationPersonne, value); }
		private string _imputationPersonne;
		
		public string RessourceLibelle { get => _ressourceLibelle; set => SetProperty(ref _ressourceLibelle, value); }
		private string _ressourceLibelle;
		
		public string Ressource { get => _ressource; set => SetProperty(ref _ressource, value); }
		private string _ressource;
		
		public string ImputationInterventionLibelle { get => _imputationInterventionLibelle; set => SetProperty(ref _imputationInterventionLibelle, value); }
		private string _imputationInterventionLibelle;
		
		public string ImputationIntervention { get => _imputationIntervention; set => SetProperty(ref _imputationIntervention, value); }
		private string _imputationIntervention;
		
		public string ImputationActiviteLibelle { get => _imputationActiviteLibelle; set => SetProperty(ref _imputationActiviteLibelle, value); }
		private string _imputationActiviteLibelle;
		
		public string ImputationActivite { get => _imputationActivite; set => SetProperty(ref _imputationActivite, value); }
		private string _imputationActivite;
		
		public string ImputationParcLibelle { get => _imputationParcLibelle; set => SetProperty(ref _imputationParcLibelle, value); }
		private string _imputationParcLibelle;
		
		public string ImputationParc { get => _imputationParc; set => SetProperty(ref _imputationParc, value); }
		private string _imputationParc;
		
		public string ElementPayeLibelle { get => _elementPayeLibelle; set => SetProperty(ref _elementPayeLibelle, value); }
		private string _elementPayeLibelle;
		
		public string ElementPaye { get => _elementPaye; set => SetProperty(ref _elementPaye, value); }
		private string _elementPaye;
		
		/// <summary>
		/// Neither bind method nor CheckMandatory reads or writes this property. It holds whatever
		/// a caller assigns and stays independent of Entity.
		/// </summary>
		public ModelSousLigneDepense SousLigneDepenseDB { get => _sousLigneDepenseDB; set => SetProperty(ref _sousLigneDepenseDB, value); }
		private ModelSousLigneDepense _sousLigneDepenseDB;
		
		public string ImputationAdresseItvLibelle { get => _imputationAdresseItvLibelle; set => SetProperty(ref _imputationAdresseItvLibelle, value); }
		private string _imputationAdresseItvLibelle;
		
		public string ImputationAdresseItv { get => _imputationAdresseItv; set => SetProperty(ref _imputationAdresseItv, value); }
		private string _imputationAdresseItv;
		
		public string ImputationSocieteLibelle { get => _imputationSocieteLibelle; set => SetProperty(ref _imputationSocieteLibelle, value); }
		private string _imputationSocieteLibelle;
		
		public string ImputationSociete { get => _imputationSociete; set => SetProperty(ref _imputationSociete, value); }
		private string _imputationSociete;
		
		public string ImputationEtablissementLibelle { get => _imputationEtablissementLibelle; set => SetProperty(ref _imputationEtablissementLibelle, value); }
		private string _imputationEtablissementLibelle;
		
		public string ImputationEtablissement { get => _imputationEtablissement; set => SetProperty(ref _imputationEtablissement, value); }
		private string _imputationEtablissement;
		
		public string ImputationClientLibelle { get => _imputationClientLibelle; set => SetProperty(ref _imputationClientLibelle, value); }
		private string _imputationClientLibelle;
		
		public string ImputationClient { get => _imputationClient; set => SetProperty(ref _imputationClient, value); }
		private string _imputationClient;
		
		public string TypeMouvementLibelle { get => _typeMouvementLibelle; set => SetProperty(ref _typeMouvementLibelle, value); }
		private string _typeMouvementLibelle;
		
		public string TypeMouvement { get => _typeMouvement; set => SetProperty(ref _typeMouvement, value); }
		private string _typeMouvement;
		
		public string SensStockLibelle { get => _sensStockLibelle; set => SetProperty(ref _sensStockLibelle, value); }
		private string _sensStockLibelle;
		
		public string SensStock { get => _sensStock; set => SetProperty(ref _sensStock, value); }
		private string _sensStock;
		
		public string TypeAchatVenteLibelle { get => _typeAchatVenteLibelle; set => SetProperty(ref _typeAchatVenteLibelle, value); }
		private string _typeAchatVenteLibelle;
		
		public string TypeAchatVente { get => _typeAchatVente; set => SetProperty(ref _typeAchatVente, value); }
		private string _typeAchatVente;
		
		public string EtatLibelle { get => _etatLibelle; set => SetProperty(ref _etatLibelle, value); }
		private string _etatLibelle;
		
		public string Etat { get => _etat; set => SetProperty(ref _etat, value); }
		private string _etat;
		
		public string ImputationSectionBudgetaireLibelle { get => _imputationSectionBudgetaireLibelle; set => SetProperty(ref _imputationSectionBudgetaireLibelle, value); }
		private string _imputationSectionBudgetaireLibelle;
		
		public string ImputationSectionBudgetaire { get => _imputationSectionBudgetaire; set => SetProperty(ref _imputationSectionBudgetaire, value); }
		private string _imputationSectionBudgetaire;
		
		public string ArticleLibelle { get => _articleLibelle; set => SetProperty(ref _articleLibelle, value); }
		private string _articleLibelle;
		
		public string Article { get => _article; set => SetProperty(ref _article, value); }
		private string _article;
		
		public string MagasinLibelle { get => _magasinLibelle; set => SetProperty(ref _magasinLibelle, value); }
		private string _magasinLibelle;
		
		public string Magasin { get => _magasin; set => SetProperty(ref _magasin, value); }
		private string _magasin;
		
		public string UniteAchatVenteLibelle { get => _uniteAchatVenteLibelle; set => SetProperty(ref _uniteAchatVenteLibelle, value); }
		private string _uniteAchatVenteLibelle;
		
		public string UniteAchatVente { get => _uniteAchatVente; set => SetProperty(ref _uniteAchatVente, value); }
		private string _uniteAchatVente;
		
		public string DSMLibelle { get => _dSMLibelle; set => SetProperty(ref _dSMLibelle, value); }
		private string _dSMLibelle;
		
		public string DSM { get => _dSM; set => SetProperty(ref _dSM, value); }
		private string _dSM;
		
		public string LotLibelle { get => _lotLibelle; set => SetProperty(ref _lotLibelle, value); }
		private string _lotLibelle;
		
		public string Lot { get => _lot; set => SetProperty(ref _lot, value); }
		private string _lot;
		
		/// <summary>
		/// Unlike the id properties, this is free text. It is copied in both directions without any
		/// DomainObjectFactory lookup.
		/// </summary>
		public string RefExterne { get => _refExterne; set => SetProperty(ref _refExterne, value); }
		private string _refExterne;
		
		/// <summary>
		/// Copied in both directions as-is. When required, any value in year 1901 or earlier fails
		/// CheckMandatory.
		/// </summary>
		public DateTime DateTransfert { get => _dateTransfert; set => SetProperty(ref _dateTransfert, value); }
		private DateTime _dateTransfert;
		
		public bool VersCalendrierExterne { get => _versCalendrierExterne; set => SetProperty(ref _versCalendrierExterne, value); }
		private bool _versCalendrierExterne;
		
		/// <summary>
		/// Same handling as DateTransfert: copied unchanged in both directions, and any year up to
		/// 1901 counts as unset when required.
		/// </summary>
		public DateTime DateDerniereSynchro { get => _dateDerniereSynchro; set => SetProperty(ref _dateDerniereSynchro, value); }
		private DateTime _dateDerniereSynchro;
		
		/// <summary>
		/// The line's own label, unlike the paired label properties above. It is written back to
		/// the entity by BindToEntity and can be required by CheckMandatory.
		/// </summary>
		public string Libelle { get => _libelle; set => SetProperty(ref _libelle, value); }
		private string _libelle;
		

        /// <summary>
        /// Adds nothing of its own. It passes the entity straight to the base Init and returns that
        /// task unchanged.
        /// </summary>
        public override Task Init(dao.LigneDepense dao)
        {
            return base.Init(dao);
        }

        /// <summary>
        /// Fills every bindable property from Entity. Each SetProperty call can raise a change
        /// notification, so views refresh as the values are copied. Properties that have no entity
        /// counterpart, such as Personnalisation and SousLigneDepenseDB, are left untouched.
        /// </summary>
        public override void BindToView()
        {
            // With no entity attached, every property keeps its previous value instead of being
            // cleared.
            if (Entity != null)
            {
				// The null-conditional falls back to an empty string when the related object is
				// not present. The id comes from the separate TauxHoraireId member, so a line can
				// show an id with a blank label. For example, TauxHoraireId "X" with TauxHoraire
				// null binds TauxHoraire to "X" and TauxHoraireLibelle to "".
				this.TauxHoraireLibelle = this.Entity.TauxHoraire?.Libelle ?? "";
                this.TauxHoraire = this.Entity.TauxHoraireId;
                this.DateAchatVente = this.Entity.DateAchatVente;
                this.QuantiteAchatVente = this.Entity.QuantiteAchatVente;
                this.QuantiteReintegree = this.Entity.QuantiteReintegree;
                this.Montant = this.Entity.Montant;
                this.PrixUnitaire = this.Entity.PrixUnitaire;
                this.Remise = this.Entity.Remise;
                this.Realise = this.Entity.Realise;
                this.Regularisee = this.Entity.Regularisee;
                this.FigeeDate = this.Entity.FigeeDate;
                this.FigeePersonne = this.Entity.FigeePersonne;
				this.ImputationPersonneLibelle = this.Entity.ImputationPersonne?.Libelle ?? "";
                this.ImputationPersonne = this.Entity.ImputationPersonneId;
				this.RessourceLibelle = this.Entity.Ressource?.Libelle ?? "";
                this.Ressource = this.Entity.RessourceId;
				this.ImputationInterventionLibelle = this.Entity.ImputationIntervention?.Libelle ?? "";
                this.ImputationIntervention = this.Entity.ImputationInterventionId;
				this.ImputationActiviteLibelle = this.Entity.ImputationActivite?.Libelle ?? "";
                this.ImputationActivite = this.Entity.ImputationActiviteId;
				this.ImputationParcLibelle = this.Entity.ImputationParc?.Libelle ?? "";
                this.ImputationParc = this.Entity.ImputationParcId;
				this.ElementPayeLibelle = this.Entity.ElementPaye?.Libelle ?? "";
                this.ElementPaye = this.Entity.ElementPayeId;
				this.ImputationAdresseItvLibelle = this.Entity.ImputationAdresseItv?.Libelle ?? "";
                this.ImputationAdresseItv = this.Entity.ImputationAdresseItvId;
				this.ImputationSocieteLibelle = this.Entity.ImputationSociete?.Libelle ?? "";
                this.ImputationSociete = this.Entity.ImputationSocieteId;
				this.ImputationEtablissementLibelle = this.Entity.ImputationEtablissement?.Libelle ?? "";
                this.ImputationEtablissement = this.Entity.ImputationEtablissementId;
				this.ImputationClientLibelle = this.Entity.ImputationClient?.Libelle ?? "";
                this.ImputationClient = this.Entity.ImputationClientId;
				this.TypeMouvementLibelle = this.Entity.TypeMouvement?.Libelle ?? "";
                this.TypeMouvement = this.Entity.TypeMouvementId;
				this.SensStockLibelle = this.Entity.SensStock?.Libelle ?? "";
                this.SensStock = this.Entity.SensStockId;
				this.TypeAchatVenteLibelle = this.Entity.TypeAchatVente?.Libelle ?? "";
                this.TypeAchatVente = this.Entity.TypeAchatVenteId;
				this.EtatLibelle = this.Entity.Etat?.Libelle ?? "";
                this.Etat = this.Entity.EtatId;
				this.ImputationSectionBudgetaireLibelle = this.Entity.ImputationSectionBudgetaire?.Libelle ?? "";
                this.ImputationSectionBudgetaire = this.Entity.ImputationSectionBudgetaireId;
				this.ArticleLibelle = this.Entity.Article?.Libelle ?? "";
                this.Article = this.Entity.ArticleId;
				this.MagasinLibelle = this.Entity.Magasin?.Libelle ?? "";
                this.Magasin = this.Entity.MagasinId;
				this.UniteAchatVenteLibelle = this.Entity.UniteAchatVente?.Libelle ?? "";
                this.UniteAchatVente = this.Entity.UniteAchatVenteId;
				this.DSMLibelle = this.Entity.DSM?.Libelle ?? "";
                this.DSM = this.Entity.DSMId;
				this.LotLibelle = this.Entity.Lot?.Libelle ?? "";
                this.Lot = this.Entity.LotId;
                this.RefExterne = this.Entity.RefExterne;
                this.DateTransfert = this.Entity.DateTransfert;
                this.VersCalendrierExterne = this.Entity.VersCalendrierExterne;
                this.DateDerniereSynchro = this.Entity.DateDerniereSynchro;
                // Copied without any empty-string fallback, so a null Libelle on the entity stays
                // null here. That is unlike the related-object labels above.
                this.Libelle = this.Entity.Libelle;
			}
        }

        /// <summary>
        /// Pushes the view model's values into Entity. Related objects are rebuilt from the id
        /// strings, and the label properties are ignored. To change which related object a line
        /// points to, change its id property; changing only the label has no effect on the entity.
        /// </summary>
        public override void BindToEntity()
        {
            // Without an attached entity the call is a no-op. Edits made in the view are then kept
            // only in these properties.
            if (Entity != null)
            {
				// Replaces the entity's whole TauxHoraire reference with the object
				// DomainObjectFactory.GetObject returns for this id. What that returns for a null
				// or empty id is decided by the factory, not here.
				this.Entity.TauxHoraire = DomainObjectFactory.GetObject<TauxHoraire>(this.TauxHoraire);
                this.Entity.DateAchatVente = this.DateAchatVente;
                this.Entity.QuantiteAchatVente = this.QuantiteAchatVente;
                this.Entity.QuantiteReintegree = this.QuantiteReintegree;
                this.Entity.Montant = this.Montant;
                this.Entity.PrixUnitaire = this.PrixUnitaire;
                this.Entity.Remise = this.Remise;
                this.Entity.Realise = this.Realise;
                this.Entity.Regularisee = this.Regularisee;
                this.Entity.FigeeDate = this.FigeeDate;
                this.Entity.FigeePersonne = this.FigeePersonne;
				this.Entity.ImputationPersonne = DomainObjectFactory.GetObject<dao.Personne>(this.ImputationPersonne);
				this.Entity.Ressource = DomainObjectFactory.GetObject<Ressource>(this.Ressource);
				this.Entity.ImputationIntervention = DomainObjectFactory.GetObject<dao.Intervention>(this.ImputationIntervention);
				this.Entity.ImputationActivite = DomainObjectFactory.GetObject<dao.Activite>(this.ImputationActivite);
				this.Entity.ImputationParc = DomainObjectFactory.GetObject<ElementParc>(this.ImputationParc);
				this.Entity.ElementPaye = DomainObjectFactory.GetObject<ElementPaye>(this.ElementPaye);
				// Four different imputations, for the intervention address, the company, the
				// establishment and the client, are all rebuilt as dao.Etablissement. The type
				// argument decides the kind of object each id is resolved to, so it must match the
				// entity property's type.
				this.Entity.ImputationAdresseItv = DomainObjectFactory.GetObject<dao.Etablissement>(this.ImputationAdresseItv);
				this.Entity.ImputationSociete = DomainObjectFactory.GetObject<dao.Etablissement>(this.ImputationSociete);
				this.Entity.ImputationEtablissement = DomainObjectFactory.GetObject<dao.Etablissement>(this.ImputationEtablissement);
				this.Entity.ImputationClient = DomainObjectFactory.GetObject<dao.Etablissement>(this.ImputationClient);
				// TypeMouvement, SensStock and TypeAchatVente all resolve through the shared
				// dao.CodeLibelle type. Only the id distinguishes which code is meant.
				this.Entity.TypeMouvement = DomainObjectFactory.GetObject<dao.CodeLibelle>(this.TypeMouvement);
				this.Entity.SensStock = DomainObjectFactory.GetObject<dao.CodeLibelle>(this.SensStock);
				this.Entity.TypeAchatVente = DomainObjectFactory.GetObject<dao.CodeLibelle>(this.TypeAchatVente);
				// Etat is resolved as EtatPointage, not CodeLibelle, even though the view model
				// stores it as a plain id string like the others.
				this.Entity.Etat = DomainObjectFactory.GetObject<EtatPointage>(this.Etat);
				this.Entity.ImputationSectionBudgetaire = DomainObjectFactory.GetObject<dao.SectionBudgetaire>(this.ImputationSectionBudgetaire);
				this.Entity.Article = DomainObjectFactory.GetObject<dao.Article>(this.Article);
				this.Entity.Magasin = DomainObjectFactory.GetObject<Magasin>(this.Magasin);
				this.Entity.UniteAchatVente = DomainObjectFactory.GetObject<UniteGestion>(this.UniteAchatVente);
				this.Entity.DSM = DomainObjectFactory.GetObject<DemandeSortieMagasin>(this.DSM);
				this.Entity.Lot = DomainObjectFactory.GetObject<Lot>(this.Lot);
                // These scalar values are copied directly after the references are rebuilt.
                // RefExterne and Libelle may be null here, since nothing substitutes a default.
                this.Entity.RefExterne = this.RefExterne;
                this.Entity.DateTransfert = this.DateTransfert;
                this.Entity.VersCalendrierExterne = this.VersCalendrierExterne;
                this.Entity.DateDerniereSynchro = this.DateDerniereSynchro;
                this.Entity.Libelle = this.Libelle;
			}
        }

        /// <summary>
        /// Returns false as soon as any field whose Personnalisation entry has Required set is
        /// missing, and true only when every required field passes. The first failing field ends
        /// the chain, and the result does not say which field failed. Fields whose Required flag is
        /// false are skipped whatever their value. The booleans, SousLigneDepenseDB and the label
        /// properties are never tested. Because it reads the properties, not Entity, it checks
        /// unsaved edits and does not need BindToEntity to run first.
        /// </summary>
        public bool CheckMandatory()
        {
            // Three rules decide "missing". Id strings and free text fail when null or empty.
            // Decimals fail at zero or below, so a required Remise of 0 fails; with Required set
            // for Montant and Montant 12.5 the check passes that field. Dates fail when their year
            // is 1901 or earlier, so both an unset DateTime (year 1) and 1901-12-31 fail, while
            // 1902-01-01 passes.
            if (this.Personnalisation.TauxHoraire.Required && string.IsNullOrEmpty(this.TauxHoraire))
                return false;
            else if (this.Personnalisation.DateAchatVente.Required && this.DateAchatVente.Year <= 1901)
                return false;
            else if (this.Personnalisation.QuantiteAchatVente.Required && this.QuantiteAchatVente <= 0)
                return false;
            else if (this.Personnalisation.QuantiteReintegree.Required && this.QuantiteReintegree <= 0)
                return false;
            else if (this.Personnalisation.Montant.Required && this.Montant <= 0)
                return false;
            else if (this.Personnalisation.PrixUnitaire.Required && this.PrixUnitaire <= 0)
                return false;
            else if (this.Personnalisation.Remise.Required && this.Remise <= 0)
                return false;
            else if (this.Personnalisation.ImputationPersonne.Required && string.IsNullOrEmpty(this.ImputationPersonne))
                return false;
            else if (this.Personnalisation.Ressource.Required && string.IsNullOrEmpty(this.Ressource))
                return false;
            else if (this.Personnalisation.ImputationIntervention.Required && string.IsNullOrEmpty(this.ImputationIntervention))
                return false;
            else if (this.Personnalisation.ImputationActivite.Required && string.IsNullOrEmpty(this.ImputationActivite))
                return false;
            else if (this.Personnalisation.ImputationParc.Required && string.IsNullOrEmpty(this.ImputationParc))
                return false;
            else if (this.Personnalisation.ElementPaye.Required && string.IsNullOrEmpty(this.ElementPaye))
                return false;
            else if (this.Personnalisation.ImputationAdresseItv.Required && string.IsNullOrEmpty(this.ImputationAdresseItv))
                return false;
            else if (this.Personnalisation.ImputationSociete.Required && string.IsNullOrEmpty(this.ImputationSociete))
                return false;
            else if (this.Personnalisation.ImputationEtablissement.Required && string.IsNullOrEmpty(this.ImputationEtablissement))
                return false;
            else if (this.Personnalisation.ImputationClient.Required && string.IsNullOrEmpty(this.ImputationClient))
                return false;
            else if (this.Personnalisation.TypeMouvement.Required && string.IsNullOrEmpty(this.TypeMouvement))
                return false;
            else if (this.Personnalisation.SensStock.Required && string.IsNullOrEmpty(this.SensStock))
                return false;
            else if (this.Personnalisation.TypeAchatVente.Required && string.IsNullOrEmpty(this.TypeAchatVente))
                return false;
            else if (this.Personnalisation.Etat.Required && string.IsNullOrEmpty(this.Etat))
                return false;
            else if (this.Personnalisation.ImputationSectionBudgetaire.Required && string.IsNullOrEmpty(this.ImputationSectionBudgetaire))
                return false;
            else if (this.Personnalisation.Article.Required && string.IsNullOrEmpty(this.Article))
                return false;
            else if (this.Personnalisation.Magasin.Required && string.IsNullOrEmpty(this.Magasin))
                return false;
            else if (this.Personnalisation.UniteAchatVente.Required && string.IsNullOrEmpty(this.UniteAchatVente))
                return false;
            else if (this.Personnalisation.DSM.Required && string.IsNullOrEmpty(this.DSM))
                return false;
            else if (this.Personnalisation.Lot.Required && string.IsNullOrEmpty(this.Lot))
                return false;
            else if (this.Personnalisation.RefExterne.Required && string.IsNullOrEmpty(this.RefExterne))
                return false;
            else if (this.Personnalisation.DateTransfert.Required && this.DateTransfert.Year <= 1901)
                return false;
            else if (this.Personnalisation.DateDerniereSynchro.Required && this.DateDerniereSynchro.Year <= 1901)
                return false;
            else if (this.Personnalisation.Libelle.Required && string.IsNullOrEmpty(this.Libelle))
                return false;
            else return true;
        }
    }
}
