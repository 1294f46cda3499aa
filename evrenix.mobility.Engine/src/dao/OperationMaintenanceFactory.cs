using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using data;
using static data.Referentiel;
using engine;
using Microsoft.AppCenter.Crashes;
using service;
using tools;
using static engine.Sync;

namespace dao
{
    /// <summary>
    /// Singleton factory for maintenance operations. It turns an operation into a work order and
    /// loads the operation's complement and property data.
    /// </summary>
    public class OperationMaintenanceFactory : BaseFactory
    {
        public List<RelPropriete> ComplementsData { get => complementsData; }
        private List<RelPropriete> complementsData; // les compléments

        public List<DomainObject> ProprietesData { get => proprietesData; }
        private List<DomainObject> proprietesData; // les propriétés valorisées

        #region Filtres

        public data.Filtre FiltreProprietes
        {
            get
            {
                if (filtreProprietes == null)
                {
                    filtreProprietes = new data.Filtre("ProprieteValeur");
                    filtreProprietes.Name = "propOperationMaintenance";

                    // Filter on the valued properties of the current persistent operation, built
                    // on first read and reused until the next load.
                    filtreProprietes.AddFiltreAttribute("Shapetype", null, "OperationMaintenance");
                    filtreProprietes.AddFiltreAttribute("Identifiant", null, PersistentId + "!");
                }
                return filtreProprietes;
            }
        }
        private data.Filtre filtreProprietes = null;
        #endregion Filtres

        private OperationMaintenanceFactory() : base() { }

        private readonly static OperationMaintenanceFactory instance = new OperationMaintenanceFactory();

        #region Singleton

        public static OperationMaintenanceFactory Factory
        {
            get { return instance; }
        }

        #endregion Singleton

