/*
 * Holds one quote line as a change-tracked domain object. Plain values are stored in fields and
 * written through SetValue. Each related object is kept as an id plus a cached instance that is
 * fetched from DomainObjectFactory on first read. Load fills the fields from a ModelLigneDevis,
 * PrepareState tags the save operation, and the AfterCreated and AfterModification hooks push work
 * back onto the owning Devis. The Print_ properties turn prices, quantities, amounts and discounts
 * into display strings, and they blank some values depending on the line type.
 */
using System;
using core;
using data;
using engine;
using service;
using tools;

namespace dao
{
    public class LigneDevis : DomainObject
    {
        /// <summary>
        /// Each reference uses two fields: a string id, which Load fills and the object setters
        /// update, and a cached object, which stays null until its property is first read.
        /// </summary>
        private string _designation = null;
        private string _numero = null;
        private int _numeroOrdre = 0;
        private int _niveau = 0;
        private string _codeImputationParc = null;
        private string _imputationParcId = null;
        private ElementParc _imputationParc = null;
        private string _typeAchatVenteId = null;
        private CodeLibelle _typeAchatVente = null;
        private string _typeLigneId = null;
        private CodeLibelle _typeLigne = null;
        private decimal _montant = 0;
        private decimal _montantDevise = 0;
        private string _uniteAchatVenteId = null;
        private UniteGestion _uniteAchatVente = null;
        private decimal _prixUnitaire = 0;
        private decimal _prixUnitaireDevise = 0;
        private decimal _quantiteAchatVente = 0;
        /// <summary>
        /// Stored as a fraction, so 0.15 means a 15 % discount; PourcentageRemise and
        /// Print_PrixUnitaireNET both rely on this scale.
        /// </summary>
        private decimal _remise = 0;
        private decimal _tauxDevise = 0;
        private string _deviseId = null;
        private Devise _devise = null;
        private string _enteteId = null;
        private Devis _entete = null;
        private string _articleId = null;
        private Article _article = null;
        private string _contratId = null;
        private Contrat _contrat = null;
        private int _delai = 0;
        private string _noteCalculPrix = null;
        private string _statutId = null;
        private Statut _statut = null;
        private string _sousStatutId = null;
        private SousStatut _sousStatut = null;
        private string _mereId = null;
        private LigneDevis _mere = null;

        /// <summary>
        /// Chains to the id constructor with an empty string, so every new instance goes through
        /// base(id).
        /// </summary>
        public LigneDevis() : this(string.Empty) { }
        public LigneDevis(string id) : base(id) { }
        public LigneDevis(ModelBase model) : base(model) { }

        public string Designation
        {
            get
            {
                return _designation;
            }
            set
            {
                SetValue(ref _designation, value, nameof(Designation));
            }
        }

        public string Numero
        {
            get
            {
                return _numero;
            }
            set
            {
                SetValue(ref _numero, value, nameof(Numero));
            }
        }

        public int NumeroOrdre
        {
            get
            {
                return _numeroOrdre;
            }
            set
            {
                SetValue(ref _numeroOrdre, value, nameof(NumeroOrdre));
            }
        }

        public int Niveau
        {
            get
            {
                return _niveau;
            }
            set
            {
                SetValue(ref _niveau, value, nameof(Niveau));
            }
        }

        public string CodeImputationParc
        {
            get
            {
                return _codeImputationParc;
            }
            set
            {
                SetValue(ref _codeImputationParc, value, nameof(CodeImputationParc));
            }
        }

