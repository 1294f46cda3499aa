/*
 * Holds one intervention record and gives the rest of the engine typed access to it. Each plain
 * value sits in a private field and changes through SetValue. Each linked record is kept as an id
 * plus a cached object: the object is fetched from DomainObjectFactory on first read, and its
 * setter updates the id, the ModifiedProperty entry and the object together. Load fills the fields
 * straight from a ModelIntervention. PrepareState adds a pending run/stop time to the next save.
 * Pointages queries the local store for time entries on each read.
 */
using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Work order (intervention) over ModelIntervention: its links, status and the values its screens and the workflow read.
    /// </summary>
    public class Intervention : DomainObject, IAvecStatut
    {
        /// <summary>
        /// Chains to the string constructor with an empty id, so a new instance has no unique id
        /// until one is assigned, and Pointages returns null for it until then.
        /// </summary>
        public Intervention() : this("") { }
        public Intervention(string id) : base(id) { }
        public Intervention(ModelBase model) : base(model) { }

        /// <summary>
        /// Scalar values follow one pattern: a private field, plus a setter that passes the field
        /// by ref, the new value and the property name as a literal to SetValue. The literal is not
        /// tied to the property by the compiler, so renaming a property means editing its string
        /// too.
        /// </summary>
        private int _numero;
        public int Numero { get { return _numero; } set { SetValue(ref _numero, value, "Numero"); } }
        private int _numeroOrdre;
        public int NumeroOrdre { get { return _numeroOrdre; } set { SetValue(ref _numeroOrdre, value, "NumeroOrdre"); } }
        private string _descriptifDemande;
        public string DescriptifDemande { get { return _descriptifDemande; } set { SetValue(ref _descriptifDemande, value, "DescriptifDemande"); } }
        private bool _reserve;
        public bool Reserve { get { return _reserve; } set { SetValue(ref _reserve, value, "Reserve"); } }
        private bool _leveeDeReserve;
        public bool LeveeDeReserve { get { return _leveeDeReserve; } set { SetValue(ref _leveeDeReserve, value, "LeveeDeReserve"); } }
        private bool _alerteArret;
        public bool AlerteArret { get { return _alerteArret; } set { SetValue(ref _alerteArret, value, "AlerteArret"); } }
        private string _descriptifCompteRendu;
        public string DescriptifCompteRendu { get { return _descriptifCompteRendu; } set { SetValue(ref _descriptifCompteRendu, value, "DescriptifCompteRendu"); } }
        private bool _qrCodeObligatoire;
        public bool QrCodeObligatoire { get { return _qrCodeObligatoire; } set { SetValue(ref _qrCodeObligatoire, value, "QrCodeObligatoire"); } }
        private bool _scanneEffectue;
        public bool ScanneEffectue { get { return _scanneEffectue; } set { SetValue(ref _scanneEffectue, value, "ScanneEffectue"); } }
        private string _codeParc;
        public string CodeParc { get { return _codeParc; } set { SetValue(ref _codeParc, value, "CodeParc"); } }
        private string _idVente;
        public string IdVente { get { return _idVente; } set { SetValue(ref _idVente, value, "IdVente"); } }
        private string _shapetypeVente;
        public string ShapetypeVente { get { return _shapetypeVente; } set { SetValue(ref _shapetypeVente, value, "ShapetypeVente"); } }
        /// <summary>
        /// Persistent half of the link, exposed read-only through OperationMaintenanceId; it
        /// changes only through the OperationMaintenance setter below or through Load.
        /// </summary>
        private string _operationMaintenanceId;
        public string OperationMaintenanceId => _operationMaintenanceId;
        /// <summary>
        /// Cache of the linked object. It stays null until the first read, because Load copies only
        /// the id.
        /// </summary>
        private OperationMaintenance _operationMaintenance;
        public OperationMaintenance OperationMaintenance
        {
            get
            {
                // Fetches only when nothing is cached and an id exists. A null id gives null
                // without a lookup. A fetch that returns null leaves the cache empty, so the next
                // read asks the factory again.
                if (_operationMaintenance == null && _operationMaintenanceId != null) _operationMaintenance = (OperationMaintenance)DomainObjectFactory.GetObject(OPERATIONMAINTENANCE, _operationMaintenanceId);
                return _operationMaintenance;
            }
            set
            {
                // Reading the current link through the getter may trigger the lazy fetch first.
                // When the new value equals the current link, nothing is written: no id, no
                // ModifiedProperty entry, no event.
                if (value != OperationMaintenance)
                    if (value != null)
                    {
                        // The order is id field, ModifiedProperty entry keyed by the id name, id
                        // change event, then SetValue on the object field, so the id side already
                        // holds the new id by the time the object field is set.
                        _operationMaintenanceId = value.GetUniqueId();
                        ModifiedProperty["OperationMaintenanceId"] = value.GetUniqueId();
                        OnPropertyChange("OperationMaintenanceId", value.GetUniqueId());
                        SetValue(ref _operationMaintenance, value, "OperationMaintenance");
                    }
                    else
                    {
                        // Clearing the link nulls the id and writes a null ModifiedProperty entry
                        // under the id name, so the entry holds null rather than the former id.
                        _operationMaintenanceId = null;
                        ModifiedProperty["OperationMaintenanceId"] = null;
                        OnPropertyChange("OperationMaintenance", null);
                        SetValue(ref _operationMaintenance, value, "OperationMaintenance");
                    }
            }
        }
        private decimal _chargePrevu;
        public decimal ChargePrevu { get { return _chargePrevu; } set { SetValue(ref _chargePrevu, value, "ChargePrevu"); } }
        private decimal _chargeAPlanifier;
        public decimal ChargeAPlanifier { get { return _chargeAPlanifier; } set { SetValue(ref _chargeAPlanifier, value, "ChargeAPlanifier"); } }
        private decimal _dureeArret;
        public decimal DureeArret { get { return _dureeArret; } set { SetValue(ref _dureeArret, value, "DureeArret"); } }
        /// <summary>
        /// DateTime fields start at default(DateTime), that is DateTime.MinValue, until they are
        /// loaded or set; nothing here turns that into a "no date" value.
        /// </summary>
        private DateTime _debutReel;
        public DateTime DebutReel { get { return _debutReel; } set { SetValue(ref _debutReel, value, "DebutReel"); } }
        private DateTime _finReel;
        public DateTime FinReel { get { return _finReel; } set { SetValue(ref _finReel, value, "FinReel"); } }
        private DateTime _debutPrevu;
        public DateTime DebutPrevu { get { return _debutPrevu; } set { SetValue(ref _debutPrevu, value, "DebutPrevu"); } }
        private DateTime _finPrevu;
        public DateTime FinPrevu { get { return _finPrevu; } set { SetValue(ref _finPrevu, value, "FinPrevu"); } }
        private DateTime _dateButee;
        public DateTime DateButee { get { return _dateButee; } set { SetValue(ref _dateButee, value, "DateButee"); } }
        private DateTime _dateOuverture;
        public DateTime DateOuverture { get { return _dateOuverture; } set { SetValue(ref _dateOuverture, value, "DateOuverture"); } }
        private DateTime _dateHeureAppel;
        public DateTime DateHeureAppel { get { return _dateHeureAppel; } set { SetValue(ref _dateHeureAppel, value, "DateHeureAppel"); } }
        /// <summary>
        /// From here on, each link repeats the OperationMaintenance pattern. TypeMaintenance,
        /// SousTypeMaintenance, NiveauMaintenance, TypeIntervention, NatureTechnique, Specialite
        /// and Priorite are all fetched under the CODELIBELLE shape, so only the stored id tells a
        /// maintenance type from a priority entry.
        /// </summary>
        private string _typeMaintenanceId;
        public string TypeMaintenanceId => _typeMaintenanceId;
        private CodeLibelle _typeMaintenance;
        public CodeLibelle TypeMaintenance
        {
            get
            {
                // Same lazy rule as the other links: the CODELIBELLE lookup runs only while the
                // cache is null and an id is present.
                if (_typeMaintenance == null && _typeMaintenanceId != null) _typeMaintenance = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeMaintenanceId);
                return _typeMaintenance;
            }
            set
            {
                // A change here touches only TypeMaintenance; SousTypeMaintenance and
                // NiveauMaintenance keep their ids whatever they were.
                if (value != TypeMaintenance)
                    if (value != null)
                    {
                        _typeMaintenanceId = value.GetUniqueId();
                        ModifiedProperty["TypeMaintenanceId"] = value.GetUniqueId();
                        OnPropertyChange("TypeMaintenanceId", value.GetUniqueId());
                        SetValue(ref _typeMaintenance, value, "TypeMaintenance");
                    }
                    else
                    {
                        _typeMaintenanceId = null;
                        ModifiedProperty["TypeMaintenanceId"] = null;
                        OnPropertyChange("TypeMaintenance", null);
                        SetValue(ref _typeMaintenance, value, "TypeMaintenance");
                    }
            }
        }
        /// <summary>
        /// Kept apart from TypeMaintenance. Setting or clearing either one does not check or reset
        /// the other.
        /// </summary>
        private string _sousTypeMaintenanceId;
        public string SousTypeMaintenanceId => _sousTypeMaintenanceId;
        private CodeLibelle _sousTypeMaintenance;
        public CodeLibelle SousTypeMaintenance
        {
            get
            {
                if (_sousTypeMaintenance == null && _sousTypeMaintenanceId != null) _sousTypeMaintenance = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _sousTypeMaintenanceId);
                return _sousTypeMaintenance;
            }
            set
            {
                // When the current sub-type id is set but not yet cached, this comparison fetches
                // it before deciding whether anything changed.
                if (value != SousTypeMaintenance)
                    if (value != null)
                    {
                        _sousTypeMaintenanceId = value.GetUniqueId();
                        ModifiedProperty["SousTypeMaintenanceId"] = value.GetUniqueId();
                        OnPropertyChange("SousTypeMaintenanceId", value.GetUniqueId());
                        SetValue(ref _sousTypeMaintenance, value, "SousTypeMaintenance");
                    }
                    else
                    {
                        _sousTypeMaintenanceId = null;
                        ModifiedProperty["SousTypeMaintenanceId"] = null;
                        OnPropertyChange("SousTypeMaintenance", null);
                        SetValue(ref _sousTypeMaintenance, value, "SousTypeMaintenance");
                    }
            }
        }
        /// <summary>
        /// Maintenance level link, also a CODELIBELLE entry, held independently of the type and
        /// sub-type above.
        /// </summary>
        private string _niveauMaintenanceId;
        public string NiveauMaintenanceId => _niveauMaintenanceId;
        private CodeLibelle _niveauMaintenance;
        public CodeLibelle NiveauMaintenance
        {
            get
            {
                if (_niveauMaintenance == null && _niveauMaintenanceId != null) _niveauMaintenance = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _niveauMaintenanceId);
                return _niveauMaintenance;
            }
            set
            {
                if (value != NiveauMaintenance)
                    if (value != null)
                    {
                        _niveauMaintenanceId = value.GetUniqueId();
                        ModifiedProperty["NiveauMaintenanceId"] = value.GetUniqueId();
                        OnPropertyChange("NiveauMaintenanceId", value.GetUniqueId());
                        SetValue(ref _niveauMaintenance, value, "NiveauMaintenance");
                    }
                    else
                    {
                        _niveauMaintenanceId = null;
                        ModifiedProperty["NiveauMaintenanceId"] = null;
                        OnPropertyChange("NiveauMaintenance", null);
                        SetValue(ref _niveauMaintenance, value, "NiveauMaintenance");
                    }
            }
        }
        /// <summary>
        /// Intervention type link, a CODELIBELLE entry resolved lazily like the others.
        /// </summary>
        private string _typeInterventionId;
        public string TypeInterventionId => _typeInterventionId;
        private CodeLibelle _typeIntervention;
        public CodeLibelle TypeIntervention
        {
            get
            {
                if (_typeIntervention == null && _typeInterventionId != null) _typeIntervention = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _typeInterventionId);
                return _typeIntervention;
            }
            set
            {
                if (value != TypeIntervention)
                    if (value != null)
                    {
                        _typeInterventionId = value.GetUniqueId();
                        ModifiedProperty["TypeInterventionId"] = value.GetUniqueId();
                        OnPropertyChange("TypeInterventionId", value.GetUniqueId());
                        SetValue(ref _typeIntervention, value, "TypeIntervention");
                    }
                    else
                    {
                        _typeInterventionId = null;
                        ModifiedProperty["TypeInterventionId"] = null;
                        OnPropertyChange("TypeIntervention", null);
                        SetValue(ref _typeIntervention, value, "TypeIntervention");
                    }
            }
        }
        /// <summary>
        /// Technical nature link; the same id/cache pair and setter order as OperationMaintenance.
        /// </summary>
        private string _natureTechniqueId;
        public string NatureTechniqueId => _natureTechniqueId;
        private CodeLibelle _natureTechnique;
        public CodeLibelle NatureTechnique
        {
            get
            {
                if (_natureTechnique == null && _natureTechniqueId != null) _natureTechnique = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _natureTechniqueId);
                return _natureTechnique;
            }
            set
            {
                if (value != NatureTechnique)
                    if (value != null)
                    {
                        _natureTechniqueId = value.GetUniqueId();
                        ModifiedProperty["NatureTechniqueId"] = value.GetUniqueId();
                        OnPropertyChange("NatureTechniqueId", value.GetUniqueId());
                        SetValue(ref _natureTechnique, value, "NatureTechnique");
                    }
                    else
                    {
                        _natureTechniqueId = null;
                        ModifiedProperty["NatureTechniqueId"] = null;
                        OnPropertyChange("NatureTechnique", null);
                        SetValue(ref _natureTechnique, value, "NatureTechnique");
                    }
            }
        }
        /// <summary>
        /// Speciality link, a CODELIBELLE entry; assigning null clears both the id and the cache.
        /// </summary>
        private string _specialiteId;
        public string SpecialiteId => _specialiteId;
        private CodeLibelle _specialite;
        public CodeLibelle Specialite
        {
            get
            {
                if (_specialite == null && _specialiteId != null) _specialite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _specialiteId);
                return _specialite;
            }
            set
            {
                if (value != Specialite)
                    if (value != null)
                    {
                        _specialiteId = value.GetUniqueId();
                        ModifiedProperty["SpecialiteId"] = value.GetUniqueId();
                        OnPropertyChange("SpecialiteId", value.GetUniqueId());
                        SetValue(ref _specialite, value, "Specialite");
                    }
                    else
                    {
                        _specialiteId = null;
                        ModifiedProperty["SpecialiteId"] = null;
                        OnPropertyChange("Specialite", null);
                        SetValue(ref _specialite, value, "Specialite");
                    }
            }
        }
        /// <summary>
        /// Priority link, a CODELIBELLE entry; PrioriteId can be read without fetching the entry.
        /// </summary>
        private string _prioriteId;
        public string PrioriteId => _prioriteId;
        private CodeLibelle _priorite;
        public CodeLibelle Priorite
        {
            get
            {
                if (_priorite == null && _prioriteId != null) _priorite = (CodeLibelle)DomainObjectFactory.GetObject(CODELIBELLE, _prioriteId);
                return _priorite;
            }
            set
            {
                if (value != Priorite)
                    if (value != null)
                    {
                        _prioriteId = value.GetUniqueId();
                        ModifiedProperty["PrioriteId"] = value.GetUniqueId();
                        OnPropertyChange("PrioriteId", value.GetUniqueId());
                        SetValue(ref _priorite, value, "Priorite");
                    }
                    else
                    {
                        _prioriteId = null;
                        ModifiedProperty["PrioriteId"] = null;
                        OnPropertyChange("Priorite", null);
                        SetValue(ref _priorite, value, "Priorite");
                    }
            }
        }
        /// <summary>
        /// Status link, resolved under the STATUT shape into a Statut rather than a CodeLibelle.
        /// </summary>
        private string _statutId;
        public string StatutId => _statutId;
        private Statut _statut;
        public Statut Statut
        {
            get
            {
                if (_statut == null && _statutId != null) _statut = (Statut)DomainObjectFactory.GetObject(STATUT, _statutId);
                return _statut;
            }
            set
            {
                if (value != Statut)
                    if (value != null)
                    {
                        _statutId = value.GetUniqueId();
                        ModifiedProperty["StatutId"] = value.GetUniqueId();
                        OnPropertyChange("StatutId", value.GetUniqueId());
                        SetValue(ref _statut, value, "Statut");
                    }
                    else
                    {
                        _statutId = null;
                        ModifiedProperty["StatutId"] = null;
                        OnPropertyChange("Statut", null);
                        SetValue(ref _statut, value, "Statut");
                    }
            }
        }
        /// <summary>
        /// Sub-status link. It is independent of Statut: changing Statut leaves SousStatutId
        /// untouched.
        /// </summary>
        private string _sousStatutId;
        public string SousStatutId => _sousStatutId;
        private SousStatut _sousStatut;
        public SousStatut SousStatut
        {
            get
            {
                // Fetched under the SOUSSTATUT shape, once per cached object.
                if (_sousStatut == null && _sousStatutId != null) _sousStatut = (SousStatut)DomainObjectFactory.GetObject(SOUSSTATUT, _sousStatutId);
                return _sousStatut;
            }
            set
            {
                if (value != SousStatut)
                    if (value != null)
                    {
                        _sousStatutId = value.GetUniqueId();
                        ModifiedProperty["SousStatutId"] = value.GetUniqueId();
                        OnPropertyChange("SousStatutId", value.GetUniqueId());
                        SetValue(ref _sousStatut, value, "SousStatut");
                    }
                    else
                    {
                        _sousStatutId = null;
                        ModifiedProperty["SousStatutId"] = null;
                        OnPropertyChange("SousStatut", null);
                        SetValue(ref _sousStatut, value, "SousStatut");
                    }
            }
        }
        /// <summary>
        /// Address link to an Etablissement. AdresseComplete reads through it, so reading
        /// AdresseComplete may fetch the address.
        /// </summary>
        private string _adresseId;
        public string AdresseId => _adresseId;
        private Etablissement _adresse;
        public Etablissement Adresse
        {
            get
            {
                if (_adresse == null && _adresseId != null) _adresse = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _adresseId);
                return _adresse;
            }
            set
            {
                if (value != Adresse)
                    if (value != null)
                    {
                        _adresseId = value.GetUniqueId();
                        ModifiedProperty["AdresseId"] = value.GetUniqueId();
                        OnPropertyChange("AdresseId", value.GetUniqueId());
                        SetValue(ref _adresse, value, "Adresse");
                    }
                    else
                    {
                        _adresseId = null;
                        ModifiedProperty["AdresseId"] = null;
                        OnPropertyChange("Adresse", null);
                        SetValue(ref _adresse, value, "Adresse");
                    }
            }
        }
        /// <summary>
        /// Asset link to an ElementParc. LibelleParc, ParcChemin and ParcCheminCourt all read
        /// through it. CodeParc is a separate stored string, and this setter does not update it.
        /// </summary>
        private string _parcId;
        public string ParcId => _parcId;
        private ElementParc _parc;
        public ElementParc Parc
        {
            get
            {
                if (_parc == null && _parcId != null) _parc = (ElementParc)DomainObjectFactory.GetObject(ELEMENTPARC, _parcId);
                return _parc;
            }
            set
            {
                if (value != Parc)
                    if (value != null)
                    {
                        _parcId = value.GetUniqueId();
                        ModifiedProperty["ParcId"] = value.GetUniqueId();
                        OnPropertyChange("ParcId", value.GetUniqueId());
                        SetValue(ref _parc, value, "Parc");
                    }
                    else
                    {
                        _parcId = null;
                        ModifiedProperty["ParcId"] = null;
                        OnPropertyChange("Parc", null);
                        SetValue(ref _parc, value, "Parc");
                    }
            }
        }
        /// <summary>
        /// Link to the originating DemandeIntervention, fetched under DEMANDEINTERVENTION.
        /// </summary>
        private string _dIId;
        public string DIId => _dIId;
        private DemandeIntervention _dI;
        public DemandeIntervention DI
        {
            get
            {
                if (_dI == null && _dIId != null) _dI = (DemandeIntervention)DomainObjectFactory.GetObject(DEMANDEINTERVENTION, _dIId);
                return _dI;
            }
            set
            {
                if (value != DI)
                    if (value != null)
                    {
                        _dIId = value.GetUniqueId();
                        ModifiedProperty["DIId"] = value.GetUniqueId();
                        OnPropertyChange("DIId", value.GetUniqueId());
                        SetValue(ref _dI, value, "DI");
                    }
                    else
                    {
                        _dIId = null;
                        ModifiedProperty["DIId"] = null;
                        OnPropertyChange("DI", null);
                        SetValue(ref _dI, value, "DI");
                    }
            }
        }
        /// <summary>
        /// Requester and responsible person are both Personne links fetched under PERSONNE, but
        /// each keeps its own id and cache, so they can point to the same or to different people.
        /// </summary>
        private string _demandeurId;
        public string DemandeurId => _demandeurId;
        private Personne _demandeur;
        public Personne Demandeur
        {
            get
            {
                if (_demandeur == null && _demandeurId != null) _demandeur = (Personne)DomainObjectFactory.GetObject(PERSONNE, _demandeurId);
                return _demandeur;
            }
            set
            {
                if (value != Demandeur)
                    if (value != null)
                    {
                        _demandeurId = value.GetUniqueId();
                        ModifiedProperty["DemandeurId"] = value.GetUniqueId();
                        OnPropertyChange("DemandeurId", value.GetUniqueId());
                        SetValue(ref _demandeur, value, "Demandeur");
                    }
                    else
                    {
                        _demandeurId = null;
                        ModifiedProperty["DemandeurId"] = null;
                        OnPropertyChange("Demandeur", null);
                        SetValue(ref _demandeur, value, "Demandeur");
                    }
            }
        }
        private string _responsableId;
        public string ResponsableId => _responsableId;
        private Personne _responsable;
        public Personne Responsable
        {
            get
            {
                if (_responsable == null && _responsableId != null) _responsable = (Personne)DomainObjectFactory.GetObject(PERSONNE, _responsableId);
                return _responsable;
            }
            set
            {
                if (value != Responsable)
                    if (value != null)
                    {
                        _responsableId = value.GetUniqueId();
                        ModifiedProperty["ResponsableId"] = value.GetUniqueId();
                        OnPropertyChange("ResponsableId", value.GetUniqueId());
                        SetValue(ref _responsable, value, "Responsable");
                    }
                    else
                    {
                        _responsableId = null;
                        ModifiedProperty["ResponsableId"] = null;
                        OnPropertyChange("Responsable", null);
                        SetValue(ref _responsable, value, "Responsable");
                    }
            }
        }
        /// <summary>
        /// Budget section link, fetched under SECTIONBUDGETAIRE.
        /// </summary>
        private string _sectionBudgetaireId;
        public string SectionBudgetaireId => _sectionBudgetaireId;
        private SectionBudgetaire _sectionBudgetaire;
        public SectionBudgetaire SectionBudgetaire
        {
            get
            {
                if (_sectionBudgetaire == null && _sectionBudgetaireId != null) _sectionBudgetaire = (SectionBudgetaire)DomainObjectFactory.GetObject(SECTIONBUDGETAIRE, _sectionBudgetaireId);
                return _sectionBudgetaire;
            }
            set
            {
                if (value != SectionBudgetaire)
                    if (value != null)
                    {
                        _sectionBudgetaireId = value.GetUniqueId();
                        ModifiedProperty["SectionBudgetaireId"] = value.GetUniqueId();
                        OnPropertyChange("SectionBudgetaireId", value.GetUniqueId());
                        SetValue(ref _sectionBudgetaire, value, "SectionBudgetaire");
                    }
                    else
                    {
                        _sectionBudgetaireId = null;
                        ModifiedProperty["SectionBudgetaireId"] = null;
                        OnPropertyChange("SectionBudgetaire", null);
                        SetValue(ref _sectionBudgetaire, value, "SectionBudgetaire");
                    }
            }
        }
        /// <summary>
        /// On-call zone link, fetched under ZONEASTREINTE.
        /// </summary>
        private string _zoneAstreinteId;
        public string ZoneAstreinteId => _zoneAstreinteId;
        private ZoneAstreinte _zoneAstreinte;
        public ZoneAstreinte ZoneAstreinte
        {
            get
            {
                if (_zoneAstreinte == null && _zoneAstreinteId != null) _zoneAstreinte = (ZoneAstreinte)DomainObjectFactory.GetObject(ZONEASTREINTE, _zoneAstreinteId);
                return _zoneAstreinte;
            }
            set
            {
                if (value != ZoneAstreinte)
                    if (value != null)
                    {
                        _zoneAstreinteId = value.GetUniqueId();
                        ModifiedProperty["ZoneAstreinteId"] = value.GetUniqueId();
                        OnPropertyChange("ZoneAstreinteId", value.GetUniqueId());
                        SetValue(ref _zoneAstreinte, value, "ZoneAstreinte");
                    }
                    else
                    {
                        _zoneAstreinteId = null;
                        ModifiedProperty["ZoneAstreinteId"] = null;
                        OnPropertyChange("ZoneAstreinte", null);
                        SetValue(ref _zoneAstreinte, value, "ZoneAstreinte");
                    }
            }
        }
        /// <summary>
        /// Parent intervention, same type as this one. Because the fetch is lazy, loading an
        /// intervention does not load its parent chain; each Mere read goes up one level.
        /// </summary>
        private string _mereId;
        public string MereId => _mereId;
        private Intervention _mere;
        public Intervention Mere
        {
            get
            {
                if (_mere == null && _mereId != null) _mere = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _mereId);
                return _mere;
            }
            set
            {
                // Nothing here prevents an intervention from being set as its own parent; the
                // comparison only skips setting the same link twice.
                if (value != Mere)
                    if (value != null)
                    {
                        _mereId = value.GetUniqueId();
                        ModifiedProperty["MereId"] = value.GetUniqueId();
                        OnPropertyChange("MereId", value.GetUniqueId());
                        SetValue(ref _mere, value, "Mere");
                    }
                    else
                    {
                        _mereId = null;
                        ModifiedProperty["MereId"] = null;
                        OnPropertyChange("Mere", null);
                        SetValue(ref _mere, value, "Mere");
                    }
            }
        }
        /// <summary>
        /// Previous intervention, also an Intervention link, independent of Mere.
        /// </summary>
        private string _interventionPrecedenteId;
        public string InterventionPrecedenteId => _interventionPrecedenteId;
        private Intervention _interventionPrecedente;
        public Intervention InterventionPrecedente
        {
            get
            {
                if (_interventionPrecedente == null && _interventionPrecedenteId != null) _interventionPrecedente = (Intervention)DomainObjectFactory.GetObject(INTERVENTION, _interventionPrecedenteId);
                return _interventionPrecedente;
            }
            set
            {
                if (value != InterventionPrecedente)
                    if (value != null)
                    {
                        _interventionPrecedenteId = value.GetUniqueId();
                        ModifiedProperty["InterventionPrecedenteId"] = value.GetUniqueId();
                        OnPropertyChange("InterventionPrecedenteId", value.GetUniqueId());
                        SetValue(ref _interventionPrecedente, value, "InterventionPrecedente");
                    }
                    else
                    {
                        _interventionPrecedenteId = null;
                        ModifiedProperty["InterventionPrecedenteId"] = null;
                        OnPropertyChange("InterventionPrecedente", null);
                        SetValue(ref _interventionPrecedente, value, "InterventionPrecedente");
                    }
            }
        }
        /// <summary>
        /// Planning colour link. CouleurTechnique reads its Couleur value through this property.
        /// </summary>
        private string _couleurId;
        public string CouleurId => _couleurId;
        private CouleurPlanning _couleur;
        public CouleurPlanning Couleur
        {
            get
            {
                // Looks up by the literal shape name "CouleurPlanning" rather than a shape
                // constant.
                if (_couleur == null && _couleurId != null) _couleur = (CouleurPlanning)DomainObjectFactory.GetObject("CouleurPlanning", _couleurId);
                return _couleur;
            }
            set
            {
                if (value != Couleur)
                    if (value != null)
                    {
                        _couleurId = value.GetUniqueId();
                        ModifiedProperty["CouleurId"] = value.GetUniqueId();
                        OnPropertyChange("CouleurId", value.GetUniqueId());
                        SetValue(ref _couleur, value, "Couleur");
                    }
                    else
                    {
                        _couleurId = null;
                        ModifiedProperty["CouleurId"] = null;
                        OnPropertyChange("Couleur", null);
                        SetValue(ref _couleur, value, "Couleur");
                    }
            }
        }
        /// <summary>
        /// Next-step link to an Etablissement. It is resolved under the same shape as Adresse but
        /// keeps its own id.
        /// </summary>
        private string _etapeApresId;
        public string EtapeApresId => _etapeApresId;
        private Etablissement _etapeApres;
        public Etablissement EtapeApres
        {
            get
            {
                if (_etapeApres == null && _etapeApresId != null) _etapeApres = (Etablissement)DomainObjectFactory.GetObject(ETABLISSEMENT, _etapeApresId);
                return _etapeApres;
            }
            set
            {
                if (value != EtapeApres)
                    if (value != null)
                    {
                        _etapeApresId = value.GetUniqueId();
                        ModifiedProperty["EtapeApresId"] = value.GetUniqueId();
                        OnPropertyChange("EtapeApresId", value.GetUniqueId());
                        SetValue(ref _etapeApres, value, "EtapeApres");
                    }
                    else
                    {
                        _etapeApresId = null;
                        ModifiedProperty["EtapeApresId"] = null;
                        OnPropertyChange("EtapeApres", null);
                        SetValue(ref _etapeApres, value, "EtapeApres");
                    }
            }
        }
        /// <summary>
        /// From here, plain stored values go through SetValue like the scalars at the top.
        /// </summary>
        private string _commentaireInterne;
        public string CommentaireInterne { get { return _commentaireInterne; } set { SetValue(ref _commentaireInterne, value, "CommentaireInterne"); } }
        private bool _signatureClient;
        public bool SignatureClient { get { return _signatureClient; } set { SetValue(ref _signatureClient, value, "SignatureClient"); } }
        private bool _signatureIntervenant;
        public bool SignatureIntervenant { get { return _signatureIntervenant; } set { SetValue(ref _signatureIntervenant, value, "SignatureIntervenant"); } }
        private bool _aLire;
        public bool ALire { get { return _aLire; } set { SetValue(ref _aLire, value, "ALire"); } }
        /// <summary>
        /// Stays at DateTime.MinValue until it is loaded or set.
        /// </summary>
        private DateTime _dateRemiseEnService;
        public DateTime DateRemiseEnService { get { return _dateRemiseEnService; } set { SetValue(ref _dateRemiseEnService, value, "DateRemiseEnService"); } }
        private decimal _dureeReparation;
        public decimal DureeReparation { get { return _dureeReparation; } set { SetValue(ref _dureeReparation, value, "DureeReparation"); } }
        private string _interlocuteur;
        public string Interlocuteur { get { return _interlocuteur; } set { SetValue(ref _interlocuteur, value, "Interlocuteur"); } }

        /// <summary>
        /// Shape type name, as filters on interventions are built with it.
        /// </summary>
        public const string ShapeKey = INTERVENTION;

        /// <summary>
        /// Set on an intervention created from a maintenance operation once the operation's
        /// complements have been inherited; not stored.
        /// </summary>
        public bool HeritageComplementFait { get; set; }

        /// <summary>
        /// Empty string when no address is linked or when the linked address gives null.
        /// </summary>
        public string AdresseComplete => Adresse?.AdresseComplete ?? string.Empty;

        /// <summary>
        /// The planning colour of the intervention, empty when it has none.
        /// </summary>
        public string CouleurTechnique => Couleur?.Couleur ?? string.Empty;

        /// <summary>
        /// The end of the work: the actual end (FinReel), as the history is ordered by it.
        /// </summary>
        public DateTime DateFinIntervention => FinReel;

        /// <summary>
        /// Unlike the neighbouring derived strings, this gives null, not an empty string, when no
        /// Parc is linked.
        /// </summary>
        public string LibelleParc => Parc?.Libelle;

        /// <summary>
        /// Derived from Parc, empty when there is none; assignments are ignored.
        /// </summary>
        public string ParcChemin { get { return Parc?.CheminString ?? ""; } set { } }
        /// <summary>
        /// Short form of ParcChemin, taken from CheminCourtString. It is empty without a Parc, and
        /// its setter also does nothing.
        /// </summary>
        public string ParcCheminCourt { get { return Parc?.CheminCourtString ?? ""; } set { } }

        /// <summary>
        /// The time entries (T40 expense lines) imputed to this intervention in the local store,
        /// read on each access so entries added since are included.
        /// </summary>
        public List<LigneDepense> Pointages
        {
            get
            {
                // Gives null rather than an empty list when the intervention has no unique id yet,
                // so callers must check for null.
                if (string.IsNullOrEmpty(GetUniqueId()))
                    return null;
                Filtre filtre = new Filtre(LIGNEDEPENSE);
                // The unique id is passed with a trailing "!" appended exactly as written here;
                // the second attribute limits results to the T40 hour-entry movement type.
                filtre.AddFiltreAttribute("ImputationIntervention", GetUniqueId() + "!");
                filtre.AddFiltreAttribute("TypeMouvement", Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures);
                // Runs the query against DataManager.Offline on every access, so reading Pointages
                // repeatedly inside a loop repeats the query each time.
                return DataManager.Offline.GetObjects<LigneDepense>(filtre);
            }
        }

        /// <summary>
        /// Time the asset was set running or stopped from this intervention; not stored, sent
        /// once with the next save (see PrepareState), DateTime.MinValue when none is pending.
        /// </summary>
        public DateTime DateHeureMarcheArret { get; set; }

        /// <summary>
        /// Extends the save state built by the base class with the pending run/stop time, when
        /// there is one.
        /// </summary>
        internal override void PrepareState(ref ModificationState state)
        {
            // The base state is built first, so state.OperationType and state.Operations are
            // available for the extra operation.
            base.PrepareState(ref state);

            if (DateHeureMarcheArret != DateTime.MinValue)
            {
                // The operation name is built from the state's type. For example, an OperationType
                // of X gives "operation.X.enregistrer", carrying one parameter,
                // dateHeureMarcheArret.
                OperationState operation = new OperationState("operation." + state.OperationType + ".enregistrer", null);
                operation.AddParametre("dateHeureMarcheArret", DateHeureMarcheArret);
                state.Operations.Add(operation);
                // Reset so the next save does not send the same time again.
                DateHeureMarcheArret = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            // Base loading runs first. The cast below throws InvalidCastException if a model of
            // another type is passed.
            base.Load(modelBase);
            ModelIntervention model = (ModelIntervention)modelBase;
            // Assigns the backing fields directly instead of going through the setters, so no
            // SetValue, ModifiedProperty entry or change event happens during load.
            _numero = model.Numero;
            _numeroOrdre = model.NumeroOrdre;
            _descriptifDemande = model.DescriptifDemande;
            _reserve = model.Reserve;
            _leveeDeReserve = model.LeveeDeReserve;
            _alerteArret = model.AlerteArret;
            _descriptifCompteRendu = model.DescriptifCompteRendu;
            _qrCodeObligatoire = model.QrCodeObligatoire;
            _scanneEffectue = model.ScanneEffectue;
            _codeParc = model.CodeParc;
            _idVente = model.IdVente;
            _shapetypeVente = model.ShapetypeVente;
            // Only the ids of linked records are copied; cached link objects are not touched here.
            _operationMaintenanceId = model.OperationMaintenanceId;
            _chargePrevu = model.ChargePrevu;
            _chargeAPlanifier = model.ChargeAPlanifier;
            _dureeArret = model.DureeArret;
            _debutReel = model.DebutReel;
            _finReel = model.FinReel;
            _debutPrevu = model.DebutPrevu;
            _finPrevu = model.FinPrevu;
            _dateButee = model.DateButee;
            _dateOuverture = model.DateOuverture;
            _dateHeureAppel = model.DateHeureAppel;
            _typeMaintenanceId = model.TypeMaintenanceId;
            _sousTypeMaintenanceId = model.SousTypeMaintenanceId;
            _niveauMaintenanceId = model.NiveauMaintenanceId;
            _typeInterventionId = model.TypeInterventionId;
            _natureTechniqueId = model.NatureTechniqueId;
            _specialiteId = model.SpecialiteId;
            _prioriteId = model.PrioriteId;
            _statutId = model.StatutId;
            _sousStatutId = model.SousStatutId;
            _adresseId = model.AdresseId;
            _parcId = model.ParcId;
            _dIId = model.DIId;
            _demandeurId = model.DemandeurId;
            _responsableId = model.ResponsableId;
            _sectionBudgetaireId = model.SectionBudgetaireId;
            _zoneAstreinteId = model.ZoneAstreinteId;
            _mereId = model.MereId;
            _interventionPrecedenteId = model.InterventionPrecedenteId;
            _couleurId = model.CouleurId;
            _etapeApresId = model.EtapeApresId;
            _commentaireInterne = model.CommentaireInterne;
            _signatureClient = model.SignatureClient;
            _signatureIntervenant = model.SignatureIntervenant;
            _aLire = model.ALire;
            _dateRemiseEnService = model.DateRemiseEnService;
            _dureeReparation = model.DureeReparation;
            _interlocuteur = model.Interlocuteur;

            // The common fields inherited from DomainObject are also copied from the model into
            // their backing fields.
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            // AfterLoad runs only once every field, including the unique id, holds the model's
            // values.
            AfterLoad(model);
        }
    }
}
