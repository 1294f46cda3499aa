/*
 * Works as the single shared factory for DemandeIntervention records. It builds new requests with
 * defaults taken from configuration settings, and it loads the current request's interventions,
 * complementary properties and property values from the offline store. It also lists the statuses
 * a request may move to and geolocates a request's address. The current request comes from the
 * base class through PersistentId and Entity. Filters and loaded lists are cached in fields, and
 * ResetPersistent clears part of that cache. Configuration keys read through
 * ConfigurationManagerAccess decide the defaults, the visible statuses and the optional filters.
 */
using evrenix.mobility.UIKit.Dialogs;
using data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using static data.Referentiel;
using core;
using tools;
using evrenix.mobility.UIKit;
using evrenix.mobility.Engine;
using System.Text.RegularExpressions;

using Dialogs = evrenix.mobility.UIKit.Dialogs;
using Cultures = evrenix.mobility.Engine.Cultures;

namespace dao
{
    public class DemandeInterventionFactory : BaseAvecDocumentsFactory<DemandeIntervention>
    {

        /// <summary>
        /// Created eagerly and exposed through Factory. The private constructor below blocks other
        /// instances, so every caller shares the cached filters and lists held in the fields that
        /// follow.
        /// </summary>
        private static readonly DemandeInterventionFactory instance = new DemandeInterventionFactory();
        private DemandeInterventionFactory() { }
        public static DemandeInterventionFactory Factory { get { return instance; } }

        /// <summary>
        /// Stays null until LoadComplements runs, and is then replaced with a new list on each
        /// call.
        /// </summary>
        List<RelPropriete> complementsData;
        public List<RelPropriete> ComplementsData { get { return this.complementsData; } }

        /// <summary>
        /// Set by LoadProprietes. If its query throws, the field keeps its earlier value, which may
        /// be null.
        /// </summary>
        List<DomainObject> proprietesData;
        public List<DomainObject> ProprietesData { get { return this.proprietesData; } }

        /// <summary>
        /// Filled by LoadIntervention and set back to null by ResetPersistent.
        /// </summary>
        List<Intervention> interventionData;

        Filtre filtreIntervention;
        Filtre filtreProprietes = null;
        public Filtre FiltreProprietes
        {
            get
            {
                // Built on first access for the current request. ResetPersistent sets the field to
                // null, so the next access builds a filter with the current PersistentId.
                if (this.filtreProprietes == null)
                {
                    this.filtreProprietes = new Filtre("ProprieteValeur");
                    this.filtreProprietes.AddFiltreAttribute("Shapetype", null, "DemandeIntervention");
                    this.filtreProprietes.AddFiltreAttribute("Identifiant", null, this.PersistentId + "!");
                };

                return this.filtreProprietes;
            }
        }
        public List<Intervention> InterventionData { get { return this.interventionData; } }

        public Filtre FiltreIntervention
        {
            get
            {
                // Built lazily here, but LoadIntervention always rebuilds it, so loaded data
                // reflects the current sort orders and options.
                if (this.filtreIntervention == null)
                {
                    this.filtreIntervention = ConstruireFiltreIntervention();
                };

                return this.filtreIntervention;
            }
        }

