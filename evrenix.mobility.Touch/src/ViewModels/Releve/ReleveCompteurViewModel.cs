/*
 * View model for one boolean meter-reading row. Layout properties round corners and set margins
 * depending on whether the row is first or last in its group. The change command locks the row
 * through ReadOnly and saves the linked Releve on a background task. If the save fails, it shows
 * an error toast. It then flips Value on the main thread, raises the text notification and unlocks
 * the row.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using core;
using Xamarin.Essentials;
using Xamarin.Forms;

using dao;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels.Releve
{

    public class ReleveCompteurViewModel : ViewModelBase
    {
        #region Champs privés

        private bool _isFirst = false;
        private bool _isLast = false;
        private bool _readOnly = false;
        private int _numeroOrdre = -1;
        private bool _value = false;
        #endregion


        #region Propriétés binding


        public bool IsFirst
        {
            get => _isFirst;
            set => SetProperty(ref _isFirst, value);
        }

        public bool IsLast
        {
            get => _isLast;
            set => SetProperty(ref _isLast, value);
        }

        public bool ReadOnly
        {
            get => _readOnly;
            set => SetProperty(ref _readOnly, value);
        }

        public int NumeroOrdre
        {
            get => _numeroOrdre;
            set => SetProperty(ref _numeroOrdre, value);
        }

        public bool Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        /// <summary>
        /// After flipping Value, ChangeValue raises a change notification for this property by
        /// name, so bound text refreshes.
        /// </summary>
        public string BoolValueText => Value ? Trad.oui.UpperFirstChar() : Trad.non.UpperFirstChar();

        #endregion

        public TypeReleve TypeReleve { get; set; } = TypeReleve.Default;


        /// <summary>
        /// Top corners round only for the first row and bottom corners only for the last; a lone
        /// row that is both gets 10 on all four corners.
        /// </summary>
        public CornerRadius CornerRadiusReleve
        {
            get
            {
                var bottom = 0.0;
                var top = 0.0;
                if(IsFirst)
                    top = 10;
                if(IsLast)
                    bottom = 10;
                return new CornerRadius(top, top, bottom, bottom);
            }
        }

        public CornerRadius CornerRadiusSeparatorLine
        {
            get
            {
                var bottom = 0.0;
                var top = 0.0;
                if (IsFirst)
                    top = 2;
                if (IsLast)
                    bottom = 2;
                return new CornerRadius(top, top, bottom, bottom);
            }
        }

        /// <summary>
        /// Thickness takes left, top, right, bottom, so a row that is both first and last gets (10,
        /// 2, 10, 10).
        /// </summary>
        public Thickness MarginReleve
        {
            get
            {
                var top = 0.0;
                var bottom = 0.0;
                if(IsFirst)
                    top = 2;
                if(IsLast)
                    bottom = 10;
                return new Thickness(10,top, 10, bottom);
            }
        }

        /// <summary>
        /// The vertical values follow the same rule as MarginReleve, with the line inset 15 on the
        /// left and 5 on the right.
        /// </summary>
        public Thickness MarginSeparatorLine
        {
            get
            {
                var top = 0.0;
                var bottom = 0.0;
                if (IsFirst)
                    top = 2;
                if (IsLast)
                    bottom = 10;
                return new Thickness(15, top, 5, bottom);
            }
        }

        public string Description { get; set; } = string.Empty;
        public string Lieu { get; set; } = string.Empty;
        public string RapportId { get; set; } = string.Empty;

        public HistoriqueCompteurMesure Releve { get; set; }
        public string Id { get; set; }

        public ICommand ChangeValueCommand { get; set; }


        public ReleveCompteurViewModel()
        {
            // AsyncCommand wraps the Task-returning ChangeValue so it can be bound as an ICommand.
            ChangeValueCommand = new AsyncCommand(ChangeValue);
        }

        private async Task<bool> ChangeValue()
        {
            // This stays true for the whole save and is reset only in the main-thread callback at
            // the end.
            ReadOnly = true;
            var result = await Task.Run(() =>
            {
                if (Releve != null)
                {
                    if (Releve.ProprieteDescId != null)
                    {
                        // ValeurBool is written only when the property's type id matches the
                        // boolean type id; a null ObjBool gives null through ?. and the comparison
                        // fails.
                        if(Releve.ProprieteDesc.TypeProprieteId == data.Referentiel.CodeLibelles.TypePropriete.ObjBool?.Id)
                        {
                            Releve.ValeurBool = !Value;
                        }
                    }

                    // The row is marked done and timestamped whatever the property type, and
                    // Save's result decides success.
                    Releve.ReleveFait = true;
                    Releve.DateHeure = DateTime.Now;
                    return Releve.Save();
                }

                // Without a Releve nothing is saved, and the false result leads to the error
                // toast.
                return false;
            });
            if (!result)
            {
                UIKit.Dialogs.Toast.Show(UIKit.Dialogs.Toast.EBadge.Error, Trad.enregistrement_impossible.UpperFirstChar(), 0);
                Value = Releve?.ValeurBool ?? Value;
            }

            // The bound updates are marshalled to the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Value = !Value;
                RaisePropertyChange("BoolValueText");
                ReadOnly = false;
            });
            return result;
        }
    }
}
