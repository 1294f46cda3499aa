/*
 * Backs the intervention-request dashboard: the constructor wires commands that open the creation
 * form, the user's request list, the journal page, logout and a manual sync. Init copies the title
 * and user name from the dashboard factory. It checks whether the local database structure needs
 * regenerating, then hands off to background work. That work either regenerates the structure and
 * resyncs, or starts a full sync when no CodeLibelle data is stored offline. Both branches run
 * only when the sync engine is idle and the server answers a ping.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag;
using evrenix.mobility.Touch.ViewModels.Journal;
using evrenix.mobility.UIKit.Dialogs;
using core;
using dao;
using data;
using static data.Referentiel;
using service;
using SQLite;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Dashboard
{
    public class DashboardDIViewModel : ViewModelBase
    {
        private string _utilisateur = "";
        public string Utilisateur
        {
            get { return _utilisateur; }
            set { SetProperty(ref _utilisateur, value); }
        }

        public ICommand OpenCreationDICommand { get; private set; }

        public ICommand OpenListeDICommand { get; private set; }

        public ICommand LogOutCommand { get; private set; }
        public ICommand OpenInformationCommand { get; set; }

        public ICommand SynchroCommand { get; private set; }

        public DashboardDIViewModel() : base()
        {
            // Builds a new form view model initialised with a null request and binds it to a fresh
            // view; the page push is marshalled onto the main thread.
            OpenCreationDICommand = new Command(() =>
            {
                FormCreateDemandeInterventionTagViewModel vm = new FormCreateDemandeInterventionTagViewModel();
                vm.Init(null);

                FormCreateDemandeInterventionTagView view = new FormCreateDemandeInterventionTagView();
                view.BindingContext = vm;
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    App.CurrentPage.Navigation.PushAsync(view);
                });
            });

            OpenListeDICommand = new Command(() =>
            {

                // Opens the list page titled from the translated "mes_demandes" text, filtered by
                // FiltreMesDemandes.
                AbstractAppManager.Instance.PresentContentPage<ListeDemandeInterventionViewModel>(string.Empty, Trad.mes_demandes.UpperFirstChar(), FiltreMesDemandes(), false);
            });

            OpenInformationCommand = new Command(() =>
            {
                AbstractAppManager.Instance.PresentContentPage<JournalViewModel>();
            });

            LogOutCommand = new Command(Logout);

            SynchroCommand = new Command(() => { SyncAll(); });
        }

        public override Task Init()
        {
            DashBoardFactory.Factory.MAJNotifications();
            Title = DashBoardFactory.Factory.Data.Title;
            Utilisateur = DashBoardFactory.Factory.Data.Utilisateur;


            // Read before the background work starts and left false if the toolbox throws, so a
            // failed check never triggers a regeneration.
            bool isRegenNeeded = false;
            try
            {
                isRegenNeeded = AbstractSQLOfflineDataManager.Instance.ToolBox.IsRegenNeeded();

            }
            catch (Exception e) { }

            AppManagerAccess.Manager.BackgroundWork(() =>
            {
                try
                {
                    var lastSynchroInfo = engine.Sync.GetLastSynchroInfo();
                    // Nothing is attempted while a sync is running or when the service reports it
                    // cannot connect; a failed ping also ends the work.
                    if (!engine.Sync.Engine.Running && service.EvrenixServices.CanConnect)
                    {
                        if (service.EvrenixServices.Ping())
                        {
                            if (isRegenNeeded)
                            {
                                // The force-regeneration switch is turned off before any
                                // regeneration step runs.
                                SQLLocalManager.SwitchForceRegenOff();
                                if (service.EvrenixServices.CanConnect)
                                {
                                    Toast.Show(Toast.EBadge.WARNING, Trad.warn_structure_donnees_modifiees.UpperFirstChar());
                                    // When saved states exist, a pull runs before the structure is
                                    // regenerated; with none, regeneration runs directly.
                                    if (DataManager.AppData.GetSaveStates().Count > 0)
                                    {
                                        engine.Sync.Engine.Pull();
                                        UpdateDataStructure();
                                    }
                                    else
                                    {
                                        UpdateDataStructure();
                                    }
                                }
                                else
                                {
                                    Toast.Show(Toast.EBadge.ERROR, Trad.notification_connexion_faible.UpperFirstChar());
                                }
                            }
                            else
                            {
                                if (service.EvrenixServices.CanConnect)
                                {
                                    // A full reset sync runs only when the offline store has no
                                    // CodeLibelle entries.
                                    if (!DataManager.Offline.Has(nameof(CodeLibelle)))
                                        engine.Sync.Engine.SyncAll(true);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            });
            return base.Init();
        }

        /// <summary>
        /// Logs a monitoring entry, forces the offline structure to be rebuilt, then queues a full
        /// sync with reset as service work.
        /// </summary>
        private void UpdateDataStructure()
        {
            tools.Diagnostic.Monitoring("Mise à jour de la structure de la base", "UpdateStructure", 0);
            core.AbstractSQLOfflineDataManager.Instance.ToolBox.ForceStructureRegeneration();
            core.AppManagerAccess.Manager.ServiceWork(() => engine.Sync.Engine.SyncAll(true));
        }

        /// <summary>
        /// Does nothing if a sync is already running; otherwise it queues the sync as service work
        /// and clears the pending background action. The sync command calls this with reset left
        /// false.
        /// </summary>
        public async Task SyncAll(bool reset = false)
        {
            if (!engine.Sync.Engine.Running)
            {
                AppManagerAccess.Manager.ServiceWork(() => engine.Sync.Engine.SyncAll(reset));
                AppManagerAccess.Manager.ClearBackgroundAction();
            }
        }

        /// <summary>
        /// The manager logout runs on a worker thread; navigation back to the root page is posted
        /// to the main thread afterwards.
        /// </summary>
        private async void Logout()
        {
            await Task.Run(() =>
            {
                AppManagerAccess.Manager.Logout();
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopToRootAsync(true);
                });
            });
        }

        /// <summary>
        /// Filter for the current user's requests: Demandeur is the user name followed by "!", and
        /// Statut lists nine status codes joined with "|". It keeps only current requests and sorts
        /// by NumeroNum descending. It adds a nbJourHistorique extended property of "15" and caps
        /// results at 50 rows.
        /// </summary>
        public Filtre FiltreMesDemandes()
        {
            Filtre filtre = new Filtre("DemandeIntervention");
            filtre.AddFiltreAttribute("Demandeur", EvrenixServices.Utilisateur + "!");
            filtre.AddFiltreAttribute("Statut", Statuts.DemandeIntervention.CodeEnvoyee + "|" + Statuts.DemandeIntervention.CodePriseEnCompte + "|" + Statuts.DemandeIntervention.CodeEnCours + "|" + Statuts.DemandeIntervention.CodeRefusee + "|" + Statuts.DemandeIntervention.CodeAbandonnee + "|" + Statuts.DemandeIntervention.CodeAValider + "|" + Statuts.DemandeIntervention.CodeValidee + "|" + Statuts.DemandeIntervention.CodeTerminee + "|" + Statuts.DemandeIntervention.CodeCreee);
            filtre.AddFiltreAttribute("DemandeCourante", true);
            filtre.Sort("NumeroNum", SortOrder.DESC);
            // Creates the dictionary when missing so the following Add does not hit a null
            // reference.
            if (filtre.ExtendedProperties == null) filtre.ExtendedProperties = new Dictionary<string, string>();
            filtre.ExtendedProperties.Add("nbJourHistorique", 15.ToString());
            filtre.NumRow = 50;
            return filtre;
        }
    }
}