        /// <summary>
        /// Restricts interventions to the current request, then adds one sort attribute per
        /// SortingOrder from the sync engine, in the order returned, and can also hide
        /// administrative interventions.
        /// </summary>
        public Filtre ConstruireFiltreIntervention()
        {
            List<SortingOrder> orders = engine.Sync.GetTriPanierInterventions();

            Filtre filtre = new Filtre("Intervention");
            filtre.AddFiltreAttribute("DI", this.PersistentId + "!");
            foreach (SortingOrder order in orders)
            {
                // A throwaway Intervention exists only so reflection can look up the property
                // named by the sort order. Orders naming no property are skipped.
                Intervention oitv = new Intervention();
                PropertyInfo prop = oitv.GetType().GetRuntimeProperty(order.PropertyName);
                if (prop == null)
                    continue;
                // When the property's type lives in the "dao" namespace, the reflected property
                // name is used. Otherwise the configured name is used with its whitespace trimmed.
                if (prop?.PropertyType != null && prop.PropertyType.Namespace == "dao")
                    filtre.AddFiltreAttribute(prop.Name, order.Order);
                else
                    filtre.AddFiltreAttribute(order.PropertyName.Trim(), order.Order);
            }

            // The option defaults to false, so administrative interventions stay in the list
            // unless the setting enables hiding them.
            if( core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.intervention.masquerItvAdministrativeDansListe", false) )
            {
                filtre.AddFiltreAttribute("Administrative", false);
            }

            return filtre;
        }
        
        /// <summary>
        /// Fills a new request from the parc: its code, address and proposed budget section. The
        /// recipient and requester come from configuration, the start time is now, and the
        /// maintenance type and status are configured defaults. The object is returned unsaved.
        /// </summary>
        public DemandeIntervention New(ElementParc parc)
        {
            DemandeIntervention newObject = DomainObjectFactory.NewObject<DemandeIntervention>();
            newObject.Parc = parc;
            newObject.CodeParc = parc?.CodeParc;
            newObject.Adresse = parc.Adresse;
            newObject.Destinataire = getResponsableDefaut(parc);
            newObject.SectionBudgetaire = parc.GetSectionBudgetaireProposee();
            newObject.Demandeur = getDemandeurDefaut(parc);
            newObject.DebutDemande = DateTime.Now;
            newObject.TypeMaintenance = getTypeMaintenanceDefaut();
            newObject.Statut = getStatutDefaut();

            return newObject;
        }

        /// <summary>
        /// The setting "utilisateur" gives the current user. "respParc" gives the parc's
        /// responsible person, or null when there is no parc. Any other or missing value gives
        /// null.
        /// </summary>
        public Personne getDemandeurDefaut(ElementParc parc)
        {
            switch (core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.DemandeurDefautDI"))
            {
                case "utilisateur":
                    {
                        return engine.Sync.Engine.CurrentUser;
                    }
                case "respParc":
                    {
                        return parc != null ? parc.GetPersonneResponsable() : null;
                    }
            }
            return null;
        }

        /// <summary>
        /// Follows the same rules as getDemandeurDefaut but reads the ResponsableDefautDI setting.
        /// New stores the result as Destinataire.
        /// </summary>
        public Personne getResponsableDefaut(ElementParc parc)
        {
            switch (core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.ResponsableDefautDI"))
            {
                case "utilisateur":
                    {
                        return engine.Sync.Engine.CurrentUser;
                    }
                case "respParc":
                    {
                        return parc != null ? parc.GetPersonneResponsable() : null;
                    }
            }
            return null;
        }

        /// <summary>
        /// A value with no dot is a type-maintenance code, looked up as CL_TYPE_MAINTENANCE + "#" +
        /// value. With a dot, only the second segment is used, as a sub-type code under
        /// CL_SUB_TYPE_MAINTENANCE. For example, "A.B" looks up sub-type "B", "A." returns null,
        /// and in "A.B.C" the "C" is ignored.
        /// </summary>
        public CodeLibelle getTypeMaintenanceDefaut()
        {
            string val = core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.typeMaintenanceDI");

            if (string.IsNullOrEmpty(val))
                return null;

            string[] vals = val.Split('.');


            if (vals.Length == 1)
                return DomainObjectFactory.GetObject<CodeLibelle>((string)SCodeClasse.CL_TYPE_MAINTENANCE + "#" + val);
            else
            {
                string subTypeCode = vals[1];
                if (!string.IsNullOrEmpty(subTypeCode))
                {
                    return DomainObjectFactory.GetObject<CodeLibelle>((string)SCodeClasse.CL_SUB_TYPE_MAINTENANCE + "#" + subTypeCode);
                }
                else
                    return null;
            }
        }

        public Statut getStatutDefaut()
        {
            string idStatut = core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.statutDefautDI");
            // An empty or missing setting falls back to the "created" status code from
            // Referentiel. Otherwise the setting is taken as the Statut id.
            if (string.IsNullOrEmpty(idStatut))
                return DomainObjectFactory.GetObject<Statut>(Referentiel.Statuts.DemandeIntervention.CodeCreee);
            else
            {
                return DomainObjectFactory.GetObject<Statut>(idStatut);
            }
        }

        public bool LoadIntervention()
        {
            // The server is queried when online, or when a connection is possible and this
            // request's intervention sync trail is older than the limit 60 * 24 * 7 (10080).
            // Appending the trail afterwards means later calls within that limit read only the
            // local store.
            if (this.OnLine || (service.EvrenixServices.CanConnect  && (SQLLocalManager.IsExpiredSyncTrail(60 * 24 * 7, "DemandeIntervention", this.PersistentId, Enums.ESyncTrailName.Intervention.ToString()))))
            {
                engine.Sync.Engine.RecupererPanierDI(this.Entity);
                SQLLocalManager.AppendSyncTrail("DemandeIntervention", this.PersistentId, Enums.ESyncTrailName.Intervention.ToString());
                // Raises a Complete synchro event after the server fetch, so listeners learn the
                // fetch has finished.
                engine.Sync.Engine.RaiseSynchroEvent(0, string.Empty, string.Empty, engine.SynchroEventArgs.EState.Complete);
            }
            // Rebuilt on every call, online or not, and then used for the local query. Returns
            // true only when at least one intervention matches.
            this.filtreIntervention = ConstruireFiltreIntervention();
            this.interventionData = DataManager.Offline.GetObjects<Intervention>(filtreIntervention);
            return this.interventionData.Count > 0;
        }

        public void LoadComplements()
        {

            // A new list on each call keeps results from an earlier request from carrying over.
            this.complementsData = new List<RelPropriete>();

            foreach (RelPropriete item in DataManager.Offline.GetObjects<DomainObject>(engine.Filtres.GetComplementsDemandeInterventionFiltre()))
            {

                // Hidden items and items without a property are never offered.
                if (!item.Visible || item.Propriete == null)
                    continue;

                // An item tied to a perspective is kept only when the request's parc has a
                // perspective family whose id matches.
                if (item.ElementPerspective != null && (this.Entity.Parc == null || this.Entity.Parc.PerspectiveFamille == null || this.Entity.Parc.PerspectiveFamilleId != item.ElementPerspectiveId))
                    continue;

                // When set, ParamEtablissement2Id must equal the request's address id, and
                // ParamEtablissement1Id must equal the parc's CentreProfitId. A missing address or
                // profit centre on the request rejects the item.
                if (
                     ((!string.IsNullOrEmpty(item.ParamEtablissement2Id) && (this.Entity.Adresse == null || item.ParamEtablissement2Id != this.Entity.Adresse.Id) ||
                             (!string.IsNullOrEmpty(item.ParamEtablissement1Id) && (this.Entity.Parc?.CentreProfit == null || item.ParamEtablissement1Id != this.Entity.Parc.CentreProfitId)))))
                {

                    continue;
                }

                // A role whose id starts with the nature class code must match the request's
                // NatureTechnique code. One under the maintenance type class must match
                // TypeMaintenance. A ParamEtablissement2 object is checked again against the
                // address.
                if (item.RoleEtablissement != null
                        && ((item.RoleEtablissement.Id.StartsWith(data.SCodeClasse.CL_NATURE.Code) && (this.Entity.NatureTechnique == null || item.RoleEtablissement.Code != this.Entity.NatureTechnique.Code))
                        || (item.RoleEtablissement.Id.StartsWith(data.SCodeClasse.CL_TYPE_MAINTENANCE.Code) && (this.Entity.TypeMaintenance == null || item.RoleEtablissement.Code != this.Entity.TypeMaintenance.Code))
                        || (item.ParamEtablissement2 != null && (this.Entity.Adresse == null || item.ParamEtablissement2.Id != this.Entity.Adresse.Id)))
                        )
                {
                    continue;
                }


                this.complementsData.Add(item);
            }
            if (this.complementsData.Count > 0)
            {
                // Keeps the first surviving item for each ProprieteId, in query order. If two
                // items share property P, only the one read first stays.
                var query = this.complementsData.GroupBy(x => x.ProprieteId);
                this.complementsData = query.Select(x => x.First()).ToList();
            }
        }

        public void LoadProprietes()
        {
            try
            {
                // Reads the current request's ProprieteValeur rows through the lazily built
                // FiltreProprietes.
                this.proprietesData = DataManager.Offline.GetObjects<DomainObject>(this.FiltreProprietes);
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so callers get no exception and
                // proprietesData keeps its earlier value.
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "LoadProprieteDI", "", ex);
            }
        }

        /// <summary>
        /// Returns the target statuses for a request, defaulting to Entity. Each allowed status
        /// comes first, followed by its allowed active sub-statuses, as ModelItem entries. With no
        /// request at all, the list is empty.
        /// </summary>
        public List<ModelItem> LoadStatusDemandeIntervention(DemandeIntervention di = null)
        {
            if (di == null)
                di = Entity;

            if (di == null)
                return new List<ModelItem>();
            var toReturn = new List<ModelItem>();
            List<Statut> statutsAffiches;
            try
            {
                statutsAffiches = new List<Statut>();

                // Each block matches one current status code, and a status matches only one code.
                // An unknown or null status adds nothing, which yields an empty list.
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodeCreee)
                {
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjEnvoyee);
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjAValider);
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjAbandonnee);
                }
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodeAValider)
                {
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjValidee);
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjRefusee);
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjAbandonnee);
                }
                // In service mode, a validated or sent request may also go straight to Terminée.
                // Otherwise it offers only taken-into-account, refused and abandoned.
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodeValidee)
                {
                    if (service.EvrenixServices.ModeService)
                    {
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjPriseEnCompte);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjRefusee);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjAbandonnee);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjTerminee);
                    }
                    else
                    {
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjPriseEnCompte);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjRefusee);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjAbandonnee);
                    }

                }
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodeEnvoyee)
                {
                    if (service.EvrenixServices.ModeService)
                    {
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjPriseEnCompte);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjRefusee);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjAbandonnee);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjTerminee);
                    }
                    else
                    {
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjPriseEnCompte);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjRefusee);
                        statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjAbandonnee);
                    }
                }
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte)
                {
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjTerminee);
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjAbandonnee);
                }
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodeEnCours)
                {
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjTerminee);
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjAbandonnee);
                }
                // Refused, finished, abandoned and historised requests can only move to
                // Historisée.
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodeRefusee)
                {
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjHistorisee);
                }
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodeTerminee)
                {
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjHistorisee);
                }
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodeAbandonnee)
                {
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjHistorisee);
                }
                if (di.Statut?.Code == Referentiel.Statuts.DemandeIntervention.CodeHistorisee)
                {
                    statutsAffiches.Add(Referentiel.Statuts.DemandeIntervention.ObjHistorisee);
                }

                foreach (Statut statut in statutsAffiches)
                {
                    // Rights default to true, so a status is hidden only when "droit.statut.<id>"
                    // is explicitly false. Sub-statuses follow the same rule.
                    if (!core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + statut.Id, true))
                        continue;

                    Filtre f = new Filtre("SousStatut");
                    f.AddFiltreAttribute("StatutPrincipal", statut.Id);
                    f.AddFiltreAttribute("Actif", true);
                    var sousStatuts = new List<ModelItem>();
                    // Active sub-statuses of the status are sorted by label and titled "Status >
                    // SubStatus". Their Id is the sub-status id, and they keep the parent status
                    // id.
                    foreach (SousStatut sousStatut in DataManager.Offline.GetObjects<SousStatut>(f).OrderBy(x => x.Libelle))
                    {
                        if (!core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.sousStatut." + sousStatut.Id, true))
                            continue;
                        sousStatuts.Add(new ModelItem()
                        {
                            Title = statut.Libelle + " > " + sousStatut.Libelle,
                            Statut = statut.Id,
                            SousStatut = sousStatut.Id,
                            Id = sousStatut.Id
                        });
                    }
                    // When a sub-status is mandatory for this status, the bare status is not
                    // offered. If none of its sub-statuses is allowed, the status disappears
                    // entirely.
                    if (!StatutHelper.IsSousStatutObligatoire(statut))
                    {
                        toReturn.Add(new ModelItem()
                        {
                            Title = statut.Libelle,
                            Statut = statut.Id,
                            Id = statut.Id

                        });
                    }
                    toReturn.AddRange(sousStatuts);
                }
                return toReturn;
            }
            catch (Exception ex)
            {
                // Any failure is logged and an empty list returned, so callers see the same result
                // as "no transition".
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "DemandeInterventionFactory/LoadStatusDemandeIntervention", ex.Message, ex);
                return new List<ModelItem>();
            }
        }

        /// <summary>
        /// Returns true only when a type is set, no sub-type is chosen, the option is enabled, and
        /// the type's Note contains the tag &lt;SousTypeMaintenanceObligatoire/&gt;, matched
        /// case-insensitively.
        /// </summary>
        public bool IsSousTypeMaintenanceObligatoire(DemandeIntervention di)
        {

            if (di.TypeMaintenance != null && di.SousTypeMaintenance == null && core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.di.sousTypeMaintenance", false))
            {
                var match = Regex.Match(di.TypeMaintenance.Note ?? string.Empty, "<SousTypeMaintenanceObligatoire/>", RegexOptions.IgnoreCase);
                return match.Success;
            }
            else
                return false;

        }

        public void LocaliserAdresse(DemandeIntervention di, Action refresh = null)
        {
            // Without an address nothing happens: no toast, no position request and no refresh.
            if (di.Adresse != null)
            {
                evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Info, string.Format("{0} ", Cultures.Trad.debut_geolocalisation_adresse.UpperFirstChar()) + di.Adresse.Code);

                 // The position request runs inside BackgroundWork with high accuracy. The success
                 // callback writes the address, records the fix, refreshes and shows a toast. The
                 // failure callback only shows an error toast and leaves the address untouched.
                 AppManagerAccess.Manager.BackgroundWork(() => {
                AppManagerAccess.Manager.GetPosition(Enums.ELocationAccuracy.High, 5, (loc) =>
                {
                    di.Adresse.Longitude = (decimal)loc.Longitude;
                    di.Adresse.Latitude = (decimal)loc.Latitude;
                    // Geocoding quality is a coarse two-level score. An accuracy of 8 gives 100,
                    // and 25 gives 10.
                    di.Adresse.QualiteGeocodage = loc.Accuracy <= 10 ? 100 : 10;
                    di.Adresse.Save();

                    //Géolocalisattion GeoPostionnement
                    var geoPositionnement = DomainObjectFactory.NewObject<GeoPositionnement>();
                    // A fresh unique id is assigned before the fix record is filled and saved.
                    geoPositionnement.NewId = geoPositionnement.GetUniqueId();
                    // Altitude is set only when the fix has one; otherwise it keeps its default.
                    if (loc.Altitude.HasValue)
                        geoPositionnement.Altitude = (decimal)loc.Altitude.Value;
                    geoPositionnement.DemandeIntervention = di;
                    geoPositionnement.Latitude = (decimal)loc.Latitude;
                    geoPositionnement.Longitude = (decimal)loc.Longitude;
                    // The fix records the request, its shape type as origin, the current user and
                    // a position type looked up from the fix's code.
                    geoPositionnement.Origine = di.ShapeType;
                    geoPositionnement.Personne = engine.Sync.Engine.CurrentUser;
                    geoPositionnement.TypePosition = DomainObjectFactory.GetObject<CodeLibelle>(loc.CodeTypePosition);
                    geoPositionnement.Save();

                    // Called after both saves, so the caller redraws with the stored coordinates.
                    refresh?.Invoke();

                    evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Check, string.Format(Cultures.Trad.adresse_localisee_coordonnees, di.Adresse.Code, di.Adresse.Latitude, di.Adresse.Longitude));
                }, (ex) => evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Error, Cultures.Trad.localisee_coordonnees_echec.UpperFirstChar()));
            });
            }
        }

        /// <summary>
        /// Clears the cached filters and intervention list so they are rebuilt with the current
        /// PersistentId. complementsData and proprietesData are left as they are until
        /// LoadComplements or LoadProprietes runs again.
        /// </summary>
        protected override void ResetPersistent()
        {
            base.ResetPersistent();
            this.filtreIntervention = null;
            this.interventionData = null;
            this.filtreProprietes = null;
        }
    }

}
