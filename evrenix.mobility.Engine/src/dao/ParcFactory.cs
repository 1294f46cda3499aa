/*
 * Loads, caches and acts on data around one ElementParc, which is the factory's current Entity,
 * through a single shared instance. Lazily built Filtre objects describe each related set:
 * historique, panier, usagers, contacts, compteurs, relevés libres, équipements, devis, consignes,
 * propriétés and demandes d'intervention. Most Load methods first copy matching online rows into
 * the offline store and then read them back offline into a cached list. ResetPersistent clears
 * every cached filter when the entity changes, so the getters rebuild them for the new one. Static
 * helpers resolve icons, codes and geopositions, walking up the Pere chain when a node has none,
 * and the operation methods run named operations through the offline data manager.
 */
using core;
using evrenix.mobility.Engine.Cultures;
using data;
using engine;
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using tools;
using UIKit = evrenix.mobility.UIKit;

namespace dao
{
    /// <summary>
    /// Factory bound to ElementParc; Entity, Persistent, PersistentId and OnLine come from the base
    /// class and describe the element the filters and loads refer to.
    /// </summary>
    public class ParcFactory : BaseAvecDocumentsFactory<ElementParc>
    {
        #region singleton
        /// <summary>
        /// The one shared instance, created when the class is first used; together with the private
        /// constructor, it means that all callers and the Factory property read the same cached
        /// filters and lists.
        /// </summary>
        private static readonly ParcFactory instance = new ParcFactory();

        /// <summary>
        /// Private so that no second instance can be built; callers reach the factory only through
        /// Factory.
        /// </summary>
        ParcFactory()
        {
        }

        public static ParcFactory Factory
        {
            get { return instance; }
        }
        #endregion

        #region Constante
        /// <summary>
        /// Operation names passed both to OperationState and to RunOperation; DeplacerParc uses the
        /// first, and the three transfer methods use one each.
        /// </summary>
        public const string OP_DEPLACER = "operation.ElementParcWeb.deplacer";
        public const string OP_TRANSFERT_REPARABLES_ATELIER_MOBILITE = "operation.elementParc.transfertReparableAtelierMobilite";
        public const string OP_TRANSFERT_REPARABLES_MAGASIN_MOBILITE = "operation.elementParc.transfertReparableMagasinMobilite";
        public const string OP_TRANSFERT_REPARABLES_PARCMACHINES_MOBILITE = "operation.elementParc.transfertReparableParcMachinesMobilite";
        #endregion

        #region Attributs
        /// <summary>
        /// Backing field of Origine; it is only read or written through that property.
        /// </summary>
        private ElementParc origine;
        /// <summary>
        /// Filled by LoadHistorique and cleared by ResetPersistent; it stays null until the first
        /// load after a reset.
        /// </summary>
        private List<Intervention> historiqueData;
        /// <summary>
        /// Filled by LoadPanier and cleared by ResetPersistent; when LoadPanier fails with an
        /// exception, it keeps whatever it held before.
        /// </summary>
        private List<Intervention> panierData;

        /// <summary>
        /// Each list below is filled only by its matching Load method; ResetPersistent clears only
        /// some of them, so the others keep the previous entity's rows until reloaded.
        /// </summary>
        private List<DomainObject> usagersData;
        private List<DomainObject> contactsData;
        private List<DomainObject> compteurData;
        private List<DomainObject> relevesLibreData;
        private List<DomainObject> demandeInterventionData;
        private List<DomainObject> devisData;
        private List<DomainObject> consignesData;
        private List<DomainObject> equipementsData;
        /// <summary>
        /// Built from offline RelPropriete rows by LoadComplements, with at most one entry per
        /// ProprieteId.
        /// </summary>
        private List<RelPropriete> complementsData;
        private List<DomainObject> proprietesData;

        /// <summary>
        /// Copied from the persistent element in ResetPersistent; FiltreDemandeIntervention and
        /// LoadDemandeIntervention use this field rather than Entity.CodeParc as the filter value.
        /// </summary>
        private string codeParc;
        /// <summary>
        /// All filters start null and are built on first access by their getters; ResetPersistent
        /// sets them back to null so that the next access uses the new entity.
        /// </summary>
        private Filtre filtreHistorique = null;
        private Filtre filtreDemandeIntervention;
        private Filtre filtreCompteurs;
        private Filtre filtreRelevesLibres;
        private Filtre filtreEquipements;
        private Filtre filtreDevis;
        private Filtre filtrePanier = null;
        private Filtre filtreProprietes = null;
        private Filtre filtreUsagers = null;
        private Filtre filtreContacts = null;
        private Filtre filtreConsignes = null;
        /// <summary>
        /// Set from the persistent element in ResetPersistent, or replaced by a new Etablissement
        /// in RechercheAdresse when the element has none.
        /// </summary>
        private Etablissement adresse;
        #endregion

        #region properties
        public ElementParc Origine
        {
            get { return origine; }
            set { origine = value; }
        }

        public string CodeParc
        {
            get { return codeParc; }
            set { codeParc = value; }
        }

        public Etablissement Adresse
        {
            get { return adresse; }
            set { adresse = value; }
        }

        public List<Intervention> HistoriqueData
        {
            get { return historiqueData; }
        }
        public List<Intervention> PanierData
        {
            get { return panierData; }
        }

        public List<DomainObject> UsagersData { get => usagersData; }
        public List<DomainObject> ContactsData { get => contactsData; }
        public List<DomainObject> CompteurData { get => compteurData; }
        public List<DomainObject> RelevesLibreData { get => relevesLibreData; }
        public List<DomainObject> DemandeInterventionData { get => demandeInterventionData; }
        public List<DomainObject> DevisData { get => devisData; }
        public List<DomainObject> ConsignesData { get => consignesData; }
        public List<DomainObject> EquipementsData { get => equipementsData; }
        public List<RelPropriete> ComplementsData { get => complementsData; }
        public List<DomainObject> ProprietesData { get => proprietesData; }
        #endregion        

        #region Filtre
        public Filtre FiltrePanier
        {
            get
            {
                if (filtrePanier == null)
                {
                    // Built once from the current Entity with no explicit code, so
                    // ConstruireFiltrePanier falls back to Entity.CodeParc and then to the unique
                    // id; LoadPanier replaces it on every load.
                    filtrePanier = ConstruireFiltrePanier(Entity, null);
                }

                return filtrePanier;
            }            
        }

        public Filtre FiltreHistorique
        {
            get
            {
                // Same lazy pattern as FiltrePanier; LoadHistorique rebuilds the field before
                // reading, so this getter then returns the fresh filter.
                if (filtreHistorique == null) filtreHistorique = ConstruireFiltreHistorique(Entity, null);
                return filtreHistorique;
            }
        }
      
        public Filtre FiltreProprietes
        {
            get
            {
                if (filtreProprietes == null)
                {
                    // Restricted to ElementParc-owned values of the current PersistentId; the id
                    // is captured when the filter is first built and stays in it until
                    // ResetPersistent clears it.
                    filtreProprietes = new Filtre("ProprieteValeur");
                    filtreProprietes.AddFiltreAttribute("Shapetype", null, "ElementParc");
                    filtreProprietes.AddFiltreAttribute("Identifiant", null, PersistentId + "!");
                }
                return filtreProprietes;
            }
        }
        #endregion

