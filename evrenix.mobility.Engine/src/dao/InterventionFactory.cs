/*
 * Loads and prepares the data kept for one intervention, which is held as the Persistent of a
 * single shared factory instance. Lazily built filters target the current intervention's id, the
 * Load methods fill lists (mostly from the offline store, some from the online one when the
 * factory is online), and ResetPersistent drops the filters and lists bound to the intervention.
 * LoadDetail gathers sub-interventions, tasks and readings on worker tasks, orders them by a text
 * key and by SectionATrier.CompareTo, and groups them by park and by sub-intervention. DetailData,
 * DetailTaches, DetailReleves and the task navigation methods read that grouped result, so
 * LoadDetail must run before them. Other members create related records, build status choices, and
 * check and apply closing through AutoriserStatutTerminee, ApplyStatut and Terminer. Several
 * methods switch the Persistent of this factory or of another one: the closing checks restore it,
 * while the inheritance methods leave it changed.
 */
using System;
using data;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections.Concurrent;
using tools;
using service;
using System.Threading.Tasks;
using evrenix.mobility.UIKit.Dialogs;
using core;
using evrenix.mobility.Engine.Cultures;

namespace dao
{
    /// <summary>
    /// The one instance is created by the static field and reached through Factory. Every caller
    /// shares it, so Persistent, the cached filters and all loaded lists belong to whichever
    /// intervention was set last.
    /// </summary>
    public class InterventionFactory : BaseAvecDocumentsFactory<Intervention>
    {
        /// <summary>
        /// EnvoyerIntervention (recipient overload) and EnvoyerPointage run this operation name
        /// through DataManager.Offline.RunOperation. The status overload of EnvoyerIntervention
        /// only builds an OperationState for the next name and returns it.
        /// </summary>
        public const string OP_ENVOI_MOBILITE = "operation.intervention.envoyerMobilite";
        public const string OP_ENVOI_STATUT_MOBILITE = "operation.intervention.envoyerStatutMobilite";
        public const string BALISE_RAPPORT_INACTIF = "<AvecRapportInactif/>";
        /// <summary>
        /// This is a regular-expression pattern, not a literal tag: its group captures whatever
        /// sits between the opening and closing RapportReleve tags.
        /// </summary>
        public const string BALISE_RAPPORT_RELEVE_CODE = "<RapportReleve>(.*)</RapportReleve>";
        /// <summary>
        /// AutoriserStatutTerminee and Terminer return this type. The members after NonVerifie
        /// share the underlying values of earlier members, so a switch cannot list both an alias
        /// and its target as separate cases.
        /// </summary>
        public enum EAutorisationStatut
        {
            Autoriser,
            Interdit,
            PointageNonPresent,
            ActionComplementaireTaches,
            ActionComplementairePointages,
            RelevesObligatoiresNonFaits,
            NonVerifie,
            // The spellings the app uses: open time entries still let the end go on (Terminer
            // turns that answer into Autoriser), a missing required entry, tasks with no status.
            Autorise = Autoriser,
            Refuse = Interdit,
            AutoriseAvecAvertissement = ActionComplementairePointages,
            Avertissement = ActionComplementairePointages,
            PointageAvecHeuresNonTermine = PointageNonPresent,
            TacheSansStatut = ActionComplementaireTaches
        }
        /// <summary>
        /// IsReadOnly returns only Not, Closed or StatusNotAllow. The other named states can be
        /// held by callers, but that method does not produce them.
        /// </summary>
        public enum InterventionReadOnly
        {
            Not,
            QRCodeRequired,
            Closed,
            Sign,
            StatusNotAllow,
            // The spellings the app uses for Not.
            None = Not,
            NONE = Not,
            NotReadOnly = Not,
            NonInitialise = Not
        }

        /// <summary>
        /// One row of the grouped detail: the object shown, the park its address resolves to, and
        /// an order number copied from the task, reading or sub-intervention. A sub-intervention
        /// row carries its own task and reading rows in Sections. IsFirst and IsLast mark where a
        /// run of rows starts and ends inside such a list.
        /// </summary>
        public class SectionATrier : IComparable
        {
            public int NumeroOrdre { get; set; }
            public bool IsFirst { get; set; }
            public bool IsLast { get; set; }
            public ElementParc Parc { get; set; }
            public List<SectionATrier> Sections { get; set; } = new List<SectionATrier>();
            public DomainObject DomainObject { get; set; }
            public bool SortPriority { get; private set; } = false;

