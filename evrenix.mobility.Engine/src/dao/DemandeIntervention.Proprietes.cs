/*
 * Holds the stored fields of an intervention request and fills them from a
 * ModelDemandeIntervention snapshot. Plain columns are exposed through properties whose setters
 * pass the backing field, the new value and the property name to SetValue. Each reference to
 * another domain object is kept as a string id plus a cached object. Load and the object setter
 * write the id, and DomainObjectFactory fetches the object the first time it is read. Load writes
 * straight into the backing fields and then calls AfterLoad, so the overrides in the other part of
 * this class see a fully populated object.
 */
using System.Linq;
using data;
using Newtonsoft.Json;
using tools;

namespace dao
{
	public partial class DemandeIntervention : DomainObject
	{
		#region parameterless constructors



		#endregion parameterless constructors

		#region constructors
        /// <summary>
        /// With no arguments, the instance gets the empty string as its id, passed through the
        /// string constructor to the base class.
        /// </summary>
        public DemandeIntervention() : this("") { }
		public DemandeIntervention(string id) : base(id) { }
		/// <summary>
		/// Hands the model to the base constructor; the column-by-column copy for this type is done
		/// by Load below.
		/// </summary>
		public DemandeIntervention(ModelBase model) : base(model) { }
		#endregion constructors

        #region properties from database
        /// <summary>
        /// Like every plain column below, changes go through SetValue with the property name as a
        /// string literal, so renaming a property also means updating that literal.
        /// </summary>
        private int _numero;
        public int Numero { get { return _numero; } set { SetValue(ref _numero, value, "Numero"); }}
        private string _codeExterne;
        public string CodeExterne { get { return _codeExterne; } set { SetValue(ref _codeExterne, value, "CodeExterne"); }}
        private string _descriptifDemande;
        public string DescriptifDemande { get { return _descriptifDemande; } set { SetValue(ref _descriptifDemande, value, "DescriptifDemande"); }}
        private string _reponse;
        public string Reponse { get { return _reponse; } set { SetValue(ref _reponse, value, "Reponse"); }}
        /// <summary>
        /// A plain string column stored independently of ParcId; the Parc setter never touches it,
        /// so the two can disagree.
        /// </summary>
        private string _codeParc;
        public string CodeParc { get { return _codeParc; } set { SetValue(ref _codeParc, value, "CodeParc"); }}
        private decimal _chargePrevu;
        /// <summary>
        /// ChargeAPlanifier in the other part of this class reads and writes this property, so a
        /// change made there also arrives through this setter.
        /// </summary>
        public decimal ChargePrevu { get { return _chargePrevu; } set { SetValue(ref _chargePrevu, value, "ChargePrevu"); }}
        /// <summary>
        /// These four dates are non-nullable, so "not set" can only be a sentinel such as
        /// DateTime.MinValue, never null.
        /// </summary>
        private System.DateTime _debutReel;
        public System.DateTime DebutReel { get { return _debutReel; } set { SetValue(ref _debutReel, value, "DebutReel"); }}
        private System.DateTime _finReel;
        public System.DateTime FinReel { get { return _finReel; } set { SetValue(ref _finReel, value, "FinReel"); }}
        private System.DateTime _debutDemande;
        public System.DateTime DebutDemande { get { return _debutDemande; } set { SetValue(ref _debutDemande, value, "DebutDemande"); }}
        private System.DateTime _finDemande;
        public System.DateTime FinDemande { get { return _finDemande; } set { SetValue(ref _finDemande, value, "FinDemande"); }}
        /// <summary>
        /// The persisted reference to the maintenance type; with no setter, it changes only through
        /// the TypeMaintenance setter or Load.
        /// </summary>
        private string _typeMaintenanceId;
        public string TypeMaintenanceId => _typeMaintenanceId;