        /// <summary>
        /// Construit un filtre de fournissant les interventions historiques pour l'élément de parc représenté.
        /// </summary>
        /// <param name="parc">Element de parc</param>
        /// <param name="codeParc">Le code parc de l'élément de parc</param>
        /// <returns></returns>
        public Filtre ConstruireFiltreHistorique(ElementParc parc, string codeParc = null)
        {
            // An explicit code wins, then the parc's own code; if both are empty, the checks below
            // fall back to Entity rather than to parc.
            if (codeParc == null) codeParc = parc?.CodeParc;
            Filtre filter = new Filtre("Intervention");
            filter.AddFiltreAttribute("DateFinIntervention", SortOrder.DESC);
            // The three terminal statuses are joined with "|" into one criterion value, the form
            // this code also uses elsewhere for alternatives.
            filter.AddFiltreAttribute("Statut", Referentiel.Statuts.Intervention.CodeAbandonnee + "|" + Referentiel.Statuts.Intervention.CodeTerminee + "|" + Referentiel.Statuts.Intervention.CodeHistorisee);

            // Chooses the element criterion in order: the resolved code, then Entity.CodeParc,
            // then Entity's unique id on Parc; if there is no code and no Entity, the filter has
            // no element criterion at all.
            if (!string.IsNullOrEmpty(codeParc))
            {
                filter.AddFiltreAttribute("CodeParc", codeParc);
            }
            else if (Entity != null && !string.IsNullOrEmpty(Entity.CodeParc))
            {
                filter.AddFiltreAttribute("CodeParc", null, Entity.CodeParc, null);
            }
            else if (Entity != null)
            {
                filter.AddFiltreAttribute("Parc", null, Entity.GetUniqueId(), null);
            }
            // When this personnalisation is on, administrative interventions are filtered out; the
            // default is false, so they are kept unless it is configured.
            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.masquerItvAdministrativeDansListe", false))
            {
                filter.AddFiltreAttribute("Administrative", false);
            }

            return filter;
        }

        /// <summary>
        /// Construit un filtre de fournissant les interventions du panier pour l'élément de parc représenté.
        /// </summary>
        /// <param name="parc">Element de parc</param>
        /// <param name="codeParc">Le code parc de l'élément de parc</param>
        /// <returns></returns>
        public Filtre ConstruireFiltrePanier(ElementParc parc, string codeParc = null)
        {
            // Sort orders configured for the panier; each entry supplies a property name and a
            // direction.
            var triPanierInter = engine.Sync.GetTriPanierInterventions();

            if (codeParc == null) codeParc = parc?.CodeParc;
            Filtre filter = new Filtre("Intervention");
            foreach (var order in triPanierInter)
            {
                // Reflection on Intervention: entries whose name is not a runtime property of
                // Intervention are skipped, so a misspelt sort key is dropped rather than sent.
                var property = new Intervention().GetType()
                .GetRuntimeProperty(order.PropertyName);
                if (property == null)
                    continue;

                // Properties whose type lives in the dao namespace, such as related domain
                // objects, are added under the reflected property name; other properties are added
                // under the configured name, trimmed.
                if (property?.PropertyType != null && property.PropertyType.Namespace == "dao")
                    filter.AddFiltreAttribute(property.Name, order.Order);
                else
                    filter.AddFiltreAttribute(order.PropertyName.Trim(), order.Order);
            }
            // Only open interventions (à faire, en cours, préparée) belong in the panier, in
            // contrast to the terminal statuses used for the historique.
            filter.AddFiltreAttribute("Statut", string.Join("|", new string[] { Referentiel.Statuts.Intervention.CodeAFaire, Referentiel.Statuts.Intervention.CodeEnCours, Referentiel.Statuts.Intervention.CodePreparee }));
            // Only when the AA82 service check passes is the panier also restricted to the
            // configured maintenance type; with no configured value, an empty string is passed.
            if (EvrenixServices.IsValid("AA82"))
            {
                filter.AddFiltreAttribute("TypeMaintenance", ConfigurationManagerAccess.Manager.GetValue("synchro.parc.typePuitsITV", ""));
            }
            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.masquerItvAdministrativeDansListe", false))
            {
                filter.AddFiltreAttribute("Administrative", false);
            }
            // Same fallback order as the historique filter, but Entity.CodeParc is set on the Parc
            // attribute here, not on CodeParc.
            if (!string.IsNullOrEmpty(codeParc))
            {
                filter.AddFiltreAttribute("CodeParc", codeParc);
            }
            else if (Entity != null && !string.IsNullOrEmpty(Entity.CodeParc))
            {
                filter.AddFiltreAttribute("Parc", null, Entity.CodeParc, null);
            }
            else if (Entity != null)
            {
                filter.AddFiltreAttribute("Parc", null, Entity.GetUniqueId(), null);
            }

            return filter;
        }

        public Filtre FiltreUsagers
        {
            get
            {
                if (filtreUsagers == null)
                {
                    // Uses the persisted Id when there is one, and otherwise the unique id, so an
                    // element not yet saved can still be matched.
                    var idEP = Entity.Id == null ? Entity.GetUniqueId() : Entity.Id;
                    filtreUsagers = new Filtre(typeof(RelUsager).Name);
                    // The usager role comes from configuration, with an empty string when it is
                    // not set.
                    filtreUsagers.AddFiltreAttribute(nameof(RelUsager.RoleUsager), core.ConfigurationManagerAccess.Manager.GetValue("synchro.parc.roleUSAGER", ""));
                    filtreUsagers.AddFiltreAttribute(nameof(RelUsager.ElementParc), idEP);
                }

                return filtreUsagers;
            }
        }

        public Filtre FiltreContacts
        {
            get
            {
                if (filtreContacts == null)
                {
                    filtreContacts = new Filtre(typeof(Personne).Name);

                    // When the address belongs to a group, contacts of both the address and the
                    // group establishment are accepted through a "|" list; with no address, the
                    // filter has no establishment criterion.
                    if(Entity?.Adresse?.EtablissementGroupe != null)
                    {
                        filtreContacts.AddFiltreAttribute(nameof(Personne.Etablissement), null, $"{Entity.AdresseId}!|{Entity.Adresse.EtablissementGroupeId}!");
                    }
                    else if (Entity?.Adresse != null)
                    {
                        filtreContacts.AddFiltreAttribute(nameof(Personne.Etablissement), null, $"{Entity.AdresseId}!");
                    }                    
                }

                return filtreContacts;
            }
        }

        /// <summary>
        /// Filtre les consignes rattachées à l'élément de parc
        /// </summary>
        public Filtre FiltreConsignes
        {
            get
            {
                if (filtreConsignes == null)
                {
                    filtreConsignes = new Filtre(typeof(ConsigneParc).Name);
                    // Matches consignes whose Parc equals the PersistentId captured at first
                    // access.
                    filtreConsignes.AddFiltreAttribute("Parc", null, PersistentId);
                }

                return filtreConsignes;
            }
        }

        /// <summary>
        /// Filtre les demandes d'interventions sur un élément de parc
        /// le code ou la référence peut-être renseignée dans le champ CodeParc de DemandeIntervention
        /// </summary>
        public Filtre FiltreDemandeIntervention
        {
            get
            {
                // Stays null while there is no Entity, so callers that read it before an entity is
                // set get null back.
                if (filtreDemandeIntervention == null && Entity != null)
                {
                    filtreDemandeIntervention = new Filtre(typeof(DemandeIntervention).Name);
                    filtreDemandeIntervention.AddFiltreAttribute("NumeroNum", SortOrder.DESC);
                    filtreDemandeIntervention.NumRow = 10;
                    // The test is on Entity.CodeParc, but the value filtered on is the factory's
                    // CodeParc field that ResetPersistent copied from Persistent.
                    if (!string.IsNullOrEmpty(Entity.CodeParc))
                    {
                        filtreDemandeIntervention.AddFiltreAttribute(nameof(DemandeIntervention.CodeParc), null, CodeParc, null, false);
                    }
                    else
                    {
                        filtreDemandeIntervention.AddFiltreAttribute(nameof(DemandeIntervention.Parc), null, Entity.GetUniqueId(), null);
                    }
                    filtreDemandeIntervention.AddFiltreAttribute(nameof(DemandeIntervention.Statut), null, Referentiel.Statuts.DemandeIntervention.CodeHistorisee, null, true);
                }
                return filtreDemandeIntervention;
            }
        }

