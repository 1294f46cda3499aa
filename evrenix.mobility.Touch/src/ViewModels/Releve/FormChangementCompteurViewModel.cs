/*
 * Checks a meter change entered on the form and passes it to
 * ReleveCompteurFactory.Factory.ChangementDeCompteur. Init must run before SubmitCommand: it sets
 * the meter, the old meter's last reading and the callback. The last reading is both the lowest
 * value allowed and the form's starting value for DerniereValeurLue. Submit checks the inputs and
 * joins DateView's date with HeureView's time. It shows a toast for each outcome and calls the
 * callback with the meter's id only when the change is saved.
 */
using System;
using System.Windows.Input;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Releve
{
    using CompteurMesure = dao.CompteurMesure;
    /// <summary>
    /// Changement de compteur : la dernière valeur lue sur l'ancien compteur, la valeur initiale du
    /// nouveau et la date de mise en place partent dans l'opération changerCompteur ; l'appelant
    /// reçoit ensuite l'id du compteur.
    /// </summary>
    public class FormChangementCompteurViewModel : ViewModelBase
    {
        #region Fields

        private Func<string, bool> _callBack;
        private CompteurMesure _compteurMesure;
        /// <summary>
        /// The lowest value Submit accepts for DerniereValeurLue. It is kept apart from that
        /// property because the user edits the value shown on the form, not this one.
        /// </summary>
        private decimal _valeurDernierReleve;
        /// <summary>
        /// DateView and HeureView both start at the moment the view model is built. If the user
        /// changes neither, the change is dated then, seconds included.
        /// </summary>
        private DateTime? _dateView = DateTime.Now.Date;
        private TimeSpan _heureView = DateTime.Now.TimeOfDay;
        private decimal _derniereValeurLue;
        private decimal _valeurInitiale;

        #endregion Fields

        #region Properties

        public CompteurMesure CompteurMesure
        {
            get => _compteurMesure;
            private set => SetProperty(ref _compteurMesure, value);
        }

        public DateTime? DateView
        {
            get => _dateView;
            set => SetProperty(ref _dateView, value);
        }

        public TimeSpan HeureView
        {
            get => _heureView;
            set => SetProperty(ref _heureView, value);
        }

        public decimal DerniereValeurLue
        {
            get => _derniereValeurLue;
            set => SetProperty(ref _derniereValeurLue, value);
        }

        public decimal ValeurInitiale
        {
            get => _valeurInitiale;
            set => SetProperty(ref _valeurInitiale, value);
        }

        public ICommand SubmitCommand { get; private set; }

        #endregion Properties

        public FormChangementCompteurViewModel() : base()
        {
            SubmitCommand = new Command(Submit);
        }

        #region Methods

        /// <summary>
        /// Call this before any submit. With a null compteur, every Submit stops at the validation
        /// toast and never reaches the factory.
        /// </summary>
        public void Init(CompteurMesure compteur, decimal valeurDernierReleve, Func<string, bool> callBack)
        {
            CompteurMesure = compteur;
            _valeurDernierReleve = valeurDernierReleve;
            DerniereValeurLue = valeurDernierReleve;
            _callBack = callBack;
        }

        private void Submit()
        {
            // DateView is nullable, so a cleared date picker lands here too.
            if (CompteurMesure == null || DateView == null)
            {
                Toast.Show(Toast.EBadge.Error, Trad.erreur_validation_message.UpperFirstChar());
                return;
            }

            // The old meter cannot read less than its last reading.
            if (DerniereValeurLue < _valeurDernierReleve)
            {
                Toast.Show(Toast.EBadge.Error, Trad.error_chgt_compteur_derniere_valeur_min.UpperFirstChar());
                return;
            }

            // Only the calendar day of DateView is kept and HeureView supplies the time. A
            // DateView on day D with HeureView 08:30 gives D at 08:30, whatever time DateView
            // itself carries.
            DateTime dateMiseEnPlace = DateView.Value.Date + HeureView;
            // ValeurInitiale is passed as entered and starts at 0 if the user never sets it. The
            // toasts below depend only on the boolean the factory returns.
            if (ReleveCompteurFactory.Factory.ChangementDeCompteur(CompteurMesure, DerniereValeurLue, ValeurInitiale, dateMiseEnPlace))
            {
                Toast.Show(Toast.EBadge.Success, Trad.success_chgt_compteur.UpperFirstChar());
                // The callback's bool result is ignored, and a null callback is skipped.
                _callBack?.Invoke(CompteurMesure.Id);
            }
            else
            {
                Toast.Show(Toast.EBadge.Error, Trad.erreur_enregistrement.UpperFirstChar());
            }
        }

        #endregion Methods
    }
}