        /// <summary>
        /// Cached object for _typeMaintenanceId; it stays null until the first read resolves the
        /// id.
        /// </summary>
        private CodeLibelle _typeMaintenance;
        public CodeLibelle TypeMaintenance { 
            get { 
                // Lazy lookup: a null id returns null without calling the factory. If the factory
                // returns null, the cache stays empty and every later read repeats the lookup.
                if (_typeMaintenance == null && _typeMaintenanceId != null) _typeMaintenance = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeMaintenanceId); 
                return _typeMaintenance;
            } 
            set 
            {
                // The comparison reads the getter, so a stored id is resolved through the factory
                // before the comparison; assigning the current object again does nothing.
                if (value != TypeMaintenance)
                    if (value != null) 
                    {
                        // The id is written first, then the change record and the notification
                        // under the id name, and only then the cached object. Anything reacting to
                        // the notification therefore sees the new id while the cached object still
                        // holds the previous value.
                        _typeMaintenanceId = value.GetUniqueId();
                        ModifiedProperty["TypeMaintenanceId"]= value.GetUniqueId();
                        OnPropertyChange("TypeMaintenanceId",  value.GetUniqueId());
                        SetValue(ref _typeMaintenance, value, "TypeMaintenance"); 
                    } 
                    else 
                    {
                        // Clearing nulls the id and records null in ModifiedProperty. This branch
                        // passes the object property name, not the id name, to OnPropertyChange.
                        _typeMaintenanceId = null;
                        ModifiedProperty["TypeMaintenanceId"]= null;
                        OnPropertyChange("TypeMaintenance",  null);
                        SetValue(ref _typeMaintenance, value, "TypeMaintenance"); 
                    } 
                    }}
        /// <summary>
        /// The sub-type uses the same id-plus-cache scheme as TypeMaintenance and is resolved with
        /// the same CODELIBELLE factory key.
        /// </summary>
        private string _sousTypeMaintenanceId;
        public string SousTypeMaintenanceId => _sousTypeMaintenanceId;