            /// <summary>
            /// Orders rows for List.Sort. Interventions and tasks compare among themselves by
            /// NumeroOrdre, then by label. Any reading sorts after any non-reading. Two readings
            /// compare by NumeroOrdre, then label, then newest DateHeure first.
            /// </summary>
            public int CompareTo(object obj)
            {
                SectionATrier tmp = obj as SectionATrier;
                // Interventions and tasks share one scale, so a sub-intervention numbered 2 sorts
                // between tasks numbered 1 and 3.
                if ((DomainObject is Intervention || DomainObject is TacheIntervention) && (tmp.DomainObject is Intervention || tmp.DomainObject is TacheIntervention))
                {
                    if (NumeroOrdre < tmp.NumeroOrdre)
                        return -1;
                    else if (NumeroOrdre > tmp.NumeroOrdre)
                        return 1;
                    else
                        return string.Compare(DomainObject.Libelle, tmp.DomainObject.Libelle);
                }
                else if (!(tmp.DomainObject is HistoriqueCompteurMesure) && DomainObject is HistoriqueCompteurMesure)
                {
                    // Only this row is a reading, so it goes after the other one.
                    return 1;
                }
                else if (tmp.DomainObject is HistoriqueCompteurMesure && !(DomainObject is HistoriqueCompteurMesure))
                {
                    return -1;
                }
                else
                {
                    // Both rows are readings here, or neither is a reading while they are not both
                    // interventions or tasks. In that second case the casts give null and the
                    // member access throws. The catch then falls through to 0, so such rows
                    // compare as equal.
                    try
                    {
                        // Math.Sign turns the order comparison into -1, 0 or 1; only a tie moves
                        // on to the label.
                        int signe = Math.Sign((DomainObject as HistoriqueCompteurMesure).NumeroOrdre.CompareTo((tmp.DomainObject as HistoriqueCompteurMesure).NumeroOrdre));
                        if (signe != 0)
                            return signe;
                        int tmpCompareLibelle = string.Compare((DomainObject as HistoriqueCompteurMesure).Libelle, (tmp.DomainObject as HistoriqueCompteurMesure).Libelle);
                        if (tmpCompareLibelle != 0)
                            return tmpCompareLibelle;
                        // Negated so that the later reading comes first. With equal order and
                        // label, 11:00 against 10:00 makes DateTime.Compare return 1, which
                        // becomes -1, so 11:00 sorts first.
                        return -(DateTime.Compare((DomainObject as HistoriqueCompteurMesure).DateHeure, (tmp.DomainObject as HistoriqueCompteurMesure).DateHeure));
                    }
                    catch (Exception)
                    {
                    }
                    // Also reached after a swallowed exception from the casts above.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Static access to the shared instance. Inside this class, Factory is the same object as
        /// this, so Factory.LoadReleves and LoadReleves act on the same fields.
        /// </summary>
        public static InterventionFactory Factory => instance;

        /// <summary>
        /// Each filter is built on first read from the current PersistentId and reused afterwards.
        /// It keeps pointing at the intervention it was built for until ResetPersistent sets it
        /// back to null.
        /// </summary>
        private Filtre filtreRapportReleves = null;
        private Filtre filtreProprietes = null;
        private Filtre filtreReleves = null;
        private Filtre filtrePointages = null;
        private Filtre filtreGeoPositionnements = null;
        private Filtre filtreConsignes = null;
        private Filtre filtreTaches = null;
        private Filtre filtreFilles = null;
        private Filtre filtreSorties = null;
        private Filtre filtreReintegrations = null;
        private Filtre filtreDemandesAchat = null;
        private Filtre filtreLigneCommandeAchat = null;
        private Filtre filtreLigneLivraisonAchat = null;

        /// <summary>
        /// filtreStatutsTache and filtreSousStatutsTache do not depend on the intervention, and
        /// ResetPersistent leaves them as they are.
        /// </summary>
        private Filtre filtreDSM = null;
        private Filtre filtreRessourceMaterielles = null;
        private Filtre filtreAchats = null;
        private Filtre filtreStatutsTache = null;
        private Filtre filtreSousStatutsTache = null;
        /// <summary>
        /// Selects time entries of the hour-booking movement type imputed to the current
        /// intervention. LoadPointages reads it, and AutoriserStatutTerminee reads it through that
        /// method.
        /// </summary>
        public Filtre FiltrePointages
        {
            get
            {
                if (filtrePointages == null)
                {
                    filtrePointages = new Filtre("LigneDepense");
                    // The trailing '!' is the single-id form. InternalGetDetail and ApplyStatut
                    // use the same form: they join several ids with ';' and append '!' when there
                    // is only one.
                    filtrePointages.AddFiltreAttribute("ImputationIntervention", PersistentId + "!");
                    filtrePointages.AddFiltreAttribute("TypeMouvement", Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures);
                }
                return filtrePointages;
            }
        }

        public Filtre FiltreGeoPositionnements
        {
            get
            {
                if (filtreGeoPositionnements == null)
                {
                    filtreGeoPositionnements = new Filtre("GeoPositionnement");
                    // Matches all positions recorded against the current intervention.
                    // LoadGeopositionnements narrows them further by origin.
                    filtreGeoPositionnements.AddFiltreAttribute("Intervention", PersistentId + "!");
                }
                return filtreGeoPositionnements;
            }
        }

        public Filtre FiltreRessourcesMaterielles
        {
            get
            {
                if (filtreRessourceMaterielles == null)
                {
                    filtreRessourceMaterielles = new Filtre("LigneDepense");
                    // Same selection as FiltrePointages, but for material-resource lines, using
                    // the three-argument AddFiltreAttribute form with a null middle argument.
                    filtreRessourceMaterielles.AddFiltreAttribute("ImputationIntervention", null, PersistentId + "!");
                    filtreRessourceMaterielles.AddFiltreAttribute("TypeMouvement", null, Referentiel.CodeLibelles.TypeMouvement.CodeT60RessourceMaterielle);
                }
                return filtreRessourceMaterielles;
            }
        }

        public Filtre FiltreProprietes
        {
            get
            {
                if (filtreProprietes == null)
                {
                    // Property values are owned by a type name and an owner id, the pair
                    // HeritageComplement writes. Both attributes are needed to pick out this
                    // intervention's values.
                    filtreProprietes = new Filtre("ProprieteValeur");
                    filtreProprietes.AddFiltreAttribute("Shapetype", null, "Intervention");
                    filtreProprietes.AddFiltreAttribute("Identifiant", null, PersistentId + "!");
                }
                return filtreProprietes;
            }
        }

        public Filtre FiltreConsignes
        {
            get
            {
                if (filtreConsignes == null)
                {
                    filtreConsignes = new Filtre("ConsigneIntervention");
                    filtreConsignes.AddFiltreAttribute("Intervention", null, PersistentId + "!");
                }
                return filtreConsignes;
            }
        }

        public Filtre FiltreSorties
        {
            get
            {
                if (filtreSorties == null)
                {
                    // Built by engine.Filtres from the whole Persistent object instead of its id,
                    // then cached and reset like the filters built locally. The
                    // withdrawal-request, purchase-request, order-line, delivery-line and purchase
                    // filters below follow the same pattern.
                    filtreSorties = engine.Filtres.GetSortieFiltre(Persistent);
                }
                return filtreSorties;
            }
        }

        public Filtre FiltreReintegrations
        {
            get
            {
                if (filtreReintegrations == null)
                {
                    filtreReintegrations = engine.Filtres.GetReintegrationFiltre(Persistent);
                }
                return filtreReintegrations;
            }
        }

        public Filtre FiltreDSM
        {
            get
            {
                if (filtreDSM == null)
                {
                    filtreDSM = engine.Filtres.GetDSMFiltre(Persistent);
                }
                return filtreDSM;
            }
        }

        public Filtre FiltreDA
        {
            get
            {
                if (filtreDemandesAchat == null)
                {
                    filtreDemandesAchat = engine.Filtres.GetDemandeAchatFiltre(Persistent);
                }
                return filtreDemandesAchat;
            }
        }

        public Filtre FiltreLigneCommandeAchat
        {
            get
            {
                if (filtreLigneCommandeAchat == null)
                {
                    filtreLigneCommandeAchat = engine.Filtres.GetLigneCommandeAchatFiltre(Persistent);
                }
                return filtreLigneCommandeAchat;
            }
        }

        public Filtre FiltreLigneLivraisonAchat
        {
            get
            {
                if (filtreLigneLivraisonAchat == null)
                {
                    filtreLigneLivraisonAchat = engine.Filtres.GetLigneLivraisonAchatFiltre(Persistent);
                }
                return filtreLigneLivraisonAchat;
            }
        }

        public Filtre FiltreAchats
        {
            get
            {
                if (filtreAchats == null)
                {
                    filtreAchats = engine.Filtres.GetAchatFiltre(Persistent);
                }
                return filtreAchats;
            }
        }

        public Filtre FiltreRapportReleves
        {
            get
            {
                if (filtreRapportReleves == null)
                {
                    // The cast decides which constructor overload receives the null second
                    // argument.
                    filtreRapportReleves = new Filtre("RapportReleve", (string)null);
                    filtreRapportReleves.AddFiltreAttribute("Intervention", null, PersistentId + "!");
                }
                return filtreRapportReleves;
            }
        }

        public Filtre FiltreTaches
        {
            get
            {
                if (filtreTaches == null)
                {
                    filtreTaches = new Filtre("TacheIntervention");
                    filtreTaches.AddFiltreAttribute("Intervention", null, PersistentId + "!");
                }
                return filtreTaches;
            }
        }

        public Filtre FiltreFilles
        {
            get
            {
                if (filtreFilles == null)
                {
                    filtreFilles = new Filtre("Intervention");
                    // Child interventions are those whose Mere is the current one.
                    // LoadSousInterventions, ApplyStatut and InternalGetDetail use this filter.
                    filtreFilles.AddFiltreAttribute("Mere", null, PersistentId + "!");
                }
                return filtreFilles;
            }
        }

        public Filtre FiltreReleves
        {
            get
            {
                if (filtreReleves == null)
                {
                    filtreReleves = new Filtre("HistoriqueCompteurMesure");
                    // Selects readings of the current intervention, with or without a report.
                    // LoadReleves sorts them and LoadRelevesOfTypeRapport picks out the ones
                    // attached to a report.
                    filtreReleves.AddFiltreAttribute("Intervention", null, PersistentId + "!");
                }
                return filtreReleves;
            }
        }

        public Filtre FiltreStatutsTache
        {
            get
            {
                if (filtreStatutsTache == null)
                {
                    filtreStatutsTache = new Filtre("Statut");
                    // Task statuses by class. This filter does not depend on the intervention, so
                    // it survives ResetPersistent.
                    filtreStatutsTache.AddFiltreAttribute("Classe", "ITVTA!");
                }
                return filtreStatutsTache;
            }
        }

        public Filtre FiltreSousStatutsTache
        {
            get
            {
                if (filtreSousStatutsTache == null)
                {
                    filtreSousStatutsTache = new Filtre("SousStatut");
                    // Sub-statuses whose principal status is the task status. LoadStatusTache
                    // pairs them with the statuses from FiltreStatutsTache.
                    filtreSousStatutsTache.AddFiltreAttribute("StatutPrincipalId", "ITVTASK");
                }
                return filtreSousStatutsTache;
            }
        }

        /// <summary>
        /// Private, so the static field below holds the only instance.
        /// </summary>
        private InterventionFactory() : base()
        {
        }

        private static readonly InterventionFactory instance = new InterventionFactory();

        /// <summary>
        /// Lists filled by the Load methods. Each stays null until its loader runs, and each load
        /// replaces the list instead of appending to it.
        /// </summary>
        private List<LigneDepense> pointagesData;
        public List<LigneDepense> PointagesData => pointagesData;
        private List<GeoPositionnement> geoPositionnementsData;
        public List<GeoPositionnement> GeoPositionnementsData => geoPositionnementsData;

        public List<DomainObject> RessourcesMateriellesData => ressourcesMateriellesData;

        private List<DomainObject> ressourcesMateriellesData;
        /// <summary>
        /// AutoriserStatutTerminee fills this with the time entries that are still unrealised when
        /// closing is checked.
        /// </summary>
        private List<DomainObject> pointagesNonRealiseData;
        public List<DomainObject> PointagesNonRealiseData => pointagesNonRealiseData;
        /// <summary>
        /// Readings of one report type, set by LoadRelevesOfTypeRapport.
        /// </summary>
        private List<DomainObject> relevesOfRapportsData;
        public List<DomainObject> RelevesOfRapportsData => relevesOfRapportsData;

        private List<DomainObject> rapportsRelevesData;
        /// <summary>
        /// Reports of the current intervention, loaded together with the readings by LoadReleves.
        /// The setter lets callers replace the list directly.
        /// </summary>
        public List<DomainObject> RapportRelevesData
        {
            get
            {
                return rapportsRelevesData;
            }
            set
            {
                rapportsRelevesData = value;
            }
        }
        private List<DomainObject> relevesData;
        public List<DomainObject> RelevesData
        {
            get
            {
                return relevesData;
            }
            set
            {
                relevesData = value;
            }
        }
        /// <summary>
        /// Complement definitions that apply to the current intervention, one per property after
        /// LoadComplements has merged duplicates. The HeritageComplement overloads read this list,
        /// so LoadComplements must run before them.
        /// </summary>
        private List<RelPropriete> complementsData;
        public List<RelPropriete> ComplementsData => complementsData;
        private List<DomainObject> consignesData;
        public List<DomainObject> ConsignesData => consignesData;
        /// <summary>
        /// detailData is the flat list rebuilt from detailDataGrouped. LoadDetail empties it so the
        /// next read of DetailData rebuilds it.
        /// </summary>
        private List<DomainObject> detailData;
        private List<SectionATrier> detailDataGrouped;
        /// <summary>
        /// Needs LoadDetail to have run first, because detailDataGrouped is null until then. Only
        /// top-level rows are flattened; after a full LoadDetail these already include each
        /// sub-intervention's nested task and reading rows.
        /// </summary>
        public List<DomainObject> DetailData
        {
            get
            {
                if (detailData == null || detailData.Count == 0)
                    detailData = SectionsATrierToDictionary(DetailDataGrouped).Select(x => x.Item2).ToList();
                return detailData;
            }
        }

        public List<SectionATrier> DetailDataGrouped
        {
            get
            {
                return detailDataGrouped;
            }
        }

        private List<HistoriqueCompteurMesure> detailReleves = new List<HistoriqueCompteurMesure>();
        /// <summary>
        /// Readings of the flattened detail, in detail order. When DetailData is empty, the list
        /// computed earlier is returned unchanged instead of being cleared.
        /// </summary>
        public List<HistoriqueCompteurMesure> DetailReleves
        {
            get
            {
                if (DetailData.Count > 0)
                    detailReleves = DetailData.OfType<HistoriqueCompteurMesure>().ToList();
                return detailReleves;
            }
        }

        private List<TacheIntervention> detailTaches = new List<TacheIntervention>();
        /// <summary>
        /// Tasks of the flattened detail, in detail order. TachePrecedente and TacheSuivante walk
        /// this list.
        /// </summary>
        public List<TacheIntervention> DetailTaches
        {
            get
            {
                if (DetailData.Count > 0)
                    detailTaches = DetailData.OfType<TacheIntervention>().ToList();
                return detailTaches;
            }
        }


        private List<DomainObject> proprietesData;
        public List<DomainObject> ProprietesData => proprietesData;
        private List<DomainObject> tachesData;
        public List<DomainObject> TachesData => tachesData;
        private List<DomainObject> sousInterventionsData;
        public List<DomainObject> SousInterventionsData => sousInterventionsData;
        private List<DomainObject> ressourcesData;
        public List<DomainObject> RessourcesData => ressourcesData;

        private String codeStatutAbandon = null;

        /// <summary>
        /// Recomputed on every read. If the finished time-entry status has active sub-statuses, its
        /// code is returned. Otherwise the workflow setting chooses between the in-progress and
        /// abandoned intervention statuses. The result is the empty string when the setting is
        /// empty or when the chosen status has no active sub-status.
        /// </summary>
        public string CodeStatutAbandon
        {
            get
            {
                // Only active sub-statuses count; an inactive one is treated as absent.
                List<SousStatut> sst = engine.Sync.Engine.GetSousStatuts(Referentiel.Statuts.Pointage.ObjSP70Termine).Cast<SousStatut>().ToList().FindAll(x => x.Actif);
                if (sst.Count() > 0)
                {
                    // - État du pointage si date <= aujourd'hui 
                    codeStatutAbandon = Referentiel.Statuts.Pointage.CodeSP70Termine;
                }
                else
                {
                    // - Statut de l'intervention si la personnalisation est renseignée et différent de ()
                    // - Sous-Statut de l'intervention si statut déjà "Abandonné" ET un seul sous-statut autorisé
                    String statut = ConfigurationManagerAccess.Manager.GetValue("workflow.intervention.statutMotifAbandon", "");
                    // The value '()' is handled exactly like an empty setting.
                    if (statut != "" && statut != "()")
                    {
                        codeStatutAbandon = Referentiel.Statuts.Intervention.CodeEnCours;
                        // In-progress is the default. The abandoned status is used only when the
                        // setting equals its code exactly.
                        if (statut == Referentiel.Statuts.Intervention.ObjAbandonnee.Code)
                            codeStatutAbandon = Referentiel.Statuts.Intervention.CodeAbandonnee;

                        // When the chosen status has no active sub-status, the property returns
                        // the empty string instead of that status code.
                        sst = engine.Sync.Engine.GetSousStatuts(StatutHelper.GetObject(codeStatutAbandon)).Cast<SousStatut>().ToList().FindAll(x => x.Actif);
                        if (sst.Count() == 0)
                            codeStatutAbandon = "";
                    }
                    else
                    {
                        codeStatutAbandon = "";
                    }
                }
                return codeStatutAbandon;
            }
        }

        private List<DomainObject> suitesADonner = null;
        /// <summary>
        /// Re-queried on every read: every Tache whose TypeTache is REINTERVENTION, whatever the
        /// current intervention, sorted by the objects' default ordering. The field only keeps the
        /// last result.
        /// </summary>
        public List<DomainObject> SuitesADonner
        {
            get
            {
                Filtre filtreSuites = new Filtre("Tache");
                filtreSuites.AddFiltreAttribute("TypeTache", "REINTERVENTION");
                suitesADonner = DataManager.Offline.GetObjects<DomainObject>(filtreSuites, 0);
                suitesADonner.Sort();
                return suitesADonner;
            }
        }

        /// <summary>
        /// Drops the filters and lists tied to the current intervention so they are rebuilt for the
        /// next one. complementsData, sousInterventionsData, detailDataGrouped,
        /// relevesOfRapportsData and pointagesNonRealiseData are not cleared here. They keep the
        /// previous intervention's values until their own loaders run again.
        /// </summary>
        protected override void ResetPersistent()
        {
            base.ResetPersistent();
            filtreReleves = null;
            relevesData = null;
            filtreProprietes = null;
            proprietesData = null;
            filtreRapportReleves = null;
            rapportsRelevesData = null;
            filtrePointages = null;
            pointagesData = null;
            filtreGeoPositionnements = null;
            geoPositionnementsData = null;
            filtreConsignes = null;
            consignesData = null;
            filtreTaches = null;
            tachesData = null;
            filtreFilles = null;
            detailData = null;
            filtreSorties = null;
            filtreReintegrations = null;
            filtreDemandesAchat = null;
            filtreLigneCommandeAchat = null;
            filtreLigneLivraisonAchat = null;
            filtreDSM = null;
            filtreAchats = null;
            ressourcesData = null;
            ressourcesMateriellesData = null;
            // Also clears a filter cached on FacturationFactory, so that factory rebuilds it on
            // its next use.
            FacturationFactory.Factory.FiltreFacturation = null;
            filtreRessourceMaterielles = null;
        }
        private List<ZoneAstreinte> _zonesAstreinte = new List<ZoneAstreinte>();
        /// <summary>
        /// Filled by PreparerAstreintes. It holds only zones that received at least one time entry.
        /// </summary>
        public List<ZoneAstreinte> ZonesAstreinte
        {
            get
            {
                return _zonesAstreinte;
            }
        }

        /// <summary>
        /// Créer la liste des astreintes (zones) disponibles pour l'utilisateur en utilisant les filtres appropriées en fonction du paramétrage
        /// </summary>
        public void PreparerAstreintes()
        {
            // A new list on each call, so an earlier caller holding the old list keeps the
            // previous result.
            _zonesAstreinte = new List<ZoneAstreinte>();
            Dictionary<String, ZoneAstreinte> zones = new Dictionary<string, ZoneAstreinte>();

            // The retrieval mode decides where the candidate zones come from. Any value other than
            // the three handled ones leaves the dictionary empty, so no entry is placed and the
            // result stays empty.
            String filtre = ConfigurationManagerAccess.Manager.GetValue("synchro.astreinte.modeRecuperation", "");
            if (filtre == "SITE")
            {
                List<DomainObject> zoneAstreintes = DataManager.Offline.GetObjects<DomainObject>(engine.Filtres.GetZoneAstreintesFiltre(), 0);

                // The foreach casts each object to ZoneAstreinte, so the zone filter must return
                // only zones. Pointages is cleared first because entries are added to it below;
                // without that, entries from an earlier call on the same objects would be counted
                // again.
                foreach (ZoneAstreinte zone in zoneAstreintes)
                {
                    // Keyed by zone id, so a zone returned twice keeps the last object.
                    zones[zone.Id] = zone;
                    zone.Pointages.Clear();
                }
            }
            else if (filtre == "ZONEPREFERENTIEL" || filtre == "ZONES")
            {
                // Here the zones come from zone relations. Several relations to one zone collapse
                // into a single dictionary entry.
                IEnumerable<ZoneAstreinte> zoneAstreintes = DataManager.Offline.GetObjects<RelZoneAstreinte>(engine.Filtres.GetRelZoneAstreintesFiltre(), 0).Select(x => x.ZoneAstreinte);

                foreach (ZoneAstreinte zone in zoneAstreintes)
                {
                    zones[zone.Id] = zone;
                    zone.Pointages.Clear();
                }
            }

            // The foreach casts each loaded object to LigneDepense, so the on-call filter must
            // return only expense lines.
            List<DomainObject> astreinte = DataManager.Offline.GetObjects<DomainObject>(engine.Filtres.GetAstreintesFiltre(), 0);
            foreach (LigneDepense ligne in astreinte)
            {
                // An entry is skipped when it has no intervention or no zone, is marked for
                // deletion, is already realised, or is a travel entry. It is also skipped when its
                // date is fixed and after today, or when its sub-line is already in the finished
                // time-entry status.
                Intervention itv = ligne.ImputationIntervention;
                if (itv == null)
                    continue;
                if (itv.ZoneAstreinte == null)
                    continue;
                if (ligne.ToDelete)
                    continue;
                if (ligne.Realise)
                    continue;
                // The state is compared only when both the entry's state and the travel state
                // exist.
                if (ligne.Etat != null && EtatPointage.EtatTrajet != null && ligne.Etat == EtatPointage.EtatTrajet)
                    continue;
                if (ligne.FigeeDate && ligne.DateAchatVente.Date > DateTime.Today)
                    continue;
                if (ligne.SousLigneDepense != null && ligne.SousLigneDepense.Statut.Id == Referentiel.Statuts.Pointage.CodeSP70Termine)
                    continue;

                // Entries whose zone was not among the candidates are dropped. A zone joins the
                // result on its first entry, so zones appear in the order their first entry is
                // met, and each appears only once.
                if (zones.ContainsKey(itv.ZoneAstreinte.Id))
                {
                    zones[itv.ZoneAstreinte.Id].Pointages.Add(ligne);
                    if (zones[itv.ZoneAstreinte.Id].Pointages.Count == 1)
                    {
                        _zonesAstreinte.Add(zones[itv.ZoneAstreinte.Id]);
                    }
                }
            }
        }


        /// <summary>
        /// Reads the online store when the factory is online and the offline store otherwise.
        /// Entries are sorted by date, then by imputed person. Returns true when at least one entry
        /// exists.
        /// </summary>
        public bool LoadPointages()
        {
            List<LigneDepense> pointages;
            if (this.OnLine)
            {
                pointages = DataManager.Online.GetObjects<LigneDepense>(FiltrePointages).OrderBy(p => p.DateAchatVente).ThenBy(p => p.ImputationPersonne).ToList();
            }
            else
            {
                pointages = DataManager.Offline.GetObjects<LigneDepense>(FiltrePointages).OrderBy(p => p.DateAchatVente).ThenBy(p => p.ImputationPersonne).ToList();
            }
            pointagesData = pointages;
            return pointagesData.Count > 0;
        }
        public bool LoadGeopositionnements()
        {
            // Offline only. Positions are kept when their origin is one of the listed sources or
            // the empty string. A null origin fails every test and is dropped. Positions saved by
            // ControlTag through LocaliserAction carry the origin 'ControlTag' and are dropped as
            // well.
            var geopositionnements = DataManager.Offline.GetObjects<GeoPositionnement>(FiltreGeoPositionnements)
                .Where(g => g.Origine == "Intervention" || g.Origine == "ElementParc" || g.Origine == "DemandeIntervention" || g.Origine == "OperationMaintenance" || g.Origine == string.Empty).ToList();
            // Oldest first.
            geopositionnements = geopositionnements.OrderBy(x => x.DateCreation).ToList(); ;
            geoPositionnementsData = geopositionnements;

            return geoPositionnementsData.Count > 0;
        }

        /// <summary>
        /// Same query and ordering as LoadGeopositionnements, for any intervention. It touches
        /// neither the cached filter nor the stored list. intervention must not be null.
        /// </summary>
        public List<GeoPositionnement> GetGeopositionnements(Intervention intervention)
        {
            List<GeoPositionnement> geopositionnements = new List<GeoPositionnement>();

            // A filter of its own for the given intervention; the cached FiltreGeoPositionnements
            // keeps targeting the current one.
            Filtre filtreGeoPositionnements = new Filtre("GeoPositionnement");
            filtreGeoPositionnements.AddFiltreAttribute("Intervention", intervention.Id + "!");

            geopositionnements = DataManager.Offline.GetObjects<GeoPositionnement>(filtreGeoPositionnements)
                .Where(g => g.Origine == "Intervention" || g.Origine == "ElementParc" || g.Origine == "DemandeIntervention" || g.Origine == "OperationMaintenance" || g.Origine == string.Empty).ToList();
            geopositionnements = geopositionnements.OrderBy(x => x.DateCreation).ToList(); ;

            return geopositionnements;
        }

        /// <summary>
        /// Resolves the report type from its CodeLibelle id in the offline store and delegates to
        /// the other overload. An empty or unknown id returns false without loading anything.
        /// </summary>
        public bool LoadRelevesOfTypeRapport(string typeRapportId = "")
        {
            CodeLibelle typeRapport = null;
            if (!String.IsNullOrEmpty(typeRapportId))
                typeRapport = DataManager.Offline.GetObject<DomainObject>("CodeLibelle", typeRapportId) as CodeLibelle;

            return typeRapport != null && Factory.LoadRelevesOfTypeRapport(typeRapport);
        }

        /// <summary>
        /// Requires an entity. Reloads all readings and reports through LoadReleves, which replaces
        /// RelevesData and RapportRelevesData. Keeps the readings whose report type code equals the
        /// given one and stores them report by report.
        /// </summary>
        public bool LoadRelevesOfTypeRapport(CodeLibelle typeRapport = null)
        {
            if (typeRapport == null || Factory.Entity == null)
                return false;
            Factory.LoadReleves();
            List<HistoriqueCompteurMesure> relevesOfRapportsDataTemp = new List<HistoriqueCompteurMesure>();
            if (Factory.RelevesData != null)
            {
                // The loop casts each loaded object to HistoriqueCompteurMesure.
                foreach (HistoriqueCompteurMesure h in Factory.RelevesData)
                {
                    if (h.Rapport != null && h.Rapport.TypeRapportReleve?.Code == typeRapport.Code)
                    {
                        relevesOfRapportsDataTemp.Add(h);
                    }
                }
            }
            // The first key is the report's creation ticks as text, followed by the report id.
            // Readings of one report therefore stay together, and reports follow creation order as
            // long as the tick counts have the same number of digits. Within one report, readings
            // follow NumeroOrdre, then label. PLINQ's OrderBy keeps this order through ToList.
            List<HistoriqueCompteurMesure> tmp = relevesOfRapportsDataTemp.AsParallel().OrderBy(x => x.Rapport.DateCreation.Ticks.ToString() + x.Rapport.GetUniqueId()).ThenBy(x => x.Rapport.NomComplet).ThenBy(x => x.NumeroOrdre).ThenBy(x => x.Libelle).ToList();
            relevesOfRapportsData = tmp.Cast<DomainObject>().ToList();

            return relevesOfRapportsData.Count > 0;
        }

        /// <summary>
        /// Loads the current intervention's readings and reports from the offline store. The
        /// reading order comes from synchro.compteur.ordreTournee. LIBELLE uses the label comparer.
        /// NUMERO or an empty value uses the objects' default order. Any other value is read as a
        /// list of field names for DefaultObjectComparer.
        /// </summary>
        public bool LoadReleves()
        {
            relevesData = DataManager.Offline.GetObjects<DomainObject>(FiltreReleves, 0);
            if (ConfigurationManagerAccess.Manager.GetValue("synchro.compteur.ordreTournee", "") == "LIBELLE")
            {
                relevesData.Sort(new comparer.LibelleReleveComparer());
            }
            else if (ConfigurationManagerAccess.Manager.GetValue("synchro.compteur.ordreTournee", "") == "NUMERO" || string.IsNullOrEmpty(ConfigurationManagerAccess.Manager.GetValue("synchro.compteur.ordreTournee", "")))
            {
                relevesData.Sort();
            }
            else
            {
                String[] sep = { ",", ";", "|" };
                // The separators ',', ';' and '|' are all accepted, so 'NumeroOrdre;Libelle' gives
                // two keys. StringSplitOptions.None keeps empty items, so 'A,,B' passes an empty
                // name between A and B.
                var sortOrder = ConfigurationManagerAccess.Manager.GetValue("synchro.compteur.ordreTournee", "").Split(sep, StringSplitOptions.None);
                relevesData.Sort(new comparer.DefaultObjectComparer<DomainObject>(true, sortOrder));
            }
            // Reports are loaded here as well, so RapportRelevesData is only current after
            // LoadReleves.
            rapportsRelevesData = DataManager.Offline.GetObjects<DomainObject>(FiltreRapportReleves, 0);
            // The result counts readings only; reports do not affect it.
            return relevesData.Count > 0;
        }

        /// <summary>
        /// Builds list rows from RelevesData, so LoadReleves must come first. A reading with a
        /// counter type shows the counter's id and label. One without a counter type but with a
        /// property description shows the property. A reading with neither produces no row.
        /// </summary>
        public List<ModelItem> ReleveItems()
        {
            if (RelevesData == null || RelevesData.Count == 0)
                return new List<ModelItem>();

            List<ModelItem> items = new List<ModelItem>();

            int state;
            int i = 0;
            foreach (HistoriqueCompteurMesure c in RelevesData)
            {
                // Les taux de marches sont saisis à l'insertion de l'intervention pour etre affichés dans le DF, mais pas sur le mobile.
                if (c?.CompteurMesure?.SousTypeCompteur != null && c.CompteurMesure.SousTypeCompteur == Referentiel.CodeLibelles.SousTypeCompteur.ObjTauxMarche)
                    continue;
                
                // State is 1 for a done reading and 0 otherwise. Counters whose type is not the
                // state type get -1 whatever their progress. Example: a done reading on a state
                // counter gives 1, and a done reading on any other counter type gives -1.
                state = c.ReleveFait ? 1 : 0;
                if (c.CompteurMesure?.TypeCompteur != null)
                {
                    if (c.CompteurMesure.TypeCompteur.Code != Referentiel.CodeLibelles.TypeCompteur.CodeEtat)
                        state = -1;
                    items.Add(new ModelItem(c) { Id = c.CompteurMesure.Id, Title = c.CompteurMesure.Libelle, SubTitle = c.ValeurInfos(), State = state, Image = i, Persistent = c });
                }
                else if (c.ProprieteDesc != null)
                {
                    items.Add(new ModelItem(c) { Id = c.ProprieteDesc.Id, Title = c.ProprieteDesc.Libelle, SubTitle = c.ValeurInfos(), State = state, Image = i, Persistent = c });
                }
            }
            return items;
        }

        public bool LoadConsignes()
        {
            consignesData = DataManager.Offline.GetObjects<DomainObject>(FiltreConsignes, 0);
            // True only when the list is non-null and non-empty.
            return consignesData != null && consignesData.Count > 0;
        }

        public void LoadComplements(string typeMaintenance = null, string natureTechnique = null, string codeEtablissement = null)
        {
            // A missing argument is taken from the current Entity, which must be set. Then the
            // complement definitions that apply to this intervention are kept, and duplicates are
            // collapsed so each property appears once.
            typeMaintenance = typeMaintenance ?? Entity.TypeMaintenance?.Id;
            natureTechnique = natureTechnique ?? Entity.NatureTechnique?.Id;
            codeEtablissement = codeEtablissement ?? Entity.Parc?.CentreProfit?.Code;

            complementsData = new List<RelPropriete>();
            foreach (RelPropriete p in DataManager.Offline.GetObjects<RelPropriete>(engine.Filtres.GetComplementsInterventionFiltre()))
            {
                try
                {
                    // Hidden rows and rows without a property are left out. The next tests drop
                    // rows tied to a perspective family other than the park's, to an address other
                    // than the intervention's, or to a profit centre other than the park's.
                    if (!p.Visible || p.Propriete == null)
                        continue;

                    // perspective
                    if (p.ElementPerspective != null && (Entity.Parc == null || Entity.Parc.PerspectiveFamille == null || Entity.Parc.PerspectiveFamilleId != p.ElementPerspectiveId))
                        continue;

                    // etablissement 1
                    if ((!string.IsNullOrEmpty(p.ParamEtablissement2Id) && (Entity.Adresse == null || p.ParamEtablissement2Id != Entity.Adresse.Id)) // etab
                    || (!string.IsNullOrEmpty(p.ParamEtablissement1Id) && ((Entity.Parc?.CentreProfit == null) || p.ParamEtablissement1Id != Entity.Parc.CentreProfitId))) // etab parc
                        continue;

                    // The prefix of RoleEtablissementId says which restriction applies. A
                    // nature-class id must equal natureTechnique, and a maintenance-type id must
                    // equal typeMaintenance; a null argument rejects such a row. Ids with any
                    // other prefix pass this test.
                    if ((!string.IsNullOrEmpty(p.RoleEtablissementId) && p.RoleEtablissementId.StartsWith(SCodeClasse.CL_NATURE.Code) && (natureTechnique == null || p.RoleEtablissementId != natureTechnique)) // si a un id etablissement mais pas le meme que l'intervention -> skip
                        || (!string.IsNullOrEmpty(p.RoleEtablissementId) && p.RoleEtablissementId.StartsWith(SCodeClasse.CL_TYPE_MAINTENANCE.Code) && (typeMaintenance == null || p.RoleEtablissementId != typeMaintenance))) // si a un type de maintenance mais pas le meme que l'intervention -> skip
                        continue;

                    complementsData.Add(p);
                }
                catch (Exception e)
                {
                    // A row that throws while being tested is logged with its property id and
                    // skipped, and the loop goes on.
                    Diagnostic.Log(Diagnostic.ELevelLog.Error, "InterventionFactory/LoadComplements", e.Message, e);
                    Diagnostic.Log(Diagnostic.ELevelLog.Error, "InterventionFactory/LoadComplements/RELPROPRIETE.PROPRIETEID ", p.ProprieteId, e);
                }
            }

            // gestion de propriete en doublons, On prend toujours le relpropriete dont Obligatoire à true si doublon
            #region gestion de propriete en doublons
            if (complementsData.Count > 0)
            {
                // recuperation des groupes
                var propriteValeurGrouped = (from x in new List<RelPropriete>(complementsData) group x by x.ProprieteId);

                // initialisation : micro optimisation performance
                complementsData.Clear();

                // The groups are built lazily from a copy, so clearing complementsData just above
                // does not empty them. Groups keep the order in which each property first appears.
                foreach (var prop in propriteValeurGrouped)
                {
                    // Supprimer les doublons
                    if (prop.Count() > 1)
                    {
                        // Among duplicates the mandatory row wins, then the read-only one, because
                        // true sorts after false and the order is descending. Example: of rows
                        // (mandatory false, read-only true) and (mandatory true, read-only false),
                        // the second is kept.
                        List<RelPropriete> cx = (prop.OrderByDescending(x => x.Obligatoire).ThenByDescending(x => x.LectureSeule)).ToList();
                        complementsData.Add(cx.First());
                    }
                    else if (prop.Count() == 1)
                    {
                        complementsData.Add(prop.First());
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Copies onto the current intervention the park's values for the complements that inherit
        /// from the park. ParcFactory's Persistent is switched to the park and left there. Each
        /// call creates and saves new values without looking for existing ones, so a second call
        /// stores each value again. Ends by reloading this intervention's properties.
        /// </summary>
        public void HeritageComplement(ElementParc parc)
        {
            if (parc == null)
                return;

            ParcFactory.Factory.Persistent = parc;

            List<DomainObject> l_proprietesInsered = new List<DomainObject>();
            ParcFactory.Factory.LoadProprietes();

            foreach (RelPropriete relPropriete in InterventionFactory.Factory.ComplementsData.Where(x => x.OrigineHeritageId == Referentiel.CodeLibelles.OrigineHeritage.ObjParc.Id))
            {
                // Values are matched by property description id. A park without that property
                // contributes nothing for that complement.
                ProprieteValeur from = (ProprieteValeur)ParcFactory.Factory.ProprietesData.Find(x => ((ProprieteValeur)x).DescriptionId == relPropriete.ProprieteId);
                if (from != null)
                {
                    // The new value is owned by the current Entity through Shapetype and
                    // Identifiant, the same pair FiltreProprietes selects on, so the reload below
                    // finds it.
                    ProprieteValeur to = DomainObjectFactory.NewObject<ProprieteValeur>();
                    to.Entite = Referentiel.CodeLibelles.EntiteAvecProprietes.ObjIntervention;
                    to.Identifiant = Entity.GetUniqueId();
                    to.Shapetype = "Intervention";
                    to.Persistent = Entity;
                    to.Description = relPropriete.Propriete;
                    to.Libelle = from.Libelle;
                    to.ValeurString = from.ValeurString;
                    to.ValeurTexte = from.ValeurTexte;
                    to.ValeurDate = from.ValeurDate;
                    to.ValeurInt = from.ValeurInt;
                    to.ValeurDecimal = from.ValeurDecimal;
                    to.ValeurBool = from.ValeurBool;
                    to.ValeurId = from.ValeurId;
                    l_proprietesInsered.Add(to);
                    to.Save();
                }
            }
            Factory.LoadProprietes();
        }

        /// <summary>
        /// Same copy as the park overload, but from a service request and for every complement
        /// flagged HeritageAmont. DemandeInterventionFactory is left pointing at the request.
        /// </summary>
        public void HeritageComplement(DemandeIntervention di)
        {
            if (di == null)
                return;

            DemandeInterventionFactory.Factory.Persistent = di;

            // DemandeIntervention.Proprietes
            List<DomainObject> l_proprietesInsered = new List<DomainObject>();
            DemandeInterventionFactory.Factory.LoadProprietes();

            foreach (RelPropriete relPropriete in InterventionFactory.Factory.ComplementsData.Where(x => x.HeritageAmont == true))
            {
                ProprieteValeur from = (ProprieteValeur)DemandeInterventionFactory.Factory.ProprietesData.Find(x => ((ProprieteValeur)x).DescriptionId == relPropriete.ProprieteId);
                if (from != null)
                {
                    ProprieteValeur tmp = (ProprieteValeur)Factory.ProprietesData?.Find(x => ((ProprieteValeur)x).DescriptionId == relPropriete.ProprieteId);
                    ProprieteValeur to = DomainObjectFactory.NewObject<ProprieteValeur>();
                    to.Entite = Referentiel.CodeLibelles.EntiteAvecProprietes.ObjIntervention;
                    to.Identifiant = Entity.GetUniqueId();
                    to.Shapetype = "Intervention";
                    to.Persistent = Entity;
                    to.Description = relPropriete.Propriete;
                    to.Libelle = from.Libelle;
                    to.ValeurString = from.ValeurString;
                    to.ValeurTexte = from.ValeurTexte;
                    to.ValeurDate = from.ValeurDate;
                                        to.ValeurInt = from.ValeurInt;
                    to.ValeurDecimal = from.ValeurDecimal;
                    to.ValeurBool = from.ValeurBool;
                    to.ValeurId = from.ValeurId;
                    l_proprietesInsered.Add(to);
                    to.Save();
                }
            }
            Factory.LoadProprietes();
        }

        /// <summary>
        /// Same copy from a maintenance operation, for complements whose inheritance origin is
        /// OrigineHeritage.ObjGamme. OperationMaintenanceFactory keeps the operation as its
        /// Persistent.
        /// </summary>
        public void HeritageComplement(OperationMaintenance opm)
        {
            if (opm == null)
                return;

            OperationMaintenanceFactory.Factory.Persistent = opm;

            // Intervention.Proprietes
            List<DomainObject> l_proprietesInsered = new List<DomainObject>();
            OperationMaintenanceFactory.Factory.LoadProprietes();

            foreach (RelPropriete relPropriete in InterventionFactory.Factory.ComplementsData.Where(x => x.OrigineHeritageId == Referentiel.CodeLibelles.OrigineHeritage.ObjGamme.Id))
            {
                ProprieteValeur from = (ProprieteValeur)OperationMaintenanceFactory.Factory.ProprietesData.Find(x => ((ProprieteValeur)x).DescriptionId == relPropriete.ProprieteId);
                if (from != null)
                {
                    ProprieteValeur to = DomainObjectFactory.NewObject<ProprieteValeur>();
                    to.Entite = Referentiel.CodeLibelles.EntiteAvecProprietes.ObjIntervention;
                    to.Identifiant = Entity.GetUniqueId();
                    to.Shapetype = "Intervention";
                    to.Persistent = Entity;
                    to.Description = relPropriete.Propriete;
                    to.Libelle = from.Libelle;
                    to.ValeurString = from.ValeurString;
                    to.ValeurTexte = from.ValeurTexte;
                    to.ValeurDate = from.ValeurDate;
                    to.ValeurInt = from.ValeurInt;
                    to.ValeurDecimal = from.ValeurDecimal;
                    to.ValeurBool = from.ValeurBool;
                    to.ValeurId = from.ValeurId;
                    l_proprietesInsered.Add(to);
                    to.Save();
                }
            }
            Factory.LoadProprietes();
        }

        /// <summary>
        /// Copies HeritageAmont complements from one intervention to its follow-up. Factory is this
        /// instance: the first intervention's properties are loaded and kept in a local list, then
        /// Persistent moves to the follow-up, whose Entity receives the copies. Persistent stays on
        /// the follow-up afterwards.
        /// </summary>
        public void HeritageComplement(Intervention interventionPrincipale, Intervention interventionSuite)
        {
            if (interventionPrincipale == null || interventionSuite == null)
                return;
            Factory.Persistent = interventionPrincipale;

            // GetDataSource is given LoadProprietes as the loader; the flags are passed through to
            // it.
            Factory.GetDataSource(Factory.LoadProprietes, true, false, false, true);
            // The reference is kept in a local so the source values stay reachable after
            // Persistent moves to the follow-up and LoadProprietes runs again.
            List<DomainObject> s_proprietes = Factory.ProprietesData;

            List<DomainObject> l_proprietesInsered = new List<DomainObject>();

            Factory.Persistent = interventionSuite;

            foreach (RelPropriete relPropriete in InterventionFactory.Factory.ComplementsData.Where(rel => rel.HeritageAmont == true))
            {
                ProprieteValeur from = (ProprieteValeur)s_proprietes.Find(x => ((ProprieteValeur)x).DescriptionId == relPropriete.ProprieteId);
                if (from != null)
                {
                    ProprieteValeur to = DomainObjectFactory.NewObject<ProprieteValeur>();
                    to.Entite = Referentiel.CodeLibelles.EntiteAvecProprietes.ObjIntervention;
                    to.Identifiant = Entity.GetUniqueId();
                    to.Shapetype = "Intervention";
                    to.Persistent = Entity;
                    to.Description = relPropriete.Propriete;
                    to.Libelle = from.Libelle;
                    to.ValeurString = from.ValeurString;
                    to.ValeurTexte = from.ValeurTexte;
                    to.ValeurDate = from.ValeurDate;
                                        to.ValeurInt = from.ValeurInt;
                    to.ValeurDecimal = from.ValeurDecimal;
                    to.ValeurBool = from.ValeurBool;
                    to.ValeurId = from.ValeurId;
                    l_proprietesInsered.Add(to);
                    to.Save();
                }
            }
            Factory.LoadProprietes();
        }

        /// <summary>
        /// Points this factory at the intervention and the request factory at the request, then
        /// adds the request's documents to the intervention one at a time. A failed copy is logged
        /// as a warning and does not stop the others. Both factories keep these Persistent values
        /// afterwards.
        /// </summary>
        public async Task HeritageDocuments(DemandeIntervention di, Intervention itv)
        {
            Factory.Persistent = itv;
            DemandeInterventionFactory.Factory.Persistent = di;
            DemandeInterventionFactory.Factory.LoadDocuments();

            foreach (RelDocumentFichier doc in DemandeInterventionFactory.Factory.DocumentsData)
            {
                bool success = await Factory.AjouterDocument(Entity, doc);
                if (!success)
                    Diagnostic.Log(Diagnostic.ELevelLog.Warn, "Héritage de document", "Le document n°" + doc.Id + " de la DI n°" + di.GetUniqueId() + " n'a pas été hérité sur l'intervention n°" + itv.GetUniqueId(), null, true);
                else
                    Diagnostic.Log(Diagnostic.ELevelLog.Info, "Héritage de document", "Le document n°" + doc.Id + " de la DI n°" + di.GetUniqueId() + " a été hérité sur l'intervention n°" + itv.GetUniqueId(), null, true);
            }
        }

        #region Methode d'assistance pour le chargement de Detail
        /// <summary>
        /// Carries results from InternalGetDetail to InternalDetailLinkedByAdress and LoadDetail:
        /// the sorted flat detail, plus the tasks, readings and sub-interventions found. The Have
        /// flags decide which later grouping steps run.
        /// </summary>
        private class ResultInternalGetDetail
        {
            #region API
            public List<DomainObject> Detail { get; set; } = new List<DomainObject>();
            public List<TacheIntervention> Tasks { get; set; } = new List<TacheIntervention>();
            public List<HistoriqueCompteurMesure> Releves { get; set; } = new List<HistoriqueCompteurMesure>();
            public List<Intervention> SousInterventions { get; set; } = new List<Intervention>();

            public bool HaveTask => Tasks.Count > 0;
            public bool HaveReleve => Releves.Count > 0;
            public bool HaveSousIntervention => SousInterventions.Count > 0;

            /// <summary>
            /// The constructor body runs after the property initializers. The parameterless call in
            /// InternalGetDetail therefore sets Detail to null until that method assigns the sorted
            /// list.
            /// </summary>
            public ResultInternalGetDetail(List<DomainObject> detail = null)
            {
                Detail = detail;
            }
            #endregion
        }

        /// <summary>
        /// La méthode InternalGetDetail est ici pour le chargement des données servant au détail d'une inter.
        /// Cette méthode crée une tache asynchrone pour chaque sous-ensemble des données possibles : SousIntervention, Taches, Compteurs.
        /// </summary>
        /// <param name="filtreDetail">Paramètre de filtre.</param>
        /// <returns>Une tache en attente de reception de résultat, recevra un objet de type ResultInternalGetDetail.</returns>
        private async Task<ResultInternalGetDetail> InternalGetDetail(string filtreDetail = "")
        {
            ResultInternalGetDetail result = new ResultInternalGetDetail();

            // The two worker tasks write to this collection at the same time. It starts with
            // Persistent so the current intervention's id is in the id list. The collection's
            // default FIFO order keeps that object first, which is how it is removed again at the
            // end.
            BlockingCollection<DomainObject> detailData = new BlockingCollection<DomainObject>();
            detailData.Add(Persistent);
            List<DomainObject> detailList = new List<DomainObject>();
            List<Task> tasks = new List<Task>();

            if (OnLine)
            {
                // When online, the intervention is synchronized into the offline store first,
                // because every query below reads the offline store.
                engine.Sync.Engine.SyncIntervention(Entity, false, true);
            }

            // Sub-interventions are read only for a root intervention, and only when the filter is
            // empty or asks for finished or unfinished interventions.
            if (string.IsNullOrEmpty(Entity.MereId) && (string.IsNullOrEmpty(filtreDetail) || filtreDetail.Contains("ITVNONTERMIN") || filtreDetail.Contains("ITVTERMIN")))
            {
                sousInterventionsData = DataManager.Offline.GetObjects<DomainObject>(FiltreFilles, 0);

                // Builds the allowed status codes: the finished group when the filter names the
                // finished code or is empty, and the open group when it names ITVNONTERMIN or is
                // empty. The Where below tests each status against this text with a substring
                // search.
                string filtreITV = "";
                if (filtreDetail.Contains(Referentiel.Statuts.Intervention.CodeTerminee) || filtreDetail == "")
                    filtreITV += string.Format("{0},{1},{2}", Referentiel.Statuts.Intervention.CodeTerminee, Referentiel.Statuts.Intervention.CodeHistorisee, Referentiel.Statuts.Intervention.CodeAbandonnee);

                if (filtreDetail.Contains("ITVNONTERMIN") || filtreDetail == "")
                    filtreITV += string.Format(",{0},{1},{2}", Referentiel.Statuts.Intervention.CodeAFaire, Referentiel.Statuts.Intervention.CodePreparee, Referentiel.Statuts.Intervention.CodeEnCours);

                if (sousInterventionsData.Count > 0)
                {
                    // With an empty filter every sub-intervention is kept, whatever the status
                    // text holds.
                    foreach (DomainObject domainObject in sousInterventionsData.Cast<Intervention>().Where(x => string.IsNullOrEmpty(filtreDetail) || filtreITV.Contains(x.StatutId)).ToList())
                    {
                        detailData.Add(domainObject);
                    }
                }
                // The same selection is stored in the result, where HaveSousIntervention later
                // drives the nested grouping.
                result.SousInterventions = sousInterventionsData.Cast<Intervention>().Where(x => string.IsNullOrEmpty(filtreDetail) || filtreITV.Contains(x.StatutId)).ToList();
            }

            if (detailData.Count() > 0)
            {
                // Ids are joined with ';', and a lone id gets '!' instead. 'A' becomes 'A!', while
                // 'A' and 'B' give 'A;B'.
                string itvsId = detailData.Select(x => x.GetUniqueId()).Aggregate((a, b) => a + ";" + b);
                if (!itvsId.Contains(";"))
                    itvsId = itvsId + "!";

                Task<List<TacheIntervention>> taskTaches = null;
                if (string.IsNullOrEmpty(filtreDetail) || filtreDetail.Contains("ITVTASK"))
                {
                    try
                    {
                        // The task is created unstarted and started explicitly so both queries run
                        // side by side. Task statuses are matched by substring against the filter,
                        // and an empty filter keeps all tasks. A failed query leaves an empty
                        // list.
                        taskTaches = new Task<List<TacheIntervention>>(() =>
                        {
                             Filtre filtreT = new Filtre("TacheIntervention");
                             filtreT.AddFiltreAttribute("Intervention", itvsId);
                             List<TacheIntervention> filtered = new List<TacheIntervention>();
                             try
                             {
                                List<TacheIntervention> tmp = DataManager.Offline.GetObjects<TacheIntervention>(filtreT, 0);
                                filtered = tmp.Where(x => string.IsNullOrEmpty(filtreDetail) || filtreDetail.Contains(x.StatutId)).ToList();
                             }
                             catch
                             {
                                 // Ignore
                             }

                             foreach (DomainObject domainObject in filtered)
                             {
                                 detailData.Add(domainObject);
                             }

                            return filtered;
                        });
                        tasks.Add(taskTaches);
                        taskTaches.Start();
                    }
                    catch (Exception)
                    {
                    }
                }

                Task<List<HistoriqueCompteurMesure>> taskReleves = null;
                if (string.IsNullOrEmpty(filtreDetail) || filtreDetail.Contains("RELEVE"))
                {
                    try
                    {
                        // The Rapport attribute set to '()' narrows the readings further. Readings
                        // whose counter has a sub-type are dropped, and statuses are matched the
                        // same way as for tasks.
                        taskReleves = new Task<List<HistoriqueCompteurMesure>>(() =>
                        {
                            Filtre filtreH = new Filtre("HistoriqueCompteurMesure");
                            filtreH.AddFiltreAttribute("Intervention", itvsId);
                            filtreH.AddFiltreAttribute("Rapport", "()");
                            List<HistoriqueCompteurMesure> filtered = new List<HistoriqueCompteurMesure>();
                            try
                            {
                                List<HistoriqueCompteurMesure> tmp = DataManager.Offline.GetObjects<HistoriqueCompteurMesure>(filtreH, 0);
                                filtered = tmp.Where(x => string.IsNullOrEmpty(x.CompteurMesure?.SousTypeCompteurId) && (string.IsNullOrEmpty(filtreDetail) || filtreDetail.Contains(x.Statut))).ToList();
                            }
                            catch (Exception)
                            {
                                // Solution non optimale, device soumis a une var plus petite que dans le contexte online.
                            }

                            foreach (DomainObject domainObject in filtered)
                            {
                                detailData.Add(domainObject);
                            }

                            return filtered;
                        });
                        tasks.Add(taskReleves);
                        taskReleves.Start();
                    }
                    catch (Exception)
                    {
                    }
                }

                // Both queries finish before their results are read. ConfigureAwait(false) lets
                // the rest run without the caller's context, which matters because LoadDetail
                // blocks on .Result.
                await Task.WhenAll(tasks).ConfigureAwait(false);

                // A query that was not started leaves an empty list instead of null.
                result.Releves = taskReleves?.Result ?? new List<HistoriqueCompteurMesure>();
                result.Tasks = taskTaches?.Result ?? new List<TacheIntervention>();

                detailList = detailData.ToList();
                // Removes the seed added first, so the detail holds only sub-interventions, tasks
                // and readings.
                detailList.Remove(detailList.First());
            }

            // Items from the parallel inserts arrive in any order. Sorting by the ObtenirDetailTri
            // key gives a fixed order that the grouping steps rely on.
            detailList.Sort((x, y) => ObtenirDetailTri(x).CompareTo(ObtenirDetailTri(y)));

            result.Detail = detailList;
            return result;
        }

        /// <summary>
        /// Finds the park a row is grouped under. For an intervention, it is the address of its
        /// park. For a reading, it is its own park's address, or the park itself when no address is
        /// found, or else its intervention's address. Tasks always use their intervention. Other
        /// types give null.
        /// </summary>
        private ElementParc GetAdresse(DomainObject domainObject)
        {
            if (domainObject == null)
                return null;

            if (domainObject is Intervention)
            {
                var res = ParcFactory.Factory.RechercheParcAdresse((domainObject as Intervention).Parc);
                return res;
            }
            else if (domainObject is HistoriqueCompteurMesure)
            {
                if ((domainObject as HistoriqueCompteurMesure).ElementParc == null)
                {
                    return GetAdresse((domainObject as HistoriqueCompteurMesure).Intervention);
                }
                else
                {
                    var parcAdresse =  ParcFactory.Factory.RechercheParcAdresse((domainObject as HistoriqueCompteurMesure).ElementParc);
                    if (parcAdresse == null && (domainObject as HistoriqueCompteurMesure).ElementParc != null)
                    {
                        parcAdresse = (domainObject as HistoriqueCompteurMesure).ElementParc;
                    }
                    return parcAdresse;
                }

            }
            else if (domainObject is TacheIntervention)
            {
                return GetAdresse((domainObject as TacheIntervention).Intervention);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the rows' park and object as pairs, in input order and with duplicates kept.
        /// DetailData keeps only the objects.
        /// </summary>
        private List<Tuple<ElementParc, DomainObject>> SectionsATrierToDictionary(List<SectionATrier> sections)
        {
            List<Tuple<ElementParc, DomainObject>> resultat = new List<Tuple<ElementParc, DomainObject>>();
            foreach (SectionATrier section in sections)
            {
                resultat.Add(new Tuple<ElementParc, DomainObject>(section.Parc, section.DomainObject));
            }
            return resultat;
        }

        /// <summary>
        /// Methode appellée suite à la réception d'un objet ResultInternalGetDetail sur la réussite de la tache InternalGetDetail.
        /// </summary>
        /// <param name="result">Résultat de InternalGetDetail rangé.</param>
        /// <returns>Liste trié des ElementPArc.</returns>
        private async Task<List<SectionATrier>> InternalDetailLinkedByAdress(ResultInternalGetDetail result)
        {
            // Turns the flat detail into rows. With sub-interventions, their nested rows are built
            // first, then everything from the first sub-intervention to the end is cut from the
            // flat list. Those objects then exist only inside the nested rows appended at the end.
            List<SectionATrier> sousInterventionsSections = new List<SectionATrier>();
            BlockingCollection<SectionATrier> sections = new BlockingCollection<SectionATrier>();
            List<Task> tasks = new List<Task>();
            if (result.HaveSousIntervention)
            {
                sousInterventionsSections = InternalDetailGetSousInterventions(result.Detail);
                var index = result.Detail.IndexOf(result.Detail.FirstOrDefault(x => x is Intervention));
                // After the ObtenirDetailTri sort, every object from the first sub-intervention
                // onward is treated as belonging to sub-interventions.
                result.Detail.RemoveRange(index, result.Detail.Count - index);
            }
            foreach (DomainObject domainObject in result.Detail)
            {
                // One task per object runs the address lookup. Rows land in the collection in
                // completion order, and LoadDetail sorts them again.
                var tsk = new Task(new Action(() =>
                {
                    SectionATrier tmp = new SectionATrier()
                    {
                        Parc = GetAdresse(domainObject),
                        NumeroOrdre = domainObject is TacheIntervention ? ((TacheIntervention)domainObject).NumeroOrdre : (domainObject is HistoriqueCompteurMesure ? ((HistoriqueCompteurMesure)domainObject).NumeroOrdre : 0),
                        DomainObject = domainObject
                    };
                    sections.Add(tmp);
                }));
                tasks.Add(tsk);
                tsk.Start();
            }
            await Task.WhenAll(tasks).ConfigureAwait(false);
            List<SectionATrier> res = sections.ToList();
            res.AddRange(sousInterventionsSections);
            return res;
        }

        /// <summary>
        /// Walks the sorted detail from the first intervention. Each intervention opens a row, and
        /// each following task or reading joins the Sections of the last row opened. Each group is
        /// then sorted with CompareTo and flagged. Example: [task 1, task 2, reading 1, reading 2]
        /// gets IsFirst on task 1 and reading 1, and IsLast on reading 2.
        /// </summary>
        private List<SectionATrier> InternalDetailGetSousInterventions(List<DomainObject> detail)
        {
            List<SectionATrier> sousInterventions = new List<SectionATrier>();

            // Callers must pass a detail holding at least one intervention; otherwise IndexOf
            // gives -1 and the first index access fails.
            int i = detail.IndexOf(detail.FirstOrDefault(x => x is Intervention));
            while (i < detail.Count)
            {
                if (detail[i] is Intervention)
                {
                    if (sousInterventions.Count > 0)
                    {
                        sousInterventions.Last().Sections.Sort((x, y) => x.CompareTo(y));
                    }
                    sousInterventions.Add(new SectionATrier()
                    {
                        DomainObject = detail[i] as Intervention,
                        Parc = (detail[i] as Intervention).Parc,
                        NumeroOrdre = (detail[i] as Intervention).NumeroOrdre
                    });
                }
                else if (detail[i] is TacheIntervention)
                {
                    // The park is taken directly from the task's intervention, without the address
                    // lookup used for top-level rows.
                    sousInterventions.Last().Sections.Add(new SectionATrier() { Parc = (detail[i] as TacheIntervention).Intervention?.Parc, NumeroOrdre = (detail[i] as TacheIntervention).NumeroOrdre, DomainObject = detail[i] });
                }
                else if (detail[i] is HistoriqueCompteurMesure)
                {
                    sousInterventions.Last().Sections.Add(new SectionATrier() { Parc = (detail[i] as HistoriqueCompteurMesure).Intervention?.Parc, NumeroOrdre = (detail[i] as HistoriqueCompteurMesure).NumeroOrdre, DomainObject = detail[i] });
                }
                i++;
            }

            foreach (SectionATrier sousIntervention in sousInterventions)
            {
                sousIntervention.Sections.Sort((x, y) => x.CompareTo(y));

                if (sousIntervention.Sections.Count > 0)
                {
                    sousIntervention.Sections.First().IsFirst = true;
                    sousIntervention.Sections.Last().IsLast = true;
                    SectionATrier tmp = sousIntervention.Sections.FirstOrDefault(x => x.DomainObject is HistoriqueCompteurMesure);
                    if (tmp != null)
                        tmp.IsFirst = true;
                }
            }

            return sousInterventions;
        }

        /// <summary>
        /// La méthode LoadDetail lance l'appel à InternalGetDetail qui va executer les requêtes en différentes tache asynchrone.
        /// Suivi par l'appel à la méthode InternalDetailLinkedByAdress.
        /// </summary>
        /// <param name="filtreDetail">Paramètre de filtre</param>
        /// <returns>Liste de ElementParc.</returns>
        public async Task<bool> LoadDetail(string filtreDetail = "")
        {
            // Blocks on the two helpers, then sorts rows, places each park's readings after that
            // park's other rows, and expands each sub-intervention's nested rows right after it.
            // The grouped result goes to detailDataGrouped, and detailData is emptied so
            // DetailData rebuilds from it. Returns true; an exception in a helper surfaces from
            // .Result wrapped in an AggregateException.
            detailData = new List<DomainObject>();
            detailDataGrouped = new List<SectionATrier>();
            List<SectionATrier> sectionsATrier = new List<SectionATrier>();
            List<SectionATrier> sectionsWithoutReleves = new List<SectionATrier>();
            List<SectionATrier> sectionsWithReleves = new List<SectionATrier>();
            List<Task> tasksOnGoing = new List<Task>();

            // .Result blocks this thread. The awaits inside both helpers use
            // ConfigureAwait(false), so their continuations do not need the thread blocked here.
            ResultInternalGetDetail result = InternalGetDetail(filtreDetail).Result;
            sectionsATrier = InternalDetailLinkedByAdress(result).Result;

            if (sectionsATrier.Count == 0)
            {
                detailDataGrouped = sectionsATrier;
                return true;
            }

            // A single plain row, or a single sub-intervention without nested rows, needs no
            // sorting or merging and is stored as it is.
            if (sectionsATrier.Count == 1 && (!(sectionsATrier[0].DomainObject is Intervention) || sectionsATrier[0].DomainObject is Intervention && sectionsATrier[0].Sections.Count == 0))
            {
                detailDataGrouped = sectionsATrier;
                return true;
            }

            // With readings present, reading rows and other rows are split and sorted in parallel.
            // Without readings, the whole list is sorted in place as the non-reading list, which
            // is then the same list object as sectionsATrier.
            if (result.HaveReleve)
            {
                Task taskWithoutReleves = new Task(() =>
                {
                    sectionsWithoutReleves = sectionsATrier.Where(x => !(x.DomainObject is HistoriqueCompteurMesure)).ToList();
                    sectionsWithoutReleves.Sort((x, y) => x.CompareTo(y));
                });
                tasksOnGoing.Add(taskWithoutReleves);
                taskWithoutReleves.Start();
            }
            else
            {
                Task taskWithoutReleves = new Task(() =>
                {
                    sectionsWithoutReleves = sectionsATrier;
                    sectionsWithoutReleves.Sort((x, y) => x.CompareTo(y));
                });
                tasksOnGoing.Add(taskWithoutReleves);
                taskWithoutReleves.Start();
            }
            if (result.HaveReleve)
            {
                Task taskWithReleves = new Task(() =>
                {
                    sectionsWithReleves = sectionsATrier.Where(x => x.DomainObject is HistoriqueCompteurMesure).ToList();
                    sectionsWithReleves.Sort((x, y) => x.CompareTo(y));
                });
                tasksOnGoing.Add(taskWithReleves);
                taskWithReleves.Start();
            }

            await Task.WhenAll(tasksOnGoing).ConfigureAwait(false);

            // Readings are placed after the last non-reading section of the same park code, so
            // each park's tasks are followed by that park's readings. Readings of a park with no
            // other section are appended at the end. Sections with no Parc (no address found) form
            // one group of their own.
            List<string> codeParcUtilises = new List<string>(( from x in sectionsWithoutReleves select x.Parc?.CodeParc).Distinct());
            foreach(var codeParc in codeParcUtilises)
            {
                var releves = sectionsWithReleves.Where(x => x.Parc?.CodeParc == codeParc).ToList();
                try
                {
                    // Example: non-reading rows for parks P1, P1, P2 and readings for P1 and P3.
                    // The P1 reading goes right after the second P1 row. The P3 reading finds no
                    // row and is left for the append after the loop.
                    int index = sectionsWithoutReleves.FindLastIndex(x => x.Parc?.CodeParc == codeParc);
                    if(index >= 0)
                    {
                        sectionsWithoutReleves.InsertRange(index + 1, releves);
                    }
                    else
                    {
                        sectionsWithoutReleves.AddRange(releves);
                    }
                }
                catch(Exception)
                { 
                    sectionsWithoutReleves.AddRange(releves);
                }
                // Placed readings are removed, so the append after the loop adds only readings of
                // parks with no other row.
                sectionsWithReleves = sectionsWithReleves.Where(x => x.Parc?.CodeParc != codeParc).ToList();
            }

            // Après avoir trié chaque élément, on ajoute le reste (déjà trier auparavant)
            sectionsWithoutReleves.AddRange(sectionsWithReleves);

            // On vérifie si l'intervention possède des sous-interventions
            List<SectionATrier> temp = new List<SectionATrier>(sectionsWithoutReleves);
            // temp starts as a copy, and each sub-intervention row's nested rows are inserted
            // right after it. count_temp tracks that row's index in temp, including the rows
            // already inserted. Example: [S1 with a and b, S2 with c] becomes [S1, a, b, S2, c]. a
            // and b go in at index 1, count_temp becomes 3 for S2, and c is appended because S2 is
            // the last row.
            if (result.HaveSousIntervention)
            {
                int compteur = 0;
                int count_temp = 0;
                // The walk stops after the row of the last sub-intervention, so the list must
                // contain one intervention row per sub-intervention.
                for (int j = 0; compteur < result.SousInterventions.Count; j++)
                {
                    if (sectionsWithoutReleves[j].DomainObject is Intervention)
                        compteur++;

                    if (sectionsWithoutReleves[j].Sections.Count > 0)
                    {
                        if (sectionsWithoutReleves.Count > j + 1)
                        {
                            temp.InsertRange(count_temp + 1, sectionsWithoutReleves[j].Sections);
                        }
                        else
                        {
                            temp.AddRange(sectionsWithoutReleves[j].Sections);
                        }
                        count_temp += sectionsWithoutReleves[j].Sections.Count;
                    }
                    count_temp++;
                }
            }

            detailDataGrouped = temp;

            return true;
        }

        #endregion

        public List<HistoriqueCompteurMesure> GetRelevesTournee()
        {
            // Loads the detail on demand, with a blocking Wait, when it is empty, then returns its
            // readings in detail order. Any exception while checking or loading yields an empty
            // list.
            try
            {
                if (DetailData.Count == 0)
                    LoadDetail().Wait();
            }
            catch
            {
                return new List<HistoriqueCompteurMesure>();
            }

            return DetailData.Count > 0 ? DetailData.OfType<HistoriqueCompteurMesure>().ToList() : new List<HistoriqueCompteurMesure>();
        }

        public Intervention RechercheIntervention(string id, bool shouldRefresh = true)
        {
            // Looks the intervention up by Id in the local SQLite table, doubling quotes so the id
            // stays inside the string literal. When it is absent, a connection is possible and
            // refresh is allowed, the online store is searched by Numero, and a hit is stored
            // locally and made the Entity. A local hit leaves Entity unchanged.
            string sql = string.Format("SELECT p1.* FROM SQLiteModelIntervention p1 WHERE p1.Id = '{0}'", id?.Replace("'", "''"));
            Intervention existingIntervention = core.AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("Intervention", sql).FirstOrDefault() as Intervention;
            if (existingIntervention == null && EvrenixServices.CanConnect && shouldRefresh)
            {
                Filtre filtreIntervention = new Filtre("Intervention");
                filtreIntervention.AddFiltreAttribute("Numero", id);

                Intervention interventionOnline = DataManager.Online.GetObject<Intervention>(filtreIntervention);
                if (interventionOnline != null)
                {
                    DataManager.Offline.Append(filtreIntervention.ShapeType, interventionOnline);
                    this.Entity = interventionOnline;
                    // The extra synchronization in the background runs only for one application
                    // name.
                    if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch")
                    {
                        EvrenixServices.Execute(() => engine.Sync.Engine.SyncIntervention(interventionOnline, true, true));
                    }
                }
                // Without an online hit, DomainObjectFactory.GetObject is tried with the id.
                existingIntervention = interventionOnline ?? DomainObjectFactory.GetObject<Intervention>(id);
            }
            return existingIntervention;
        }

        /// <summary>
        /// Loads the current intervention's tasks and sorts them by NumeroOrdre. A query keeps only
        /// tasks whose label, note or linked task label contains it, ignoring case. Null entries
        /// are skipped.
        /// </summary>
        public bool LoadTaches(string query = "")
        {
            tachesData = new List<DomainObject>();
            List<TacheIntervention> taches = DataManager.Offline.GetObjects<TacheIntervention>(FiltreTaches);
            foreach (TacheIntervention t in taches)
            {
                if (t == null)
                    continue;
                if (!string.IsNullOrEmpty(query))
                {
                    if (t.Libelle.ToUpper().Contains(query.ToUpper()) || (t.Note ?? string.Empty).ToUpper().Contains(query.ToUpper()) || (t.Tache != null && t.Tache.Libelle.ToUpper().Contains(query.ToUpper())))
                    {
                        tachesData.Add(t);
                    }
                }
                else
                {
                    tachesData.Add(t);
                }
            }
            tachesData = tachesData.OfType<TacheIntervention>().OrderBy(x => x.NumeroOrdre).ToList<DomainObject>();
            bool have = tachesData.Count > 0;
            return have;
        }

        /// <summary>
        /// Rows need LoadTaches first. State is 0 for the ITVTASKNPF sub-status and 1 for all
        /// others; LoadStatusTache leaves that same id out of its choices.
        /// </summary>
        public List<ModelItem> TacheItems()
        {
            if (TachesData == null || TachesData.Count == 0)
                return new List<ModelItem>();
            List<ModelItem> items = new List<ModelItem>();
            foreach (TacheIntervention t in TachesData)
            {
                items.Add(new ModelItem(t) { Id = t.TacheId ?? string.Empty, Title = t.Libelle, Statut = t.Statut?.Libelle ?? string.Empty, SousStatut = t.SousStatut?.Libelle ?? string.Empty, SubTitle = t.CauseNonRealisation?.Libelle ?? string.Empty, Description = t.Note, State = t.SousStatutId == "ITVTASKNPF" ? 0 : 1 });
            }
            return items;
        }

        /// <summary>
        /// Works like LoadTaches for child interventions. The search covers id, label, park label,
        /// park name and path. The id is compared as stored against the upper-cased query, while
        /// the other fields are upper-cased too.
        /// </summary>
        public bool LoadSousInterventions(string query = "")
        {
            sousInterventionsData = new List<DomainObject>();
            List<Intervention> sous = DataManager.Offline.GetObjects<Intervention>(FiltreFilles);
            foreach (Intervention c in sous) // On ajoute qu'en fonction de la where clause
            {
                if (!string.IsNullOrEmpty(query))
                {
                    if ((!String.IsNullOrEmpty(c.Id) && c.Id.Contains(query.ToUpper()))
                        || c.Libelle.ToUpper().Contains(query.ToUpper())
                        || (c.LibelleParc != null && c.LibelleParc.ToUpper().Contains(query.ToUpper()))
                        || (c.Parc != null && !String.IsNullOrEmpty(c.Parc.Appellation) && c.Parc.Appellation.ToUpper().Contains(query.ToUpper()))
                        || (c.Parc != null && !String.IsNullOrEmpty(c.Parc.Libelle) && c.Parc.Libelle.ToUpper().Contains(query.ToUpper()))
                        || (!String.IsNullOrEmpty(c.ParcCheminCourt) && c.ParcCheminCourt.ToUpper().Contains(query.ToUpper())))
                    {
                        sousInterventionsData.Add(c);
                    }
                }
                else
                {
                    sousInterventionsData.Add(c);
                }
            }
            sousInterventionsData = sousInterventionsData.OfType<Intervention>().OrderBy(x => x.NumeroOrdre).ToList<DomainObject>();
            bool have = sousInterventionsData.Count > 0;
            return have;
        }

        public bool LoadProprietes()
        {
            // Refreshes from the online store when the factory is online, or when a connection is
            // possible and the complement sync trail for this intervention has passed the limit 7
            // * 24 * 60. After the append the trail is renewed, so later calls within the limit
            // read locally. The list returned always comes from the offline store.
            if (OnLine || (EvrenixServices.CanConnect && SQLite.SQLLocalManager.IsExpiredSyncTrail(7 * 24 * 60, "Intervention", Entity.Id, Enums.ESyncTrailName.Complement.ToString())))
            {
                List<DomainObject> prop = DataManager.Online.GetObjects(FiltreProprietes, 0);
                DataManager.Offline.Append("ProprieteValeur", prop);

                SQLite.SQLLocalManager.AppendSyncTrail("Intervention", Entity.Id, Enums.ESyncTrailName.Complement.ToString());
            }

            proprietesData = DataManager.Offline.GetObjects<DomainObject>(FiltreProprietes);

            return proprietesData.Count > 0;
        }

        public List<DemandeSortieMagasin> LoadDSMArticle(string articleId)
        {
            // Active withdrawal requests for one article on the current intervention: those in
            // progress, requested or validated. Without a current intervention the list is empty.
            if (Persistent == null)
                return new List<DemandeSortieMagasin>();

            Filtre filtreArticle = new Filtre("DemandeSortieMagasin");
            filtreArticle.AddFiltreAttribute("ImputationIntervention", null, Persistent?.GetUniqueId() + "!");
            filtreArticle.AddFiltreAttribute("ArticleId", articleId);

            List<DemandeSortieMagasin> dsmArticle = DataManager.Offline.GetObjects<DemandeSortieMagasin>(filtreArticle, 0).Where(d => d.StatutId == Referentiel.Statuts.DSM.CodeEnCours || d.StatutId == Referentiel.Statuts.DSM.CodeEnDemande || d.StatutId == Referentiel.Statuts.DSM.CodeValidee).ToList();
            return dsmArticle;
        }

        /// <summary>
        /// Charge toutes les ressources dans le but d'en vérifier le statut et le type, afin de récuperer celles modifiables
        /// </summary>
        /// <returns></returns>
        public bool LoadRessources()
        {
            // Gathers, in this order: stock exits with quantity left, withdrawal requests,
            // purchases, delivery lines, order lines not fully delivered, purchase requests not
            // yet on an order or delivery line, and material lines. The whole list is then sorted
            // by label. Any exception returns false and leaves what was added so far in the list.
            try
            {
                ressourcesData = new List<DomainObject>();

                // Traitement des sorties de magasin
                List<LigneDepense> sorties = DataManager.Offline.GetObjects<LigneDepense>(FiltreSorties, 0);
                // An exit counts while not everything has been returned: 5 taken with 2 returned
                // stays, 5 taken with 5 returned goes.
                List<LigneDepense> sortiesTemp = sorties.Where(s => s.QuantiteAchatVente > s.QuantiteReintegree).ToList();
                ressourcesData.AddRange(sortiesTemp);

                // Traitement des DSM
                List<DemandeSortieMagasin> dsmTemp = DataManager.Offline.GetObjects<DomainObject>(FiltreDSM, 0).OfType<DemandeSortieMagasin>()
                    .Where(d => (d.StatutId == Referentiel.Statuts.DSM.CodeEnDemande || d.StatutId == Referentiel.Statuts.DSM.CodeValidee || d.StatutId == Referentiel.Statuts.DSM.CodeEnCours
                    || (d.StatutId == Referentiel.Statuts.DSM.CodeSoldeeServie && !sorties.OfType<LigneDepense>().ToList().Exists(o => o.DSMId == d.GetUniqueId())))
                    && (!ressourcesData.Exists(i => i.Id == d.GetUniqueId()))).ToList();
                // The withdrawal requests kept above are those still requested, validated or in
                // progress. Served and closed ones are kept only when no exit line refers to them
                // through DSMId. The id test compares with the exits already in the list.
                ressourcesData.AddRange(dsmTemp);

                // Traitement des achats
                List<DomainObject> achatsTemp = DataManager.Offline.GetObjects<DomainObject>(FiltreAchats, 0);
                // Purchases are taken as the filter returns them, without a status check.
                ressourcesData.AddRange(achatsTemp);

                // Traitement des LignesLivraisons
                List<LigneLivraisonAchat> lignesLivraison = DataManager.Offline.GetObjects<DomainObject>(FiltreLigneLivraisonAchat, 0).OfType<LigneLivraisonAchat>()
                    .Where(l => (l.StatutId == Referentiel.Statuts.LigneLivraisonAchat.CodeValidee
                    || l.StatutId == Referentiel.Statuts.LigneLivraisonAchat.CodeCreee
                    || l.StatutId == Referentiel.Statuts.LigneLivraisonAchat.CodeBloquee
                    || l.StatutId == Referentiel.Statuts.LigneLivraisonAchat.CodeSoldeeFacturee)
                    && l.StatutId != Referentiel.Statuts.LigneLivraisonAchat.CodeSoldeeManuel).ToList();
                // Delivery lines in the validated, created, blocked or closed-and-invoiced
                // statuses. The order-line and purchase-request tests below consult this filtered
                // list.
                ressourcesData.AddRange(lignesLivraison);

                // Traitement des LignesCommandes
                List<LigneCommandeAchat> lignesCmd = DataManager.Offline.GetObjects<DomainObject>(FiltreLigneCommandeAchat, 0).OfType<LigneCommandeAchat>()
                    .Where(l => (l.StatutId == Referentiel.Statuts.LigneCommandeAchat.CodeNonReceptionnee
                    || l.StatutId == Referentiel.Statuts.LigneCommandeAchat.CodeNonLivree)
                    && l.StatutId != Referentiel.Statuts.LigneCommandeAchat.CodeSoldeeReceptionnee
                    && l.StatutId != Referentiel.Statuts.LigneCommandeAchat.CodeClotureeManu).ToList();
                //Filtrer les lignes commandes pour lesquelles la quantité totale recue via les 
                //lignes livraisonsà été atteinte
                IEnumerable<LigneCommandeAchat> filteredLignesCmd = lignesCmd.Where((l) => lignesLivraison.Where((i) => i.LigneCommandeId == l.Id).Sum(i => i.QuantiteAchatVente) < l.QuantiteAchatVente);
                // An open order line stays only while the deliveries kept above total less than
                // its quantity. Ordered 10 with deliveries 4 and 6 is dropped; with only the
                // delivery of 4 it stays.
                ressourcesData.AddRange(filteredLignesCmd);

                // Traitement des DAs
                // Récuperer lers DA dont le statut est soit Saisie ou Envoyée
                // Et dont le ligne de commande ou de livraison n'existe pas encore
                List<DemandeAchat> filteredDaTemp = DataManager.Offline.GetObjects<DomainObject>(FiltreDA, 0).OfType<DemandeAchat>()
                    .Where(d => (d.StatutId == Referentiel.Statuts.DemandeAchat.CodeCreee 
                    || d.StatutId == Referentiel.Statuts.DemandeAchat.CodeEnvoyee
                    || d.StatutId == Referentiel.Statuts.DemandeAchat.CodeValideePartiellement
                    || d.StatutId == Referentiel.Statuts.DemandeAchat.CodeValidee
                    || d.StatutId == Referentiel.Statuts.DemandeAchat.CodePriseEnCompte)
                    && !lignesCmd.Exists( i => i.DAId == d.Id)
                    && !lignesLivraison.Exists(l => l.LigneCommande?.DAId == d.Id)
                    && !lignesLivraison.Exists(l => l.DemandeAchatId == d.Id)).ToList();
                // Purchase requests in the listed statuses are kept only when no kept order line
                // carries their id and no kept delivery line points to them, directly or through
                // its order line.
                ressourcesData.AddRange(filteredDaTemp);

                // Traitement des ressources matérielles
                List<DomainObject> materielles = DataManager.Offline.GetObjects<DomainObject>(FiltreRessourcesMaterielles, 0);
                ressourcesData.AddRange(materielles);

                // DefaultObjectComparer with the single key 'Libelle'; the first argument is true,
                // as in LoadReleves.
                ressourcesData.Sort(new comparer.DefaultObjectComparer<DomainObject>(true, new string[] { "Libelle" }));

            }
            catch
            {
                return false;
            }
            // True only when at least one resource was found.
            return ressourcesData.Count > 0;
        }

        public List<ModelItem> MaterielsConsommesItems()
        {
            // Builds rows for the resources list from RessourcesData, which LoadRessources fills.
            // When RessourcesMateriellesData is set, its realised lines are added first. ShapeType
            // tells each row's origin: MAT, MATERIEL, OD, SORTIE or DSM; other types get an empty
            // one.
            if (RessourcesData == null || RessourcesData.Count == 0)
                return new List<ModelItem>();

            List<ModelItem> items = new List<ModelItem>();

            if (RessourcesMateriellesData != null)
            {
                #region Traitement des Ressources Matérielles
                foreach (LigneDepense pointage in RessourcesMateriellesData.Where(x => (x as LigneDepense).Realise))
                {
                    // The resource's label is preferred, and the line's own label is used
                    // otherwise.
                    string title = pointage.Ressource?.Libelle ?? pointage.Libelle;
                    string id = pointage.RessourceId;
                    string QuantiteUnite = EvrenixUtils.DecimalTostring(pointage.QuantiteAchatVente, 2, true) + " " + pointage.UniteAchatVente.Libelle;
                    string shapeType = "MAT";

                    items.Add(new ModelItem(pointage) { Tag = pointage.GetUniqueId(), ShapeType = shapeType, Title = title, Persistent = pointage, Id = id, Description = QuantiteUnite });
                }
                #endregion
            }

            if (RessourcesData != null)
            {
                foreach (DomainObject ressource in RessourcesData)
                {
                    string title = string.Empty;
                    string QuantiteUnite = string.Empty;
                    string shapeType = string.Empty;
                    string id = string.Empty;
                    string magasinId = string.Empty;
                    string magasinLibelle = string.Empty;
                    string statutLibelle = string.Empty;
                    switch (ressource.ShapeType)
                    {
                        case "LigneDepense":
                            #region Traitement des sorties
                            // Expense lines are classed by movement type: material resource,
                            // miscellaneous operation, and anything else as an exit.
                            if (((LigneDepense)ressource)?.TypeMouvement?.Code == Referentiel.CodeLibelles.TypeMouvement.CodeT60RessourceMaterielle)
                            {
                                shapeType = "MATERIEL";
                            }
                            else if (((LigneDepense)ressource)?.TypeMouvement?.Code == Referentiel.CodeLibelles.TypeMouvement.CodeT50OperationDiverse)
                            {
                                shapeType = "OD";
                            }
                            else
                            {
                                shapeType = "SORTIE";
                            }
                            magasinId = ((LigneDepense)ressource)?.MagasinId ?? "ZZ";
                            magasinLibelle = ((LigneDepense)ressource)?.Magasin?.Libelle ?? Trad.autres.UpperFirstChar();
                            #endregion
                            break;
                        case "DemandeSortieMagasin":
                            #region Traitement des DSM
                            shapeType = "DSM";
                            magasinId = (ressource as DemandeSortieMagasin)?.MagasinId;
                            magasinLibelle = (ressource as DemandeSortieMagasin)?.Magasin?.Libelle;
                            statutLibelle = (ressource as DemandeSortieMagasin)?.Statut?.Libelle ?? "";
                            #endregion
                            break;
                        case "DemandeAchat":
                            // continue inside a switch moves on to the next resource, so purchase
                            // requests produce no row.
                            continue;
                        default:
                            break;
                    }
                    //Différent début description
                    if (ressource is LigneDepense)
                    {
                        LigneDepense ld = ressource as LigneDepense;
                        // Skipped: lines fully returned, return movements, lines created from a
                        // withdrawal request, and lines not realised. The quantity shown is what
                        // remains after returns.
                        if (ld.QuantiteAchatVente == ld.QuantiteReintegree || ld.TypeMouvement?.Code == Referentiel.CodeLibelles.TypeMouvement.CodeT21ReintegrationEnStock)
                            continue;
                        if (!String.IsNullOrEmpty(ld.DSMId)) //S'il s'agit d'une ligne depense issue d'une DSM alors ignorer cette ligne depense
                            continue;
                        if (!ld.Realise) //Les pointages qui ont toujours été passés ne sont pas affichés dans l'onglet Ressource
                            continue;
                        title = ld.Article != null ? ld.Article.Libelle : ld.Libelle;
                        id = ld.ArticleId ?? "";
                        QuantiteUnite = EvrenixUtils.DecimalTostring(ld.QuantiteAchatVente - ld.QuantiteReintegree, 2, true) + " " + ld.UniteAchatVente?.Libelle;
                    }
                    else
                    {
                        if (ressource is DemandeSortieMagasin)
                        {
                            DemandeSortieMagasin dsmtemp = ressource as DemandeSortieMagasin;
                            title = dsmtemp.Article != null ? dsmtemp.Article.Libelle : dsmtemp.Libelle;
                            id = dsmtemp.ArticleId;
                            // Shows the served total minus what was returned on exit lines of this
                            // request found in RessourcesData: served 5 with 2 returned shows 3.
                            decimal reintegree = RessourcesData.OfType<LigneDepense>().Where(x => x.DSMId == ressource.Id).Sum(x => x.QuantiteReintegree);
                            QuantiteUnite = EvrenixUtils.DecimalTostring(dsmtemp.QuantiteServieTotale - reintegree, 2, true) + " " + dsmtemp.UniteAchatVente?.Libelle;
                        }
                        else
                        {
                            // Delivery lines show their delivered quantity. Any other type falls
                            // through with empty title, id and description but still becomes a
                            // row.
                            LigneLivraisonAchat lltemp = ressource as LigneLivraisonAchat;
                            if(lltemp != null)
                            {
                                title = lltemp.Article?.Libelle ?? lltemp.Libelle;
                                id = lltemp.ArticleId;
                                QuantiteUnite = EvrenixUtils.DecimalTostring(lltemp.QuantiteAchatVente, 2, true) + " " + lltemp.UniteAchatVente?.Libelle;
                            }
                        }
                    }
                    items.Add(new ModelItem(ressource) { Tag = ressource.GetUniqueId(), ShapeType = shapeType, Title = title, Persistent = ressource, Id = id, Description = QuantiteUnite });
                }
            }

            return items;
        }

        #region ajout piece jointe
        /// <summary>
        /// Ajout ou mise à jour en base d'un document signature d'un rapport
        /// </summary>
        /// <param name="rapport">RapportReleve</param>
        /// <param name="signature">octets du fichier de signature</param>
        /// <returns>bool</returns>
        public bool AjouterSignatureRapport(RapportReleve rapport, byte[] signature)
        {
            // A null report returns false before anything is written. Otherwise the bytes are
            // encoded by the app manager and written to a new file in the base directory, named
            // from a fresh GUID with the .sec extension. The overload below then moves that file
            // into place.
            if (rapport == null)
            {
                return false;
            }

            byte[] key = AppManagerAccess.Manager.Encode(signature);

            string file = System.IO.Path.Combine(AppManagerAccess.Manager.BaseDirectory, tools.Tools.GetValideFileName(Guid.NewGuid().ToString() + ".sec"));
            tools.Tools.File.WriteAllBytes(file, key);

            // LoadDocuments reads the documents of the current Persistent, which must be the
            // intervention the report belongs to.
            Factory.LoadDocuments();
            List<RelDocumentFichier> documents = new List<RelDocumentFichier>();
            foreach (RelDocumentFichier d in Factory.DocumentsData)
            {
                documents.Add(d);
            }
            return Factory.AjouterSignatureRapport(rapport, documents, file);
        }

        /// <summary>
        /// methode d'ajout ou mise à jour d'un document signature d'un rapport
        /// </summary>
        public bool AjouterSignatureRapport(RapportReleve rapport, List<RelDocumentFichier> documents, string file)
        {
            // Persistent must be an intervention, or the cast throws.
            Intervention itv = (Intervention)Persistent;
            string rapportId = rapport.GetUniqueId();

            // pour les anciennes signatures en date
            if (!file.EndsWith(".sec"))
            {
                // The plain file is read, encoded and written under the same name with .png
                // replaced by .sec. The original is deleted, and the rest of the method works on
                // the .sec file.
                string newFile = file.Replace(".png", ".sec");

                byte[] keyfile = System.IO.File.ReadAllBytes(file);
                byte[] ench = AppManagerAccess.Manager.Encode(keyfile);

                tools.Tools.File.WriteAllBytes(newFile, ench);
                System.IO.File.Delete(file);
                file = newFile;
            }

            if (!string.IsNullOrEmpty(file) && tools.Tools.File.Exists(file))
            {
                RelDocumentFichier doc = null;

                // si la collection de documents existante en paramètres est non nul et possède un ou des documents
                if (documents != null)
                {
                    // A document matches when it belongs to this intervention and its local or
                    // stored name marks it as this report's signature. The loop does not stop at a
                    // match, so the last match wins.
                    foreach (RelDocumentFichier d in documents)
                    {
                        if (d.Identifiant == itv.GetUniqueId() && (d.NomFichierLocal.StartsWith("signatureRapportReleve") || (d.Fichier != null && d.Fichier.Nom != null && d.Fichier.Nom.StartsWith("signatureRapportReleve"))) && (d.NomFichierLocal.Contains(rapportId) || (d.Fichier != null && d.Fichier.Nom != null && d.Fichier.Nom.StartsWith(rapportId))))
                        {
                            doc = d;
                        }
                    }
                }

                // si le document est null, cest quil nexiste pas donc on en créer un nouveau
                if (doc == null)
                {
                    doc = DomainObjectFactory.NewObject<RelDocumentFichier>();

                    doc.Shapetype = "Intervention";
                    doc.Identifiant = itv.GetUniqueId();
                    doc.Persistent = itv;
                    doc.Tag = rapport;
                    doc.NomFichierLocal = string.Format("signatureRapportReleve{0}.sec", rapportId);
                    doc.NomFichier = doc.NomFichierLocal;
                }
                // s'il nest pas null et quil n'est pas a creer = modification du document deja existant
                else if (doc != null && !doc.ToCreate)
                {
                    doc.Tag = rapport;
                    doc.DateModif = DateTime.Now;
                    doc.NomFichierLocal = string.Format("signatureRapportReleve{0}.sec", rapportId);
                    doc.NomFichier = doc.NomFichierLocal;
                }

                // A matched document still pending creation is left untouched above, so its
                // current local name sets the target path. Any older file at that path is replaced
                // by a copy of the temporary file. The temporary file is deleted once the record
                // is saved.
                string newfilepath = System.IO.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, doc.NomFichierLocal);
                if (tools.Tools.File.Exists(newfilepath))
                {
                    tools.Tools.File.Delete(newfilepath);
                }

                tools.Tools.File.WriteAllBytes(newfilepath, tools.Tools.File.ReadAllBytes(file));

                // Resets the deletion mark, so the saved record is kept even if it had been marked
                // for deletion.
                doc.ToDelete = false;
                doc.Save();

                if (tools.Tools.File.Exists(file))
                    tools.Tools.File.Delete(file);
                return true;
            }
            return false;
        }
        #endregion
        public OperationState EnvoyerIntervention(Intervention intervention, Statut statut, SousStatut sousStatut, bool evenenementSousStatut)
        {
            // Builds a status-sending operation but does not run it. It carries the intervention,
            // an empty pointage slot, the target status and sub-status, and the sub-status event
            // flag.
            OperationState op = new OperationState(OP_ENVOI_STATUT_MOBILITE, intervention.Model, null);
            op.AddPersistentParametre("intervention", intervention);
            op.AddPersistentParametre("pointage");
            op.AddPersistentParametre("statut", statut);
            op.AddPersistentParametre("sousStatut", sousStatut);
            op.AddParametre("evenenementSousStatut", evenenementSousStatut);
            return op;
        }

        public bool EnvoyerIntervention(Intervention intervention, Personne destinataire, string interlocuteur, string mails, bool emailsOnly = false)
        {
            // Runs the sending operation through the offline data manager, with every pending save
            // state that is not itself an operation. File-document records are included only when
            // synchro.signature.envoiAvecFichiers is true. Returns the service's result flag.
            OperationState os = new OperationState(OP_ENVOI_MOBILITE);
            os.AddPersistentParametre("intervention", intervention);
            os.AddPersistentParametre("pointage");
            // Only the recipient's id is sent here; EnvoyerPointage passes the whole person as a
            // persistent parameter.
            os.AddParametre("destinataire", destinataire?.Id);
            os.AddParametre("interlocuteur", interlocuteur);
            os.AddParametre("mails", mails);
            os.AddParametre("emailsOnly", emailsOnly);

            bool envoyerFichiers = ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.envoiAvecFichiers", false);
            List<string> ids = new List<string>();
            foreach (KeyValuePair<string, SaveState> item in DataManager.AppData.GetSaveStates().Where(x => !(x.Value is OperationState)))
            {
                if (envoyerFichiers || !(item.Value.Persistent is ModelRelDocumentFichier))
                {
                    ids.Add(item.Key);
                }
            }

            EvrenixServiceResult res = DataManager.Offline.RunOperation(OP_ENVOI_MOBILITE, os, ids);
            return res.Resultat;
        }

        public bool EnvoyerPointage(LigneDepense pointage, Personne destinataire, string interlocuteur, string mails)
        {
            // Same sending operation for one time entry. The intervention comes from the entry,
            // and mails are added only when non-empty.
            OperationState os = new OperationState(OP_ENVOI_MOBILITE);
            os.AddPersistentParametre("intervention", pointage.ImputationIntervention);
            os.AddPersistentParametre("pointage", pointage);
            os.AddPersistentParametre("destinataire", destinataire);
            os.AddParametre("interlocuteur", interlocuteur);
            if (!string.IsNullOrEmpty(mails))
            {
                os.AddParametre("mails", mails);
            }

            bool envoyerFichiers = ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.envoiAvecFichiers", false);
            List<string> ids = new List<string>();
            foreach (KeyValuePair<string, SaveState> item in DataManager.AppData.GetSaveStates().Where(x => !(x.Value is OperationState)))
            {
                if (envoyerFichiers || !(item.Value.Persistent is ModelRelDocumentFichier))
                {
                    ids.Add(item.Key);
                }
            }

            EvrenixServiceResult res = DataManager.Offline.RunOperation(OP_ENVOI_MOBILITE, os, ids);
            return res.Resultat;
        }

        /// <summary>
        /// The position is taken in the background, so the record is saved later, or never when no
        /// fix is obtained. Failures are only logged. A fix without altitude keeps the default
        /// altitude.
        /// </summary>
        public void LocaliserAction(Intervention itv, string origine, string note = "")
        {
            // The first callback builds the position record: typed GPS, stamped with the current
            // user and the time the callback runs, and marked as measured. The second callback
            // only logs.
            AppManagerAccess.Manager.BackgroundWork(() => AppManagerAccess.Manager.GetPosition(Enums.ELocationAccuracy.Medium, 5,
                loc =>
                {
                    GeoPositionnement geo = DomainObjectFactory.NewObject<GeoPositionnement>();
                    if (loc.Altitude.HasValue)
                        geo.Altitude = (decimal)loc.Altitude.Value;
                    geo.Intervention = itv;
                    geo.Latitude = (decimal)loc.Latitude;
                    geo.Longitude = (decimal)loc.Longitude;
                    geo.DateHeure = DateTime.Now;
                    geo.MesureFaite = true;
                    geo.Origine = origine;
                    geo.Personne = engine.Sync.Engine.CurrentUser;
                    geo.TypePosition = Referentiel.CodeLibelles.TypePosition.ObjGPS;
                    geo.Note = note;
                    geo.Save();
                },
                ex =>
                {
                    if (ex != null)
                    {
                        Diagnostic.Log(Diagnostic.ELevelLog.Warn, "InterventionFactory_LocaliserAction", ex.Message, ex);
                    }
                }
            ));
        }

        public EAutorisationStatut AutoriserStatutTerminee(Intervention intervention, bool abandonner, bool afficherMessage = true)
        {
            // Decides whether the intervention may be closed, or abandoned when abandonner is
            // true. Persistent is restored at the end, but the shared lists loaded along the way
            // (time entries, tasks, sub-interventions, readings) keep the checked intervention's
            // data. The checks return in this order: missing report, missing time entries, open
            // sub-interventions, mandatory readings, pending tasks, unscanned sub-interventions,
            // unrealised time entries, unscanned intervention. afficherMessage controls only the
            // toasts.
            Intervention persistentBackup = (Intervention)Persistent;
            try
            {
                Persistent = intervention;
                bool pointagesTermines = true;

                // The report rule is checked against the status the intervention would take.
                bool CRObligatoire = CompteRenduObligatoire(abandonner ? Referentiel.Statuts.Intervention.CodeAbandonnee : Referentiel.Statuts.Intervention.CodeTerminee);

                // When set, closing needs at least one time entry on the intervention or, with a
                // parent, on the parent.
                bool PointagesObligatoires = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.pointageObligatoireAvantClotureITV", false);

                pointagesNonRealiseData = new List<DomainObject>();
                Factory.LoadPointages();
                if (Factory.PointagesData.Count > 0)
                {
                    foreach (LigneDepense l in Factory.PointagesData)
                    {
                        // With the automatic-realisation option on, unrealised entries do not
                        // count against closing, because ApplyStatut offers to realise them.
                        if (!l.Realise && !ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.realiserPointagesCloture", false))
                        {
                            pointagesTermines = false;
                            PointagesNonRealiseData.Add(l);
                        }
                    }
                }

                bool tachesValidees = true;
                Factory.LoadTaches();
                if (Factory.TachesData.Count > 0)
                {
                    foreach (TacheIntervention t in Factory.TachesData)
                    {
                        // Only to-do tasks without a sub-status block closing; a to-do task with a
                        // sub-status counts as handled.
                        if (t.StatutId == Referentiel.Statuts.TacheIntervention.CodeAFaire && t.SousStatut == null) //S'il ya une tache restant a faire, la validation est incomplete
                        {
                            tachesValidees = false;
                        }
                    }
                }

                bool SousItvsCloturees = true;
                List<string> ScannerId = new List<string>();
                // Sub-interventions are checked only for a root intervention.
                if (intervention.Mere == null)
                {
                    Factory.LoadSousInterventions();
                    if (Factory.SousInterventionsData.Count > 0)
                    {
                        Filtre filtrePointage = new Filtre("Intervention");
                        filtrePointage.AddFiltreAttribute("TypeMouvement", Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures);
                        Filtre filtreTache = new Filtre("TacheIntervention");
                        filtreTache.AddFiltreAttribute("Statut", Referentiel.Statuts.TacheIntervention.CodeAFaire);
                        filtreTache.AddFiltreAttribute("SousStatut", "()");
                        foreach (Intervention itv in Factory.SousInterventionsData)
                        {
                            // Pending scans are collected from every sub-intervention, closed or
                            // not. They only produce a notice later.
                            if (itv.QrCodeObligatoire && !itv.ScanneEffectue)
                                ScannerId.Add(itv.Id);
                            // Si au moins une sous intervention n'est pas Terminée, abandonnée ou historisée, les statuts ne peuvent etre modifié.
                            if (itv.StatutId != Referentiel.Statuts.Intervention.CodeTerminee && itv.StatutId != Referentiel.Statuts.Intervention.CodeAbandonnee && itv.StatutId != Referentiel.Statuts.Intervention.CodeHistorisee)
                            {
                                SousItvsCloturees = false;
                                // Tasks of an open sub-intervention are looked up only while no
                                // blocking task has been found yet.
                                if (tachesValidees)
                                {
                                    filtreTache.AddFiltreAttribute("Intervention", itv.GetUniqueId() + "!");
                                    if (DataManager.Offline.Has(filtreTache, 1))
                                    {
                                        tachesValidees = false;
                                    }
                                }
                            }
                        }
                    }
                }

                bool relevesObligatoiresFait = true;
                // The reading, report and time-entry requirements apply only when closing, not
                // when abandoning.
                if (!abandonner)
                {
                    Factory.LoadReleves();
                    // Controle de la validation des relevés si le releve est obligatoire.
                    if (Factory.RelevesData.Count > 0)
                    {
                        foreach (HistoriqueCompteurMesure releves in Factory.RelevesData)
                        {
                            if (!releves.ReleveFait && releves.Obligatoire)
                            {
                                relevesObligatoiresFait = false;
                            }
                        }
                    }

                    if (CRObligatoire)
                    {
                        // Si l'intervention actuelle ne possède pas de compte-rendu, et que l'intervention père n'en possède pas également alors on retourne un toast.
                        if (string.IsNullOrEmpty(intervention.DescriptifCompteRendu))
                        {
                            // Example: a sub-intervention without a report passes if its parent
                            // has one. It is refused if the parent has none, and a root
                            // intervention without a report is refused too.
                            if (intervention.Mere != null && string.IsNullOrEmpty(intervention.Mere.DescriptifCompteRendu))
                            {
                                if (afficherMessage)
                                    Toast.Show(Toast.EBadge.Error, Trad.compte_rendu_obligatoire.UpperFirstChar());
                                return EAutorisationStatut.Interdit;
                            }
                            else if (intervention.Mere == null)
                            {
                                if (afficherMessage)
                                    Toast.Show(Toast.EBadge.Error, Trad.compte_rendu_obligatoire.UpperFirstChar());
                                return EAutorisationStatut.Interdit;
                            }
                        }
                    }


                    if (PointagesObligatoires)
                    {
                        // The lifted comparison is false for a null collection, so a null
                        // Pointages does not block. With a parent, the parent's empty list blocks;
                        // without a parent, the intervention's own empty list does.
                        if (intervention.Pointages?.Count <= 0)
                        {
                            if (intervention.Mere?.Pointages?.Count <= 0)
                            {
                                return EAutorisationStatut.PointageNonPresent;
                            }
                            else if (intervention.Mere == null)
                            {
                                return EAutorisationStatut.PointageNonPresent;
                            }
                        }
                    }
                }
                // From here on, the first failing rule decides the answer.
                if (!SousItvsCloturees)
                {
                    if (afficherMessage)
                        Toast.Show(Toast.EBadge.Error, string.Format("{0} : {1}", Trad.itv_ne_peutetre_terminee.UpperFirstChar(), Trad.itvs_non_terminees.UpperFirstChar()));
                    return EAutorisationStatut.Interdit;
                }
                if (!relevesObligatoiresFait)
                {
                    if (afficherMessage)
                        Toast.Show(Toast.EBadge.Error, string.Format("{0} : {1}", Trad.itv_ne_peutetre_terminee.UpperFirstChar(), Trad.releves_obligatoires_non_saisis.UpperFirstChar()));
                    return EAutorisationStatut.RelevesObligatoiresNonFaits;
                }
                else if (!tachesValidees)
                {
                    return EAutorisationStatut.ActionComplementaireTaches;
                }
                else if (ScannerId.Count > 0 && !abandonner)
                {
                    if (afficherMessage)
                        Toast.Show(Toast.EBadge.Normal, string.Format(Trad.sous_intervention_controle_tag_a_faire, ScannerId.Count));
                    // Unscanned sub-interventions do not block. The answer is Autoriser, with a
                    // notice giving their count.
                    return EAutorisationStatut.Autoriser;
                }
                else if (!pointagesTermines && !abandonner)
                {
                    return EAutorisationStatut.ActionComplementairePointages;
                }
                else if (intervention.QrCodeObligatoire && !intervention.ScanneEffectue && !abandonner)
                {
                    if (afficherMessage)
                        Toast.Show(Toast.EBadge.Normal, Trad.scan_non_realise.UpperFirstChar());
                    return EAutorisationStatut.Autoriser;
                }
            }
            finally
            {
                // Restores the caller's Persistent on every exit, including the early returns.
                Persistent = persistentBackup;
            }

            return EAutorisationStatut.Autoriser;
        }

        public async Task<bool> ApplyStatut(Intervention intervention, bool abandonnerIntervention, Statut statutTache = null, SousStatut sousStatutTache = null)
        {
            // Carries out the side effects of closing or abandoning: optional realisation or
            // deletion of time entries, optional status change of open tasks, and closing of open
            // sub-interventions. Writes are buffered when the app data manager is a cache manager
            // and flushed in the finally block, where Persistent is also restored. Returns true;
            // exceptions propagate after the flush.
            DomainObject backupPersistent = Persistent;
            if (data.DataManager.AppData is core.AbstractCacheDataManager)
            {
                ((core.AbstractCacheDataManager)data.DataManager.AppData).StartBuffer();
            }
            try
            {
                Persistent = intervention;

                #region ListeIds && de sousITV && de gestion du filtre de type de mouvement

                // The id list covers the intervention and, for a root, its children, in the ';'
                // and '!' form used by InternalGetDetail.
                string listeIds = intervention.GetUniqueId();
                List<DomainObject> listeSousItv = new List<DomainObject>();
                if (intervention.Mere == null)
                {
                    listeSousItv = DataManager.Offline.GetObjects<DomainObject>(FiltreFilles);
                    var listeSousItvIds = "";
                    if (listeSousItv.Count > 0)
                    {
                        listeSousItvIds = listeSousItv.Select(i => i.GetUniqueId()).Aggregate((a, b) => a + ";" + b).ToString();
                        listeIds = listeIds + ";" + listeSousItvIds;
                    }
                }

                if (!listeIds.Contains(";"))
                    listeIds += "!";
                #endregion

                Filtre filtrePtg = new Filtre("LigneDepense");
                filtrePtg.AddFiltreAttribute("ImputationIntervention", listeIds);
                filtrePtg.AddFiltreAttribute("TypeMouvement", Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures);
                List<LigneDepense> listePointages = DataManager.Offline.GetObjects<LigneDepense>(filtrePtg);
                // Si la personnalisation 'option.intervention.realiserPointagesCloture' est a 1 alors on réalise les pointages non réalisées
                if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.realiserPointagesCloture", false))
                {
                    // Only the current user's own unrealised entries are offered for realisation.
                    List<LigneDepense> pointagesPrevus = listePointages.Where(x => !x.Realise && (x.ImputationPersonneId == engine.Sync.Engine.CurrentUserCode)).ToList();
                    if (pointagesPrevus.Count > 0)
                    {
                        bool resultPtgPrevus = await Dialog.ShowAlertAsyncBool(Trad.information.UpperFirstChar(), Trad.realisation_auto_ptg.UpperFirstChar(), Trad.ok.UpperFirstChar());
                        await Task.Delay(500);
                        if (resultPtgPrevus) // On enregistre soit la valeur true si on realise les pointages, soit la valeur false si on ne realise pas les pointages
                        {
                            // When closing, entries dated today or earlier are realised and later
                            // ones are left as they are. When abandoning, every entry offered is
                            // deleted.
                            foreach (LigneDepense ligneDep in pointagesPrevus)
                            {
                                // On realise le pointage si la date est OK et la variable abandonnerIntervention est à false
                                if (ligneDep.DateAchatVente.Date <= DateTime.Today && !abandonnerIntervention)
                                {
                                    ligneDep.Realise = true;
                                    ligneDep.Save();
                                }
                                // Si l'intervention est abandonnée on supprime le pointage
                                if (abandonnerIntervention)
                                    ligneDep.Delete("");
                            }
                        }
                    }

                    // Gestion des pointages planifiés (Status SP70) a supprimer lorsqu'on clotûre l'ITV
                    var pointagesPlanifies = listePointages.OfType<LigneDepense>().Where(x => !x.Realise && x.DateAchatVente.Date > DateTime.Today).ToList();
                    // Future-dated unrealised entries, whoever they belong to, are offered for
                    // deletion only when closing, and deleted only if the user confirms.
                    if (pointagesPlanifies.Count > 0 && !abandonnerIntervention)
                    {
                        // The question is raised on the main thread, and its answer is awaited.
                        var resp = Dialog.BeginInvokeOnMainThreadAsync(() => Dialog.ShowQuestionAsync(Trad.information.UpperFirstChar(),
                            Trad.suppression_auto_ptg_planifie.UpperFirstChar(), Trad.ok, Trad.annuler));
                        if (await resp)
                        {
                            foreach (LigneDepense ligneDep in pointagesPlanifies)
                                ligneDep.Delete("");
                        }
                    }
                }

                // Tasks change only when a task status is given. With only the validation setting
                // on, they are read and left unchanged.
                if (ConfigurationManagerAccess.Manager.GetBoolValue("synchro.intervention.validationTacheObligatoire", true) || statutTache != null)
                {
                    Filtre filtreTaches = new Filtre("TacheIntervention");
                    filtreTaches.AddFiltreAttribute("Intervention", listeIds);
                    List<TacheIntervention> listeTaches = DataManager.Offline.GetObjects<TacheIntervention>(filtreTaches);
                    List<DomainObject> listeTacheAFaire = new List<DomainObject>();
                    // Only to-do tasks without a sub-status are changed, across the intervention
                    // and its children, and they are saved in one batch.
                    List<TacheIntervention> tachesAFaire = listeTaches.Where(x => x.StatutId == Referentiel.Statuts.TacheIntervention.CodeAFaire && x.SousStatutId == null).ToList();
                    if (statutTache != null)
                    {
                        foreach (TacheIntervention detail in tachesAFaire)
                        {
                            detail.Statut = statutTache;
                            detail.SousStatut = sousStatutTache;
                            listeTacheAFaire.Add(detail);
                        }
                        DataManager.Offline.SaveObjects(listeTacheAFaire);
                    }
                }

                // Valide toutes les interventions filles non terminées
                foreach (Intervention sousItv in listeSousItv)
                {
                    // Sub-interventions that are not finished, abandoned or archived are set to
                    // abandoned or finished with no sub-status. The closed ones keep their status.
                    if (sousItv.StatutId != Referentiel.Statuts.Intervention.ObjTerminee?.Id && sousItv.StatutId != Referentiel.Statuts.Intervention.CodeAbandonnee && sousItv.StatutId != Referentiel.Statuts.Intervention.CodeHistorisee)
                    {
                        sousItv.Statut = abandonnerIntervention ? Referentiel.Statuts.Intervention.ObjAbandonnee : Referentiel.Statuts.Intervention.ObjTerminee;
                        sousItv.SousStatut = null;
                        // Saved only when the status actually changed.
                        if (sousItv.HaveChanged)
                            sousItv.Save();
                    }
                }
            }
            finally
            {
                Persistent = backupPersistent;
                if (data.DataManager.AppData is core.AbstractCacheDataManager)
                {
                    ((core.AbstractCacheDataManager)data.DataManager.AppData).Flush();
                }
            }
            return true;
        }

        public bool CompteRenduObligatoire(String statut)
        {
            // Si la personnalisation est définie, on applique la règle a la lettre
            var personnalisation = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.StatutMinimumCRObligatoire");
            // A report is required when the minimum-status setting covers the given code. For the
            // abandoned code, it is also required when the abandon setting reads 'true' in any
            // letter case. A minimum setting other than the three handled codes requires nothing.
            // Example: a minimum set to the finished code requires a report for finished and
            // archived, but not for in progress.
            if (!string.IsNullOrEmpty(personnalisation))
            {
                // Si c'est paramétré sur ENCOURS alors on met une restriction particulière pour le status EnCours & clotûrée de rentrer un Compte Rendu, Pas besoin de le refaire pour clotûrée en sortant du EncCours
                if (personnalisation == Referentiel.Statuts.Intervention.CodeEnCours)
                    if (statut == personnalisation || statut == Referentiel.Statuts.Intervention.CodeTerminee || statut == Referentiel.Statuts.Intervention.CodeHistorisee)
                        return true;
                // Si c'est paramétré sur TERMINEE alors on met une restriction que pour le status clotûrée de rentrer un Compte Rendu
                if (personnalisation == Referentiel.Statuts.Intervention.CodeTerminee)
                    if (statut == personnalisation || statut == Referentiel.Statuts.Intervention.CodeHistorisee)
                        return true;
                // Si c'est paramétré sur HISTORISEE alors on met une restriction que pour le status Historisée de rentrer un Compte Rendu
                if (personnalisation == Referentiel.Statuts.Intervention.CodeHistorisee)
                    if (statut == personnalisation)
                        return true;
            }

            // Personnalisation permettant l'affichage du pop-up CR pour le status Abandonné lors d'une intervention. On gère directement pour l'avoir obligatoire, mais pas en liste déroulante.
            if (ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.CRObligatoireStatutAbandonne")?.ToLower() == "true")
                if (statut == Referentiel.Statuts.Intervention.CodeAbandonnee)
                    return true;

            return false;
        }

        public void AjouterTaches(List<DomainObject> taches)
        {
            // Creates one to-do task on the current intervention for each object. Tache and
            // TacheOperation sources also supply the order number, linked task and note; any other
            // object supplies only its label.
            foreach (DomainObject tache in taches)
            {
                TacheIntervention tacheIntervention = DomainObjectFactory.NewObject<TacheIntervention>();
                tacheIntervention.Libelle = tache.Libelle;
                tacheIntervention.Statut = Referentiel.Statuts.TacheIntervention.ObjAFaire;
                // Gives null when Persistent is not an intervention, leaving the task without one.
                tacheIntervention.Intervention = Persistent as Intervention;
                Tache t = tache as Tache;
                if (t != null)
                {
                    tacheIntervention.NumeroOrdre = t.NumeroOrdre;
                    tacheIntervention.Tache = t;
                    tacheIntervention.Note = t.Note;
                }
                else
                {
                    TacheOperation to = tache as TacheOperation;//TacheGamme
                    if (to != null)
                    {
                        tacheIntervention.NumeroOrdre = to.NumeroOrdre;
                        tacheIntervention.Tache = to.Tache;
                        tacheIntervention.Note = to.Note;
                    }
                }
                tacheIntervention.Save();
            }
        }

        public void AjouterRelRessourceOM(List<RelRessourceOM> relressourcesOM)
        {
            // Turns RelRessourceOM rows flagged AConsommer into records on Entity. The current
            // user's own worker row becomes an unrealised time entry, and a material row an
            // unrealised material line. An article becomes a withdrawal request when it names a
            // store and a purchase request otherwise; a free row becomes a purchase request. Other
            // workers' rows are skipped.
            foreach (RelRessourceOM r in relressourcesOM)
            {
                if (!r.AConsommer)
                    continue;
                if (r.TypeRessourceOMId == Referentiel.CodeLibelles.TypeRessourceOM.ObjIntervenant.Id && r.IntervenantId == EvrenixServices.Utilisateur)
                {
                    AjouterPointage(Entity, r);
                }
                else if (r.TypeRessourceOMId == Referentiel.CodeLibelles.TypeRessourceOM.ObjMateriel.Id)
                {
                    AjouterRessourceMaterielle(Entity, r, false);
                }
                else if (r.TypeRessourceOMId == Referentiel.CodeLibelles.TypeRessourceOM.ObjArticle.Id) //Créer été soit Un DSM si le magasin est renseigné sinon un DA
                {
                    if (r.Magasin != null)
                    {
                        // StockFactory builds the request, and it is saved here.
                        DemandeSortieMagasin dsm = StockFactory.Factory.AjouterDSM(r, Entity);
                        dsm.Save();
                    }
                    else
                    { 
                        DemandeAchat DA = StockFactory.Factory.AjouterDA(r, Entity);
                        DA.Save();
                    }
                }
                else if (r.TypeRessourceOMId == Referentiel.CodeLibelles.TypeRessourceOM.ObjLibre.Id)
                {
                    DemandeAchat DA = StockFactory.Factory.AjouterDA(r, Entity);
                    DA.Save();
                }
            }
        }

        public void AjouterConsignes(List<DomainObject> consignes)
        {
            // Only ConsigneOperation objects are copied; other objects are ignored.
            foreach (DomainObject consigne in consignes)
            {
                ConsigneOperation co = consigne as ConsigneOperation;
                if (co != null)
                {
                    ConsigneIntervention ci = DomainObjectFactory.NewObject<ConsigneIntervention>();
                    ci.Libelle = co.Libelle;
                    ci.Intervention = Persistent as Intervention;
                    ci.Note = co.Note;
                    ci.ContexteActivation = co.ContexteActivation;
                    ci.Save();
                }
            }
        }

        public void AjouterConsignes(ElementParc parc)
        {
            // Copies onto Entity each park instruction whose activation context carries the entity
            // value named in the query, read with a direct SQL join; quotes in the park id are
            // doubled. The join returns an instruction once per matching context, so it is copied
            // that many times. ParcFactory is left pointing at the park.
            ParcFactory.Factory.Persistent = parc;
            String sql = "SELECT cp.* FROM SQLiteModelConsigneParc cp INNER JOIN SQLiteModelContexteActivation ca on cp.Id = ca.ConsigneParcId WHERE ca.EntiteAlerteeConsigneId == 'ENTITE-ALRT-CONSIGNE#ITV' AND cp.ParcId = '" + parc.GetUniqueId()?.Replace("'", "''") + "'";
            List<ConsigneParc> param = core.AbstractSQLOfflineDataManager.Instance.ToolBox.QueryDataGeneric<ConsigneParc>(sql);

            foreach (ConsigneParc c in param)
            {
                ConsigneIntervention ci = DomainObjectFactory.NewObject<ConsigneIntervention>();

                ci.Intervention = this.Entity;
                ci.Consigne = c.Consigne;
                ci.Note = c.Note;
                ci.Pictogramme = c.Pictogramme;
                ci.Actif = c.Actif;
                ci.Flag = c.Flag;
                ci.Libelle = c.Libelle;
                ci.TypeConsigne = c.TypeConsigne;
                ci.Origine = Referentiel.CodeLibelles.OrigineConsigneIntervention.ObjParc;
                ci.Save();
            }
        }

        public void AjouterRelReleveCompteur(List<DomainObject> releves)
        {
            // Creates one pending reading per RelReleveCompteur on the current intervention,
            // copying label, nature, mandatory flag, counter, property and order number. The date
            // is the workflow's current date, rounded. Other objects are ignored.
            foreach (DomainObject releve in releves)
            {
                RelReleveCompteur rel = releve as RelReleveCompteur;
                if (rel != null)
                {
                    HistoriqueCompteurMesure hcompteurMesure = DomainObjectFactory.NewObject<HistoriqueCompteurMesure>();
                    hcompteurMesure.Libelle = rel.Libelle;
                    hcompteurMesure.NatureReleve = rel.NatureReleve;
                    hcompteurMesure.Obligatoire = rel.ReleveObligatoire;
                    hcompteurMesure.ReleveFait = false;
                    hcompteurMesure.Intervention = Persistent as Intervention;
                    hcompteurMesure.CompteurMesure = rel.Compteur;
                    hcompteurMesure.ProprieteDesc = rel.ProprieteDesc;
                    hcompteurMesure.DateHeure = EvrenixUtils.RoundDateTime(WorkflowIntervention.Instance.DateCourante);
                    hcompteurMesure.NumeroOrdre = rel.NumeroOrdre;
                    hcompteurMesure.Save();
                }
            }
        }

        public void AjouterRessourceMaterielle(Intervention itv, RelRessourceOM relRessourceOM = null, bool realise = true)
        {
            // Adds a material-resource line for the current user on the intervention, with
            // quantity 1 at the rounded current time. A RelRessourceOM row supplies resource,
            // quantity and unit instead. realise defaults to true, and AjouterRelRessourceOM
            // passes false.
            LigneDepense pointage = DomainObjectFactory.NewObject<LigneDepense>();
            pointage.TypeMouvement = Referentiel.CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle;
            pointage.TypeAchatVente = Referentiel.CodeLibelles.TypeAchatVente.ObjRessourceMaterielle;
            pointage.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
            pointage.ImputationPersonne = engine.Sync.Engine.CurrentUser;
            pointage.ImputationClient = itv.Parc?.Client;
            pointage.QuantiteAchatVente = 1;
            pointage.ImputationIntervention = itv;
            pointage.Realise = realise;
            if (relRessourceOM != null)
            {
                pointage.Ressource = relRessourceOM.Ressource;
                pointage.QuantiteAchatVente = relRessourceOM.QuantiteUniteGestion;
                pointage.UniteAchatVente = relRessourceOM.UniteGestion;
            }

            pointage.Save();
        }

        public void AjouterPointage(Intervention itv, RelRessourceOM relRessource)
        {
            // Adds an unrealised hour time entry for the row's worker at that worker's hourly
            // rate. Intervenant must be set, because its rate is read.
            LigneDepense pointage = DomainObjectFactory.NewObject<LigneDepense>();
            pointage.TypeMouvement = Referentiel.CodeLibelles.TypeMouvement.ObjT40PointageHeures;
            pointage.TypeAchatVente = Referentiel.CodeLibelles.TypeAchatVente.ObjInterneMO;
            pointage.ImputationPersonne = relRessource.Intervenant;
            pointage.TauxHoraire = relRessource.Intervenant.TauxHoraire;
            pointage.QuantiteAchatVente = relRessource.QuantiteUniteGestion;
            pointage.Realise = false;
            pointage.ImputationIntervention = itv;
            pointage.DateAchatVente = DateTime.Now;
            pointage.Save();
        }

        /// <summary>
        /// Méthode permettant l'ajout d'une cause/remède/symptome à une intervention.
        /// </summary>
        /// <param name="intervention">L'intervention à qui l'on veut ajouter une cause/remède/symptome</param>
        /// <param name="codeAnalyseCausale">Le codelibelle correspondant à l'analyse causale.</param>
        public static void AjouterRelAnalyseCausale(Intervention intervention, CodeLibelle codeAnalyseCausale)
        {
            if (intervention == null) throw new ArgumentNullException("intervention");
            if (codeAnalyseCausale == null) throw new ArgumentNullException("codeAnalyseCausale");
            RelAnalyseCausale AnalyseCausale = DomainObjectFactory.NewObject<RelAnalyseCausale>();
            AnalyseCausale.Intervention = intervention;
            // At most one of the three fields is set, chosen by the code's class; a code of
            // another class is saved with all three empty.
            AnalyseCausale.Cause = codeAnalyseCausale.ClasseId == SCodeClasse.CL_DIAG_CAUSE ? codeAnalyseCausale : null;
            AnalyseCausale.Remede = codeAnalyseCausale.ClasseId == SCodeClasse.CL_DIAG_REMEDE ? codeAnalyseCausale : null;
            AnalyseCausale.Symptome = codeAnalyseCausale.ClasseId == SCodeClasse.CL_DIAG_SYMPTOME ? codeAnalyseCausale : null;
            AnalyseCausale.Save();
        }


        public List<ModelItem> LoadStatusIntervention(Intervention intervention = null)
        {
            // Lists the statuses the intervention may move to, each followed by its allowed active
            // sub-statuses. To-do is offered from to-do, and prepared from to-do or prepared.
            // Unless archived, in progress is offered, finished unless abandoned, and abandoned
            // unless finished. Example: from finished the choices are in progress and finished;
            // from archived there are none. Any error is logged and gives an empty list.
            var persistent = intervention ?? Entity;
            if (persistent == null)
                return new List<ModelItem>();

            List<Statut> listeObjStatut = new List<Statut>();
            List<ModelItem> items = new List<ModelItem>();
            try
            {
                if (persistent.Statut?.Code == Referentiel.Statuts.Intervention.CodeAFaire)
                    listeObjStatut.Add(Referentiel.Statuts.Intervention.ObjAFaire);
                if (persistent.Statut?.Code == Referentiel.Statuts.Intervention.CodePreparee || persistent.Statut?.Code == Referentiel.Statuts.Intervention.CodeAFaire)
                    listeObjStatut.Add(Referentiel.Statuts.Intervention.ObjPreparee);

                if (persistent.Statut?.Code != Referentiel.Statuts.Intervention.CodeHistorisee)
                {
                    listeObjStatut.Add(Referentiel.Statuts.Intervention.ObjEnCours);

                    if (persistent.Statut?.Code != Referentiel.Statuts.Intervention.CodeAbandonnee)
                        listeObjStatut.Add(Referentiel.Statuts.Intervention.ObjTerminee);

                    if (persistent.Statut?.Code != Referentiel.Statuts.Intervention.CodeTerminee)
                        listeObjStatut.Add(Referentiel.Statuts.Intervention.ObjAbandonnee);
                }

                foreach (Statut statut in listeObjStatut)
                {
                    // Rights default to allowed; a status or sub-status is hidden only when its
                    // right is explicitly false.
                    if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + statut.Id, true))
                        continue;

                    Filtre fsousstatut = new Filtre("SousStatut");
                    fsousstatut.AddFiltreAttribute("StatutPrincipal", statut.Id);
                    fsousstatut.AddFiltreAttribute("Actif", true);
                    List<ModelItem> itsousstatut = new List<ModelItem>();

                    foreach (SousStatut sousstatut in DataManager.Offline.GetObjects<SousStatut>(fsousstatut).OrderBy(x => x.Libelle))
                    {
                        // Match les droits statuts/sousstatut
                        if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.sousStatut." + sousstatut.Id, true))
                            continue;
                        itsousstatut.Add(new ModelItem { Title = statut.Libelle + " > " + sousstatut.Libelle, Statut = statut.Id, SousStatut = sousstatut.Id });
                    }

                    // A status that requires a sub-status is not offered on its own, only through
                    // its sub-status rows.
                    if (!(StatutHelper.IsSousStatutObligatoire(statut)))
                    {
                        items.Add(new ModelItem { Title = statut.Libelle, Statut = statut.Id, Id = statut.Id });
                    }

                    items.AddRange(itsousstatut);
                }
            }
            catch (Exception e)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "InterventionFactory/LoadStatusIntervention", e.Message, e);
                items = new List<ModelItem>();
            }
            return items;
        }

        public List<ModelItem> LoadStatusTache()
        {
            // Same kind of list for tasks: task statuses with their sorted sub-statuses, filtered
            // by the same rights and without ITVTASKNPF. Sub-status rows carry the current
            // entity's id and a 'status#sub-status' tag.
            List<Statut> objs = DataManager.Offline.GetObjects<Statut>(FiltreStatutsTache);
            List<SousStatut> objsS = DataManager.Offline.GetObjects<SousStatut>(FiltreSousStatutsTache);

            if (objsS != null)
                objsS.Sort();

            List<ModelItem> items = new List<ModelItem>();
            foreach (Statut statut in objs)
            {
                if (statut == null)
                    continue;
                // Match les droits statuts/sousstatut
                if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + statut.Id, true))
                    continue;

                List<ModelItem> sousItems = new List<ModelItem>();
                foreach (SousStatut sousStatut in objsS)
                {
                    if (sousStatut == null || sousStatut.Id == "ITVTASKNPF")
                        continue;

                    // Match les droits statuts/sousstatut
                    if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.sousStatut." + sousStatut.Id, true))
                        continue;

                    if (sousStatut.StatutPrincipalId == statut.Id)
                    {
                        sousItems.Add(new ModelItem { Id = Entity?.Id ?? string.Empty, Tag = statut.Id + "#" + sousStatut.Id, Statut = statut.Id, SousStatut = sousStatut.Id, Title = statut.Libelle + " > " + sousStatut.Libelle });
                    }
                }
                if (!(StatutHelper.IsSousStatutObligatoire(statut)))
                {
                    items.Add(new ModelItem { Tag = statut.Id, Statut = statut.Id, Title = statut.Libelle, Id = statut.Id });
                }

                items.AddRange(sousItems);
            }
            return items;
        }

        public CodeLibelle getTypeMaintenanceDefaut()
        {
            // The general intervention default: not the flash, follow-up or reserve case.
            return getTypeMaintenanceDefaut(false, false, false);
        }

        public static List<RelAnalyseCausale> GetCauses(string interventionId)
        {
            // Causal-analysis rows of an intervention, newest first, with CauseId narrowed by
            // '()'. An empty id throws, and a null result becomes an empty list.
            if (string.IsNullOrEmpty(interventionId)) throw new ArgumentNullException("interventionId");
            Filtre filtre = new Filtre("RelAnalyseCausale");
            // Adding the character gives the same single-id form with '!' used elsewhere.
            filtre.AddFiltreAttribute("InterventionId", interventionId + '!');
            filtre.AddFiltreAttribute("CauseId", null, "()", null, true);
            filtre.Sort("DateCreation", SortOrder.Descending);
            return DataManager.Offline.GetObjects<RelAnalyseCausale>(filtre) ?? new List<RelAnalyseCausale>();
        }

        /// <summary>
        /// Retourne la dernière cause crée à une intervention.
        /// </summary>
        /// <param name="interventionId">L'identifiant de l'intervention.</param>
        /// <returns>Retourne la dernière cause crée à l'intervention.</returns>
        public static RelAnalyseCausale GetLatestCause(string interventionId)
        {
            // Returns the newest row from GetCauses, or null when the id is empty or nothing
            // exists.
            if (string.IsNullOrEmpty(interventionId)) return null;
            List<RelAnalyseCausale> causes = GetCauses(interventionId);
            return causes?.FirstOrDefault() ?? null;
        }

        public Personne getDemandeurDefaut(ElementParc parc)
        {
            // Chooses the default requester from DemandeurDefautITV. 'utilisateur' gives the
            // current user, 'respParc' the park's responsible person (null without a park), and
            // anything else null.
            String valeur = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.DemandeurDefautITV");
            switch (valeur)
            {
                case "utilisateur":
                    {
                        return engine.Sync.Engine.CurrentUser;
                    }
                case "respParc":
                    {
                        return parc?.GetPersonneResponsable();
                    }
            }
            return null;
        }

        public Personne getResponsableDefaut(ElementParc parc)
        {
            // Same choice for the default responsible person, read from ResponsableDefautITV.
            String valeur = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.ResponsableDefautITV");
            switch (valeur)
            {
                case "utilisateur":
                    {
                        return engine.Sync.Engine.CurrentUser;
                    }
                case "respParc":
                    {
                        return parc?.GetPersonneResponsable();
                    }
            }
            return null;
        }
        public CodeLibelle getTypeMaintenanceDefaut(bool itvFlash, bool itvSuite = false, bool itvSuiteReserve = false)
        {
            // The first true flag picks the setting: flash report, follow-up, or follow-up on
            // reserve (falling back to the general setting when empty); with no flag the general
            // setting is used. 'X' gives maintenance type X, 'X.Y' gives sub-type Y, and 'X.'
            // gives null, as does an empty setting.
            String val;
            if (itvFlash)
            {
                val = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.rapportFlash.typeMaintenance");
            }
            else if (itvSuite)
            {
                val = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.typeMaintenanceItvSuite");
            }
            else if (itvSuiteReserve)
            {
                //sauf que si tu recuperes typemaintenanceITvsuitereserve et qu'il est vide, il faut reprendre l'info de typemaintenanceITV
                val = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.typeMaintItvSuiteReserve");
                if (string.IsNullOrEmpty(val))
                    val = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.typeMaintenanceITV");
            }
            else
            {
                val = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.typeMaintenanceITV");
            }

            if (string.IsNullOrEmpty(val))
            {
                return null;
            }
            else
            {
                String[] XSS = val.Split('.');
                if (XSS.Length == 1)
                    return DomainObjectFactory.GetObject<CodeLibelle>(SCodeClasse.CL_TYPE_MAINTENANCE + "#" + val);
                else
                {
                    String sousType = XSS[1];
                    if (!string.IsNullOrEmpty(sousType))
                    {
                        return DomainObjectFactory.GetObject<CodeLibelle>(SCodeClasse.CL_SUB_TYPE_MAINTENANCE + "#" + sousType);
                    }
                    else
                        return null;
                }
            }
        }

        public CodeLibelle getNatureTechniqueDefaut(bool itvSuiteReserve = false)
        {
            // Only the follow-up-on-reserve case reads a setting. Without that flag, or when the
            // value contains a dot, the result is null.
            string val = string.Empty;
            if (itvSuiteReserve)
                val = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.natureItvSuiteReserve");

            if (string.IsNullOrEmpty(val))
            {
                return null;
            }
            else
            {
                string[] XSS = val.Split('.');
                if (XSS.Length == 1)
                    return DomainObjectFactory.GetObject<CodeLibelle>(SCodeClasse.CL_NATURE + "#" + val);
                else
                    return null;
            }
        }

        public bool ControlTag(Intervention itv, string codeParc)
        {
            // Accepts the scan only when the code exactly equals the intervention's park code,
            // with case counting. A null intervention or an empty code returns false. On success
            // the intervention is marked scanned. When it has no planned or to-plan load and may
            // close, its open tasks are set to done and it is finished. Every success then saves
            // it, records the position and writes a history trace.
            if (!string.IsNullOrEmpty(codeParc) && codeParc.Equals(itv?.CodeParc ?? string.Empty))
            {
                itv.ScanneEffectue = true;

                if (itv.ChargeAPlanifier == 0 && itv.ChargePrevu == 0)
                {
                    if (AutoriserStatutTerminee(itv, false) == EAutorisationStatut.Autoriser)
                    {
                        // The task returned by ApplyStatut is not awaited here.
                        ApplyStatut(itv, false, Referentiel.Statuts.TacheIntervention.ObjFait);
                        itv.Statut = Referentiel.Statuts.Intervention.ObjTerminee;
                    }
                }
                if (itv.HaveChanged)
                    itv.Save();

                LocaliserAction(itv, "ControlTag");
                HistoryTrace trace = DomainObjectFactory.NewObject<HistoryTrace>();
                trace.Shapetype = "Intervention";
                trace.Identifiant = itv.GetUniqueId();
                trace.TypeAction = "L";
                trace.DateAction = DateTime.Now;
                trace.Machine = DataManager.Online.Token;
                trace.MotifModification = "Control Tag";
                trace.Save();

                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsReadonly(LigneDepense pointage)
        {
            // Decides whether a time entry is read-only for the current user. Another person's
            // entry is not made read-only at application level. It is read-only at user level, and
            // at service or site level when the owner's team or establishment differs from the
            // user's. Any entry becomes read-only once its sub-line is validated or marked Going,
            // or when date and person are fixed and the date is after today.
            Enums.ENiveauModifRapport niveau = EvrenixUtils.GetNiveauModifRapport();
            bool readonly_ = false;

            // si l'utilisateur connecter n'est pas le createur du pointage
            if (pointage.ImputationPersonne?.Code != EvrenixServices.Utilisateur)
            {
                // Readonly = true en fonction du paramétrage
                if (niveau != Enums.ENiveauModifRapport.application)
                {
                    if (niveau == Enums.ENiveauModifRapport.utilisateur)
                    {
                        readonly_ = true;
                    }
                    else if (niveau == Enums.ENiveauModifRapport.service)
                    {
                        readonly_ = pointage.ImputationPersonne.ServiceEquipePreferentiel != engine.Sync.Engine.CurrentUser?.ServiceEquipePreferentiel;
                    }
                    else if (niveau == Enums.ENiveauModifRapport.site)
                    {
                        readonly_ = pointage.ImputationPersonne.Etablissement != engine.Sync.Engine.CurrentUser?.Etablissement;
                    }
                }
            }

            if (!readonly_ && ((pointage.SousLigneDepense?.Validation1 ?? false) || (pointage.SousLigneDepense?.Validation2 ?? false)))
            {
                readonly_ = true;
            }

            if (!readonly_ && pointage?.SousLigneDepense?.Going == true)
            {
                readonly_ = true;
            }

            if (!readonly_ && pointage != null && pointage.FigeeDate && pointage.DateAchatVente.Date > DateTime.Today &&
                pointage.FigeePersonne)
            {
                readonly_ = true;
            }

            return readonly_;
        }

        public InterventionReadOnly IsReadOnly(Intervention itv)
        {
            // Null gives Not, and archived gives Closed. Otherwise, a status or sub-status code
            // found in synchro.intervention.statutsPourActionNonDisponible gives StatusNotAllow.
            // The test is a substring search, so a code contained in a longer listed code also
            // matches.
            if (itv == null)
                return InterventionReadOnly.Not;

            else if (itv.StatutId == Referentiel.Statuts.Intervention.CodeHistorisee)
                return InterventionReadOnly.Closed;
            else
            {
                string exceptionStatus = ConfigurationManagerAccess.Manager.GetValue("synchro.intervention.statutsPourActionNonDisponible", "");
                if (!string.IsNullOrEmpty(exceptionStatus))
                {
                    if (itv.Statut != null && exceptionStatus.Contains(itv.Statut.Code))
                    {
                        return InterventionReadOnly.StatusNotAllow;
                    }
                    if (itv.SousStatut != null && exceptionStatus.Contains(itv.SousStatut.Code))
                    {
                        return InterventionReadOnly.StatusNotAllow;
                    }
                }
                return InterventionReadOnly.Not;
            }
        }

        /// <summary>
        /// Gestion des cas particuliers pour le passage en status "En cours" d'une intervention
        /// </summary>
        /// <param name="intervention"></param>
        /// <returns></returns>
        public bool AllowInterventionStatusEnCours(Intervention intervention)
        {
            // Si l'objet est null (ça sera du coup forcément le cas sur le statut "EN COURS" inactif si on arrive jusque là). On retourne toujours faux, on ne veut pas aller jusqu'au clotûrage comme quoi initialement on est sur le status actif "EN COURS", afin de contourner la restriction.
            if (intervention == null || intervention.Statut == null)
            {
                return false;
            }

            Statut objStatut = StatutHelper.GetObject(Referentiel.Statuts.Intervention.CodeEnCours);
            // Si le statut "EN COURS" est inactif, on ne peut pas rentrer de compte rendu pour ce status, par conséquent on retourne faux
            if (objStatut == null)
                return false;

            // Si Compte-rendu obligatoire et l'intervention n'a pas de compte-rendu
            if (InterventionFactory.Factory.CompteRenduObligatoire(objStatut.Id) && string.IsNullOrEmpty(intervention.DescriptifCompteRendu))
            {
                // The toast is always shown here, while AutoriserStatutTerminee shows it only when
                // asked.
                Toast.Show(Toast.EBadge.Error, Trad.compte_rendu_obligatoire.UpperFirstChar());
                return false;
            }

            return true;
        }

        public EAutorisationStatut Terminer(Intervention itv, bool abandonnerIntervention, Statut statutTache = null, SousStatut sousStatutTache = null, SousStatut sousStatutITV = null)
        {
            // Ends the intervention. It ends the workflow activity if one runs on this
            // intervention, applies the closing side effects, checks the rules, and on success
            // sets the finished or abandoned status with the given sub-status, then saves. A null
            // intervention returns Autoriser without doing anything.
            if (itv == null)
            {
                return EAutorisationStatut.Autoriser;
            }

            if (WorkflowIntervention.Instance.ActiviteCourante?.Intervention == itv)
            {
                // The activity is redefined from its time entry's id and, when that gives an
                // activity, ended with the Fin action.
                WorkflowIntervention.Instance.DefinirActivite(WorkflowIntervention.Instance.ActiviteCourante.Pointage?.Id);
                if (WorkflowIntervention.Instance.Activite != null)
                {
                    WorkflowInterventionFactory.Factory.SP70Termine(WorkflowInterventionFactory.EWorkflowAction.Fin);
                }
            }

            // Runs before AutoriserStatutTerminee; the returned task is not awaited.
            ApplyStatut(itv, abandonnerIntervention, statutTache, sousStatutTache);
            EAutorisationStatut ret = AutoriserStatutTerminee(itv, abandonnerIntervention);
            if (ret == EAutorisationStatut.ActionComplementairePointages)
                ret = EAutorisationStatut.Autoriser;
            // Any other answer leaves the status as it was, and the caller receives the reason.
            if (ret == EAutorisationStatut.Autoriser)
            {
                itv.Statut = abandonnerIntervention ? Referentiel.Statuts.Intervention.ObjAbandonnee : Referentiel.Statuts.Intervention.ObjTerminee;
                itv.SousStatut = sousStatutITV;
                if (itv.HaveChanged)
                    itv.Save();
            }

            return ret;
        }

        /// <summary>
        /// Renvoi la tache avant la tache spécifié en paramètre si elle existe dans le détail.
        /// </summary>
        /// <param name="currentTask">Tache</param>
        public TacheIntervention TachePrecedente(TacheIntervention currentTask)
        {
            // Walks a reversed copy of DetailTaches forward from the given task, so the first
            // to-do task found is the nearest earlier one. If the task is not in the detail, the
            // search starts at the front of the reversed list and returns the last to-do task. Any
            // exception, such as a task without a status, gives null.
            if (DetailTaches.Count > 0 && currentTask != null)
            {
                try
                {
                    List<TacheIntervention> TachesSorted = new List<TacheIntervention>(DetailTaches);
                    TachesSorted.Reverse();
                    int indexOfCurrentTask = TachesSorted.FindIndex(x => x.Id == currentTask.Id);
                    int indexOfPreviousTask = indexOfCurrentTask < TachesSorted.Count - 1 ? TachesSorted.FindIndex(indexOfCurrentTask + 1, x => x.Statut.Code == Referentiel.Statuts.TacheIntervention.CodeAFaire) : -1;

                    return indexOfPreviousTask > -1 && indexOfPreviousTask <= TachesSorted.Count - 1 ? TachesSorted[indexOfPreviousTask] : null;
                }
                catch (Exception)
                {
                }
                return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Renvoi la tache après la tache spécifié en paramètre si elle existe dans le détail.
        /// </summary>
        /// <param name="currentTask">Tache</param>
        public TacheIntervention TacheSuivante(TacheIntervention currentTask)
        {
            // Finds the nearest later to-do task in DetailTaches. If the task is not in the
            // detail, the search starts at the beginning and returns the first to-do task.
            if (DetailTaches.Count > 0 && currentTask != null)
            {
                int indexOfCurrentTask = DetailTaches.FindIndex(x => x.Id == currentTask.Id);
                int indexOfNextTask = indexOfCurrentTask < DetailTaches.Count - 1 ? DetailTaches.FindIndex(indexOfCurrentTask + 1, x => x.Statut.Code == Referentiel.Statuts.TacheIntervention.CodeAFaire) : -1;

                return indexOfNextTask > -1 && indexOfNextTask <= DetailTaches.Count - 1 ? DetailTaches[indexOfNextTask] : null;
            }
            else
                return null;
        }

        public string ObtenirDetailTri(DomainObject o)
        {
            // Builds the text key InternalGetDetail sorts by: the owning intervention's part, then
            // a task or reading part. Example: an intervention with order 3 gives
            // '/1/0/0003/<id>', its task 12 adds '/0/0/0012/<label>', and its reading 5 adds
            // '/1/0/0005/<label>'. Each intervention therefore sorts before its tasks, and its
            // tasks before its readings. Orders above 9999 get five digits and no longer sort
            // numerically, and other types get an empty key.
            Intervention mere = null;
            String dtemp = "";
            String toStr = "";
            Int32 niveau = 0;
            if (o is Intervention)
            {
                mere = o as Intervention;
            }
            else if (o is TacheIntervention)
            {
                TacheIntervention hdet = o as TacheIntervention;
                mere = hdet.Intervention;
                toStr = "/0/" + niveau + "/" + hdet.NumeroOrdre.ToString("0000") + "/" + hdet.Libelle;
            }
            else if (o is HistoriqueCompteurMesure)
            {
                HistoriqueCompteurMesure hcm = o as HistoriqueCompteurMesure;
                mere = hcm.Intervention;
                toStr = "/1/" + niveau + "/" + hcm.NumeroOrdre.ToString("0000") + "/" + hcm.Libelle;
            }

            if (mere != null)
            {
                niveau = 0;
                dtemp += @"/1/" + niveau + "/" + mere.NumeroOrdre.ToString("0000") + "/" + mere.GetUniqueId();
            }
            return dtemp + toStr;
        }
    }
}
