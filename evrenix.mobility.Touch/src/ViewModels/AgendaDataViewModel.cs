/*
 * Holds one line of the agenda or of a timesheet and the commands that a tap or a long press on it
 * runs. Each command takes the line's InterventionModel as parameter and returns without effect
 * when it or its time entry is null. Opening builds the form's view model, binds it to a new page
 * and pushes that page on the main thread. Deleting asks for confirmation, deletes through the
 * time entry form's view model, then reloads the agenda when the agenda is the page on screen.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using dao;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Pointage;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Pointage;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// A line of the agenda or of a timesheet, with what a tap or a long press on it does.
    /// </summary>
    public class AgendaDataViewModel : ViewModelBase
    {
        public InterventionModel Model { get; set; }

        /// <summary>
        /// True when the line is shown in a timesheet rather than in the agenda.
        /// </summary>
        public bool FeuilleTemps { get; set; }

        /// <summary>
        /// False when the line has no model or no time entry.
        /// </summary>
        public bool IsRealise => Model?.Pointage?.Realise ?? false;

        public ICommand OpenPrimeCommand { get; private set; }
        public ICommand DeletePrimeCommand { get; private set; }
        public ICommand OpenPointageCommand { get; private set; }
        public ICommand DeletePointageCommand { get; private set; }
        public ICommand OpenParcCommand { get; private set; }

        public AgendaDataViewModel()
        {
            OpenPrimeCommand = new Command<InterventionModel>(OpenPrime);
            // Pay items are deleted by the same routine as time entries, keyed on the entry's
            // unique id.
            DeletePrimeCommand = new Command<InterventionModel>(DeletePointage);
            OpenPointageCommand = new Command<InterventionModel>(OpenPointage);
            DeletePointageCommand = new Command<InterventionModel>(DeletePointage);
            OpenParcCommand = new Command<InterventionModel>(model =>
            {
                // The intervention's own equipment comes first; a line holding only a time entry
                // falls back to the equipment of the intervention it is charged to.
                ElementParc parc = model?.Intervention?.Parc ?? model?.Pointage?.ImputationIntervention?.Parc;
                if (parc != null) OuvrirParc(parc);
            });
        }

        private void OpenPrime(InterventionModel model)
        {
            if (model?.Pointage == null) return;

            FormPrimeViewModel vm = new FormPrimeViewModel();
            vm.Init(model.Pointage);
            FormPrimeView page = new FormPrimeView { BindingContext = vm };
            MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page, true));
        }

        private void OpenPointage(InterventionModel model)
        {
            if (model?.Pointage == null) return;

            FormPointageViewModel vm = new FormPointageViewModel();
            // The false argument is passed unchanged to the form's Init.
            vm.Init(model.Pointage, false);
            FormPointageView page = new FormPointageView { BindingContext = vm };
            MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page, true));
        }

        /// <summary>
        /// Deletes the line's entry once the user confirms, under the rules of the time entry form.
        /// </summary>
        private async void DeletePointage(InterventionModel model)
        {
            if (model?.Pointage == null) return;

            bool confirme = await Dialog.ShowQuestionAsync(Trad.supprimer_pointage.UpperFirstChar(), Trad.confirm_supprimer_pointage.UpperFirstChar(), Trad.ok, Trad.annuler);
            if (!confirme) return;

            // A new form view model does the deletion, so the form's deletion rules apply without
            // opening the form.
            new FormPointageViewModel().Delete(model.Pointage.GetUniqueId());
            // Only an AgendaViewModel bound to the current page is reloaded; from a timesheet the
            // list is not refreshed here.
            if (App.CurrentPage?.BindingContext is AgendaViewModel agenda)
                agenda.LoadPage();
        }
    }
}
