/*
 * Blocks completion of a meter reading that has a zero read value and no anomaly: it shows an
 * alert, may open the anomaly picker, and returns false; otherwise it returns true.
 */
using core;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels.Releve;
using evrenix.mobility.UIKit.Dialogs;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Releve
{
   public partial class FormReleveCompteurView : ContentPage
   {

      /// <summary>
      /// Check is valid form before completion
      /// </summary>
      protected async Task<bool> IsValidBeforeCompleteForm()
      {
         // Anomalie obligatoire quand le compteur n'a pas de valeur lue
         if (_currentViewModel.IsCompteur
            && string.IsNullOrEmpty(_currentViewModel.AnomalieReleve)
            && _currentViewModel?.ValeurLue == 0)
         {
            // Anomalies are loaded and the picker focused only when the dialog returns true.
            if (await Dialog.ShowAlertAsyncBool(Cultures.Trad.information.UpperFirstChar(), Cultures.Trad.saisie_anomalie_obligatoire.UpperFirstChar(), Cultures.Trad.ok.UpperFirstChar()))
            {
               _currentViewModel.LoadAnomalies();
               anomaliesPicker.Focus();
            }

            // The result is false whatever the dialog returns, so a reading of 0 with an empty
            // anomaly stays blocked until one of them changes.
            return false;
         }

         return true;
      }
   }
}
