using System;
using System.Collections.Generic;
using tools;
using data;
using engine;
using dao;
using core;
using service;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Engine.Cultures;

namespace dao
{
    public partial class WorkflowIntervention
    {
        public const string ACTION_PUITS = "Puits";
        public const string ACTION_PUITS_RETARD = "PuitsRetard";

        public const string ACTION_HISTORIQUE = "Historique";
        public const string ACTION_ZOOM_ITV = "ZoomITV";

        public const string ACTION_EN_TRAJET = "EnTrajet";
        public const string ACTION_ABANDONNER = "Abandonner";
        public const string ACTION_SUR_SITE = "SurSite";
        public const string ACTION_EN_PAUSE = "EnPause";
        public const string ACTION_PLANIFICATION = "Planification";
        public const string ACTION_REPLANIFICATION = "RePlanification";
        public const string ACTION_AJOUTER_PRIME = "AjouterPrime";
        public const string ACTION_AJOUTER_TACHE = "AjouterTache";
        public const string ACTION_AJOUTER_RELEVE_LIBRE = "AjouterReleveLibre";
        public const string ACTION_AJOUTER_RELEVE_COMPTEUR = "AjouterReleveCompteur";
        public const string ACTION_AJOUTER_RAPPORT_RELEVES = "AjouterRapporReleves";
        public const string ACTION_AJOUTER_RESSOURCE = "AjouterRessource";
        public const string ACTION_AJOUTER_RESSOURCE_MATERIELLE = "AjouterRessourceMaterielle";
        public const string ACTION_AJOUTER_SOUS_INTERVENTION = "AjouterSousIntervention";
        public const string ACTION_TERMINER = "Terminer";
        public const string ACTION_ACCEPTER = "Accepter";
        public const string ACTION_DIAGNOSTIQUE = "Diagnostique";
        public const string ACTION_NOUVEAU_POINTAGE = "NouveauPointage";

        public const string ACTION_PRECISER_PARC = "PreciserParc";

        public const string FLAG_ITV_EN_PAUSE = "InterventionEnPause";

        public enum EWebServiceState { On, Off, Error };

        public static List<string> MODIFICATION_ACTIONS = new List<string>();

        private static readonly WorkflowIntervention instance = new WorkflowIntervention();
        private static PointagesDiversObject _pointagesDivers = new PointagesDiversObject();

        private string _modeAcceptationPointage = core.ConfigurationManagerAccess.Manager.GetValue("workflow.intervention.modeAcceptationPointage", "");
        private ActiviteObject _activite = null;
        private ActiviteObject _activiteCourante = null;
        private List<LigneDepense> _pointages = new List<LigneDepense>();

        static WorkflowIntervention()
        {
            MODIFICATION_ACTIONS.Add(ACTION_ABANDONNER);
            MODIFICATION_ACTIONS.Add(ACTION_EN_PAUSE);
            MODIFICATION_ACTIONS.Add(ACTION_SUR_SITE);
            MODIFICATION_ACTIONS.Add(ACTION_TERMINER);
            MODIFICATION_ACTIONS.Add(ACTION_ACCEPTER);
            MODIFICATION_ACTIONS.Add(ACTION_EN_TRAJET);
            MODIFICATION_ACTIONS.Add(ACTION_AJOUTER_TACHE);
            MODIFICATION_ACTIONS.Add(ACTION_AJOUTER_PRIME);
            MODIFICATION_ACTIONS.Add(ACTION_AJOUTER_RESSOURCE);
            MODIFICATION_ACTIONS.Add(ACTION_AJOUTER_RAPPORT_RELEVES);
            MODIFICATION_ACTIONS.Add(ACTION_AJOUTER_RELEVE_LIBRE);
            MODIFICATION_ACTIONS.Add(ACTION_AJOUTER_RELEVE_COMPTEUR);
            MODIFICATION_ACTIONS.Add(ACTION_AJOUTER_RESSOURCE_MATERIELLE);
            MODIFICATION_ACTIONS.Add(ACTION_AJOUTER_SOUS_INTERVENTION);
            MODIFICATION_ACTIONS.Add(ACTION_NOUVEAU_POINTAGE);
        }

        private WorkflowIntervention()
        {
        }

        public static WorkflowIntervention Instance { get { return instance; } }

