/*
 * Lets the user pick an intervention from a list. The command looks up the tapped item's
 * intervention in offline storage by id, using an empty id when the item or its intervention is
 * missing. It hands the result to the inherited Callback and then navigates back.
 */
using dao;
using data;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    public class SelectionInterventionViewModel : SelectionViewModel
    {

        public ICommand SelectInterventionCommand { get; private set; }

        public SelectionInterventionViewModel()
        {
            SelectInterventionCommand = new Command<ModelIntervention>(SelectIntervention);
        }

        private void SelectIntervention(ModelIntervention model)
        {
            Callback(DataManager.Offline.GetObject<DomainObject>("Intervention", model?.Intervention?.Id ?? ""));
            AbstractAppManager.Instance.Back(true);
        }
    }
}