        /// <summary>
        /// Les méthodes sont split pour éviter les blocages utilisateurs. 
        /// Technique 1 : on crée l'intervention offline puis on sauvegarde online
        /// Technique 2 : on sauvegarde sur la tablette en premier puis on vient rechercher sur le WS
        /// la version du WS pour intégrer les bons ID.
        /// Technique 1 choisie car l'utilisateur intéragit directement.
        /// </summary>
        public async Task<Intervention> CreerIntervention(OperationMaintenance om, ElementParc elementParc = null)
        {
            /* préparer les listes de données propriétés, tâches, procédures, consignes, mesures etc
             *  valable Online et Offline */

            // Récupération des Tâches selon l'OM
            var filtreTacheOp = new Filtre("TacheOperation");
            filtreTacheOp.AddFiltreAttribute("OperationId", om.Id + "!");
            // Every related list is read from the local store, so creation works offline with
            // whatever data has already been synchronized.
            var tachesOperation = ((IDataManager)DataManager.Offline).GetObjects<TacheOperation>(filtreTacheOp, 0).ToList<DomainObject>();

            // Récupération des ressources nécessaires à l'OM
            var filtreResOm = new Filtre("RelRessourceOM");
            filtreResOm.AddFiltreAttribute("AConsommer", true);
            filtreResOm.AddFiltreAttribute("OperationId", om.Id + "!");
            var relRessourcesOM = ((IDataManager)DataManager.Offline).GetObjects<RelRessourceOM>(filtreResOm, 0);

            // Récupération des consignes rattachées à l'OM
            var filtreConsigne = new Filtre("ConsigneOperation");
            filtreConsigne.AddFiltreAttribute("OperationId", om.Id + "!");
            var consignesOperation = ((IDataManager)DataManager.Offline).GetObjects<ConsigneOperation>(filtreConsigne, 0).ToList<DomainObject>();

            // Récupération des rel reléves rattachées à l'OM
            var filtreRelReleves = new Filtre("RelReleveCompteur");
            filtreRelReleves.AddFiltreAttribute("OperationId", om.Id + "!");
            var relevesOperation = ((IDataManager)DataManager.Offline).GetObjects<RelReleveCompteur>(filtreRelReleves, 0).ToList<DomainObject>();

            // Récupération des sous-gammes
            var filtreSsGamme = new Filtre("OperationMaintenance");
            filtreSsGamme.AddFiltreAttribute("MereId", om.Id + "!");
            var sousGammes = ((IDataManager)DataManager.Offline).GetObjects<OperationMaintenance>(filtreSsGamme, 0).ToList<DomainObject>();

            // Récupération des documents de l'OM
            var filtreDocuments = new Filtre("RelDocumentFichier");
            // Only documents flagged for remote viewing are copied onto the work order.
            filtreDocuments.AddFiltreAttribute("VuEnDeporte", null, true);
            filtreDocuments.AddFiltreAttribute("Shapetype", null, "OperationMaintenance");
            filtreDocuments.AddFiltreAttribute("Identifiant", null, om.GetUniqueId() + "!");
            var relDocumentsFichier = ((IDataManager)DataManager.Offline).GetObjects<RelDocumentFichier>(filtreDocuments, 0);


            // Prise en compte de l'élément de parc choisi en création de l'intervention
            if (elementParc != null)
            {
                // When a piece of equipment is chosen, it is refreshed from the server if possible
                // and saved locally. The local copy is then used so the work order points to the
                // offline object.
                ElementParc parc = EvrenixServices.ExecuteAndResult(()=> {
                    // récupérer en ligne
                    ElementParc elem = ((IDataManager)DataManager.Online).GetObject<ElementParc>("ElementParc", elementParc.Id);
                    if (elem != null) DataManager.Offline.Append("ElementParc", elem);
                    return elem;
                });

                // si réception en offline
                if (parc != null && parc != null) // si le serveur est toujours disponible
                    elementParc = ((IDataManager)DataManager.Offline).GetObject<ElementParc>("ElementParc", parc.Id); // retour au format offline
            }

            // Cas create : on crée l'intervention à partir de l'OM et des dépendances
            Intervention newItv = DomainObjectFactory.NewObject<Intervention>();
            // existe pas en online, nouvelle itv
            newItv.OperationMaintenance = om;
            newItv.Libelle = om.Libelle;
            // The equipment chosen at creation overrides the operation's own equipment. The
            // address follows whichever equipment is used.
            newItv.Parc = elementParc != null ? elementParc : om.ElementParc;
            newItv.Adresse = newItv.Parc?.Adresse;
            newItv.Statut = Referentiel.Statuts.Intervention.ObjAFaire;

            newItv.TypeMaintenance = om.TypeMaintenance;

            newItv.TypeIntervention= om.TypeIntervention;

            newItv.SectionBudgetaire = om.SectionBudgetaire;

            newItv.SousTypeMaintenance = om.SousTypeMaintenance;

            newItv.Specialite = om.Specialite;

            newItv.NatureTechnique = om.NatureTechnique;

            newItv.Priorite = om.Priorite;

            newItv.Responsable = om.Responsable;

            newItv.DescriptifDemande = om.DescriptifDemande;

            newItv.DescriptifCompteRendu = om.DescriptifCompteRendu;

            newItv.NiveauMaintenance = om.NiveauMaintenance;

            var serviceId = Engine.CurrentUser?.ServiceEquipePreferentiel?.Code;

            // Planned load is the sum of quantities of worker resources that are team-based,
            // belong to the user's establishment, and have either no preferred team or the user's
            // team.
            newItv.ChargeAPlanifier = relRessourcesOM.Where(r => r.TypeRessourceOMId == CodeLibelles.TypeRessourceOM.ObjIntervenant.Id &&
                                                                              r.Intervenant != null && r.Intervenant.ServiceEquipe &&
                                                                              r.Intervenant.EtablissementId == Engine.CurrentUser?.EtablissementId && // et c'est la même agence que l'utilisateur
                                                                              ( r.Intervenant.ServiceEquipePreferentiel == null  // pas de service
                                                                                || r.Intervenant.ServiceEquipePreferentiel == Engine.CurrentUser?.ServiceEquipePreferentiel // et c'est le même service que l'utilisateur
                                                                                )
                                                                          ).Sum(r => r.QuantiteUniteGestion);

            // Champ qui va permettre d'indiquer que l'on a le droit pour l'heritage complementaire
            newItv.HeritageComplementFait = true;

            // Sauvegarde de l'intervention mère avant de créer les liens avec les documents
            newItv.Save();

            // Sauvegarde en tant que persistant
            InterventionFactory.Factory.Persistent = newItv;

            try
            {
                // Asynchrone : Etablissement du lien entre les documents récupérés et la nouvelle intervention
                Task task_addDocuments = Task.Factory.StartNew(() =>
                {
                    foreach (RelDocumentFichier relDocumentFichier in relDocumentsFichier)
                    {
                        // Document links are added on a background task while the other links are
                        // added. A failure there is rethrown and surfaces at the await below.
                        InterventionFactory.Factory.AjouterDocument(newItv, EvrenixUtils.GetDocumentFilename(relDocumentFichier.Fichier, true), "", "", relDocumentFichier, false);
                    }
                    return true;

                }).ContinueWith(t => { if (t.IsFaulted) throw t.Exception; });


                // Etablissement du lien entre les tâches et la nouvelle intervention
                InterventionFactory.Factory.AjouterTaches(tachesOperation);
                
                // Etablissement du lien entre les ressources et la nouvelle intervention
                InterventionFactory.Factory.AjouterRelRessourceOM(relRessourcesOM);


                // Etablissement du lien entre les consignes  et la nouvelle intervention
                InterventionFactory.Factory.AjouterConsignes(consignesOperation);
                  
                // Etablissement du lien entre les rel reléves  et la nouvelle intervention
                InterventionFactory.Factory.AjouterRelReleveCompteur(relevesOperation);
                
                //Etablissement des gammes fille -> generer une intervention fille par sous-gammes
                if (sousGammes.Count > 0)
                {
                    foreach (OperationMaintenance gamme in sousGammes)
                    {
                        Intervention sousItv = DomainObjectFactory.NewObject<Intervention>();

                        sousItv.NumeroOrdre = gamme.NumeroOrdre;
                        sousItv.OperationMaintenance = gamme;
                        sousItv.Libelle = gamme.Libelle;
                        sousItv.Parc = elementParc != null ? elementParc : gamme.ElementParc;
                        sousItv.Adresse = sousItv.Parc?.Adresse;
                        sousItv.Statut = Referentiel.Statuts.Intervention.ObjAFaire;

                        sousItv.TypeMaintenance = gamme.TypeMaintenance;

                        sousItv.TypeIntervention = gamme.TypeIntervention;

                        sousItv.SectionBudgetaire = gamme.SectionBudgetaire;

                        sousItv.SousTypeMaintenance = gamme.SousTypeMaintenance;

                        sousItv.Specialite = gamme.Specialite;

                        sousItv.NatureTechnique = gamme.NatureTechnique;

                        sousItv.Priorite = gamme.Priorite;

                        sousItv.Responsable = gamme.Responsable;

                        sousItv.DescriptifDemande = gamme.DescriptifDemande;

                        sousItv.DescriptifCompteRendu = gamme.DescriptifCompteRendu;

                        sousItv.NiveauMaintenance = gamme.NiveauMaintenance;

                        sousItv.Mere = newItv;

                        sousItv.Save();
                        // Récupération des Tâches selon la sous gamme
                        var filtreSsTacheOp = new Filtre("TacheOperation");
                        // Sub-operation lookups append "!" as the main-operation lookups above do:
                        // a bare Id would also match the operations whose Id starts with it.
                        filtreSsTacheOp.AddFiltreAttribute("OperationId", gamme.Id + "!");
                        var ssTachesOperation = ((IDataManager)DataManager.Offline).GetObjects<TacheOperation>(filtreSsTacheOp, 0).ToList<DomainObject>();

                        // Récupération des ressources nécessaires à la sous-gamme
                        var filtreSsRelResOM = new Filtre("RelRessourceOM");
                        filtreSsRelResOM.AddFiltreAttribute("OperationId", gamme.Id + "!");
                        var ssRelRessourcesOM = ((IDataManager)DataManager.Offline).GetObjects<RelRessourceOM>(filtreSsRelResOM, 0);

                        // Récupération des consignes rattachées à la sous-gamme
                        var filtreSsConsignesOp = new Filtre("ConsigneOperation");
                        filtreSsConsignesOp.AddFiltreAttribute("OperationId", gamme.Id + "!");
                        var ssConsignesOperation = ((IDataManager)DataManager.Offline).GetObjects<ConsigneOperation>(filtreSsConsignesOp, 0).ToList<DomainObject>();

                        // Récupération des rel reléves rattachées à la sous-gamme
                        var filtreSsRelevesOp = new Filtre("RelReleveCompteur");
                        filtreSsRelevesOp.AddFiltreAttribute("OperationId", gamme.Id + "!");
                        var ssRelevesOperation = ((IDataManager)DataManager.Offline).GetObjects<RelReleveCompteur>(filtreSsRelevesOp, 0).ToList<DomainObject>();
                        
                        // Switches the persistent object to the sub-order so the following links
                        // attach to it. After the loop it stays on the last sub-order, not the
                        // parent.
                        InterventionFactory.Factory.Persistent = sousItv;

                        // Etablissement du lien entre les tâches et la nouvelle intervention
                        InterventionFactory.Factory.AjouterTaches(ssTachesOperation);
                        
                        // Etablissement du lien entre les ressources et la nouvelle intervention
                        InterventionFactory.Factory.AjouterRelRessourceOM(ssRelRessourcesOM);
                        
                        // Etablissement du lien entre les consignes  et la nouvelle intervention
                        InterventionFactory.Factory.AjouterConsignes(ssConsignesOperation);

                        // Etablissement du lien entre les rel reléves  et la nouvelle intervention
                        InterventionFactory.Factory.AjouterRelReleveCompteur(ssRelevesOperation);
                    }

                }

                
                
                /* Attendre l'exécution des threads précédents avant de terminer la méthode */
                await task_addDocuments.ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Any failure is reported with the counts and ids involved and then swallowed, so
                // the caller still receives the saved work order, possibly with only some links.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Nb RelDocumentsFichier", relDocumentsFichier.Count.ToString() }, { "Nb tachesOperation", tachesOperation.Count.ToString() }, { "Nb relRessourceOM", relRessourcesOM.Count.ToString() }, { "Nb consignesOperation", consignesOperation.Count.ToString() }, { "Nb RelevesOperation", relevesOperation.Count.ToString() }, { "Nb SousGammes", sousGammes.Count.ToString() }, { "Id OpMaintenance", om?.Id }, { "Id Intervention", newItv?.Id }, { "Id Parc", newItv?.Parc?.Id } });
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "OperationMaintenanceFactory/CreerIntervention", ex.Message, ex, true);
            }