        /// <summary>
        /// Has no setter. The id only changes through the ImputationParc setter or through Load,
        /// which keeps it in step with the cached object.
        /// </summary>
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
                // Fetches the object only when nothing is cached and an id exists. A null id gives
                // null without calling the factory. If the factory returns null, the next read
                // tries again.
                if (_imputationParc == null && _imputationParcId != null) { _imputationParc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _imputationParcId); }
                return _imputationParc;
            }
            set
            {
                // The comparison reads the ImputationParc getter, so it may load the current
                // object before comparing. Assigning the same instance does nothing, which avoids
                // a spurious ModifiedProperty entry.
                if (value != ImputationParc)
                {
                    // Writes the id first and records it in ModifiedProperty under the Id name,
                    // then stores the object through SetValue. Passing null clears both the id and
                    // the cached object. The same sequence is repeated in every reference setter
                    // below.
                    if (value != null) { _imputationParcId = value.GetUniqueId(); ModifiedProperty[nameof(ImputationParcId)] = value.GetUniqueId(); OnPropertyChange(nameof(ImputationParcId), value.GetUniqueId()); SetValue(ref _imputationParc, value, nameof(ImputationParc)); } else { _imputationParcId = null; ModifiedProperty[nameof(ImputationParcId)] = null; OnPropertyChange(nameof(ImputationParc), null); SetValue(ref _imputationParc, value, nameof(ImputationParc)); }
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
                // Same lazy lookup as ImputationParc, under the CODELIBELLE key; TypeLigne below
                // shares that key and differs only in the id it reads.
                if (_typeAchatVente == null && _typeAchatVenteId != null) { _typeAchatVente = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeAchatVenteId); }
                return _typeAchatVente;
            }
            set
            {
                if (value != TypeAchatVente)
                {
                    if (value != null) { _typeAchatVenteId = value.GetUniqueId(); ModifiedProperty[nameof(TypeAchatVenteId)] = value.GetUniqueId(); OnPropertyChange(nameof(TypeAchatVenteId), value.GetUniqueId()); SetValue(ref _typeAchatVente, value, nameof(TypeAchatVente)); } else { _typeAchatVenteId = null; ModifiedProperty[nameof(TypeAchatVenteId)] = null; OnPropertyChange(nameof(TypeAchatVente), null); SetValue(ref _typeAchatVente, value, nameof(TypeAchatVente)); }
                }
            }
        }

        public string TypeLigneId
        {
            get
            {
                return _typeLigneId;
            }
        }

        public CodeLibelle TypeLigne
        {
            get
            {
                // TypeLigneId is the value the Print_ properties and AfterCreated compare against
                // the Referentiel line-type ids.
                if (_typeLigne == null && _typeLigneId != null) { _typeLigne = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeLigneId); }
                return _typeLigne;
            }
            set
            {
                if (value != TypeLigne)
                {
                    if (value != null) { _typeLigneId = value.GetUniqueId(); ModifiedProperty[nameof(TypeLigneId)] = value.GetUniqueId(); OnPropertyChange(nameof(TypeLigneId), value.GetUniqueId()); SetValue(ref _typeLigne, value, nameof(TypeLigne)); } else { _typeLigneId = null; ModifiedProperty[nameof(TypeLigneId)] = null; OnPropertyChange(nameof(TypeLigne), null); SetValue(ref _typeLigne, value, nameof(TypeLigne)); }
                }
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
                SetValue(ref _montant, value, nameof(Montant));
            }
        }

        /// <summary>
        /// Montant en devise
        /// </summary>
        public decimal MontantDevise
        {
            get
            {
                return _montantDevise;
            }
            set
            {
                SetValue(ref _montantDevise, value, nameof(MontantDevise));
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
                // Resolved under UNITEGESTION; Print_QuantiteAchatVente reads its Code, so a
                // missing unit prints only the quantity and a trailing space.
                if (_uniteAchatVente == null && _uniteAchatVenteId != null) { _uniteAchatVente = (UniteGestion)DomainObjectFactory.GetObject(UNITEGESTION, _uniteAchatVenteId); }
                return _uniteAchatVente;
            }
            set
            {
                if (value != UniteAchatVente)
                {
                    if (value != null) { _uniteAchatVenteId = value.GetUniqueId(); ModifiedProperty[nameof(UniteAchatVenteId)] = value.GetUniqueId(); OnPropertyChange(nameof(UniteAchatVenteId), value.GetUniqueId()); SetValue(ref _uniteAchatVente, value, nameof(UniteAchatVente)); } else { _uniteAchatVenteId = null; ModifiedProperty[nameof(UniteAchatVenteId)] = null; OnPropertyChange(nameof(UniteAchatVente), null); SetValue(ref _uniteAchatVente, value, nameof(UniteAchatVente)); }
                }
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
                SetValue(ref _prixUnitaire, value, nameof(PrixUnitaire));
            }
        }

        /// <summary>
        /// Prix Unitaire en devise
        /// </summary>
        public decimal PrixUnitaireDevise
        {
            get
            {
                return _prixUnitaireDevise;
            }
            set
            {
                SetValue(ref _prixUnitaireDevise, value, nameof(PrixUnitaireDevise));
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
                SetValue(ref _quantiteAchatVente, value, nameof(QuantiteAchatVente));
            }
        }

        /// <summary>
        /// Gets the remise value represented by the [0 ; 1] interval.
        /// </summary>
        public decimal Remise
        {
            get
            {
                return _remise;
            }
            set
            {
                SetValue(ref _remise, value, nameof(Remise));
            }
        }

        /// <summary>
        /// Gets the remise value represented by the [0 ; 100] interval.
        /// </summary>
        public decimal PourcentageRemise
        {
            // Converts between the fraction kept in Remise and a percentage: a stored 0.15 reads
            // as 15, and assigning 20 stores 0.2 through the Remise setter, so change tracking
            // still applies.
            get => Remise * 100;
            set => Remise = value / 100;
        }

        public decimal TauxDevise
        {
            get
            {
                return _tauxDevise;
            }
            set
            {
                SetValue(ref _tauxDevise, value, nameof(TauxDevise));
            }
        }

        public string DeviseId
        {
            get
            {
                return _deviseId;
            }
        }

        public Devise Devise
        {
            get
            {
                // Resolved under the DEVISE key. The setter below passes the DEVISE constant as
                // the property name to SetValue, and the Article, Contrat, Statut and SousStatut
                // setters follow the same pattern with their own constants.
                if (_devise == null && _deviseId != null) { _devise = (Devise)DomainObjectFactory.GetObject(DEVISE, _deviseId); }
                return _devise;
            }
            set
            {
                if ((value != this.Devise))
                {
                    if (value != null) { _deviseId = value.GetUniqueId(); ModifiedProperty[nameof(DeviseId)] = value.GetUniqueId(); OnPropertyChange(nameof(DeviseId), value.GetUniqueId()); SetValue(ref _devise, value, DEVISE); } else { _deviseId = null; ModifiedProperty[nameof(DeviseId)] = null; OnPropertyChange(DEVISE, null); SetValue(ref _devise, value, DEVISE); }
                }
            }
        }

        public string EnteteId
        {
            get
            {
                return _enteteId;
            }
        }

        public Devis Entete
        {
            get
            {
                // The header quote of this line. AfterCreated and AfterModification both read this
                // getter, so it may be fetched from the factory at that point.
                if (_entete == null && _enteteId != null) { _entete = (Devis)DomainObjectFactory.GetObject(DEVIS, _enteteId); }
                return _entete;
            }
            set
            {
                if (value != Entete)
                {
                    if (value != null) { _enteteId = value.GetUniqueId(); ModifiedProperty[nameof(EnteteId)] = value.GetUniqueId(); OnPropertyChange(nameof(EnteteId), value.GetUniqueId()); SetValue(ref _entete, value, nameof(Entete)); } else { _enteteId = null; ModifiedProperty[nameof(EnteteId)] = null; OnPropertyChange(nameof(Entete), null); SetValue(ref _entete, value, nameof(Entete)); }
                }
            }
        }

        /// <summary>
        /// Plain auto-property: it is not written through SetValue, not recorded in
        /// ModifiedProperty and not filled by Load.
        /// </summary>
        public RelArticleEtablissement RelArticleEtablissement { get; set; } = null;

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
                if (_article == null && _articleId != null) { _article = (Article)DomainObjectFactory.GetObject(ARTICLE, _articleId); }
                return _article;
            }
            set
            {
                if ((value != this.Article))
                {
                    // Besides updating ArticleId, this setter leaves RelArticleEtablissement
                    // unchanged; the two are not linked here.
                    if (value != null) { _articleId = value.GetUniqueId(); ModifiedProperty[nameof(ArticleId)] = value.GetUniqueId(); OnPropertyChange(nameof(ArticleId), value.GetUniqueId()); SetValue(ref _article, value, ARTICLE); } else { _articleId = null; ModifiedProperty[nameof(ArticleId)] = null; OnPropertyChange(ARTICLE, null); SetValue(ref _article, value, ARTICLE); }
                }
            }
        }

        public string ContratId
        {
            get
            {
                return _contratId;
            }
        }

        public Contrat Contrat
        {
            get
            {
                if (_contrat == null && _contratId != null) { _contrat = (Contrat)DomainObjectFactory.GetObject(CONTRAT, _contratId); }
                return _contrat;
            }
            set
            {
                if ((value != this.Contrat))
                {
                    if (value != null) { _contratId = value.GetUniqueId(); ModifiedProperty[nameof(ContratId)] = value.GetUniqueId(); OnPropertyChange(nameof(ContratId), value.GetUniqueId()); SetValue(ref _contrat, value, CONTRAT); } else { _contratId = null; ModifiedProperty[nameof(ContratId)] = null; OnPropertyChange(CONTRAT, null); SetValue(ref _contrat, value, CONTRAT); }
                }
            }
        }

        public int Delai
        {
            get
            {
                return _delai;
            }
            set
            {
                SetValue(ref _delai, value, nameof(Delai));
            }
        }

        public string NoteCalculPrix
        {
            get
            {
                return _noteCalculPrix;
            }
            set
            {
                SetValue(ref _noteCalculPrix, value, nameof(NoteCalculPrix));
            }
        }

        public string StatutId
        {
            get
            {
                return _statutId;
            }
        }

        public Statut Statut
        {
            get
            {
                if (_statut == null && _statutId != null) { _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId); }
                return _statut;
            }
            set
            {
                if ((value != this.Statut))
                {
                    if (value != null) { _statutId = value.GetUniqueId(); ModifiedProperty[nameof(StatutId)] = value.GetUniqueId(); OnPropertyChange(nameof(StatutId), value.GetUniqueId()); SetValue(ref _statut, value, STATUT); } else { _statutId = null; ModifiedProperty[nameof(StatutId)] = null; OnPropertyChange(STATUT, null); SetValue(ref _statut, value, STATUT); }
                }
            }
        }

        public string SousStatutId
        {
            get
            {
                return _sousStatutId;
            }
        }

        public SousStatut SousStatut
        {
            get
            {
                if (_sousStatut == null && _sousStatutId != null) { _sousStatut = (SousStatut)DomainObjectFactory.GetObject(SOUSSTATUT, _sousStatutId); }
                return _sousStatut;
            }
            set
            {
                if ((value != this.SousStatut))
                {
                    if (value != null) { _sousStatutId = value.GetUniqueId(); ModifiedProperty[nameof(SousStatutId)] = value.GetUniqueId(); OnPropertyChange(nameof(SousStatutId), value.GetUniqueId()); SetValue(ref _sousStatut, value, SOUSSTATUT); } else { _sousStatutId = null; ModifiedProperty[nameof(SousStatutId)] = null; OnPropertyChange(SOUSSTATUT, null); SetValue(ref _sousStatut, value, SOUSSTATUT); }
                }
            }
        }

        public string MereId
        {
            get
            {
                return _mereId;
            }
        }

        public LigneDevis Mere
        {
            get
            {
                // Points to another LigneDevis, resolved under LIGNEDEVIS, so lines can be chained
                // to a parent line of the same type.
                if (_mere == null && _mereId != null) { _mere = (LigneDevis)DomainObjectFactory.GetObject(LIGNEDEVIS, _mereId); }
                return _mere;
            }
            set
            {
                if (value != Mere)
                {
                    // Only the id and the cached instance are updated; nothing here checks whether
                    // the chain of parents loops back to this line.
                    if (value != null) { _mereId = value.GetUniqueId(); ModifiedProperty[nameof(MereId)] = value.GetUniqueId(); OnPropertyChange(nameof(MereId), value.GetUniqueId()); SetValue(ref _mere, value, nameof(Mere)); } else { _mereId = null; ModifiedProperty[nameof(MereId)] = null; OnPropertyChange(nameof(Mere), null); SetValue(ref _mere, value, nameof(Mere)); }
                }
            }
        }

        /**************    Property Load (Proxy)      *******************/

        public override void Load(ModelBase modelBase)
        {
            // Runs the base load first, then copies this class's fields. The cast throws
            // InvalidCastException if the model is not a ModelLigneDevis.
            base.Load(modelBase);
            ModelLigneDevis model = (ModelLigneDevis)modelBase;

            // Assigns the fields directly rather than through the properties, so loading adds
            // nothing to ModifiedProperty and raises no change events.
            this._designation = model.Designation;
            this._numero = model.Numero;
            this._numeroOrdre = model.NumeroOrdre;
            this._niveau = model.Niveau;
            this._codeImputationParc = model.CodeImputationParc;
            // Only reference ids are copied. Related objects are fetched later by the lazy getters
            // when their property is first read.
            this._imputationParcId = model.ImputationParcId;
            this._typeAchatVenteId = model.TypeAchatVenteId;
            this._typeLigneId = model.TypeLigneId;
            this._montant = model.Montant;
            this._montantDevise = model.MontantDevise;
            this._uniteAchatVenteId = model.UniteAchatVenteId;
            this._prixUnitaire = model.PrixUnitaire;
            this._prixUnitaireDevise = model.PrixUnitaireDevise;
            this._quantiteAchatVente = model.QuantiteAchatVente;
            this._remise = model.Remise;
            this._tauxDevise = model.TauxDevise;
            this._deviseId = model.DeviseId;
            this._enteteId = model.EnteteId;
            this._articleId = model.ArticleId;
            this._contratId = model.ContratId;
            this._delai = model.Delai;
            this._noteCalculPrix = model.NoteCalculPrix;
            this._statutId = model.StatutId;
            this._sousStatutId = model.SousStatutId;
            this._mereId = model.MereId;
            // Base-class fields such as dates, id, label, users, active flag and unique id are
            // reassigned here from the same model after base.Load has run.
            this._dateCreation = model.DateCreation;
            this._dateModif = model.DateModif;
            this._dateDerniereSynchro = model.DateDerniereSynchro;
            this._id = model.Id;
            this._libelle = model.Libelle;
            this._userModifId = model.UserModifId;
            this._userCreationId = model.UserCreationId;
            this._actif = model.Actif;
            this._uniqueId = model.UniqueId;

            // Called last, so AfterLoad sees every field already filled.
            AfterLoad(model);
        }

        internal override void PrepareState(ref ModificationState state)
        {
            // Set before base.PrepareState runs, so the base call already sees this operation
            // type.
            state.OperationType = "ligneDevisWeb";

            base.PrepareState(ref state);

            // A new line adds an "operation.ligneDevisWeb.nouveau" entry; an existing line adds
            // "operation.ligneDevisWeb.enregistrer". Exactly one of the two is added per call.
            if (ToCreate)
            {
                OperationState operationState = new OperationState("operation." + state.OperationType + ".nouveau", null, null);
                state.Operations.Add(operationState);
            }
            else
            {
                OperationState operationState = new OperationState("operation." + state.OperationType + ".enregistrer", null, null);
                state.Operations.Add(operationState);
            }
        }

        public override void AfterCreated()
        {
            base.AfterCreated();
            // Runs only when the line has a header and its line type equals the ObjOuvrage id; any
            // other line type does nothing beyond the base hook.
            if (this.Entete != null
                && this.TypeLigneId == Referentiel.CodeLibelles.TypeLigneDevis.ObjOuvrage.Id)
            {
                // DevisFactory.Factory is reached through a static member, so setting Entity here
                // decides which quote the loads inside action work on.
                DevisFactory.Factory.Entity = this.Entete;
                void action()
                {
                    // OnLine is switched on only for the duration of the loads; the finally block
                    // turns it off again even if a load or the sync call throws.
                    DevisFactory.Factory.OnLine = true;
                    try
                    {
                        DevisFactory.Factory.LoadLignes();
                        DevisFactory.Factory.LoadDocuments();

                        // Restricts the history-trace cleanup to the LIGNEDEVIS collection.
                        Sync.Engine.SyncDeleteHistoryTrace(false, false, null, new string[] { LIGNEDEVIS });
                    }
                    finally
                    {
                        DevisFactory.Factory.OnLine = false;
                    }
                }
                // Hands the local function to EvrenixServices.Execute rather than calling it
                // directly; the three extra arguments are passed through unchanged.
                EvrenixServices.Execute(action, true, false, null);
            }
        }

        public override void AfterModification()
        {
            base.AfterModification();
            // Reading Entete may fetch the header from the factory. Only EnteteId is then used, as
            // the key in the update queue.
            if (this.Entete != null)
            {
                try
                {
                    // The ContainsKey check stops a second edit to any line of the same quote from
                    // adding a duplicate key. Any exception from the queue is swallowed by the
                    // empty catch, so the modification hook never fails.
                    if (!Sync.CollectionToUpdate.ContainsKey(this.EnteteId))
                        Sync.CollectionToUpdate.Add(this.EnteteId, DEVIS);
                }
                catch { }
            }
        }

        public string Print_PrixUnitaireDevise
        {
            get
            {
                // The culture's format is cloned before the symbol is blanked, so the shared
                // culture object is never altered and "C2" prints two decimals with grouping but
                // no currency sign.
                var nfNoSymbol = (System.Globalization.NumberFormatInfo)EvrenixUtils.CurrentCulture.NumberFormat.Clone();
                nfNoSymbol.CurrencySymbol = string.Empty;
                // Blank for both info and lot lines; every other type shows the unit price in the
                // quote currency.
                return this.TypeLigneId != Referentiel.CodeLibelles.TypeLigneDevis.ObjInfo.Id
                    && this.TypeLigneId != Referentiel.CodeLibelles.TypeLigneDevis.ObjLot.Id
                        ? $"{this.PrixUnitaireDevise.ToString("C2", nfNoSymbol)}"
                        : string.Empty;
            }
        }

        /// <summary>
        /// Calcul du prix HT Net sans le symbole
        /// </summary>
        public string Print_PrixUnitaireNET
        {
            get
            {
                var nfNoSymbol = (System.Globalization.NumberFormatInfo)EvrenixUtils.CurrentCulture.NumberFormat.Clone();
                nfNoSymbol.CurrencySymbol = string.Empty;
                // Net price equals the currency unit price minus its discount: 100 with Remise 0.1
                // gives 100 - 10 = 90.
                decimal prixUnitaireNet = (this.PrixUnitaireDevise) - (this.PrixUnitaireDevise * this.Remise);
                // Unlike Print_PrixUnitaireDevise, only lot lines are blanked here, so an info
                // line still prints a net price.
                return this.TypeLigneId != Referentiel.CodeLibelles.TypeLigneDevis.ObjLot.Id
                        ? prixUnitaireNet.ToString("C2", nfNoSymbol)
                        : string.Empty;
            }
        }

        public string Print_QuantiteAchatVente
        {
            get
            {
                // Not cloned, because nothing on the format is modified and "N2" uses no currency
                // symbol.
                var nfNoSymbol = EvrenixUtils.CurrentCulture.NumberFormat;
                // Gives, for example, "3.00 h" in a culture using a dot as decimal separator when
                // the unit code is "h". Info and lot lines print nothing.
                return this.TypeLigneId != Referentiel.CodeLibelles.TypeLigneDevis.ObjInfo.Id
                    && this.TypeLigneId != Referentiel.CodeLibelles.TypeLigneDevis.ObjLot.Id
                        ? $"{this.QuantiteAchatVente.ToString("N2", nfNoSymbol)} {this.UniteAchatVente?.Code ?? string.Empty}"
                        : string.Empty;
            }
        }

        public string Print_MontantDevise
        {
            get
            {
                var nfNoSymbol = (System.Globalization.NumberFormatInfo)EvrenixUtils.CurrentCulture.NumberFormat.Clone();
                nfNoSymbol.CurrencySymbol = string.Empty;
                // Only info lines are blanked, so a lot line still shows its currency amount.
                return this.TypeLigneId != Referentiel.CodeLibelles.TypeLigneDevis.ObjInfo.Id
                        ? $"{this.MontantDevise.ToString("C2", nfNoSymbol)}"
                        : string.Empty;
            }
        }

        public string Print_LibelleDesignation
        {
            // Prints the label with its first character capitalised, and adds the designation on a
            // new line only when the two differ after lower-casing. Label "Pose" and designation
            // "pose" give just "Pose". A null designation with a non-null label compares as
            // different and appends "\r\n" followed by nothing.
            get => $"{this.Libelle.UpperFirstChar()}{(this.Designation?.ToLower() != this.Libelle?.ToLower() ? $"\r\n{this.Designation}" : string.Empty)}";
        }

        public string Print_Remise
        {
            get
            {
                // A zero or negative discount produces no text; 0.15 produces "- " followed by
                // whatever EvrenixUtils.PercentageToString returns for 0.15.
                var remise = this.Remise > 0.00m ? $"- {EvrenixUtils.PercentageToString(this.Remise)}" : string.Empty;
                // This test uses the TypeLigne object's Code against CodeLot, not TypeLigneId, so
                // it may load the type. Lot lines get no leading newline; a non-lot line with no
                // discount returns "\n" alone.
                if (this.TypeLigne?.Code != Referentiel.CodeLibelles.TypeLigneDevis.CodeLot)
                    remise = "\n" + remise;
                return remise;
            }
        }
    }
}
