/*
 * Lists the follow-up tasks proposed after a failed intervention, lets the user tick them and
 * records the ticked ones as a SuiteADonner pointage. LoadSuitesADonner reads the tasks from
 * InterventionFactory on a worker thread and publishes a new collection on the main thread. Submit
 * collects the checked items through GetSelectedTasks and passes them, with the entity's report
 * text, to ActionPointage of the wrapped InterventionViewModel, then navigates back.
 */
using core;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    public class SuiteADonnerViewModel : InterventionViewModel
    {
        private ObservableCollectionFast<ModelItem> _suiteADonnerDataSource;

        public InterventionViewModel InterventionViewModel { get; private set; }

        public ObservableCollectionFast<ModelItem> SuiteADonnerDataSource
        {
            get => _suiteADonnerDataSource;
            set => SetProperty(ref _suiteADonnerDataSource, value);
        }

        public ICommand SubmitCommand { get; private set; }

        public SuiteADonnerViewModel(InterventionViewModel interventionViewModel = null)
        {
            _suiteADonnerDataSource = new ObservableCollectionFast<ModelItem>();

            InterventionViewModel = interventionViewModel;

            // Reads interventionViewModel through null-conditional access, so the default null is tolerated here.
            Title = core.StringExtensions.UpperFirstChar(Cultures.Trad.intervention) + " " + (InterventionViewModel?.Entity?.ToCreate == false && InterventionViewModel?.Entity?.GetUniqueId()?.Contains("-") == false ? Cultures.Trad.num : Cultures.Trad.non_synchronise) + InterventionViewModel?.Entity?.Id + " > " + core.StringExtensions.UpperFirstChar(Cultures.Trad.echec);
            SubmitCommand = new Command(Submit);
        }

        public async void LoadSuitesADonner()
        {
            await Task.Run(() =>
            {
                // IsLoading is set and cleared on the worker thread. It clears right after the
                // collection assignment is queued, possibly before that assignment runs.
                IsLoading = true;

                // Load suites à donner
                List<DomainObject> list = InterventionFactory.Factory.SuitesADonner;

                var datasource = new List<ModelItem>();
                // Each entry is cast to Tache, so the factory list must hold only tasks.
                foreach (Tache tache in list)
                {
                    // IsFirst is true only for the first item, because the list is still empty
                    // when it is built; every item starts unchecked.
                    datasource.Add(new ModelItem(tache)
                    {
                        IsFirst = datasource.Count == 0,
                        Tag = tache.GetUniqueId(),
                        Title = tache.Libelle,
                        SubTitle = tache.Note,
                        Check = false
                    });
                }
                // The last item is flagged only when the list is non-empty; a single task ends up
                // both first and last.
                if (datasource.Count > 0)
                    datasource[datasource.Count - 1].IsLast = true;

                MainThread.BeginInvokeOnMainThread(() => SuiteADonnerDataSource = new ObservableCollectionFast<ModelItem>(datasource));

                IsLoading = false;
            });
        }

        public List<Tache> GetSelectedTasks()
        {
            // Items whose Persistent is not a Tache yield null entries.
            return (from x in SuiteADonnerDataSource where x.Check == true select x.Persistent as Tache).ToList();
        }

        private void Submit()
        {
            List<Tache> taches = GetSelectedTasks();

            // An empty selection shows an error toast and stays on the page. Otherwise the wrapped
            // InterventionViewModel is dereferenced, so it must have been supplied to the
            // constructor.
            if (taches.Count > 0)
            {
                // Pointage d'échec
                this.InterventionViewModel.ActionPointage(new ActionPointageParametre
                {
                    CompteRendu = InterventionViewModel.Entity?.DescriptifCompteRendu,
                    Action = WorkflowInterventionFactory.EWorkflowAction.SuiteADonner,
                    Taches = taches
                });


                // Navigation back is posted to the main thread.
                MainThread.BeginInvokeOnMainThread(() => AbstractAppManager.Instance.Back(true));
            }
            else
            {
                Toast.Show(Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Cultures.Trad.selection_tache_obligatoire));
            }
        }
    }
}