        #region Propriétes
        public PointagesDiversObject PointagesDivers { get => _pointagesDivers; }
        public string ModeAcceptationPointage
        {
            get
            {
                if (string.IsNullOrEmpty(_modeAcceptationPointage))
                {
                    return "LIBRE";
                }
                else return _modeAcceptationPointage;
            }
        }
        public ActiviteObject Activite { get => _activite; }
        public ActiviteObject ActiviteCourante
        {
            get
            {
                if (_activite != null && _activite.EnCours)
                {
                    return _activite;
                }
                else
                {
                    return _activiteCourante;
                }
            }
        }
        public Intervention InterventionSelectionnee { get { return _activite != null ? _activite.Intervention : (Intervention)InterventionFactory.Factory.Persistent; } }
        public Activite ActiviteSelectionnee { get => _activite != null ? _activite.Activite : null; }
        public LigneDepense Pointage { get => _activite != null ? _activite.Pointage : null; }
        public List<LigneDepense> Data { get => _pointages; }
        /// <summary>The working day: today until an action or a screen sets another.</summary>
        public DateTime DateCourante { get; set; } = DateTime.Today;
        #endregion

        #region ActiviteObject
        public class ActiviteObject
        {
            private DateTime _debutTrajet = DateTime.MinValue;
            private DateTime _debutIntervention = DateTime.MinValue;
            private LigneDepense _pointage = null;
            private bool _enCours = false;
            private bool _travail = false;

            public DateTime DebutTrajet { get => _debutTrajet; }
            public DateTime DebutIntervention { get => _debutIntervention; }
            public bool Astreinte { get => _pointage.SousLigneDepense != null && _pointage.SousLigneDepense.Astreinte; }
            public LigneDepense Pointage { get => _pointage; }
            public bool Diagnostique
            {
                get
                {
                    if (this.Intervention != null)
                    {
                        return engine.Sync.Engine.ITVInDiagnostique(Intervention.GetUniqueId());
                    }
                    return false;
                }
                set
                {
                    if (this.Intervention != null)
                    {
                        if (value)
                        {
                            engine.Sync.Engine.BeginITVDiagnostique(Intervention.GetUniqueId());
                        }
                        else
                        {
                            engine.Sync.Engine.EndITVDiagnostique(Intervention.GetUniqueId());
                        }
                    }
                }
            }
            public String CodeStatut
            {
                get
                {
                    if (Pointage == null) return String.Empty;
                    if (Pointage.SousLigneDepense == null) return String.Empty;
                    return Pointage.SousLigneDepense.Statut.Code;
                }
            }
            public string Id { get => _pointage != null ? (_pointage.ToCreate ? _pointage.NewId : _pointage.Id) : string.Empty; }
            public Activite Activite { get => _pointage.ImputationActivite; }
            public Intervention Intervention { get => _pointage.ImputationIntervention; }
            public bool Realise { get => _pointage?.Realise ?? false; }
            public bool EnCours { get => !(_pointage?.Realise ?? false) && _enCours; }
            public bool Travail { get => _travail; }
            public Etablissement Site { get => _pointage?.ImputationAdresseItv; }

            public ActiviteObject(LigneDepense pointage)
            {
                _pointage = pointage;
                Reload();
            }

            public void Reload()
            {
                if (_pointage.Realise)
                {
                    _enCours = false;
                    _travail = true;
                }
                else if (_pointage.SousLigneDepense != null)
                {
#if DEBUG
                    System.Diagnostics.Debug.WriteLine(" ITV Travail Code=" + _pointage.Id + ", ImputationPersonne=" + _pointage.ImputationPersonneId + ", Statut=" + _pointage.SousLigneDepense.StatutId);
#endif
                    _debutTrajet = _pointage.SousLigneDepense.SP50_Quand;
                    _debutIntervention = _pointage.SousLigneDepense.SP60_Quand;
                    if (_pointage.ImputationPersonneId == service.EvrenixServices.Utilisateur)
                    {
                        if (_pointage.SousLigneDepense.StatutId == data.Referentiel.Statuts.Pointage.CodeSP50EnTrajet)
                        {
                            _enCours = true;
                            _travail = false;
                        }
                        else if (_pointage.SousLigneDepense.StatutId == data.Referentiel.Statuts.Pointage.CodeSP60SurSite)
                        {
                            _enCours = true;
                            _travail = true;
                        }
                        else if (_pointage.SousLigneDepense.StatutId == data.Referentiel.Statuts.Pointage.CodeSP70Termine)
                        {
                            _enCours = false;
                            _travail = true;
                        }
                        else
                        {
                            _enCours = false;
                            _travail = false;
                        }
                    }
                    else
                    {
                        _enCours = false;
                        _travail = false;
                    }
                }
                else
                {
                    _enCours = false;
                    _travail = false;
                }
            }

            public void Prepare()
            {
                if (_pointage.SousLigneDepense == null)
                {
                    _pointage.SousLigneDepense = DomainObjectFactory.NewObject<SousLigneDepense>();
                    _pointage.SousLigneDepense.ImputationIntervention = _pointage.ImputationIntervention;
                    _pointage.SousLigneDepense.Statut = data.Referentiel.Statuts.Pointage.ObjSP10Planifie;
                }
            }

