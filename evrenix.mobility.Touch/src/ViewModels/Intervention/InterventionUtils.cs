/*
 * Static helpers that open, create, start and refresh intervention screens. GetEntity turns an id
 * string into an intervention and a pointage (LigneDepense). When no usable pointage is given, it
 * picks one of the open pointages on that intervention, or else the workflow's pointage or the
 * factory's entity; Edit passes that pair to the detail page. Create builds an intervention from a
 * parent object and stores it as Persistent on the Parc, Intervention and ReleveCompteur
 * factories. It then opens the detail page or the form. CreateSuite only builds a follow-up
 * object, while Demarrer and Refresh run commands on the detail view model shown on top of the
 * stack.
 */
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Intervention;
using dao;
using data;
using static engine.Sync;
using service;
using System;
using engine;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using property = core.ConfigurationManagerAccess;

using core;
using static data.Referentiel;
using Microsoft.AppCenter.Crashes;
using evrenix.mobility.Touch.ViewForms.Intervention.FormIntervention;
using evrenix.mobility.Touch.ViewForms.Parc;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    using DemandeIntervention = dao.DemandeIntervention;
    using OperationMaintenance = dao.OperationMaintenance;
    using LigneDepense = dao.LigneDepense;
    public static class InterventionUtils
    {
        /// <summary>
        /// Resolves the id through GetEntity and opens the intervention detail page with both
        /// results, either of which may be null. With removeCurrentPage the new page replaces the
        /// current one instead of stacking on it.
        /// </summary>
        public static async Task Edit(string id, bool removeCurrentPage = false)
        {
            LigneDepense ptg = null;
            dao.Intervention itv = null;
            GetEntity(id, ref itv, ref ptg);
            if (removeCurrentPage)
                await AbstractAppManager.Instance.PresentContentPageAndRemoveCurrentPage<FicheInterventionViewModel>(itv, ptg, false);
            else
                await AbstractAppManager.Instance.PresentContentPage<FicheInterventionViewModel>(itv, ptg, false);
        }
        /// <summary>
        /// Id format is "interventionId" or "interventionId.pointageId", or ".pointageId" for an
        /// activity. For example "A.B" loads intervention A and pointage B, while ".X" loads only
        /// pointage X and leaves itv as passed in.
        /// </summary>
        public static void GetEntity(string id, ref dao.Intervention itv, ref LigneDepense ptg, bool isActivite = false)
        {
            // A leading dot forces activity mode even when the caller passed isActivite = false.
            if (id.StartsWith("."))
            {
                isActivite = true;
            }
            // Trim strips the leading and trailing dots, so ".X" gives ["X"] and ids[0] is always
            // the first real segment.
            string[] ids = id.Trim('.').Split('.');
            if (isActivite)
            {
                ptg = DomainObjectFactory.GetObject<LigneDepense>(ids[0]);
            }
            else
            {
                itv = DomainObjectFactory.GetObject<dao.Intervention>(ids[0]);
                if (ids.Length > 1)
                {
                    ptg = DomainObjectFactory.GetObject<LigneDepense>(ids[1]);
                }
            }
            // A missing or already realised pointage triggers a search for a replacement.
            // Otherwise the intervention is taken from the pointage itself, overriding any
            // intervention loaded by id.
            if (ptg == null || ptg.Realise)
            {
                if (itv != null)
                {
                    // Candidates are unrealised T40 hour pointages imputed to this intervention.
                    // The FindAll then drops those whose sub-line id ends with the SP70 status
                    // code and those in the trajet state.
                    Filtre f = new Filtre("LigneDepense");
                    f.AddFiltreAttribute("ImputationIntervention", itv.GetUniqueId());
                    f.AddFiltreAttribute("Realise", false);
                    f.AddFiltreAttribute("TypeMouvement", CodeLibelles.TypeMouvement.CodeT40PointageHeures);
                    List<LigneDepense> pointages = DataManager.Offline.GetObjects<LigneDepense>(f, 0).FindAll(x => (x.SousLigneDepense == null || !x.SousLigneDepenseId.EndsWith(Referentiel.Statuts.Pointage.CodeSP70Termine)) && (x.Etat == null || x.Etat != EtatPointage.EtatTrajet));
                    foreach (LigneDepense p in pointages)
                    {
                        // The first pass keeps only the current user's pointages.
                        if (p.ImputationPersonneId != Sync.Engine.CurrentUser.Id)
                            continue;
                        // Keeps the earliest DateAchatVente. For example, with pointages at 10:00
                        // and then 09:00, the 09:00 one wins. Because of <=, on equal dates the
                        // later one in the list wins, and any realised pointage loaded from the id
                        // is always replaced.
                        if(ptg == null || ptg.Realise || p.DateAchatVente <= ptg.DateAchatVente)
                        {
                            ptg = p;
                        }
                    }
                    // The second pass runs only when the user has none and has a preferred team
                    // service. It accepts any pointage whose person's ServiceEquipe is not false,
                    // including ones with no person, and again keeps the earliest.
                    if((ptg == null || ptg.Realise) && Sync.Engine.CurrentUser.ServiceEquipePreferentiel != null)
                    {
                        foreach (LigneDepense p in pointages)
                        {
                            if (p.ImputationPersonne?.ServiceEquipe == false)
                                continue;
                            if (ptg == null || ptg.Realise || p.DateAchatVente <= ptg.DateAchatVente)
                            {
                                ptg = p;
                            }
                        }

                    }
                }
                else if (WorkflowIntervention.Instance.Pointage != null)
                {
                    // With no intervention, the workflow's current pointage and its intervention
                    // are used. Failing that, the factory entity is used, and ptg may stay null or
                    // realised.
                    ptg = WorkflowIntervention.Instance.Pointage;
                    itv = ptg.ImputationIntervention;
                }
                else
                {
                    itv = InterventionFactory.Factory.Entity;
                }
            }
            else
            {
                itv = ptg.ImputationIntervention;
            }
        }

        /// <summary>
        /// Fills a new intervention from the parent's type. Unknown parent types still get a bare
        /// "à faire" intervention.
        /// </summary>
        public static async Task Create(DomainObject parentObject)
        {
            dao.Intervention itv = DomainObjectFactory.NewObject<dao.Intervention>();
            // The status is set before branching so that every path except OperationMaintenance
            // starts as ObjAFaire. That branch replaces itv entirely.
            itv.Statut = Referentiel.Statuts.Intervention.ObjAFaire;
            if (parentObject is ElementParc parc)
            {
                itv.Libelle = "";
                itv.Parc = parc;
                itv.Adresse = parc.Adresse;
                itv.Demandeur = InterventionFactory.Factory.getDemandeurDefaut(parc);
                itv.Responsable = InterventionFactory.Factory.getResponsableDefaut(parc);
                itv.SectionBudgetaire = parc.GetSectionBudgetaireProposee();
                itv.TypeMaintenance = InterventionFactory.Factory.getTypeMaintenanceDefaut();
                itv.Statut = Referentiel.Statuts.Intervention.ObjAFaire;
                // The stop alert is raised only when the equipment's TauxMarche is exactly zero.
                itv.AlerteArret = parc.TauxMarche == 0;
            }
            else if (parentObject is DemandeIntervention di)
            {
                itv.Libelle = di.Libelle;
                itv.DI = di;
                itv.Parc = di.Parc;
                itv.Adresse = di.Adresse;
                itv.Demandeur = di.Demandeur;
                // The personalisation option chooses the responsible person. "preneurEnCompteDI"
                // gives the current user and "aucun" gives none. Any other value, including an
                // unset one, gives the request's recipient.
                if (ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.ResponsableDefautITVViaDI") == "preneurEnCompteDI")
                {
                    itv.Responsable = Sync.Engine.CurrentUser;
                }
                else if (ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.ResponsableDefautITVViaDI") == "aucun")
                {
                    itv.Responsable = null;
                }
                else
                {
                    itv.Responsable = di.Destinataire;
                }
                itv.SectionBudgetaire = di.SectionBudgetaire;
                itv.TypeMaintenance = di.TypeMaintenance;
                itv.NatureTechnique = di.NatureTechnique;
                itv.SousTypeMaintenance = di.SousTypeMaintenance;
                itv.ChargeAPlanifier = di.ChargeAPlanifier;
                itv.DateHeureAppel = di.DateCreation;
                itv.DateButee = di.FinDemande;
                itv.DateOuverture = di.DebutDemande;
                itv.Statut = Referentiel.Statuts.Intervention.ObjAFaire;
                itv.DescriptifDemande = di.DescriptifDemande;
                itv.AlerteArret = di.AlerteArret;
                itv.Priorite = di.Priorite;
                itv.Specialite = di.Specialite;
                // Documents are inherited after all the fields are copied from the request.
                InterventionFactory.Factory.HeritageDocuments(di, itv);
            }
            else if (parentObject is dao.Intervention mere)
            {
                itv.Libelle = "";
                itv.Mere = mere;
                itv.Parc = mere.Parc;
                itv.Adresse = mere.Adresse;
                itv.Demandeur = mere.Demandeur;
                itv.Responsable = mere.Responsable;
                itv.SectionBudgetaire = mere.SectionBudgetaire;
                itv.TypeMaintenance = InterventionFactory.Factory.getTypeMaintenanceDefaut();
                itv.Statut = Referentiel.Statuts.Intervention.ObjAFaire;
            }
            else if(parentObject is OperationMaintenance om)
            {
                // The factory builds the intervention from the operation and the equipment
                // currently Persistent on ParcFactory. It is set as Persistent here as well as
                // after the branches, so it is already in place when LoadComplements and both
                // HeritageComplement calls run.
                itv = await OperationMaintenanceFactory.Factory.CreerIntervention(om, ((BaseFactory)ParcFactory.Factory).Persistent as ElementParc);
                ((BaseFactory)InterventionFactory.Factory).Persistent = itv;
                InterventionFactory.Factory.LoadComplements(null, null, null);
                InterventionFactory.Factory.HeritageComplement(itv.Parc);
                InterventionFactory.Factory.HeritageComplement(om);
            }
            ((BaseFactory)ParcFactory.Factory).Persistent = itv?.Parc;
            ((BaseFactory)InterventionFactory.Factory).Persistent = itv;
            ((BaseFactory)ReleveCompteurFactory.Factory).Persistent = itv;
            // Only interventions from a maintenance operation open the detail page. All the others
            // open the edit form.
            if(parentObject is OperationMaintenance)
            {
                try
                {
                    // The id has no dot, so GetEntity loads this intervention and searches its
                    // open pointages. Any exception here or in the planning step shows a toast and
                    // is reported to App Center instead of propagating.
                    await Edit(itv.GetUniqueId());
                    // The planning modal opens when the intervention has a positive planned load
                    // or the chargePlanificationDI option is positive. Init(0) runs before the
                    // view is pushed.
                    if (itv != null && (itv.ChargeAPlanifier > 0 || property.Manager.GetDecimalPersonnalisation("option.intervention.chargePlanificationDI") > 0))
                    {
                        PlanificationCreationInterventionViewModel vm = new PlanificationCreationInterventionViewModel(itv);
                        PlanificationView view = new PlanificationView(vm);
                        vm.Init(0);
                        await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
                        {
                            await App.CurrentPage.Navigation.PushModalAsync(view, true);
                        });
                    }

                }
                catch (Exception ex)
                {
                    Toast.Show(Toast.EBadge.DANGER, Trad.erreur_inconnue.UpperFirstChar());
                    // Each context value falls back to "NA" so the report is still sent when the
                    // intervention, operation or session data is missing.
                    Crashes.TrackError(ex, new Dictionary<string, string> { { "Numéro Intervention", ((BaseFactory)InterventionFactory.Factory).Persistent?.Id ?? "NA" }, { "Numéro OpeMaintenance", parentObject?.Id ?? "NA" }, { "User", EvrenixServices.SessionUser.User ?? "NA" }, { "Base", EvrenixServices.SessionUser.Base ?? "NA" } });
                }
            }
            else
            {
                // From the equipment sheet the form is pushed on top, so going back returns to
                // that sheet. Both branches initialise the form with the factory's Entity.
                if (App.CurrentPage is FicheParcView)
                {
                    FormInterventionViewModel vm = new FormInterventionViewModel();
                    vm.Init(InterventionFactory.Factory.Entity, false, true, "", "");
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        FormInterventionView fiv = new FormInterventionView();
                        fiv.BindingContext = vm;
                        App.CurrentPage.Navigation.PushAsync(fiv);
                    });
                }
                else
                {
                    FormInterventionViewModel vm = new FormInterventionViewModel();
                    vm.Init(InterventionFactory.Factory.Entity, false, true, "", "");
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        FormInterventionView fiv = new FormInterventionView();
                        fiv.BindingContext = vm;
                        // The page is captured before the push so RemovePage removes the page that
                        // was showing, making the form replace it in the stack. PushAsync is not
                        // awaited.
                        Page currentPage = App.CurrentPage;
                        App.CurrentPage.Navigation.PushAsync(fiv);
                        App.CurrentPage.Navigation.RemovePage(currentPage);
                    });
                }
            }
        }

        /// <summary>
        /// Builds a follow-up linked through InterventionPrecedente, without saving or navigating.
        /// Demandeur and Responsable are the current user rather than copied from principale, which
        /// must not be null. The suite and suiteReserve flags pick the default maintenance type and
        /// technical nature.
        /// </summary>
        public static dao.Intervention CreateSuite(dao.Intervention principale, bool suite = false, bool suiteReserve = false)
        {
            dao.Intervention itv = DomainObjectFactory.NewObject<dao.Intervention>();
            itv.Libelle = Trad.suite_de.UpperFirstChar()+ " " + principale.Libelle;
            itv.InterventionPrecedente = principale;
            itv.Parc = principale.Parc;
            itv.Adresse = principale.Adresse;
            itv.Demandeur = Sync.Engine.CurrentUser;
            itv.Responsable = Sync.Engine.CurrentUser;
            itv.SectionBudgetaire = principale.SectionBudgetaire;
            itv.TypeMaintenance = InterventionFactory.Factory.getTypeMaintenanceDefaut(false, suite, suiteReserve);
            itv.NatureTechnique = InterventionFactory.Factory.getNatureTechniqueDefaut(suiteReserve);
            itv.Statut = Referentiel.Statuts.Intervention.ObjAFaire;
            return itv;
        }

        public static void Demarrer()
        {
            // Acts only when the last page of the main page's navigation stack is an intervention
            // detail view bound to its view model. Otherwise it does nothing.
            if(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1] is FicheInterventionView fiv)
            {
                if(fiv.BindingContext is FicheInterventionViewModel vm)
                {
                    if(vm.DemarrerCommand !=null)
                        vm.DemarrerCommand.Execute(null);
                }
            }
        }

        public static void Refresh()
        {
            // Refresh is refused while the sync engine is running, and a warning toast is shown
            // instead.
            if (!Sync.Engine.Running)
            {
                if (Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1] is FicheInterventionView fiv)
                {
                    if (fiv.BindingContext is FicheInterventionViewModel vm)
                    {
                        if (vm.RefreshCommand != null)
                            vm.RefreshCommand.Execute(null);
                    }
                }
            }
            else
            {
                Toast.Show(Toast.EBadge.WARNING, Trad.maj_deja_encours.UpperFirstChar());
            }
        }

    }
}