        /// <summary>
        /// Filtre les compteurs de l'élément de parc et le sous type souhaité
        /// le code ou la référence peut-être renseignée dans le champ CodeParc
        /// </summary>
        public Filtre FiltreCompteurs
        {
            get
            {
                if (filtreCompteurs == null && Entity != null)
                {
                    // The second constructor argument is the entity's unique id; LoadCompteurs
                    // later looks up the local filter by this filter's Name.
                    filtreCompteurs = new Filtre(nameof(CompteurMesure), Entity.GetUniqueId());
                    filtreCompteurs.AddFiltreAttribute("SousTypeCompteur", "()");
                    // Matches counters by code when the entity has one, and otherwise by the
                    // ElementParc relation on the unique id.
                    if (!string.IsNullOrEmpty(Entity.CodeParc))
                    {
                        filtreCompteurs.AddFiltreAttribute(nameof(CompteurMesure.CodeParc), null, CodeParc, null, false);
                    }
                    else
                    {
                        filtreCompteurs.AddFiltreAttribute(nameof(CompteurMesure.ElementParc), null, Entity.GetUniqueId(), null);
                    }
                }
                return filtreCompteurs;
            }
        }

        public Filtre FiltreRelevesLibres
        {
            get
            {
                if (filtreRelevesLibres == null)
                {
                    // The name combines a fixed prefix with PersistentId, so each element has its
                    // own saved local filter, which LoadRelevesLibres looks up by name.
                    filtreRelevesLibres = new Filtre("HistoriqueCompteurMesure", "releveSaisieLibre" + PersistentId);
                    filtreRelevesLibres.AddFiltreAttribute("ElementParc", null, PersistentId + "!");
                    filtreRelevesLibres.AddFiltreAttribute("ProprieteDesc", null, "()", null, true);
                    // The lower bound is six months before the day the filter is first built; it
                    // stays fixed until ResetPersistent clears the filter.
                    filtreRelevesLibres.AddFiltreAttribute("DateModif", DateTime.Today.AddMonths(-6), null, null);
                }
                return filtreRelevesLibres;
            }
        }

        public Filtre FiltreEquipements
        {
            get
            {
                if (filtreEquipements == null)
                {
                    filtreEquipements = new Filtre("ElementParc");
                    // Children of the current element, matched on their Pere relation.
                    filtreEquipements.AddFiltreAttribute("Pere", null, PersistentId);
                }
                return filtreEquipements;
            }

        }

        public Filtre FiltreDevis
        {
            get
            {
                if (filtreDevis == null)
                {
                    filtreDevis = new Filtre("Devis");
                    // Sent to the service together with the filter, telling it that the request
                    // comes from an ElementParc screen.
                    filtreDevis.ExtendedProperties = new Dictionary<string, string>() { { "CallerShapeType", "ElementParc" } };
                    filtreDevis.AddFiltreAttribute("DateCreation", DateTime.Today.AddMonths(-6).Date, null, null, false);
                    // Pattern built from the code twice: for a code P1 it gives "P1%|%#P1%".
                    // Factory.Entity is this same instance's Entity, and with no entity the
                    // pattern becomes "%|%#%".
                    filtreDevis.AddFiltreAttribute("ImputationsCodeParc", Factory.Entity?.CodeParc + "%|%#" + Factory.Entity?.CodeParc + "%");
                    // The two status ids are joined with "|" and the last one carries a "!"
                    // suffix, the same suffix used on other single-value criteria in this file.
                    filtreDevis.AddFiltreAttribute("StatutId", null, Referentiel.Statuts.Devis.ObjCommandePartielSolde.Id + "|" + Referentiel.Statuts.Devis.ObjRemplace.Id + "!", null, true);
                }
                return filtreDevis;
            }
        }

