/*
 * Edit-mode form for an existing intervention request, layered on the shared form base and marked
 * with CreationMode false. The constructor wires load, save and submit commands. Init starts the
 * base initialisation, applies customisation for the entity's status, then hands the base task
 * back. Submit runs the base checks, loads complements if none are present, validates mandatory
 * ones, saves the entity and then its complements. SaveComplements is shared by its command and by
 * Submit, and both clear the modification flags on success.
 */
using core;
using dao;
using data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Complements;
using Xamarin.Forms;
using evrenix.mobility.UIKit.Dialogs;

namespace evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention
{
    public class FormEditDemandeInterventionViewModel : FormDemandeInterventionViewModel
    {
        #region Properties

        /// <summary>
        /// Commande pour charger les compléments
        /// </summary>
        public ICommand LoadComplementsCommand { get; private set; }

        /// <summary>
        /// Commande pour sauvegarder les compléments
        /// </summary>
        public ICommand SaveComplementsCommand { get; private set; }

        public override bool CreationMode => false;
        #endregion

        #region Constructor
        public FormEditDemandeInterventionViewModel()
        {
            LoadComplementsCommand = new AsyncAwaitBestPractices.MVVM.AsyncCommand(LoadComplements);
            // Command is synchronous and passes no argument, so the toast is shown by default.
            SaveComplementsCommand = new Command(() => SaveComplements());
            SubmitCommand = new AsyncAwaitBestPractices.MVVM.AsyncCommand(Submit);
        }
        #endregion

        #region Methods
        public override Task Init(dao.DemandeIntervention demandeIntervention)
        {
            Task init = base.Init(demandeIntervention);
            // Runs as soon as base.Init returns, without awaiting it; the caller receives the base
            // task to await.
            LoadPersonnalisation(Entity.Statut);
            return init;
        }
        public void SaveComplements(bool showToast = true)
        {
            // If mandatory complements fail the check, nothing is saved, the flag stays set and no
            // toast is shown.
            if (!CheckMandatoryComplements(true))
            {
                return;
            }

            if (ComplementsDataSource != null)
            {

                // Enregistrement des compléments
                foreach (FormComplementsViewModel complement in ComplementsDataSource.ToList())	// On peut supprimer des éléments pendant une boucle enum, donc copie pour éviter une exception
                {
                    if (complement.IsHeader)
                        continue;

                    // Each complement is bound to the entity first, so ModifiedProperty reflects
                    // the form's current values.
                    complement.BindToEntity(Entity, null, null);
                    if (complement.Entity != null && complement.Entity.ModifiedProperty.Count > 0)
                    {
                        // Complements of the CodeLibelles ObjId property type are skipped unless
                        // their Format contains "CODELIBELLE|". A null Format makes the test true,
                        // so it is skipped too, while a null Description fails the type match and
                        // is saved.
                        if(complement.Entity.Description?.TypeProprieteId == data.Referentiel.CodeLibelles.TypePropriete.ObjId.Id && complement.Entity.Description?.Format?.Contains("CODELIBELLE|") != true)
                        {
                            continue;
                        }
                        complement.Entity.Save();
                    }
                }
                // Cleared whenever the data source exists, even if every complement was skipped or
                // unchanged.
                HasModificationComplements = false;
                if (showToast)
                {
                    Toast.Show(Toast.EBadge.Information, Trad.modifications_enregistrees.UpperFirstChar());
                }
            }
        }

        protected override async Task<bool> Submit()
        {
            if (! await base.Submit()) return false;

            //Enregistrement des compléments
            Dictionary<string, FormComplementsViewModel> complements = new Dictionary<string, FormComplementsViewModel>();
            // A null or empty source triggers loading, so the mandatory check below sees the real
            // complements.
            if ((ComplementsDataSource?.Count ?? 0) == 0)
            {
                await LoadComplements();
            }

            if (ComplementsDataSource != null)
            {
                foreach (FormComplementsViewModel complement in ComplementsDataSource.ToList())	// On peut supprimer des éléments pendant une boucle enum, donc copie pour éviter une exception
                {
                    if (complement.IsHeader)
                        continue;
                    complements[complement.DescriptionModel.Code] = complement;
                }
            }

            if ((ComplementsDataSource?.Count ?? 0) > 0 && !CheckMandatoryComplements(true))
            {
                return false;
            }

            // The entity is saved before its complements, and a failed save leaves both
            // modification flags set.
            bool saveSucess = Entity.Save();
            if (saveSucess)
            {
                if ((ComplementsDataSource?.Count ?? 0) > 0)
                {
                    // False suppresses a second toast, since the one below already confirms the
                    // save.
                    SaveComplements(false);
                }

                Toast.Show(Toast.EBadge.Information, Trad.modifications_enregistrees.UpperFirstChar());
                // The DemandeInterventionViewModel type argument lets subscribers registered for
                // that sender type receive "formModified".
                MessagingCenter.Send<DemandeInterventionViewModel>(this, "formModified");
                HasModificationFormulaire = false;
                HasModificationComplements = false;
            }
            else
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
