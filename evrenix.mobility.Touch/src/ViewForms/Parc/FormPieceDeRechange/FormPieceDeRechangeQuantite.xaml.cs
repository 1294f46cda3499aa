/*
 * Marks the spare-part form as modified when the installed-quantity text parses to a decimal that
 * differs from the entity's stored quantity, using the view model passed to the constructor.
 */
using System;
using evrenix.mobility.Touch.ViewModels.Parc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc.FormPieceDeRechange
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPieceDeRechangeQuantite : ContentView
    {
        /// <summary>
        /// Assigned once in the constructor; if it is null, edits are never flagged.
        /// </summary>
        FichePieceDeRechangeViewModel _currentViewModel;
        public FormPieceDeRechangeQuantite(FichePieceDeRechangeViewModel formParcViewModel)
        {
            InitializeComponent();
            this._currentViewModel = formParcViewModel;
        }

        void QuantiteInstallee_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this._currentViewModel != null && this._currentViewModel.Entity != null)
            {
                // Text that does not parse, such as an empty field, leaves the flag alone. With a
                // stored 3, typing "3" changes nothing but "4" sets it. This handler only ever
                // sets the flag to true.
                if (Decimal.TryParse(e.NewTextValue, out var tempVal))
                {
                    if (tempVal != this._currentViewModel.Entity.QuantiteInstallee)
                        this._currentViewModel.HasModificationFormulaire = true;
                }
            }
        }

        void DecrementQuantityCommand(object sender, System.EventArgs e)
        {

        }

        void IncrementQuantityCommand(object sender, System.EventArgs e)
        {

        }
    }
}