            return newItv;
        }


        #region LoaderPropriete


        /// <summary>
        /// Loads the visible complements that have a property, keeping the first row for each
        /// ProprieteId.
        /// </summary>
        public void LoadComplements()
        {
            complementsData = new List<RelPropriete>();

            foreach (RelPropriete row in ((IDataManager)DataManager.Offline).GetObjects<DomainObject>(Filtres.GetComplementsGammeFiltre()))
            {
                if (!row.Visible || row.Propriete == null)
                {
                    continue;
                }

                complementsData.Add(row);
            }

            // Doublons
            if (complementsData.Count > 0)
            {
                var group = from c in complementsData
                            group c by c.ProprieteId;

                complementsData = group.Select(x => x.First()).ToList();
            }
        }

        /// <summary>
        /// When online, valued properties are fetched from the server, cached locally and the
        /// filter results saved. The data is then always read from the local store. Returns whether
        /// local data exists for the filter.
        /// </summary>
        public bool LoadProprietes()
        {
            filtreProprietes = null;
            if (OnLine)
            {
                var proprietesDataOnline = ((IDataManager)DataManager.Online).GetObjects(FiltreProprietes);
                DataManager.Offline.Append(FiltreProprietes.ShapeType, proprietesDataOnline);
                FiltreProprietes.SetResults(proprietesDataOnline.Select(x => x.Id).ToList());
                DataManager.AppData.SaveFiltre(FiltreProprietes); // sérialisation
            }

            proprietesData = ((IDataManager)DataManager.Offline).GetObjects<DomainObject>(FiltreProprietes);
            return DomainObjectFactory.HaveLocalData(DomainObjectFactory.GetLocalFiltre(FiltreProprietes.Name));
        }
        #endregion LoaderPropriete
    }
}