            public void EnTrajet(DateTime date)
            {
                if (_debutTrajet == DateTime.MinValue || _debutTrajet <= Pointage.SousLigneDepense.SP50_Quand)
                {
                    _debutTrajet = date;

                    _debutIntervention = DateTime.MinValue;
                }
                _enCours = true;
                _travail = false;
            }

            public void SurSite(DateTime date)
            {
                if (_debutIntervention == DateTime.MinValue)
                {
                    _debutIntervention = date;
                    if (_debutIntervention == DateTime.MinValue)
                    {
                        _debutIntervention = tools.EvrenixUtils.RoundDateTime(DateTime.Now);
                    }
                }
                _pointage.Realiser(_debutIntervention);
                _enCours = true;
                _travail = true;
            }
        }
        #endregion

        #region PrimesObject
        public class PointagesDiversObject
        {
            private data.Filtre filtrePointages = null;
            private data.Filtre filtrePrimes = null;
            private List<LigneDepense> _pointages = new List<LigneDepense>();
            private List<LigneDepense> _primes = new List<LigneDepense>();
            private decimal _quantiteDispos = 0;
            private decimal _quantitePointages = 0;
            private Intervention _intervention = null;

            public data.Filtre FiltrePointages { get => filtrePointages; }
            public data.Filtre FiltrePrimes { get => filtrePrimes; }
            public List<LigneDepense> Data { get => _pointages; }
            public List<LigneDepense> Primes { get => _primes; }
            public decimal QuantiteDispos { get => _quantiteDispos; }
            public decimal QuantitePointages { get => _quantitePointages; }
            public Intervention Intervention { get => _intervention; }

            public void SetIntervention(Intervention intervention)
            {
                _intervention = intervention;
            }

