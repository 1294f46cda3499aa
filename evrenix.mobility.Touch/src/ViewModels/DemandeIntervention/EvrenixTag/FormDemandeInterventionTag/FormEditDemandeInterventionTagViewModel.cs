/*
 * Runs the request form in edit mode: CreationMode is false, and the constructor binds commands
 * for loading and saving complements and for submitting. Init runs the base initialisation, then
 * loads customisation for the entity's current status. SaveComplements checks mandatory
 * complements before saving the modified ones. Submit validates through the base class, loads
 * complements if none are present and saves the request before its complements. It then shows one
 * toast, sends a "formModified" message and clears both modification flags.
 */
using evrenix.mobility.Touch.Cultures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using dao;
using service;
using Xamarin.Forms;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.ViewModels.Complements;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using static data.Referentiel;
using data;
using core;

namespace evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag
{
    public class FormEditDemandeInterventionTagViewModel : FormDemandeInterventionTagViewModel
    {
        public ICommand LoadComplementsCommand { get; private set; }
        public ICommand SaveComplementsCommand { get; private set; }
        public override bool CreationMode => false;

        public FormEditDemandeInterventionTagViewModel() : base()
        {
            LoadComplementsCommand = new AsyncCommand(LoadComplements);
            SaveComplementsCommand = new Command(() => SaveComplements());
            SubmitCommand = new AsyncCommand(Submit);
        }

        public override Task Init(dao.DemandeIntervention demandeIntervention)
        {
            // LoadPersonnalisation runs right after base.Init returns, using the status then on
            // Entity; the base task is what the caller awaits.
            Task cr = base.Init(demandeIntervention);
            LoadPersonnalisation(Entity.Statut);
            return cr;
        }


        public void SaveComplements(bool showToast = true)
        {
            // A failed mandatory check stops here, so nothing is saved and
            // HasModificationComplements keeps its value.
            if (!CheckMandatoryComplements(true)) { return; }

            if (ComplementsDataSource != null)
            {
                foreach (FormComplementsViewModel complementsVM in ComplementsDataSource.ToList())
                {
                    // Header rows carry no entity and are skipped.
                    if (complementsVM.IsHeader) continue;
                    complementsVM.BindToEntity(Entity);
                    if (complementsVM.Entity != null && complementsVM.Entity.ModifiedProperty.Count > 0)
                    {
                        // A complement of the ObjId property type is not saved unless its format
                        // contains "CODELIBELLE|". For example, an ObjId complement with a null
                        // format is skipped even when modified.
                        if ((complementsVM.Entity.Description?.TypeProprieteId == CodeLibelles.TypePropriete.ObjId.Id
                            && complementsVM.Entity.Description?.Format?.Contains("CODELIBELLE|") != true))
                        {
                            continue;
                        }
                        complementsVM.Entity.Save();
                    }
                }
                HasModificationComplements = false;
                // Submit passes false here so only its own toast appears.
                if (showToast)
                {
                    Toast.Show(Toast.EBadge.INFO, Trad.modifications_enregistrees.UpperFirstChar());
                }
            }
        }

        protected override async Task<bool> Submit()
        {
            if (!(await base.Submit())) return false;

            Dictionary<string, FormComplementsViewModel> complements = new Dictionary<string, FormComplementsViewModel>();
            // Complements are loaded when the list is null or empty, so the mandatory check below
            // sees them.
            if ((ComplementsDataSource?.Count ?? 0) == 0)
            {
                await LoadComplements();
            }

            if (ComplementsDataSource != null)
            {
                foreach (FormComplementsViewModel complement in ComplementsDataSource.ToList())
                {
                    if (complement.IsHeader) continue;
                    complements[complement.DescriptionModel.Code] = complement;
                }
            }

            // If the request fails to save, Submit returns false and no complement is touched. A
            // failed mandatory check afterwards also returns false, with the request already
            // saved.
            if (Entity.Save())
            {
                if ((ComplementsDataSource?.Count ?? 0) > 0)
                {
                    if (!CheckMandatoryComplements(true)) return false;
                    SaveComplements(false);
                }
                Toast.Show(Toast.EBadge.INFO, Trad.modifications_enregistrees.UpperFirstChar());
                // Notifies subscribers registered for "formModified" with this view model as a
                // DemandeInterventionViewModel sender.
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
    }
}
