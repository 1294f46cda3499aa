/*
 * Builds Filtre objects, one per static method, each naming an entity type and adding criteria
 * through AddFiltreAttribute before being returned. Every call creates a new Filtre, so callers
 * never share an instance and may change the result freely. Criterion values come from parameters,
 * from the signed-in user exposed by Sync.Engine, from configuration keys read through
 * core.ConfigurationManagerAccess, and from code constants under data.Referentiel. Several methods
 * read Sync.Engine.CurrentUser, and one queries offline Personne records, so the result depends on
 * who is signed in and on what local data exists when the method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using data;
using dao;

namespace engine
{
    /// <summary>
    /// Has no fields. Date values such as yesterday are read from the clock on each call, so a
    /// Filtre built just before midnight keeps the earlier day.
    /// </summary>
    public class Filtres
    {
        /// <summary>
        /// Restricts LigneDepense rows on movement type CodeT40PointageHeures, Realise false and
        /// Astreinte true. DateAchatVente gets DateTime.Today.AddDays(-1), which is yesterday at
        /// local midnight. That date goes in the second argument position, while the flag criteria
        /// pass null there and put their value third.
        /// </summary>
        public static Filtre GetAstreintesFiltre()
        {
            Filtre filtre = new Filtre("LigneDepense",
                                       "astreintePTG");
            filtre.AddFiltreAttribute("TypeMouvement",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures);
            filtre.AddFiltreAttribute("Realise",
                                      null,
                                      false);
            filtre.AddFiltreAttribute("DateAchatVente",
                                      DateTime.Today.AddDays(-1));
            filtre.AddFiltreAttribute("Astreinte",
                                      null,
                                      true);
            return filtre;
        }

        /// <summary>
        /// GetFamilleArticleFiltre, GetFamilleParcFiltre and GetLocalisationParcFiltre share one
        /// shape. Each restricts ElementPerspective on TypePerspective by a fixed code string and
        /// differs only in that string and in the second constructor name.
        /// </summary>
        public static Filtre GetFamilleArticleFiltre()
        {
            Filtre filtre = new Filtre("ElementPerspective",
                                       "familleArticle");
            filtre.AddFiltreAttribute("TypePerspective",
                                      null,
                                      "TYPE-PERSPECTIVE#P4");
            return filtre;
        }

        public static Filtre GetFamilleParcFiltre()
        {
            Filtre filtre = new Filtre("ElementPerspective",
                                       "familleParc");
            filtre.AddFiltreAttribute("TypePerspective",
                                      null,
                                      "TYPE-PERSPECTIVE#P2");
            return filtre;
        }

        public static Filtre GetLocalisationParcFiltre()
        {
            Filtre filtre = new Filtre("ElementPerspective",
                                       "localisationParc");
            filtre.AddFiltreAttribute("TypePerspective",
                                      null,
                                      "TYPE-PERSPECTIVE#P5");
            return filtre;
        }

        /// <summary>
        /// Because + binds tighter than ??, the '!' suffix is added only on the fallback to
        /// Sync.Engine.CurrentUserCode. A supplied user's Code is passed without it, and a null
        /// user selects the signed-in user's availabilities.
        /// </summary>
        public static Filtre GetDisponibilitesFiltre(Personne user)
        {
            var filtre = new Filtre("Disponibilite",
                                    "disponibilites");
            filtre.AddFiltreAttribute("Personne",
                                      null,
                                      user?.Code ?? Sync.Engine.CurrentUserCode + '!');
            return filtre;
        }

        /// <summary>
        /// Passes true.ToString() and false.ToString(), which give the strings "True" and "False".
        /// Most other boolean criteria in this class pass bool values.
        /// </summary>
        public static Filtre GetEtablissementsUtilisateursFiltre()
        {
            var filtre = new Filtre("Etablissement");
            filtre.AddFiltreAttribute("Site",
                                      null,
                                      true.ToString());
            filtre.AddFiltreAttribute("Client",
                                      null,
                                      false.ToString());
            return filtre;
        }

        /// <summary>
        /// The value is the literal text ${Site}, passed as written; nothing in this method
        /// replaces it with an actual site.
        /// </summary>
        public static Filtre GetPersonnesDuSiteFiltre()
        {
            var filtre = new Filtre("Personne",
                                    "personnesRessources");
            filtre.AddFiltreAttribute("Etablissement",
                                      null,
                                      "${Site}");
            return filtre;
        }

        /// <summary>
        /// Same Etablissement criterion as GetPersonnesDuSiteFiltre, plus ServiceEquipe set to the
        /// string "True". It is built without a second constructor name.
        /// </summary>
        public static Filtre GetServicesRessourcesFiltre()
        {
            var filtre = new Filtre("Personne");
            filtre.AddFiltreAttribute("Etablissement",
                                      null,
                                      "${Site}");
            filtre.AddFiltreAttribute("ServiceEquipe",
                                      null,
                                      true.ToString());
            return filtre;
        }

        public static Filtre GetRessourcesMateriellesFiltre()
        {
            var filtre = new Filtre("Ressource",
                                    "ressourcesMaterielles");
            filtre.AddFiltreAttribute("Etablissement",
                                      null,
                                      "${Site}");
            return filtre;
        }

        /// <summary>
        /// Limits LigneDepense to lines imputed to the signed-in user, whose code carries the '!'
        /// suffix used throughout this class, and to movement type CodeT41ElementPaye.
        /// </summary>
        public static Filtre GetPrimesFiltre()
        {
            var filtre = new Filtre("LigneDepense",
                                    "primes");
            filtre.AddFiltreAttribute("ImputationPersonne",
                                      null,
                                      Sync.Engine.CurrentUserCode + '!');
            filtre.AddFiltreAttribute("TypeMouvement",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeMouvement.CodeT41ElementPaye);
            return filtre;
        }

        /// <summary>
        /// Adds no criteria, so the filter is only the entity name and the name "sections".
        /// </summary>
        public static Filtre GetSectionsFiltre()
        {
            var filtre = new Filtre("SectionBudgetaire",
                                    "sections");
            return filtre;
        }

        /// <summary>
        /// Combines four criteria: DateCreation of yesterday at midnight, Statut of the Terminee
        /// and Historisee codes joined by '|' with the trailing true flag, creator equal to
        /// service.EvrenixServices.Utilisateur, and Mere with the literal value "()".
        /// </summary>
        public static Filtre GetInterventionsNonPlanifieesFiltre()
        {
            var filtre = new Filtre("Intervention");
            filtre.AddFiltreAttribute("DateCreation",
                                      DateTime.Today.AddDays(-1));
            // The two status codes form one string, for example "A|B" for codes A and B. The final
            // true is the same flag the idsExclus criteria below pass.
            filtre.AddFiltreAttribute("Statut",
                                      null,
                                      data.Referentiel.Statuts.Intervention.CodeTerminee + "|" + data.Referentiel.Statuts.Intervention.CodeHistorisee,
                                      null,
                                      true);
            filtre.AddFiltreAttribute("UserCreationId",
                                      service.EvrenixServices.Utilisateur);
            filtre.AddFiltreAttribute("Mere",
                                      "()");
            return filtre;
        }

        /// <summary>
        /// Uses the two-argument form, with the value in second position. It selects purchase-order
        /// lines with status CodeNonReceptionnee delivered to the given establishment id.
        /// </summary>
        public static Filtre GetLignesCommandesEtablissementFiltre(string etablissementId)
        {
            var filtre = new Filtre("LigneCommandeAchat");
            filtre.AddFiltreAttribute("Statut",
                                      data.Referentiel.Statuts.LigneCommandeAchat.CodeNonReceptionnee);
            filtre.AddFiltreAttribute("AdresseLivraison",
                                      etablissementId);
            return filtre;
        }

        /// <summary>
        /// cmdeIds is passed unchanged as one value, so a caller wanting several orders must join
        /// them into that string.
        /// </summary>
        public static Filtre GetCommandesAchatsFiltre(string cmdeIds)
        {
            var filtre = new Filtre("CommandeAchat");
            filtre.AddFiltreAttribute("IdentifiantId",
                                      cmdeIds);
            return(filtre);
        }

        /// <summary>
        /// Same status criterion as GetLignesCommandesEtablissementFiltre, but it matches lines by
        /// their Entete, using the given command ids instead of a delivery address.
        /// </summary>
        public static Filtre GetLignesCommandesFournisseurFiltre(string cmdeIds)
        {
            var filtre = new Filtre("LigneCommandeAchat");
            filtre.AddFiltreAttribute("Statut",
                                      data.Referentiel.Statuts.LigneCommandeAchat.CodeNonReceptionnee);
            filtre.AddFiltreAttribute("Entete",
                                      cmdeIds);
            return filtre;
        }

        /// <summary>
        /// Keeps orders of the given supplier whose status is CodeAttenteAR or CodeEnCours, joined
        /// with '|' into one value.
        /// </summary>
        public static Filtre GetCommandesAchatsFournisseurFiltre(string fournisseurId)
        {
            var filtre = new Filtre("CommandeAchat");
            filtre.AddFiltreAttribute("Fournisseur",
                                      fournisseurId);
            filtre.AddFiltreAttribute("Statut",
                                      data.Referentiel.Statuts.CommandeAchat.CodeAttenteAR + "|" + data.Referentiel.Statuts.CommandeAchat.CodeEnCours);
            return filtre;
        }

        /// <summary>
        /// A null CodePriseEnCompte becomes "", so the Statut criterion always gets a string.
        /// idsExclus goes third with the trailing true flag, as in the Statut criterion of
        /// GetInterventionsNonPlanifieesFiltre.
        /// </summary>
        public static Filtre GetDemandesAchatFournisseurFiltre(string fournisseurId,
                                                               string idsExclus)
        {
            var filtre = new Filtre("DemandeAchat");
            filtre.AddFiltreAttribute("Fournisseur",
                                      fournisseurId);
            filtre.AddFiltreAttribute("Statut",
                                      data.Referentiel.Statuts.DemandeAchat.CodePriseEnCompte ?? "");
            filtre.AddFiltreAttribute("IdentifiantId",
                                      null,
                                      idsExclus,
                                      null,
                                      true);
            return filtre;
        }

        /// <summary>
        /// Mirrors GetDemandesAchatFournisseurFiltre, except the first criterion matches
        /// AdresseLivraison to the establishment id instead of the supplier.
        /// </summary>
        public static Filtre GetDemandesAchatEtablissementFiltre(string etablissementId,
                                                                 string idsExclus)
        {
            var filtre = new Filtre("DemandeAchat");
            filtre.AddFiltreAttribute("AdresseLivraison",
                                      etablissementId);
            filtre.AddFiltreAttribute("Statut",
                                      data.Referentiel.Statuts.DemandeAchat.CodePriseEnCompte ?? "");
            filtre.AddFiltreAttribute("IdentifiantId",
                                      null,
                                      idsExclus,
                                      null,
                                      true);
            return filtre;
        }

        /// <summary>
        /// Selects delivery lines with status CodeValidee that belong to the given request id, both
        /// passed in second position.
        /// </summary>
        public static Filtre GetLignesLivraisonAchatFiltre(string dasId)
        {
            var filtre = new Filtre("LigneLivraisonAchat");
            filtre.AddFiltreAttribute("Statut",
                                      data.Referentiel.Statuts.LigneLivraisonAchat.CodeValidee);
            filtre.AddFiltreAttribute("DemandeAchat",
                                      dasId);
            return filtre;
        }

        /// <summary>
        /// Uses the four-argument constructor with "articlesEnStock" twice and null last. A store
        /// criterion is added only when IsValid("AE22") is false and the current user exists with a
        /// non-empty MagasinDefautId. Otherwise the filter has no Magasin criterion at all.
        /// </summary>
        public static Filtre GetRelQteArticleMagasinFiltre()
        {
            var filtre = new Filtre("RelQteArticleMagasin",
                                    "articlesEnStock",
                                    "articlesEnStock", null);
            if (!service.EvrenixServices.IsValid("AE22"))
            {
                if (Sync.Engine.CurrentUser != null && !String.IsNullOrEmpty(Sync.Engine.CurrentUser.MagasinDefautId))
                {
                    // Joins two placeholders with '|': ${Site.MagasinCentral} and
                    // ${Utilisateur.MagasinDefautId}. Both are literal text here, not resolved
                    // values.
                    filtre.AddFiltreAttribute("Magasin",
                                              null,
                                              "${Site.MagasinCentral}|${Utilisateur.MagasinDefautId}");
                }
            }
            return filtre;
        }

        /// <summary>
        /// Keeps Etablissement rows whose Fournisseur criterion is the bool true, named
        /// "fournisseurs".
        /// </summary>
        public static Filtre GetFournisseursFiltre()
        {
            var filtre = new Filtre("Etablissement",
                                    "fournisseurs");
            filtre.AddFiltreAttribute("Fournisseur",
                                      null,
                                      true);
            return filtre;
        }

        /// <summary>
        /// SiteImpute takes the current user's EtablissementId. It falls back to the ${Site}
        /// placeholder when there is no user or that id is null.
        /// </summary>
        public static Filtre GetRelFournisseurComptoirFiltre()
        {
            var filtre = new Filtre("RelFournisseur");
            filtre.AddFiltreAttribute("SiteImpute",
                                      Sync.Engine.CurrentUser?.EtablissementId ?? "${Site}");
            filtre.AddFiltreAttribute("FournisseurComptoir",
                                      true);
            return filtre;
        }

        /// <summary>
        /// Receptionneur takes the plain CurrentUserCode without the '!' suffix that other user
        /// criteria in this class append. Statuses CodeCreee and CodeValidee are joined with '|'.
        /// </summary>
        public static Filtre GetLivraisonAchatFiltre()
        {
            var filtre = new Filtre("LivraisonAchat");
            filtre.AddFiltreAttribute("Receptionneur",
                                      Sync.Engine.CurrentUserCode);
            filtre.AddFiltreAttribute("Statut",
                                      data.Referentiel.Statuts.LivraisonAchat.CodeCreee + "|" +
                                      data.Referentiel.Statuts.LivraisonAchat.CodeValidee);
            return filtre;
        }

        /// <summary>
        /// Reads Sync.Engine.CurrentUser without a null check, so a signed-in user must exist
        /// before this is called.
        /// </summary>
        public static Filtre GetMesDevisFiltre()
        {
            Filtre filtre = new Filtre("Devis");
            // A user with a preferred service team gets quotes by that team's id plus '!'.
            // Otherwise quotes are selected by Vendeur, the user's own code plus '!'. Only one of
            // the two criteria is ever added.
            if (Sync.Engine.CurrentUser.ServiceEquipePreferentiel != null)
            {
                filtre.AddFiltreAttribute("ServiceEquipeVendeurId",
                                          Sync.Engine.CurrentUser.ServiceEquipePreferentielId + '!');
            }
            else
            {
                filtre.AddFiltreAttribute("Vendeur",
                                          Sync.Engine.CurrentUserCode + '!');
            }
            // Four quote statuses are joined into one value, for example "C|E|A|R" for codes C, E,
            // A and R.
            filtre.AddFiltreAttribute("Statut",
                                      null,
                                      data.Referentiel.Statuts.Devis.CodeCree + "|" +
                                      data.Referentiel.Statuts.Devis.CodeEnvoye + "|" +
                                      data.Referentiel.Statuts.Devis.CodeAccepte + "|" +
                                      data.Referentiel.Statuts.Devis.CodeRefuse);
            filtre.AddFiltreAttribute("DevisCourant",
                                      true);

            return filtre;
        }

        /// <summary>
        /// Adds no criteria and only sets RaffraichirAutomatiquement to true, the only method here
        /// that sets it.
        /// </summary>
        public static Filtre GetUniteGestionFiltre()
        {
            var filtre = new Filtre("UniteGestion");
            filtre.RaffraichirAutomatiquement = true;
            return filtre;
        }

        /// <summary>
        /// Same ?? precedence as GetDisponibilitesFiltre: '!' is appended only to the fallback
        /// CurrentUserCode, not to user.Code.
        /// </summary>
        public static Filtre GetPeriodeAstreintesFiltre(Personne user)
        {
            var filtre = new Filtre("PeriodeAstreinte",
                                    "periodesAstreintes");
            filtre.AddFiltreAttribute("Personne",
                                      null,
                                      user?.Code ?? Sync.Engine.CurrentUserCode + '!');
            return filtre;
        }

        /// <summary>
        /// Passes CurrentUserCode without a '!' suffix.
        /// </summary>
        public static Filtre GetRelNatureRelevePersonneFiltre()
        {
            Filtre filtre = new Filtre("RelNatureRelevePersonne",
                                       "relNatureRelevePersonne");
            filtre.AddFiltreAttribute("Personne",
                                      null,
                                      Sync.Engine.CurrentUserCode);
            return filtre;
        }

        /// <summary>
        /// GetSortieFiltre, GetReintegrationFiltre and GetAchatFiltre accept a null intervention
        /// and then drop the imputation criterion. The filter then keeps every LigneDepense of that
        /// movement type. A non-null intervention adds its GetUniqueId() plus '!'.
        /// </summary>
        public static Filtre GetSortieFiltre(DomainObject intervention)
        {
            var filtre = new Filtre("LigneDepense");
            if (intervention != null)
            {
                filtre.AddFiltreAttribute("ImputationIntervention",
                                          null,
                                          intervention.GetUniqueId() + '!');
            }
            filtre.AddFiltreAttribute("TypeMouvement",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeMouvement.CodeT20SortieDeStock);
            return filtre;
        }

        public static Filtre GetReintegrationFiltre(DomainObject intervention)
        {
            var filtre = new Filtre("LigneDepense");
            if (intervention != null)
            {
                filtre.AddFiltreAttribute("ImputationIntervention",
                                          null,
                                          intervention.GetUniqueId() + '!');
            }
            filtre.AddFiltreAttribute("TypeMouvement",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeMouvement.CodeT21ReintegrationEnStock);
            // Adds DSM with the literal "()", the same value GetInterventionsNonPlanifieesFiltre
            // gives to Mere.
            filtre.AddFiltreAttribute("DSM",
                                      null,
                                      "()");
            return filtre;
        }

        public static Filtre GetAchatFiltre(DomainObject intervention)
        {
            var filtre = new Filtre("LigneDepense");
            if (intervention != null)
            {
                filtre.AddFiltreAttribute("ImputationIntervention",
                                          null,
                                          intervention.GetUniqueId() + '!');
            }
            filtre.AddFiltreAttribute("TypeMouvement",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeMouvement.CodeT50OperationDiverse);
            return filtre;
        }

        /// <summary>
        /// Calls intervention.GetUniqueId() without a null check, so a null intervention throws
        /// NullReferenceException. The same holds for the demand, order-line, delivery-line and
        /// billing filters below.
        /// </summary>
        public static Filtre GetDSMFiltre(DomainObject intervention)
        {
            var filtre = new Filtre("DemandeSortieMagasin");
            filtre.AddFiltreAttribute("ImputationIntervention",
                                      null,
                                      intervention.GetUniqueId() + '!');
            return filtre;
        }

        public static Filtre GetDemandeAchatFiltre(DomainObject intervention)
        {
            var filtre = new Filtre("DemandeAchat");
            filtre.AddFiltreAttribute("ImputationIntervention",
                                      null,
                                      intervention.GetUniqueId() + '!');
            return filtre;
        }

        public static Filtre GetLigneCommandeAchatFiltre(DomainObject intervention)
        {
            var filtre = new Filtre("LigneCommandeAchat");
            filtre.AddFiltreAttribute("ImputationIntervention",
                                      null,
                                      intervention.GetUniqueId() + '!');
            return filtre;
        }

        public static Filtre GetLigneLivraisonAchatFiltre(DomainObject intervention)
        {
            var filtre = new Filtre("LigneLivraisonAchat");
            filtre.AddFiltreAttribute("ImputationIntervention",
                                      null,
                                      intervention.GetUniqueId() + '!');
            return filtre;
        }

        /// <summary>
        /// Keeps only ConditionPaiement rows with Actif set to true, passed in the two-argument
        /// form.
        /// </summary>
        public static Filtre GetConditionsPaiementsFiltre()
        {
            var filtre = new Filtre("ConditionPaiement");
            filtre.AddFiltreAttribute("Actif",
                                      true);
            return filtre;
        }

        public static Filtre GetFacturationFiltre(DomainObject intervention)
        {
            var filtre = new Filtre("PropositionPreparation");
            filtre.AddFiltreAttribute("ImputationIntervention",
                                      null,
                                      intervention.GetUniqueId() + '!');
            return filtre;
        }

        /// <summary>
        /// Restricts public holidays by the literal ${Site} placeholder, in the same pattern as
        /// GetTermesFiltre and GetActivitesFiltre.
        /// </summary>
        public static Filtre GetJoursFeriesFiltre()
        {
            var filtre = new Filtre("JourFerie");
            filtre.AddFiltreAttribute("Site",
                                      null,
                                      "${Site}");
            return filtre;
        }

        /// <summary>
        /// Takes every RelPropriete flagged VuEvrenixDeporte true. The three filters that follow
        /// add an Entite code on top of this to narrow it to one entity.
        /// </summary>
        public static Filtre GetComplementsDeportesFiltre()
        {
            var filtre = new Filtre("RelPropriete");
            filtre.AddFiltreAttribute("VuEvrenixDeporte",
                                      null,
                                      true);
            return filtre;
        }

        public static Filtre GetComplementsInterventionFiltre()
        {
            var filtre = new Filtre("RelPropriete",
                                    "proprietesIntervention");
            filtre.AddFiltreAttribute("Entite",
                                      null,
                                      data.Referentiel.CodeLibelles.EntiteAvecProprietes.CodeIntervention);
            filtre.AddFiltreAttribute("VuEvrenixDeporte",
                                      null,
                                      true);
            return filtre;
        }

        public static Filtre GetComplementsGammeFiltre()
        {
            var filtre = new Filtre("RelPropriete",
                                    "proprietesOperationMaintenance");
            filtre.AddFiltreAttribute("Entite",
                                      null,
                                      data.Referentiel.CodeLibelles.EntiteAvecProprietes.CodeOperationMaintenance);
            filtre.AddFiltreAttribute("VuEvrenixDeporte",
                                      null,
                                      true);
            return filtre;
        }

        public static Filtre GetComplementsDemandeInterventionFiltre()
        {
            var filtre = new Filtre("RelPropriete",
                                    "proprietesDemandeIntervention");
            filtre.AddFiltreAttribute("Entite",
                                      null,
                                      data.Referentiel.CodeLibelles.EntiteAvecProprietes.CodeDemandeIntervention);
            filtre.AddFiltreAttribute("VuEvrenixDeporte",
                                      null,
                                      true);
            return filtre;
        }

        public static Filtre GetTermesFiltre()
        {
            var filtre = new Filtre("Terme");
            filtre.AddFiltreAttribute("Site",
                                      null,
                                      "${Site}");
            return filtre;
        }

        /// <summary>
        /// GetRelTermesReleveFiltre, GetRelTermesDIFiltre and GetRelTermesInterventionFiltre differ
        /// only in the EntiteAvecProprietes code and add no site or flag criterion.
        /// </summary>
        public static Filtre GetRelTermesReleveFiltre()
        {
            var filtre = new Filtre("RelTerme");
            filtre.AddFiltreAttribute("Entite",
                                      null,
                                      data.Referentiel.CodeLibelles.EntiteAvecProprietes.CodeReleve);
            return filtre;
        }

        public static Filtre GetRelTermesDIFiltre()
        {
            var filtre = new Filtre("RelTerme");
            filtre.AddFiltreAttribute("Entite",
                                      null,
                                      data.Referentiel.CodeLibelles.EntiteAvecProprietes.CodeDemandeIntervention);
            return filtre;
        }

        public static Filtre GetRelTermesInterventionFiltre()
        {
            var filtre = new Filtre("RelTerme");
            filtre.AddFiltreAttribute("Entite",
                                      null,
                                      data.Referentiel.CodeLibelles.EntiteAvecProprietes.CodeIntervention);
            return filtre;
        }

        /// <summary>
        /// Selects messages not yet Lu addressed to the signed-in user, whose code carries the '!'
        /// suffix.
        /// </summary>
        public static Filtre GetMessageRecuFiltre()
        {
            var filtre = new Filtre("MessageRecu",
                                    "messageRecu");
            filtre.AddFiltreAttribute("Lu",
                                      null,
                                      false);
            filtre.AddFiltreAttribute("Destinataire",
                                      null,
                                      Sync.Engine.CurrentUserCode + '!');
            return filtre;
        }

        /// <summary>
        /// Passes CodeFrais with the trailing true flag that the idsExclus criteria also use.
        /// </summary>
        public static Filtre GetElementsPayesFiltre()
        {
            var filtre = new Filtre("ElementPaye");
            filtre.AddFiltreAttribute("TypeElementPaye",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeElementPaye.CodeFrais,
                                      null,
                                      true);
            return filtre;
        }

        /// <summary>
        /// GetEtatsPointagesFiltre, GetMagasinsFiltre and GetTauxHoraireFiltre only name the entity
        /// and add no criteria.
        /// </summary>
        public static Filtre GetEtatsPointagesFiltre()
        {
            var filtre = new Filtre("EtatPointage",
                                    "etatPointage");
            return filtre;
        }

        public static Filtre GetMagasinsFiltre()
        {
            var filtre = new Filtre("Magasin",
                                    "magasins");
            return filtre;
        }

        public static Filtre GetTauxHoraireFiltre()
        {
            var filtre = new Filtre("TauxHoraire",
                                    "tauxHoraire");
            return filtre;
        }

        /// <summary>
        /// When online is true, an Actif criterion is added with only null as its second argument.
        /// When online is false the filter has no criteria.
        /// </summary>
        public static Filtre GetSousStatutsFiltre(bool online = false)
        {
            var filtre = new Filtre("SousStatut",
                                    "sousStatuts");
            if (online)
                filtre.AddFiltreAttribute("Actif", null);
            
            return filtre;
        }

        public static Filtre GetStatutsFiltre(bool online = false)
        {
            var filtre = new Filtre("Statut",
                                    "statuts");
            if (online) 
                filtre.AddFiltreAttribute("Actif", null);
            return filtre;
        }

        public static Filtre GetActivitesFiltre()
        {
            var filtre = new Filtre("Activite",
                                    "activites");
            filtre.AddFiltreAttribute("Site",
                                      null,
                                      "${Site}");
            return filtre;
        }

        /// <summary>
        /// Dereferences Sync.Engine.CurrentUser directly, so a signed-in user is required. Site
        /// receives the user's EtablissementId as is, even when it is null.
        /// </summary>
        public static Filtre GetZoneAstreintesFiltre()
        {
            var filtre = new Filtre("ZoneAstreinte");
            filtre.AddFiltreAttribute("Site",
                                      null,
                                      Sync.Engine.CurrentUser.EtablissementId);
            return filtre;
        }

        /// <summary>
        /// The mode is read from synchro.astreinte.modeRecuperation, with "" as the default. The
        /// comparisons below are exact and case-sensitive, so any other value, including the
        /// default, adds no criterion and leaves the filter unrestricted.
        /// </summary>
        public static Filtre GetRelZoneAstreintesFiltre()
        {
            var modeRecuperationAstreinte = core.ConfigurationManagerAccess.Manager.GetValue("synchro.astreinte.modeRecuperation",
                                                                                          "");
            var filtre = new Filtre("RelZoneAstreinte");

            // SITE restricts by the user's EtablissementId and needs CurrentUser to be non-null.
            // ZONES restricts by the user's code without '!'. ZONEPREFERENTIEL adds that same code
            // plus ZoneAstreintePreferentiel true.
            if (modeRecuperationAstreinte == "SITE")
            {
                filtre.AddFiltreAttribute("Site",
                                          null,
                                          Sync.Engine.CurrentUser.EtablissementId);
            }
            else if (modeRecuperationAstreinte == "ZONES")
            {
                filtre.AddFiltreAttribute("PersonneId",
                                          null,
                                          Sync.Engine.CurrentUserCode);
            }
            else if (modeRecuperationAstreinte == "ZONEPREFERENTIEL")
            {
                filtre.AddFiltreAttribute("PersonneId",
                                          null,
                                          Sync.Engine.CurrentUserCode);
                filtre.AddFiltreAttribute("ZoneAstreintePreferentiel",
                                          null,
                                          true);
            }

            return filtre;
        }

        /// <summary>
        /// Reads both day offsets from synchro.calendrier.borneInf and synchro.calendrier.borneSup
        /// through GetIntValue and delegates to the overload below.
        /// </summary>
        public static Filtre GetPointagesFiltre()
        {
            return GetPointagesFiltre(core.ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneInf"),
                                      core.ConfigurationManagerAccess.Manager.GetIntValue("synchro.calendrier.borneSup"));
        }

        /// <summary>
        /// Builds the planning filter over LigneDepense. The imputed persons come either from the
        /// user's service team or from the user alone, then a date range and two movement types are
        /// added.
        /// </summary>
        public static Filtre GetPointagesFiltre(int borneInf,
                                                int borneSup)
        {
            var filtre = new Filtre("LigneDepense",
                                    "planning");
            // The team branch runs only when synchro.calendrier.service is true and the current
            // user has a preferred service team. Otherwise only the signed-in user's own lines are
            // selected.
            if (core.ConfigurationManagerAccess.Manager.GetBoolValue("synchro.calendrier.service") == true &&
                Sync.Engine.CurrentUser?.ServiceEquipePreferentiel != null)
            {
                var filtreSrvEquipe = new Filtre("Personne");
                filtreSrvEquipe.AddFiltreAttribute("ServiceEquipePreferentielId",
                                                   Sync.Engine.CurrentUser.ServiceEquipePreferentielId);
                // Reads Personne records of that team from the offline DataManager when the filter
                // is built, so the list reflects only what is already stored locally. Each Id is
                // given a '!' suffix.
                var listIds = ((IDataManager)DataManager.Offline).GetObjects<Personne>(filtreSrvEquipe).Select(p => p.Id + '!').ToList();

                // ToList never returns null, so this criterion is always added in this branch. Ids
                // P1 and P2 give "P1!|P2!". An empty team list falls back to CurrentUserCode plus
                // '!'.
                if (listIds != null)
                    filtre.AddFiltreAttribute("ImputationPersonne",
                                              null,
                                              listIds.Count > 0 ? listIds.Aggregate((a, b) => a + '|' + b) : Sync.Engine.CurrentUserCode + '!');
            }
            else
            {
                filtre.AddFiltreAttribute("ImputationPersonne",
                                          null,
                                          Sync.Engine.CurrentUserCode + '!');
            }
            // Both ends are offsets from now truncated to midnight. With borneInf -7 and borneSup
            // 14 on the 10th, the values are the 3rd and the 24th at 00:00, in the second and
            // fourth positions.
            filtre.AddFiltreAttribute("DateAchatVente",
                                      DateTime.Now.AddDays(borneInf).Date,
                                      null,
                                      DateTime.Now.AddDays(borneSup).Date);
            // Covers both CodeT40PointageHeures and CodeT41ElementPaye, joined by '|' into one
            // value.
            filtre.AddFiltreAttribute("TypeMouvement",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeMouvement.CodeT40PointageHeures + "|" + data.Referentiel.CodeLibelles.TypeMouvement.CodeT41ElementPaye);
            return filtre;
        }

        /// <summary>
        /// Reads classe.Code, so a null classe throws. Only codes marked Actif true are kept.
        /// </summary>
        public static Filtre GetCodeLibelleFiltre(SCodeClasse classe)
        {
            var filtre = new Filtre("CodeLibelle");
            filtre.AddFiltreAttribute("Classe",
                                      null,
                                      classe.Code);
            filtre.AddFiltreAttribute("Actif",
                                      true);
            return filtre;
        }

        /// <summary>
        /// Returns a filter, not a value, despite the name. It matches ProprieteValeur rows by
        /// Shapetype equal to the entity name, Identifiant equal to id plus '!', and Description
        /// equal to the attribute code.
        /// </summary>
        public static Filtre GetAttributValue(string domainObject,
                                              string id,
                                              string codeAttribut)
        {
            var filtre = new Filtre("ProprieteValeur");
            filtre.AddFiltreAttribute("Shapetype",
                                      null,
                                      domainObject);
            filtre.AddFiltreAttribute("Identifiant",
                                      null,
                                      id + '!');
            filtre.AddFiltreAttribute("Description",
                                      null,
                                      codeAttribut);
            return filtre;
        }

        /// <summary>
        /// Joins the requested park codes with '|', so ["A","B"] becomes "A|B". Aggregate without a
        /// seed throws InvalidOperationException on an empty list, and a null list throws before
        /// that.
        /// </summary>
        public static Filtre GetReparables(List<string> codesParcARecuperer)
        {
            var filtre = new Filtre("ElementParc");
            filtre.AddFiltreAttribute("Actif",
                                      true);
            filtre.AddFiltreAttribute("TypeElementParc",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeElementParc.CodeReparable);
            filtre.AddFiltreAttribute("CodeParc",
                                      null,
                                      codesParcARecuperer.ToArray().Aggregate((a, b) => a + '|' + b));
            return filtre;
        }

        /// <summary>
        /// GetDestinationsAteliersReparables and the two destination filters after it keep active
        /// ElementParc rows of a single TypeElementParc code, with no site restriction.
        /// </summary>
        public static Filtre GetDestinationsAteliersReparables()
        {
            var filtre = new Filtre("ElementParc");
            filtre.AddFiltreAttribute("Actif",
                                      true);
            filtre.AddFiltreAttribute("TypeElementParc",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeElementParc.CodeAtelierReparation);
            return filtre;
        }

        public static Filtre GetDestinationsMagasinsReparables()
        {
            var filtre = new Filtre("ElementParc");
            filtre.AddFiltreAttribute("Actif",
                                      true);
            filtre.AddFiltreAttribute("TypeElementParc",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeElementParc.CodeMagasin);
            return filtre;
        }

        public static Filtre GetDestinationsParcsITVReparables()
        {
            var filtre = new Filtre("ElementParc");
            filtre.AddFiltreAttribute("Actif",
                                      true);
            filtre.AddFiltreAttribute("TypeElementParc",
                                      null,
                                      data.Referentiel.CodeLibelles.TypeElementParc.CodeMagasin);
            return filtre;
        }
    }
}