        /// <summary>
        /// permet de savoir si l'élément de parc est préféré(icone différente en offline)
        /// </summary>
        /// <param name="parc">L'ep pour lequel on souhaite l'icone par défaut ou non</param>
        /// <returns>Icone élément de parc</returns>
        public static string GetIconeParc(ElementParc parc)
        {
            // A missing parc or type gives an empty string, not a file name.
            if (parc == null || parc.TypeElementParc == null) return string.Empty;
            // For a type code ABC the result is "typeElementParc_ABC.png", or
            // "typeElementParc_ABC_PREF.png" when the preference rule below matches.
            string icone = "typeElementParc_" + parc.TypeElementParc.Code;
            try
            {
                // The suffix is added only for a preferred technical machine or a preferred
                // sur-tech element, each checked against its own type code.
                if ((parc.TechPreferentiel && (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeTechMachine)) || (parc.SurTechPreferentiel && (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeSurTech)))
                {
                    icone += "_PREF";
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown by the check is logged as a warning and the plain icon name
                // is still returned.
                Diagnostic.Log(Diagnostic.ELevelLog.Warn, "GetIconeParc", ex.Message, ex);
            }
            icone += ".png";
            return icone;
        }

        /// <summary>
        /// Retourne l'element de parc à partir de son code
        /// </summary>
        /// <param name="codeParc">Le code parc</param>
        /// <returns>L'element de parc comportant un code parc identique</returns>
        public static ElementParc GetParcFromCodeParc(string codeParc)
        {
            // A null or empty code returns null without querying.
            if (string.IsNullOrEmpty(codeParc)) return null;
            Filtre filter = new Filtre("ElementParc");
            filter.AddFiltreAttribute("CodeParc", codeParc + "!");
            // Reads only the offline store; an element present only online is not found here.
            return DataManager.Offline.GetObject<ElementParc>(filter) as ElementParc;
        }

        /// <summary>
        /// Permet avoir l'id d'un type element parc à partir de code
        /// </summary>
        /// <param name="codeParcId">Le code</param>
        /// <returns>L'id du type element parc</returns>
        public static string GetTypeElementParcIdFromCode(string codeParcId)
        {
            // Builds the id by prefixing the given code: "M" gives "TYPE-ELEMENT-PARC#M", and a
            // null code gives the bare prefix because string concatenation treats null as empty.
            return "TYPE-ELEMENT-PARC#" + codeParcId;
        }

        /// <summary>
        /// Permet de recupérer les geopositionnements pour le parc passé en param
        /// </summary>
        /// <param name="parc"></param>
        /// <returns></returns>
        public static async Task<List<GeoPositionnement>> GetGeopositionnementsFromParc(ElementParc parc, bool checkOnlineIfNull = false)
        {
            // The null check runs before any filter is built, so a null parc always throws.
            if (parc == null) throw new ArgumentNullException("parc", "Parc ne peut être null");

            Filtre filtreGeo = new Filtre(typeof(GeoPositionnement)?.Name);
            // An element without an Id is filtered on an empty string; the DateModif descending
            // sort puts the most recently modified position first, which the callers below rely on
            // when they take First().
            filtreGeo.AddFiltreAttribute(nameof(GeoPositionnement.Parc), parc.Id ?? string.Empty);
            filtreGeo.AddFiltreAttribute(nameof(GeoPositionnement.DateModif), SortOrder.DESC);

            var result = DataManager.Offline.GetObjects<GeoPositionnement>(filtreGeo);

            // The online lookup runs only when asked for and when the offline result is null or
            // empty.
            if (checkOnlineIfNull)
            {
                // On verifie qu'il y en a online
                if (result == null || result.Count == 0)
                {
                    // A count request first, so that no full fetch is made when the server has
                    // nothing.
                    var nbrOnline = DataManager.Online.GetCount(filtreGeo);
                    if (nbrOnline == 0) return result;
                    // The task is built but not started here; it is handed to
                    // ExecuteAndResultAsync, and its body stores the online rows offline before
                    // returning them as GeoPositionnement.
                    var tGeo = new Task<List<GeoPositionnement>>(() =>
                    {
                        var responce = DataManager.Online.GetObjects(filtreGeo);
                        DataManager.Offline.Append(filtreGeo.ShapeType, responce);
                        return responce.OfType<GeoPositionnement>().ToList();
                    });
                    result = await EvrenixServices.ExecuteAndResultAsync(tGeo, false, false, null);
                }
            }

            // A null result is turned into an empty list, so callers can test Count without a null
            // check.
            return result == null ? new List<GeoPositionnement>() : result;
        }

        /// <summary>
        /// Permet de recupérer le premier geopositionnements, si il n'y en a pas pour le parc passé en param, cherche dans la hiérarchie le parent le plus proche avec un geopositionnement, si il n'y en a pas retourne null
        /// </summary>
        /// <param name="parc"></param>
        /// <returns></returns>
        public async static Task<GeoPositionnement> RechercheFirstGeopositionnementFromParc(ElementParc parc)
        {
            if (parc == null) throw new ArgumentNullException("parc", "Parc ne peut être null");

            // Called without the online flag, so this search and the parent walk below use offline
            // data only.
            var parcGeoPos = await GetGeopositionnementsFromParc(parc);

            if (parcGeoPos.Count > 0) return parcGeoPos.First();

            GeoPositionnement result = null;

            // Walks up Pere one level at a time and stops at the first ancestor with a position,
            // or at the root; for A with parent B and grandparent C, where only C has positions,
            // it returns C's first one.
            while (parc.Pere != null && result == null)
            {
                parc = parc.Pere;
                List<GeoPositionnement> positionnements = await GetGeopositionnementsFromParc(parc);
                if (positionnements.Count > 0 && positionnements.First() != null && positionnements.First() != null)
                    result = positionnements.First();
            }
            return result;
        }

        /// <summary>
        /// Cherche les coordonnées de l'element de parc passé en param, si il n'y en a pas, les cherches parmi ses ancetres, si il n'y en a toujours pas retourne (0, 0)
        /// </summary>
        /// <param name="parc"></param>
        /// <returns></returns>
        public async static Task<(decimal Lat, decimal Lon)> GetAncestorsCoordinatesFromParc(ElementParc parc)
        {
            if (parc == null) throw new ArgumentNullException("parc", "Parc ne peut être null");

            (decimal Lat, decimal Lon) result = (decimal.Zero, decimal.Zero);
            bool stop = false;
            // Each pass checks one node's geopositions and then moves to its Pere, until
            // coordinates are found, an address node has been used or the chain ends.
            while (parc != null && result.Lat == decimal.Zero && result.Lon == decimal.Zero && !stop)
            {
                var parcGeoPos = await GetGeopositionnementsFromParc(parc);
                if (parcGeoPos.Count > 0 && parcGeoPos.First() != null && parcGeoPos.First() != null)
                {
                    result.Lat = parcGeoPos.First().Latitude;
                    result.Lon = parcGeoPos.First().Longitude;
                }
                // On an address or sub-address node with no usable geoposition, the address
                // coordinates are taken and the walk stops even if they are also zero, so no
                // ancestor above an address is searched.
                if (result.Lat == decimal.Zero && result.Lon == decimal.Zero && (parc.TypeElementParc.Equals(Referentiel.CodeLibelles.TypeElementParc.ObjAdresse) || parc.IsSousAdresse))
                {
                    result.Lat = parc.Adresse.Latitude;
                    result.Lon = parc.Adresse.Longitude;
                    stop = true;
                }
                parc = parc.Pere;
            }

            return result;
        }
        #region operation
        /// <summary>
        /// Transfert des reparables d'un parc ateliers vers les ateliers parents des parcs réparables et met à jour l'intervention de panne concernée
        /// </summary>
        /// <param name="parcsAteliers"></param>
        /// <param name="parcsReparables"></param>
        /// <param name="interventionDePanne"></param>
        public bool TransfertReparablesAteliers(ElementParc[] parcsAteliers, ElementParc[] parcsReparables, Intervention interventionDePanne)
        {
            // Each element becomes "ElementParc.<unique id>" and they are joined with "|": two
            // ateliers A1 and A2 give "ElementParc.A1|ElementParc.A2".
            var parcsAteliersId = string.Join("|", parcsAteliers.Select(x => "ElementParc." + x.GetUniqueId()));
            var parcsReparablesId = string.Join("|", parcsReparables.Select(x => "ElementParc." + x.GetUniqueId()));
            OperationState operation = new OperationState(OP_TRANSFERT_REPARABLES_ATELIER_MOBILITE);
            // Both lists go under the same parameter name, ateliers first and réparables second,
            // typed as persistent array batch parameters.
            EvrenixUtils.AddParametre(operation, "elementParc", parcsAteliersId, "evrenix.antenna.batch.CPersistentArrayBatchParam,evrenix.antenna.business");
            EvrenixUtils.AddParametre(operation, "elementParc", parcsReparablesId, "evrenix.antenna.batch.CPersistentArrayBatchParam,evrenix.antenna.business");
            EvrenixUtils.AddParametre(operation, "intervention", interventionDePanne);
            // The operation runs through the offline manager, and only its Resultat flag is
            // returned to the caller.
            EvrenixServiceResult response = DataManager.Offline.RunOperation(OP_TRANSFERT_REPARABLES_ATELIER_MOBILITE, operation);
            return response.Resultat;
        }

        /// <summary>
        /// Transfert les réparables d'un magasin vers les magasins parents et met à jour l'intervention de réparation concernée
        /// </summary>
        /// <param name="parcMagasin"></param>
        /// <param name="parcReparable"></param>
        /// <param name="interventionDeReparation"></param>
        /// <returns></returns>
        public bool TransfertReparableMagasin(ElementParc parcMagasin, ElementParc parcReparable, Intervention interventionDeReparation)
        {
            // Unlike the array variants, single elements are passed as objects, magasin first and
            // then réparable, under the same parameter name.
            OperationState operation = new OperationState(OP_TRANSFERT_REPARABLES_MAGASIN_MOBILITE);
            EvrenixUtils.AddParametre(operation, "elementParc", parcMagasin);
            EvrenixUtils.AddParametre(operation, "elementParc", parcReparable);
            EvrenixUtils.AddParametre(operation, "intervention", interventionDeReparation);
            EvrenixServiceResult response = DataManager.Offline.RunOperation(OP_TRANSFERT_REPARABLES_MAGASIN_MOBILITE, operation);
            return response.Resultat;
        }

        /// <summary>
        /// Transfert des reparables d'un parc equipement vers les equipements parents des parcs réparables et met à jour l'intervention de panne concernée
        /// </summary>
        /// <param name="parcsMachines"></param>
        /// <param name="parcsReparables"></param>
        /// <param name="interventionDeReparation"></param>
        public bool TransfertReparableParcMachines(ElementParc[] parcsMachines, ElementParc[] parcsReparables, Intervention interventionDeReparation)
        {
            // Same id-list encoding as TransfertReparablesAteliers, with the machine parcs listed
            // first.
            var parcsMachinesId = string.Join("|", parcsMachines.Select(x => "ElementParc." + x.GetUniqueId()));
            var parcsReparablesId = string.Join("|", parcsReparables.Select(x => "ElementParc." + x.GetUniqueId()));
            OperationState operation = new OperationState(OP_TRANSFERT_REPARABLES_PARCMACHINES_MOBILITE);
            EvrenixUtils.AddParametre(operation, "elementParc", parcsMachinesId, "evrenix.antenna.batch.CPersistentArrayBatchParam,evrenix.antenna.business");
            EvrenixUtils.AddParametre(operation, "elementParc", parcsReparablesId, "evrenix.antenna.batch.CPersistentArrayBatchParam,evrenix.antenna.business");
            EvrenixUtils.AddParametre(operation, "intervention", interventionDeReparation);
            EvrenixServiceResult response = DataManager.Offline.RunOperation(OP_TRANSFERT_REPARABLES_PARCMACHINES_MOBILITE, operation);
            return response.Resultat;
        }
        #endregion

        #region methode
        public bool LoadDemandeIntervention()
        {
            // Syncs when the factory is online, or when a connection is possible and the DI sync
            // trail recorded for this code has expired past the 1440 threshold; the trail is then
            // renewed so that the next call reads offline only.
            if (OnLine || (EvrenixServices.CanConnect && SQLite.SQLLocalManager.IsExpiredSyncTrail(1440, "ElementParc", Entity.CodeParc, Enums.ESyncTrailName.DI.ToString())))
            {
                engine.Sync.Engine.SyncDemandesInterventions(FiltreDemandeIntervention);
                SQLite.SQLLocalManager.AppendSyncTrail("ElementParc", Entity.CodeParc, Enums.ESyncTrailName.DI.ToString());
            }
            // The offline read always happens, whether or not a sync ran, so the list reflects the
            // local store.
            demandeInterventionData = DataManager.Offline.GetObjects(FiltreDemandeIntervention);
            Filtre filtreSansCode = new Filtre(typeof(DemandeIntervention).Name);
            // Second query on DateCreation with DateTime.MinValue, matched on the same code or
            // unique-id criterion as FiltreDemandeIntervention.
            filtreSansCode.AddFiltreAttribute("DateCreation", DateTime.MinValue);
            if (!string.IsNullOrEmpty(Entity.CodeParc))
            {
                filtreSansCode.AddFiltreAttribute(nameof(DemandeIntervention.CodeParc), null, CodeParc, null, false);
            }
            else
            {
                filtreSansCode.AddFiltreAttribute(nameof(DemandeIntervention.Parc), null, Entity.GetUniqueId(), null);
            }
            List<DomainObject> listeSansCode = DataManager.Offline.GetObjects(filtreSansCode);
            //pour remettre les di créé en masse sans code mais avec propriété parc.
            if (demandeInterventionData.Count > 0)
            {
                // When the main list already has rows, extra rows whose Id matches no unique id
                // already in the list are put in front; if it is empty, all extra rows are
                // appended.
                demandeInterventionData.InsertRange(0, listeSansCode.Where(x => !demandeInterventionData.Exists(di => di.GetUniqueId() == x.Id)));
            }
            else
            {
                demandeInterventionData.AddRange(listeSansCode);
            }

            // Always returns true, even when both queries found nothing.
            return true;
        }

        public bool LoadHistorique()
        {
            // Same sync rule as the demandes, using the Historique trail; a Complete synchro event
            // is raised after the fetch.
            if (OnLine || (EvrenixServices.CanConnect && SQLite.SQLLocalManager.IsExpiredSyncTrail(1440, "ElementParc", Entity.CodeParc, Enums.ESyncTrailName.Historique.ToString())))
            {
                List<string> idInters = new List<string>();
                engine.Sync.Engine.RecupererHistorique(new[] { Entity.CodeParc }, idInters);
                engine.Sync.Engine.RaiseSynchroEvent(0, string.Empty, string.Empty, SynchroEventArgs.EState.Complete);
            }
            // Rebuilt from Entity before reading, so a code change since the last load is taken
            // into account.
            filtreHistorique = ConstruireFiltreHistorique(Entity);
            // Read offline and then sorted in memory by FinReel, newest first, with Id breaking
            // ties, so rows with equal end times keep a stable order.
            historiqueData = DataManager.Offline.GetObjects<Intervention>(FiltreHistorique)
                .OrderByDescending(x => x.FinReel)
                .ThenBy(x => x.Id)
                .ToList();
            return true;
        }

        public bool LoadUsagers()
        {
            // The usager and contact trails use a 10080 threshold instead of 1440.
            if (OnLine || (EvrenixServices.CanConnect && SQLite.SQLLocalManager.IsExpiredSyncTrail(10080, "ElementParc", Entity.CodeParc, Enums.ESyncTrailName.Usager.ToString())))
            {
                DataManager.Offline.Append(FiltreUsagers.ShapeType, DataManager.Online.GetObjects(FiltreUsagers));
                SQLite.SQLLocalManager.AppendSyncTrail("ElementParc", Entity.CodeParc, Enums.ESyncTrailName.Usager.ToString());
            }

            usagersData = DataManager.Offline.GetObjects(FiltreUsagers);
            // Returns whether any usager was found locally, not whether the online fetch
            // succeeded.
            return usagersData.Count > 0;
        }
        public bool LoadContacts()
        {
            // An entity without an address gets an empty list and false, so FiltreContacts is
            // never sent without an establishment criterion from here.
            if (Entity != null && Entity.Adresse == null)
            {
                contactsData = new List<DomainObject>();
                return false;
            }
            if (OnLine || (EvrenixServices.CanConnect && SQLite.SQLLocalManager.IsExpiredSyncTrail(10080, "ElementParc", Entity.CodeParc, Enums.ESyncTrailName.Contact.ToString())))
            {
                // Online rows are appended under the Personne shape type.
                DataManager.Offline.Append(typeof(Personne).Name, DataManager.Online.GetObjects(FiltreContacts));
                SQLite.SQLLocalManager.AppendSyncTrail("ElementParc", Entity.CodeParc, Enums.ESyncTrailName.Contact.ToString());
            }

            contactsData = DataManager.Offline.GetObjects(FiltreContacts);
            return contactsData.Count > 0;
        }

        public bool LoadPanier()
        {
            try
            {
                // Exceptions anywhere in the sync or the offline read are caught below and
                // reported as false.
                if (OnLine || (EvrenixServices.CanConnect && SQLite.SQLLocalManager.IsExpiredSyncTrail(1440, "ElementParc", Entity.CodeParc, Enums.ESyncTrailName.Panier.ToString())))
                {
                    List<string> idInters = new List<string>();
                    // The list handed to RecupererPanier is then used as the
                    // ImputationIntervention criterion; when panier sync is not allowed it is
                    // still the empty list created here.
                    if (engine.Sync.IsSyncPanierAllow())
                        engine.Sync.Engine.RecupererPanier(new[] { Entity.CodeParc }, idInters);
                    // Also fetches the open expense lines (type T40, not yet réalisées) attached
                    // to those interventions and stores them offline.
                    var filter = new Filtre(nameof(LigneDepense));
                    filter.AddFiltreAttribute("TypeMouvement", null, "T40");
                    filter.AddFiltreAttribute("Realise", null, false);
                    filter.AddFiltreAttribute("ImputationIntervention", idInters);
                    DataManager.Offline.Append(filter.ShapeType, DataManager.Online.GetObjects(filter));
                    engine.Sync.Engine.RaiseSynchroEvent(0, string.Empty, string.Empty, SynchroEventArgs.EState.Complete);
                }
                // Rebuilt from Entity before reading, as in LoadHistorique.
                filtrePanier = ConstruireFiltrePanier(Entity);
                panierData = DataManager.Offline.GetObjects<Intervention>(FiltrePanier);
                return panierData.Count > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool LoadRelevesLibres()
        {
            if (OnLine)
            {
                // When online, the fetched ids are recorded on the filter and the filter is saved,
                // so that offline use can find which rows belong to it.
                var response = DataManager.Online.GetObjects(FiltreRelevesLibres);
                DataManager.Offline.Append(FiltreRelevesLibres.ShapeType, response);
                FiltreRelevesLibres.SetResults(response.Select(x => x.Id).ToList());
                DataManager.AppData.SaveFiltre(FiltreRelevesLibres);
            }

            relevesLibreData = DataManager.Offline.GetObjects(FiltreRelevesLibres);

            // The result says whether the saved local filter has data, not whether
            // relevesLibreData is non-empty.
            return DomainObjectFactory.HaveLocalData(DomainObjectFactory.GetLocalFiltre(FiltreRelevesLibres.Name));
        }

        public bool LoadCompteurs()
        {
            if (OnLine)
            {
                // Same online, record-ids and save-filter sequence as LoadRelevesLibres;
                // FiltreCompteurs is null without an Entity, so this expects one to be set.
                var response = DataManager.Online.GetObjects(FiltreCompteurs);
                DataManager.Offline.Append(FiltreCompteurs.ShapeType, response);
                FiltreCompteurs.SetResults(response.Select(x => x.Id).ToList());
                DataManager.AppData.SaveFiltre(FiltreCompteurs);
            }

            compteurData = DataManager.Offline.GetObjects(FiltreCompteurs);

            return DomainObjectFactory.HaveLocalData(DomainObjectFactory.GetLocalFiltre(FiltreCompteurs.Name));
        }

        public bool LoadEquipements()
        {
            if (OnLine)
            {
                // Only an online factory fetches children; otherwise it relies on what is already
                // stored.
                DataManager.Offline.Append(FiltreEquipements.ShapeType, DataManager.Online.GetObjects(FiltreEquipements));
            }

            equipementsData = DataManager.Offline.GetObjects(FiltreEquipements);
            return equipementsData.Count > 0;
        }

        public bool LoadDevis()
        {
            // Same trail rule as the demandes, with the Devis trail; a Complete synchro event is
            // raised after the fetch.
            if (OnLine || (EvrenixServices.CanConnect && SQLite.SQLLocalManager.IsExpiredSyncTrail(1440, "ElementParc", Entity.CodeParc, Enums.ESyncTrailName.Devis.ToString())))
            {
                DataManager.Offline.Append(FiltreDevis.ShapeType, DataManager.Online.GetObjects(FiltreDevis));
                SQLite.SQLLocalManager.AppendSyncTrail("ElementParc", Entity.CodeParc, Enums.ESyncTrailName.Devis.ToString());
                engine.Sync.Engine.RaiseSynchroEvent(0, string.Empty, string.Empty, SynchroEventArgs.EState.Complete);
            }

            devisData = DataManager.Offline.GetObjects(FiltreDevis);
            return devisData.Count > 0;
        }

        public bool LoadConsignes()
        {
            if (OnLine)
            {
                // Consignes are fetched only when online; there is no sync-trail check here.
                DataManager.Offline.Append(FiltreConsignes.ShapeType, DataManager.Online.GetObjects(FiltreConsignes));
            }
            consignesData = DataManager.Offline.GetObjects(FiltreConsignes);

            return consignesData.Count > 0;
        }

        public void LoadComplements()
        {
            try
            {
                // Offline RelPropriete rows tied to the element's type; the null-conditional on
                // Where has no effect, since Where returns a sequence.
                List<RelPropriete> pElementParc = DataManager.Offline.GetObjects<RelPropriete>("RelPropriete").Where(p => p.TypeElementParcId == this.Entity.TypeElementParcId)?.ToList();
                // When the element has a family, relations whose perspective code is a prefix of
                // the family code are added as well: a family code "AB12" matches relations on
                // "AB" and "AB12".
                if (this.Entity.PerspectiveFamille != null) { pElementParc.AddRange(DataManager.Offline.GetObjects<RelPropriete>("RelPropriete").Where(p => p.ElementPerspective != null && this.Entity.PerspectiveFamille.CodePerspective.StartsWith(p.ElementPerspective.CodePerspective))); }
                this.complementsData = new List<RelPropriete>();
                foreach (RelPropriete rel in pElementParc)
                {
                    // Hidden relations and those without a Propriete are dropped.
                    if (!rel.Visible || rel.Propriete == null) { continue; }
                    this.complementsData.Add(rel);
                }
                if (this.complementsData.Count > 0)
                {
                    // Keeps the first relation of each ProprieteId; type-based rows were added
                    // first, so they win over perspective rows for the same property.
                    var propriete = this.complementsData.GroupBy(x => x.ProprieteId);
                    this.complementsData = propriete.Select(x => x.First()).ToList();
                }
            }
            catch { }
        }

        public bool LoadProprietes()
        {
            if (OnLine)
            {
                var response = DataManager.Online.GetObjects(FiltreProprietes);
                DataManager.Offline.Append(FiltreProprietes.ShapeType, response);
                FiltreProprietes.SetResults(response.Select(x => x.Id).ToList());
                DataManager.AppData.SaveFiltre(FiltreProprietes);
            }

            proprietesData = DataManager.Offline.GetObjects(FiltreProprietes);

            return DomainObjectFactory.HaveLocalData(DomainObjectFactory.GetLocalFiltre(FiltreProprietes.Name));
        }

        public string GetLibelleParcArret(ElementParc parc)
        {
            // Picks the translated "arrêt" label for the element's type group: adresse, ensemble
            // d'équipements, équipement or réparable; any other type, or a missing one, gives an
            // empty string.
            if (parc == null || parc.TypeElementParc == null) return string.Empty;
            if (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeAdresse)
            {
                return Trad.parc_arret_adresse.UpperFirstChar();
            }
            else if (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeSurTechTypeEvrenix
                || parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeSurTechTypeUser
                || parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeSurTech)
            {
                return Trad.parc_arret_ensemble_equipement.UpperFirstChar();
            }
            else if (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeTechTypeEvrenix
                || parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeTechTypeUser
                || parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeTechMachine)
            {
                return Trad.parc_arret_equipement.UpperFirstChar();
            }
            else if (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeReparable)
            {
                return Trad.parc_arret_reparable.UpperFirstChar();
            }
            else
                return string.Empty;
        }

        public string GetLibelleParcMarche(ElementParc parc)
        {
            // Same grouping as GetLibelleParcArret, returning the "marche" labels instead.
            if (parc == null || parc.TypeElementParc == null) return string.Empty;
            if (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeAdresse)
            {
                return Trad.parc_marche_adresse.UpperFirstChar();
            }
            else if (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeSurTechTypeEvrenix
                || parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeSurTechTypeUser
                || parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeSurTech)
            {
                return Trad.parc_marche_ensemble_equipement.UpperFirstChar();
            }
            else if (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeTechTypeEvrenix
                || parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeTechTypeUser
                || parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeTechMachine)
            {

                return Trad.parc_marche_equipement.UpperFirstChar();
            }
            else if (parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeReparable)
            {
                return Trad.parc_marche_reparable.UpperFirstChar();
            }
            else
                return string.Empty;
        }

        #endregion

        #region recherche

        /// <summary>
        /// Retourne le parc Adresse (TypeEP = ADR) dans la hierarchie correspondant au parc courant
        /// </summary>
        /// <param name="value">Le parc d'origine</param>
        /// <returns>le parc Adresse associé</returns>
        public ElementParc RechercheParcAdresse(ElementParc value)
        {
            if (value == null)
            {
                return null;
            }

            // A sur-adresse is above any address, so it has no address of its own and null is
            // returned.
            if (value.TypeElementParcId == Referentiel.CodeLibelles.TypeElementParc.ObjSurAdresse.Id)
            {
                return null;
            }

            // Climbs Pere until an address-type node or a sub-address is reached; if the chain
            // ends first, value is null and null is returned.
            while (value.TypeElementParcId != Referentiel.CodeLibelles.TypeElementParc.ObjAdresse.Id)
            {
                if (value.IsSousAdresse)
                {
                    break;
                }

                value = value.Pere;
                if (value == null)
                {
                    break;
                }
            }

            return value;
        }

        public ElementPerspective RechercheFamille(ElementParc value)
        {
            if (value == null) return null;
            ElementParc parc = value;
            // Returns the nearest PerspectiveFamille, checking the element itself first and then
            // each ancestor; null if none has one.
            do
            {
                if (parc.PerspectiveFamille != null)
                {
                    return parc.PerspectiveFamille;
                }
                parc = parc.Pere;
            }
            while (parc != null);
            return null;
        }

        /// <summary>
        /// Retourne l'établissement associé ou se fait associer à l'élément de parc Adrese si il n'y a pas d'établissement associé a l'element de parc.
        /// </summary>
        /// <param name="parc">Le parc d'origine</param>
        /// <returns>le parc Adresse associé</returns>
        public Etablissement RechercheAdresse(ElementParc parc)
        {
            // An active root element gets no address; a null parc also ends up returning null
            // below.
            if ((parc?.Actif == true) && parc?.Pere == null) return null;

            // An existing Adresse on the element is returned as is, without walking the hierarchy.
            var etablissement = parc == null ? null : parc.Adresse;
            if (parc != null && etablissement == null)
            {
                if (parc.TypeElementParc?.Code != Referentiel.CodeLibelles.TypeElementParc.CodeSurAdresse)
                {
                    string getIdAdd = null;
                    string getCodeAdd = null;
                    string getLibelleAdd = null;
                    ElementParc findAdresse = parc;
                    // Records Id, Libelle and Appellation of each visited node; the loop stops at
                    // an address-type node or at the root, so the values come from that node.
                    do
                    {
                        getIdAdd = findAdresse.Id;
                        getCodeAdd = findAdresse.Libelle;
                        getLibelleAdd = findAdresse.Appellation;
                        if (findAdresse.TypeElementParc?.Code == Referentiel.CodeLibelles.TypeElementParc.CodeAdresse)
                            break;

                        findAdresse = findAdresse.Pere;
                    } while (findAdresse != null);
                    // The new Etablissement takes the node's Appellation as its first argument and
                    // its Libelle as its second.
                    if (getIdAdd != null)
                    {                        
                        Filtre identifiantFiltre = new Filtre(typeof(ElementParc).Name);                        
                        identifiantFiltre.AddFiltreAttribute("IdentifiantId", null, getIdAdd + "!");                        
                        // A new Etablissement is stored in Adresse and returned.
                        etablissement = Adresse = new Etablissement(getLibelleAdd, getCodeAdd);
                    }
                }                
            }

            return etablissement;
        }

        public ElementParc RechercheParc(string id, bool shouldRefresh = true)
        {
            // Single quotes are doubled to fit inside the SQL literal: "a'b" becomes "a''b".
            string safeId = id?.Replace("'", "''");
            // One local query matches the value against Id, CodeParc, Appellation, RefExterne or
            // NumeroSerie; the first row returned is used.
            string sql = string.Format("SELECT p1.* FROM SQLiteModelElementParc p1 WHERE p1.Id = '{0}' OR p1.CodeParc = '{0}'" +
               "OR p1.Appellation = '{0}'OR p1.RefExterne = '{0}'OR p1.NumeroSerie = '{0}'", safeId);
            ElementParc parc = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows(typeof(ElementParc).Name, sql).FirstOrDefault() as ElementParc;
            // Only when nothing was found locally, a connection is possible and a refresh is
            // wanted, the element is fetched online by IdentifiantId.
            if (parc == null && EvrenixServices.CanConnect && shouldRefresh)
            {
                Filtre identifiantFiltre = new Filtre(typeof(ElementParc).Name);
                identifiantFiltre.AddFiltreAttribute("IdentifiantId", id);
                ElementParc t = DataManager.Online.GetObject<ElementParc>(identifiantFiltre);
                if (t != null)
                {
                    DataManager.Offline.Append(identifiantFiltre.ShapeType, t);
                    // A found element also becomes the factory's Entity, so the cached filters and
                    // the other members then refer to it.
                    Entity = t;
                    // on sync nous meme l'élément car il y a un code terrain et un prebord dans l'online
                    if (AppManagerAccess.Manager.ApplicationName == "EVRENIXTouch") engine.Sync.Engine.SyncElementParc(t);
                }
                // If the online lookup returns nothing, a last attempt is made through
                // DomainObjectFactory with the raw id.
                parc = t ?? DomainObjectFactory.GetObject<ElementParc>(id);
            }
            return parc;
        }

        public ZoneAstreinte RechercheZoneAstreinte(string id)
        {
            // Local lookup first; the online fetch below runs only on a miss with a possible
            // connection, and a found zone is stored offline.
            ZoneAstreinte zone = DomainObjectFactory.GetObject<ZoneAstreinte>(id);
            if (zone == null && EvrenixServices.CanConnect)
            {
                Filtre identifiantFiltre = new Filtre(typeof(ZoneAstreinte).Name);
                identifiantFiltre.AddFiltreAttribute("IdentifiantId", id);
                ZoneAstreinte t = DataManager.Online.GetObject<ZoneAstreinte>(identifiantFiltre);
                if (t != null)
                {
                    DataManager.Offline.Append(identifiantFiltre.ShapeType, t);
                }
                zone = t ?? DomainObjectFactory.GetObject<ZoneAstreinte>(id);
            }
            return zone;
        }

        public CompteurMesure RechercheCompteurMesure(string id)
        {
            CompteurMesure compteurMesure = DomainObjectFactory.GetObject<CompteurMesure>(id);
            if (compteurMesure == null && EvrenixServices.CanConnect)
            {
                // The online fetch runs inside ExecuteAndResult; a found counter is stored offline
                // and its history loaded through ReleveCompteurFactory.
                compteurMesure = EvrenixServices.ExecuteAndResult(() =>
                {
                    Filtre identifiantFiltre = new Filtre(typeof(CompteurMesure).Name);
                    identifiantFiltre.AddFiltreAttribute("IdentifiantId", id);
                    CompteurMesure t = DataManager.Online.GetObject<CompteurMesure>(identifiantFiltre);
                    if (t != null)
                    {
                        DataManager.Offline.Append(identifiantFiltre.ShapeType, t);
                        // ReleveCompteurFactory is switched online just for LoadHistorique; the
                        // finally block always sets it back to false, whatever it was before.
                        ReleveCompteurFactory.Factory.OnLine = true;
                        ReleveCompteurFactory.Factory.Persistent = t;
                        try
                        {
                            ReleveCompteurFactory.Factory.LoadHistorique();
                        }
                        finally
                        {
                            ReleveCompteurFactory.Factory.OnLine = false;
                        }
                    }
                    return t;
                }, true, true, null);
            }
            return compteurMesure;
        }

        #endregion

        #region utilitaires

        public string AdresseParc(string cheminParc, string cheminParcCourt)
        {
            // Spaced slashes are swapped for markers before splitting, so only bare "/" separates
            // segments; " / " is replaced first because the shorter patterns would otherwise
            // consume part of it.
            cheminParc = cheminParc.Replace(" / ", "#ESLASHE#").Replace(" /", "#ESLASH#").Replace("/ ", "#SLASHE#");
            cheminParcCourt = cheminParcCourt.Replace(" / ", "#ESLASHE#").Replace(" /", "#ESLASH#").Replace("/ ", "#SLASHE#");
            // Example: court path "Usine / Nord/Ligne 3" splits into "Usine#ESLASHE#Nord" and
            // "Ligne 3"; if the full path contains the first segment, "Usine / Nord" is returned
            // after the markers are restored.
            string[] paths = cheminParcCourt.Split('/');
            string data = paths[0];
            // Falls back to the second segment only when the first is not found in the full path
            // and a second one exists; an empty first segment is always found, so it is returned
            // as empty.
            if (!cheminParc.Contains(data) && paths.Length >= 2)
            {
                data = paths[1];
            }
            return data.Replace("#ESLASHE#", " / ").Replace("#ESLASH#", " /").Replace("#SLASHE#", "/ ");
        }
        #endregion

        #region méthodes abstraites

        /// <summary>
        /// permet de déplacer un element de parc(charger un parc dans un autre)
        /// </summary>
        /// <param name="parc">la source</param>
        /// <param name="destination">la destination</param>
        /// <returns> succès ou non</returns>
        public bool DeplacerParc(ElementParc parc, ElementParc destination)
        {
            // Both elements must exist, must not be awaiting creation and must have an Id;
            // otherwise false is returned and no operation runs.
            if (parc == null || parc.ToCreate || string.IsNullOrEmpty(parc.Id) || destination == null || destination.ToCreate || string.IsNullOrEmpty(destination.Id)) return false;
            OperationState operation = new OperationState(OP_DEPLACER);
            EvrenixUtils.AddPersistentParametre(operation, "origine", parc);
            EvrenixUtils.AddPersistentParametre(operation, "destination", destination);
            // The current user is sent as the person performing the move.
            EvrenixUtils.AddPersistentParametre(operation, "personne", engine.Sync.Engine.CurrentUser);
            EvrenixServiceResult response = DataManager.Offline.RunOperation(OP_DEPLACER, operation);
            return response.Resultat;
        }

        /// <summary>
        /// Called by the base class when the persistent element changes; it clears every cached
        /// filter so the lazy getters rebuild them for the new element.
        /// </summary>
        protected override void ResetPersistent()
        {
            base.ResetPersistent();
            filtreUsagers = null;
            filtreContacts = null;
            filtreCompteurs = null;
            filtreRelevesLibres = null;
            filtreConsignes = null;
            filtreEquipements = null;
            filtreDemandeIntervention = null;
            filtreHistorique = null;
            filtrePanier = null;
            filtreProprietes = null;
            filtreDevis = null;
            // Only these five data lists are cleared; usagers, contacts, relevés, consignes,
            // équipements, compléments and propriétés keep their last values until reloaded.
            historiqueData = null;
            demandeInterventionData = null;
            panierData = null;
            compteurData = null;
            devisData = null;
            // CodeParc and Adresse follow the new element, or become null when there is none.
            if (Persistent != null)
            {
                CodeParc = ((ElementParc)Persistent).CodeParc;
                Adresse = ((ElementParc)Persistent).Adresse;
            }
            else
            {
                CodeParc = null;
                Adresse = null;
            }
        }

        public bool MarcheArret(bool marcheArret, DateTime dateHeure, Intervention itv = null, DemandeIntervention di = null)
        {
            // The intervention's stop alert is cleared and its date set; it is saved only if that
            // changed something.
            if (itv != null)
            {
                itv.AlerteArret = false;
                itv.DateHeureMarcheArret = dateHeure;
                if (itv.HaveChanged) itv.Save();
            }
            // TauxMarche is 100 for running and 0 for stopped, written both on the entity and on
            // its model before the entity is stored offline.
            Factory.Entity.TauxMarche = marcheArret ? 100 : 0;
            Factory.Entity.DateTauxMarche = dateHeure;
            ((ModelElementParc)Factory.Entity.Model).TauxMarche = marcheArret ? 100 : 0;
            ((ModelElementParc)Factory.Entity.Model).DateTauxMarche = dateHeure;
            DataManager.Offline.Append(Factory.Entity.ShapeType, Factory.Entity);
            OperationState operation = new OperationState("operation.ElementParc.enregistrerMarcheArret");
            EvrenixUtils.AddPersistentParametre(operation, "parc", Persistent);
            // Without an intervention, the reference is sent as "Intervention." with no id after
            // the prefix.
            if (itv != null)
            {
                EvrenixUtils.AddParametre(operation, "intervention", "Intervention." + itv.GetUniqueId(), "evrenix.antenna.batch.CPersistentBatchParam,evrenix.antenna.business");
            }
            else
            {
                EvrenixUtils.AddParametre(operation, "intervention", "Intervention.", "evrenix.antenna.batch.CPersistentBatchParam,evrenix.antenna.business");
            }
            EvrenixUtils.AddParametre(operation, "date", dateHeure);
            EvrenixUtils.AddParametre(operation, "marcheArret", marcheArret);
            // The operation's result is not read; the method always returns true.
            DataManager.Offline.RunOperation(operation.Operation, operation);
            return true;
        }

        public void LocaliserAdresse(Etablissement adresse, ElementParc equipement, GeoPositionnement geopositionnement = null, System.Action refresh = null)
        {
            // On regarde si adresse null
            if (adresse != null)
            {
                // Address-type or sub-address elements get their address coordinates updated;
                // other elements only get a geoposition.
                bool isTypeAdresse = (equipement != null) && (equipement.IsSousAdresse || (equipement.TypeElementParcId == Referentiel.CodeLibelles.TypeElementParc.ObjAdresse.Id));

                // A starting toast names the address code or the equipment label; with no
                // equipment, no toast is shown.
                if (isTypeAdresse) UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.Info, Trad.debut_geolocalisation_adresse.UpperFirstChar() + " : " + adresse.Code);
                else if (equipement != null) UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.Info, Trad.debut_geolocalisation_equipement.UpperFirstChar() + " : " + equipement.Libelle);

                // On passe par un backgroudWork car on attend le timeout de la geoloc
                AppManagerAccess.Manager.BackgroundWork(() =>
                    AppManagerAccess.Manager.GetPosition(Enums.ELocationAccuracy.High, 5,
                        loc =>
                        {
                            // Start from the stored address coordinates; each later step that
                            // saves a position overwrites them, so the success toast shows the
                            // last saved values.
                            decimal lat = adresse.Latitude;
                            decimal lon = adresse.Longitude;
                            if (isTypeAdresse)
                            {
                                adresse.Longitude = ((decimal)loc.Longitude);
                                adresse.Latitude = ((decimal)loc.Latitude);
                                // Accuracy of 20 or less scores 100, anything worse scores 10: a
                                // fix of 15 gives 100, one of 35 gives 10.
                                adresse.QualiteGeocodage = loc.Accuracy <= 20 ? 100 : 10;
                                adresse.Save();
                                lat = adresse.Latitude;
                                lon = adresse.Longitude;
                            }

                            // A given geoposition is completed and saved; otherwise a new one is
                            // created for the equipment.
                            if (geopositionnement != null)
                            {
                                if (loc.Altitude.HasValue)
                                    geopositionnement.Altitude = (decimal)loc.Altitude.Value;
                                geopositionnement.Latitude = ((decimal)loc.Latitude);
                                geopositionnement.Longitude = ((decimal)loc.Longitude);
                                geopositionnement.Personne = engine.Sync.Engine.CurrentUser;
                                geopositionnement.TypePosition = loc.TypePosition;
                                geopositionnement.MesureFaite = true;
                                geopositionnement.DateHeure = DateTime.Now;
                                geopositionnement.Save();
                                lat = geopositionnement.Latitude;
                                lon = geopositionnement.Longitude;
                            }
                            else
                            {
                                // The new position is tied to the equipment, marked as coming from
                                // ElementParc and detached from any intervention.
                                var geo = DomainObjectFactory.NewObject<GeoPositionnement>();
                                geo.Parc = equipement;
                                if (loc.Altitude.HasValue)
                                    geo.Altitude = (decimal)loc.Altitude.Value;
                                geo.Intervention = null; //suppression de l'association d'une intervention lors d'un geoloclacisation en dehors de la mise en marche
                                geo.Latitude = ((decimal)loc.Latitude);
                                geo.Longitude = ((decimal)loc.Longitude);
                                geo.Origine = typeof(ElementParc).Name;
                                geo.MesureFaite = true;
                                geo.DateHeure = DateTime.Now;
                                geo.Personne = engine.Sync.Engine.CurrentUser;
                                geo.TypePosition = loc.TypePosition;
                                geo.Save();
                                lat = geo.Latitude;
                                lon = geo.Longitude;
                            }
                            // The refresh callback runs before the success toast, after both
                            // saves.
                            if (refresh != null) refresh.Invoke();
                            if (isTypeAdresse) UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.Success, string.Format(Trad.adresse_localisee_coordonnees, adresse.Code, lat, lon));
                            else if (equipement != null) UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.Success, string.Format(Trad.equipement_localisee_coordonnees, equipement.Libelle, lat, lon));

                        }, ex =>
                        {
                            // Any location failure shows one error toast; nothing is saved.
                            UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.Error, Trad.localisee_coordonnees_echec.UpperFirstChar());
                        }));
            }
        }

        public override async Task<bool> OnFailedSyncData(SaveState failedSyncData, EvrenixServiceResult result)
        {
            // The work runs on a thread-pool task and its boolean result is returned to the
            // caller.
            bool res = await Task.Factory.StartNew(() =>
            {
                var success = true;
                ModificationState modification = failedSyncData as ModificationState;

                // Only ElementParc modification states are handled; anything else reports false.
                if (modification == null || modification.ShapeType != "ElementParc")
                    return false;

                // For a failed declaration, the element is looked up offline by the UniqueId
                // recorded in the modification.
                if (modification.OperationType.Equals("declarerElementParc"))
                {
                    // On recupère l'element de parc
                    ElementParc parc = DataManager.Offline.GetObject<ElementParc>("ElementParc", modification.ModifiedProperties["UniqueId"]);

                    // Libelle and Appellation are read from the modification so that the log
                    // message can name the element.
                    string libelle = modification.ModifiedProperties["Libelle"];
                    string appellation = modification.ModifiedProperties["Appellation"];

                    // On regarde que le parc soit différent de l'element de parc actuel
                    if (!parc.GetUniqueId().Equals(Entity?.GetUniqueId()))
                    {
                        // On supprime l'element de parc de la base
                        success = DataManager.Offline.Delete(parc);
                        // The log entry carries the server's return message, or an empty string if
                        // there is none; if the element is the current Entity, it is kept and
                        // success stays true.
                        Diagnostic.Log(Diagnostic.ELevelLog.Error, Trad.erreur_creation_parc.UpperFirstChar() + ": \"" + libelle + " (" + appellation + ")\"", result.MessageRetour ?? "");
                    }
                }
                // Operation types other than declarerElementParc leave success at true.
                return success;
            });

            return res;
        }
        #endregion
    }
}