            public bool Validable(out bool askQuestion, bool canReSchedule)
            {
                askQuestion = false;
                foreach (LigneDepense l in this.Data)
                {
                    if (l.Realise) continue;

                    if (l.SousLigneDepense != null &&
                        (
                            (l.SousLigneDepense.Statut?.Code ?? "") == data.Referentiel.Statuts.Pointage.CodeSP50EnTrajet ||
                            (l.SousLigneDepense.Statut?.Code ?? "") == data.Referentiel.Statuts.Pointage.CodeSP60SurSite
                        )
                    )
                    {
                        return false;
                    }
                    else
                    if (l.ImputationActivite != null && l.ImputationActivite.Absence)
                    {
                        continue;
                    }
                    else
                    if (canReSchedule && (!l.FigeeDate || !l.FigeePersonne))
                    {
                        askQuestion = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }

            public bool Charger(DateTime date, bool? absence, bool? realise, bool? astreinte, bool? validation1, bool passe = false, bool present = true, bool futur = false, bool avecTrajet = false)
            {
                _pointages = new List<LigneDepense>();
                _primes = new List<LigneDepense>();
                _quantiteDispos = 0;
                _quantitePointages = 0;

                try
                {
                    List<Disponibilite> listDispos = DashBoardFactory.Factory.RecupererDisponibilites(engine.Sync.Engine.CurrentUser);
                    foreach (Disponibilite d in listDispos)
                    {
                        if (d.Jour == date)
                        {
                            _quantiteDispos += d.Quantite;
                        }
                    }

                    RaiseStep("Récupération des pointages");
                    List<DomainObject> list = new List<DomainObject>();
                    list.AddRange(DashBoardFactory.Factory.RecupererPointages(passe || futur || !present ? DateTime.MinValue : date));
                    list.Sort();

                    RaiseStep("Affichage des pointages");
                    int cptr = -1;
                    Intervention itv = null;
                    Activite act = null;
                    String code = null;

                    foreach (LigneDepense p in list)
                    {
                        code = (p.ToCreate ? p.NewId : p.Id);

                        if (p.ToDelete) continue;

                        if (p.DateAchatVente.TimeOfDay == TimeSpan.Zero && core.ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.horodateUniquement")) continue;

                        // Si notre horodate de debut est déja passers on ne charge pas
                        if (!passe && p.DateAchatVente.Date < date) continue;

                        // Si notre horodate de debut n'est pas encore arrivée on ne charge pas
                        if (!futur && p.DateAchatVente.Date > date) continue;

                        // Si on n'affiche que les réalisés 
                        if (realise != null && p.Realise != realise.Value) continue;

                        // Affichage des activités du jour 
                        if (!present && p.DateAchatVente.Date == date) continue;

                        // Si on n'affiche que les non absences
                        if (absence != null && absence.Value == false && p.ImputationActivite != null && p.ImputationActivite.Absence)
                            continue;

                        // Si on n'affiche que les absences
                        if (absence != null && absence.Value == true && (p.ImputationActivite == null || !p.ImputationActivite.Absence))
                            continue;

                        // Si on n'affiche que les validees 1 non validees
                        if (validation1 != null && validation1.Value == false && p.SousLigneDepense != null && p.SousLigneDepense.Validation1)
                            continue;

                        // Si on n'affiche que les validees 1 
                        if (validation1 != null && validation1.Value == true && (p.SousLigneDepense == null || !p.SousLigneDepense.Validation1))
                            continue;

                        // Si on n'affiche que les non astreinte
                        if (astreinte != null && astreinte.Value == false && p.SousLigneDepense != null && p.SousLigneDepense.Astreinte)
                            continue;

                        // Si on n'affiche que les astreinte
                        if (astreinte != null && astreinte.Value == true && (p.SousLigneDepense == null || !p.SousLigneDepense.Astreinte))
                            continue;

                        if (p.ImputationIntervention == null)
                        {
                            itv = null;
                            act = p.ImputationActivite;
                        }
                        else
                        {
                            itv = p.ImputationIntervention;
                            act = null;
                        }

                        // Si on n'affiche pas les trajets
                        if (!avecTrajet && p.Etat != null && EtatPointage.EtatTrajet != null && p.Etat == EtatPointage.EtatTrajet)
                            continue;

                        // Si notre activité est du type dernier trajet
                        if (act != null && act.TypeActivite != null && act.TypeActivite.Id == core.ConfigurationManagerAccess.Manager.GetValue("workflow.intervention.typeDernierTrajet", ""))
                            continue;

                        // Si on recherche les pointages d'une intervention en particulier
                        if (_intervention != null && itv != _intervention)
                            continue;

                        // Si notre pointage est bien celui de l'utilisateur courant
                        if (p.ImputationPersonne.Id != engine.Sync.Engine.CurrentUser.Id) continue;

                        if (p.Realise && p.DureeAchatVente <= TimeSpan.FromMinutes(1) && p.SousLigneDepense != null && p.SousLigneDepense.SP60_Quand == DateTime.MinValue)
                            continue;

                        cptr++;
                        _pointages.Add(p);
                        _quantitePointages += p.QuantiteAchatVente;
                    }
#if DEBUG
                    System.Diagnostics.Debug.WriteLine("WorkflowIntervention.Charger FIN" + DateTime.Now.ToString());
#endif
                    String code2 = null;
                    List<LigneDepense> primes = data.DataManager.Offline.GetObjects<LigneDepense>(engine.Filtres.GetPrimesFiltre(), 0);
                    foreach (LigneDepense p in primes)
                    {
                        code2 = (p.ToCreate ? p.NewId : p.Id);

                        if (p.ToDelete) continue;

                        // Si notre pointage est bien celui de l'utilisateur courant
                        if (p.ImputationPersonne.Id != engine.Sync.Engine.CurrentUser.Id) continue;

                        // Si nous sommes bien dans une prime
                        if (p.ElementPaye == null) continue;

                        // Si on recherche les pointages d'une intervention en particulier
                        if (_intervention != null && p.ImputationIntervention != _intervention) continue;

                        // Si on n'affiche que les validees 1 non validees
                        if (validation1 != null && validation1.Value == false && p.SousLigneDepense != null && p.SousLigneDepense.Validation1) continue;

                        // Si on n'affiche que les validees 1 
                        if (validation1 != null && validation1.Value == true && (p.SousLigneDepense == null || !p.SousLigneDepense.Validation1)) continue;

                        // Si on n'affiche que les non astreinte
                        if (astreinte != null && astreinte.Value == false && p.SousLigneDepense != null && p.SousLigneDepense.Astreinte) continue;

                        // Si on n'affiche que les astreinte
                        if (astreinte != null && astreinte.Value == true && (p.SousLigneDepense == null || !p.SousLigneDepense.Astreinte)) continue;

                        // Si le jour n'est pas celui sélectionné ni un jour passé demandé
                        if ((p.DateAchatVente.Date != date) && !(passe && p.DateAchatVente.Date < DateTime.Today)) continue;

                        if (p.ElementPaye.TypeElementPaye.Code == data.Referentiel.CodeLibelles.TypeElementPaye.CodeHeureSpeciale || p.ElementPaye.TypeElementPaye.Code == data.Referentiel.CodeLibelles.TypeElementPaye.CodeHeureAstreinte)
                        {
                            _quantiteDispos += p.QuantiteAchatVente;
                        }

                        _primes.Add(p);
                    }
                }
                catch (Exception ex)
                {
                    tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Warn, "Chargement des pointages divers", ex.Message, ex, true);
                    return false;
                }
                return _intervention != null || _pointages.Count > 0;
            }

            public event StepEventHandler Step;
            void RaiseStep(string message) { if (Step != null) Step(message); }
        }
        #endregion
    }
}