        private CodeLibelle _sousTypeMaintenance;
        public CodeLibelle SousTypeMaintenance { 
            get { 
                // The cast to CodeLibelle throws InvalidCastException if the factory returns an
                // object of another type for this id.
                if (_sousTypeMaintenance == null && _sousTypeMaintenanceId != null) _sousTypeMaintenance = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _sousTypeMaintenanceId); 
                return _sousTypeMaintenance;
            } 
            set 
            {
                if (value != SousTypeMaintenance)
                    if (value != null) 
                    {
                        _sousTypeMaintenanceId = value.GetUniqueId();
                        ModifiedProperty["SousTypeMaintenanceId"]= value.GetUniqueId();
                        OnPropertyChange("SousTypeMaintenanceId",  value.GetUniqueId());
                        SetValue(ref _sousTypeMaintenance, value, "SousTypeMaintenance"); 
                    } 
                    else 
                    {
                        _sousTypeMaintenanceId = null;
                        ModifiedProperty["SousTypeMaintenanceId"]= null;
                        OnPropertyChange("SousTypeMaintenance",  null);
                        SetValue(ref _sousTypeMaintenance, value, "SousTypeMaintenance"); 
                    } 
                    }}
        /// <summary>
        /// Another CodeLibelle reference, resolved with the CODELIBELLE key like the two above.
        /// </summary>
        private string _natureTechniqueId;
        public string NatureTechniqueId => _natureTechniqueId;

        private CodeLibelle _natureTechnique;
        public CodeLibelle NatureTechnique { 
            get { 
                if (_natureTechnique == null && _natureTechniqueId != null) _natureTechnique = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _natureTechniqueId); 
                return _natureTechnique;
            } 
            set 
            {
                if (value != NatureTechnique)
                    if (value != null) 
                    {
                        _natureTechniqueId = value.GetUniqueId();
                        ModifiedProperty["NatureTechniqueId"]= value.GetUniqueId();
                        OnPropertyChange("NatureTechniqueId",  value.GetUniqueId());
                        SetValue(ref _natureTechnique, value, "NatureTechnique"); 
                    } 
                    else 
                    {
                        _natureTechniqueId = null;
                        ModifiedProperty["NatureTechniqueId"]= null;
                        OnPropertyChange("NatureTechnique",  null);
                        SetValue(ref _natureTechnique, value, "NatureTechnique"); 
                    } 
                    }}
        /// <summary>
        /// Specialite follows the same pattern, resolved again through CODELIBELLE.
        /// </summary>
        private string _specialiteId;
        public string SpecialiteId => _specialiteId;

        private CodeLibelle _specialite;
        public CodeLibelle Specialite { 
            get { 
                if (_specialite == null && _specialiteId != null) _specialite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _specialiteId); 
                return _specialite;
            } 
            set 
            {
                if (value != Specialite)
                    if (value != null) 
                    {
                        _specialiteId = value.GetUniqueId();
                        ModifiedProperty["SpecialiteId"]= value.GetUniqueId();
                        OnPropertyChange("SpecialiteId",  value.GetUniqueId());
                        // Unlike the properties above, the SPECIALITE constant is the name passed
                        // to SetValue, and to OnPropertyChange when clearing, instead of a
                        // literal.
                        SetValue(ref _specialite, value, SPECIALITE); 
                    } 
                    else 
                    {
                        _specialiteId = null;
                        ModifiedProperty["SpecialiteId"]= null;
                        OnPropertyChange(SPECIALITE,  null);
                        SetValue(ref _specialite, value, SPECIALITE); 
                    } 
                    }}
        private string _commentaireInterne;
        public string CommentaireInterne { get { return _commentaireInterne; } set { SetValue(ref _commentaireInterne, value, "CommentaireInterne"); }}
        /// <summary>
        /// Priority is another CodeLibelle reference; its setter uses literal names like
        /// TypeMaintenance.
        /// </summary>
        private string _prioriteId;
        public string PrioriteId => _prioriteId;

        private CodeLibelle _priorite;
        public CodeLibelle Priorite { 
            get { 
                if (_priorite == null && _prioriteId != null) _priorite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _prioriteId); 
                return _priorite;
            } 
            set 
            {
                if (value != Priorite)
                    if (value != null) 
                    {
                        _prioriteId = value.GetUniqueId();
                        ModifiedProperty["PrioriteId"]= value.GetUniqueId();
                        OnPropertyChange("PrioriteId",  value.GetUniqueId());
                        SetValue(ref _priorite, value, "Priorite"); 
                    } 
                    else 
                    {
                        _prioriteId = null;
                        ModifiedProperty["PrioriteId"]= null;
                        OnPropertyChange("Priorite",  null);
                        SetValue(ref _priorite, value, "Priorite"); 
                    } 
                    }}
        /// <summary>
        /// StatutChanged in the other part compares this id with the one in the loaded Model to
        /// detect a status change since Load.
        /// </summary>
        private string _statutId;
        public string StatutId => _statutId;

        private Statut _statut;
        public Statut Statut { 
            get { 
                // Resolved with the STATUT key and cast to Statut; the cast throws if the factory
                // returns another type for this id.
                if (_statut == null && _statutId != null) _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId); 
                return _statut;
            } 
            set 
            {
                if (value != Statut)
                    if (value != null) 
                    {
                        _statutId = value.GetUniqueId();
                        ModifiedProperty["StatutId"]= value.GetUniqueId();
                        OnPropertyChange("StatutId",  value.GetUniqueId());
                        // SetValue receives the STATUT constant as the name, which is the name the
                        // OnPropertyChange override in the other part checks before stamping
                        // status dates.
                        SetValue(ref _statut, value, STATUT); 
                    } 
                    else 
                    {
                        _statutId = null;
                        ModifiedProperty["StatutId"]= null;
                        // Clearing sends a STATUT notification with null; UpdateDate returns at
                        // once for null, so removing a status stamps no date.
                        OnPropertyChange(STATUT,  null);
                        SetValue(ref _statut, value, STATUT); 
                    } 
                    }}
        /// <summary>
        /// AfterLoad in the other part clears this id and its cached object when the sub-status's
        /// StatutPrincipalId differs from _statutId.
        /// </summary>
        private string _sousStatutId;
        public string SousStatutId => _sousStatutId;

        private SousStatut _sousStatut;
        public SousStatut SousStatut { 
            get { 
                // Resolved with the SOUSSTATUT key; reading this getter from AfterLoad is what
                // triggers the lookup right after a load.
                if (_sousStatut == null && _sousStatutId != null) _sousStatut = (SousStatut)DomainObjectFactory.GetObject(SOUSSTATUT, _sousStatutId); 
                return _sousStatut;
            } 
            set 
            {
                if (value != SousStatut)
                    if (value != null) 
                    {
                        _sousStatutId = value.GetUniqueId();
                        ModifiedProperty["SousStatutId"]= value.GetUniqueId();
                        OnPropertyChange("SousStatutId",  value.GetUniqueId());
                        SetValue(ref _sousStatut, value, SOUSSTATUT); 
                    } 
                    else 
                    {
                        _sousStatutId = null;
                        ModifiedProperty["SousStatutId"]= null;
                        OnPropertyChange(SOUSSTATUT,  null);
                        SetValue(ref _sousStatut, value, SOUSSTATUT); 
                    } 
                    }}
        /// <summary>
        /// Per-status timestamps, nullable so that a status never reached stays null. UpdateDate
        /// writes them through these setters: it sets the date of the status entered and fills
        /// earlier steps that are still null or default.
        /// </summary>
        private System.DateTime? _dICREEE_Quand;
        public System.DateTime? DICREEE_Quand { get { return _dICREEE_Quand; } set { SetValue(ref _dICREEE_Quand, value, "DICREEE_Quand"); }}
        private System.DateTime? _dIENVOYEE_Quand;
        public System.DateTime? DIENVOYEE_Quand { get { return _dIENVOYEE_Quand; } set { SetValue(ref _dIENVOYEE_Quand, value, "DIENVOYEE_Quand"); }}
        private System.DateTime? _dIAVALIDER_Quand;
        public System.DateTime? DIAVALIDER_Quand { get { return _dIAVALIDER_Quand; } set { SetValue(ref _dIAVALIDER_Quand, value, "DIAVALIDER_Quand"); }}
        private System.DateTime? _dIVALIDEE_Quand;
        public System.DateTime? DIVALIDEE_Quand { get { return _dIVALIDEE_Quand; } set { SetValue(ref _dIVALIDEE_Quand, value, "DIVALIDEE_Quand"); }}
        private System.DateTime? _dIPRISEENCOMPTE_Quand;
        public System.DateTime? DIPRISEENCOMPTE_Quand { get { return _dIPRISEENCOMPTE_Quand; } set { SetValue(ref _dIPRISEENCOMPTE_Quand, value, "DIPRISEENCOMPTE_Quand"); }}
        private System.DateTime? _dIREFUSEE_Quand;
        public System.DateTime? DIREFUSEE_Quand { get { return _dIREFUSEE_Quand; } set { SetValue(ref _dIREFUSEE_Quand, value, "DIREFUSEE_Quand"); }}
        /// <summary>
        /// UpdateDate never assigns this one; within this class it is set only by Load or through
        /// its own setter.
        /// </summary>
        private System.DateTime? _dIENCOURS_Quand;
        public System.DateTime? DIENCOURS_Quand { get { return _dIENCOURS_Quand; } set { SetValue(ref _dIENCOURS_Quand, value, "DIENCOURS_Quand"); }}
        private System.DateTime? _dIABANDONNEE_Quand;
        public System.DateTime? DIABANDONNEE_Quand { get { return _dIABANDONNEE_Quand; } set { SetValue(ref _dIABANDONNEE_Quand, value, "DIABANDONNEE_Quand"); }}
        private System.DateTime? _dITERMINEE_Quand;
        public System.DateTime? DITERMINEE_Quand { get { return _dITERMINEE_Quand; } set { SetValue(ref _dITERMINEE_Quand, value, "DITERMINEE_Quand"); }}
        private System.DateTime? _dIHISTORISEE_Quand;
        public System.DateTime? DIHISTORISEE_Quand { get { return _dIHISTORISEE_Quand; } set { SetValue(ref _dIHISTORISEE_Quand, value, "DIHISTORISEE_Quand"); }}
        /// <summary>
        /// The id refers to an Etablissement and is resolved with the ETABLISSEMENT key;
        /// AdresseCompleteHtml in the other part reads this property.
        /// </summary>
        private string _adresseId;
        public string AdresseId => _adresseId;

        private Etablissement _adresse;
        public Etablissement Adresse { 
            get { 
                if (_adresse == null && _adresseId != null) _adresse = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _adresseId); 
                return _adresse;
            } 
            set 
            {
                if (value != Adresse)
                    if (value != null) 
                    {
                        _adresseId = value.GetUniqueId();
                        ModifiedProperty["AdresseId"]= value.GetUniqueId();
                        OnPropertyChange("AdresseId",  value.GetUniqueId());
                        SetValue(ref _adresse, value, "Adresse"); 
                    } 
                    else 
                    {
                        _adresseId = null;
                        ModifiedProperty["AdresseId"]= null;
                        OnPropertyChange("Adresse",  null);
                        SetValue(ref _adresse, value, "Adresse"); 
                    } 
                    }}
        /// <summary>
        /// ParcChemin, ParcCheminCourt and ArborescenceHTML all read Parc, so whichever of them
        /// runs first triggers the factory lookup.
        /// </summary>
        private string _parcId;
        public string ParcId => _parcId;

        private ElementParc _parc;
        public ElementParc Parc { 
            get { 
                if (_parc == null && _parcId != null) _parc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _parcId); 
                return _parc;
            } 
            set 
            {
                if (value != Parc)
                    if (value != null) 
                    {
                        _parcId = value.GetUniqueId();
                        ModifiedProperty["ParcId"]= value.GetUniqueId();
                        OnPropertyChange("ParcId",  value.GetUniqueId());
                        SetValue(ref _parc, value, "Parc"); 
                    } 
                    else 
                    {
                        _parcId = null;
                        ModifiedProperty["ParcId"]= null;
                        OnPropertyChange("Parc",  null);
                        SetValue(ref _parc, value, "Parc"); 
                    } 
                    }}
        /// <summary>
        /// Demandeur and Destinataire each keep their own id and cache, both resolved with the
        /// PERSONNE key.
        /// </summary>
        private string _demandeurId;
        public string DemandeurId => _demandeurId;

        private Personne _demandeur;
        public Personne Demandeur { 
            get { 
                if (_demandeur == null && _demandeurId != null) _demandeur = (Personne)DomainObjectFactory.GetObject(PERSONNE, _demandeurId); 
                return _demandeur;
            } 
            set 
            {
                if (value != Demandeur)
                    if (value != null) 
                    {
                        _demandeurId = value.GetUniqueId();
                        ModifiedProperty["DemandeurId"]= value.GetUniqueId();
                        OnPropertyChange("DemandeurId",  value.GetUniqueId());
                        SetValue(ref _demandeur, value, "Demandeur"); 
                    } 
                    else 
                    {
                        _demandeurId = null;
                        ModifiedProperty["DemandeurId"]= null;
                        OnPropertyChange("Demandeur",  null);
                        SetValue(ref _demandeur, value, "Demandeur"); 
                    } 
                    }}
        /// <summary>
        /// Unlike the two Personne references around it, this is a plain string column, not an id.
        /// </summary>
        private string _interlocuteur;
        public string Interlocuteur { get { return _interlocuteur; } set { SetValue(ref _interlocuteur, value, "Interlocuteur"); }}
        private string _destinataireId;
        public string DestinataireId => _destinataireId;

        private Personne _destinataire;
        public Personne Destinataire { 
            get { 
                if (_destinataire == null && _destinataireId != null) _destinataire = (Personne)DomainObjectFactory.GetObject(PERSONNE, _destinataireId); 
                return _destinataire;
            } 
            set 
            {
                if (value != Destinataire)
                    if (value != null) 
                    {
                        _destinataireId = value.GetUniqueId();
                        ModifiedProperty["DestinataireId"]= value.GetUniqueId();
                        OnPropertyChange("DestinataireId",  value.GetUniqueId());
                        SetValue(ref _destinataire, value, "Destinataire"); 
                    } 
                    else 
                    {
                        _destinataireId = null;
                        ModifiedProperty["DestinataireId"]= null;
                        OnPropertyChange("Destinataire",  null);
                        SetValue(ref _destinataire, value, "Destinataire"); 
                    } 
                    }}
        /// <summary>
        /// SectionBudgetaire uses the SECTIONBUDGETAIRE constant both as the factory key and as the
        /// name given to SetValue.
        /// </summary>
        private string _sectionBudgetaireId;
        public string SectionBudgetaireId => _sectionBudgetaireId;

        private SectionBudgetaire _sectionBudgetaire;
        public SectionBudgetaire SectionBudgetaire { 
            get { 
                if (_sectionBudgetaire == null && _sectionBudgetaireId != null) _sectionBudgetaire = (SectionBudgetaire)DomainObjectFactory.GetObject(SECTIONBUDGETAIRE, _sectionBudgetaireId); 
                return _sectionBudgetaire;
            } 
            set 
            {
                if (value != SectionBudgetaire)
                    if (value != null) 
                    {
                        _sectionBudgetaireId = value.GetUniqueId();
                        ModifiedProperty["SectionBudgetaireId"]= value.GetUniqueId();
                        OnPropertyChange("SectionBudgetaireId",  value.GetUniqueId());
                        SetValue(ref _sectionBudgetaire, value, SECTIONBUDGETAIRE); 
                    } 
                    else 
                    {
                        _sectionBudgetaireId = null;
                        ModifiedProperty["SectionBudgetaireId"]= null;
                        OnPropertyChange(SECTIONBUDGETAIRE,  null);
                        SetValue(ref _sectionBudgetaire, value, SECTIONBUDGETAIRE); 
                    } 
                    }}
        /// <summary>
        /// ZoneAstreinte follows the same constant-named pattern, with the ZONEASTREINTE key.
        /// </summary>
        private string _zoneAstreinteId;
        public string ZoneAstreinteId => _zoneAstreinteId;

        private ZoneAstreinte _zoneAstreinte;
        public ZoneAstreinte ZoneAstreinte { 
            get { 
                if (_zoneAstreinte == null && _zoneAstreinteId != null) _zoneAstreinte = (ZoneAstreinte)DomainObjectFactory.GetObject(ZONEASTREINTE, _zoneAstreinteId); 
                return _zoneAstreinte;
            } 
            set 
            {
                if (value != ZoneAstreinte)
                    if (value != null) 
                    {
                        _zoneAstreinteId = value.GetUniqueId();
                        ModifiedProperty["ZoneAstreinteId"]= value.GetUniqueId();
                        OnPropertyChange("ZoneAstreinteId",  value.GetUniqueId());
                        SetValue(ref _zoneAstreinte, value, ZONEASTREINTE); 
                    } 
                    else 
                    {
                        _zoneAstreinteId = null;
                        ModifiedProperty["ZoneAstreinteId"]= null;
                        OnPropertyChange(ZONEASTREINTE,  null);
                        SetValue(ref _zoneAstreinte, value, ZONEASTREINTE); 
                    } 
                    }}
        private bool _alerteArret;
        public bool AlerteArret { get { return _alerteArret; } set { SetValue(ref _alerteArret, value, "AlerteArret"); }}
        private decimal _noteSatisfaction;
        public decimal NoteSatisfaction { get { return _noteSatisfaction; } set { SetValue(ref _noteSatisfaction, value, "NoteSatisfaction"); }}
        private string _refExterne;
        public string RefExterne { get { return _refExterne; } set { SetValue(ref _refExterne, value, "RefExterne"); }}
        private System.DateTime _dateTransfert;
        public System.DateTime DateTransfert { get { return _dateTransfert; } set { SetValue(ref _dateTransfert, value, "DateTransfert"); }}

		#endregion properties from database

		#region load and save

        /// <summary>
        /// base.Load runs first. The cast afterwards throws InvalidCastException when the model is
        /// not a ModelDemandeIntervention.
        /// </summary>
        public override void Load(ModelBase modelBase)
		{
            base.Load(modelBase);
			ModelDemandeIntervention model = (ModelDemandeIntervention)modelBase;

            // Fields are written directly, bypassing the setters, so no SetValue, ModifiedProperty
            // or OnPropertyChange call is made and no status date is stamped while loading. For
            // references only the ids are copied, and each object is fetched on its first read.
            _numero = model.Numero;
            _codeExterne = model.CodeExterne;
            _descriptifDemande = model.DescriptifDemande;
            _reponse = model.Reponse;
            _codeParc = model.CodeParc;
            _chargePrevu = model.ChargePrevu;
            _debutReel = model.DebutReel;
            _finReel = model.FinReel;
            _debutDemande = model.DebutDemande;
            _finDemande = model.FinDemande;
            _typeMaintenanceId = model.TypeMaintenanceId;
            _sousTypeMaintenanceId = model.SousTypeMaintenanceId;
            _natureTechniqueId = model.NatureTechniqueId;
            _specialiteId = model.SpecialiteId;
            _commentaireInterne = model.CommentaireInterne;
            _prioriteId = model.PrioriteId;
            _statutId = model.StatutId;
            _sousStatutId = model.SousStatutId;
            _dICREEE_Quand = model.DICREEE_Quand;
            _dIENVOYEE_Quand = model.DIENVOYEE_Quand;
            _dIAVALIDER_Quand = model.DIAVALIDER_Quand;
            _dIVALIDEE_Quand = model.DIVALIDEE_Quand;
            _dIPRISEENCOMPTE_Quand = model.DIPRISEENCOMPTE_Quand;
            _dIREFUSEE_Quand = model.DIREFUSEE_Quand;
            _dIENCOURS_Quand = model.DIENCOURS_Quand;
            _dIABANDONNEE_Quand = model.DIABANDONNEE_Quand;
            _dITERMINEE_Quand = model.DITERMINEE_Quand;
            _dIHISTORISEE_Quand = model.DIHISTORISEE_Quand;
            _adresseId = model.AdresseId;
            _parcId = model.ParcId;
            _demandeurId = model.DemandeurId;
            _interlocuteur = model.Interlocuteur;
            _destinataireId = model.DestinataireId;
            _sectionBudgetaireId = model.SectionBudgetaireId;
            _zoneAstreinteId = model.ZoneAstreinteId;
            _alerteArret = model.AlerteArret;
            _noteSatisfaction = model.NoteSatisfaction;
            _refExterne = model.RefExterne;
            _dateTransfert = model.DateTransfert;

			// The common columns are copied from the same model after base.Load has run, so these
			// fields end up with the model's values whatever base.Load left in them.
			_dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;

            // Called last because the AfterLoad override checks SousStatut against _statutId,
            // which must already hold the loaded ids.
            AfterLoad(model);
		}
		#endregion load and save

		#region actions
		#endregion actions
    }
}
