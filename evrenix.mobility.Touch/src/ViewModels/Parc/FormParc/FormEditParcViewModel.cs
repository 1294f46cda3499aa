/*
 * Edit-form view model for a parc element that adds complement handling to the shared parc form.
 * Init runs the base initialization and then the personalisation, which hides or locks standard
 * fields depending on the element's type code. Complements are a list of FormComplementsViewModel
 * rows, some of them headers; they are checked for required values and then saved row by row.
 * Submit chains base validation, loads the complements if none are present, saves the entity if it
 * changed, then validates and saves the complements, resetting IsLoading on each return.
 */
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Complements;
using evrenix.mobility.UIKit.Dialogs;
using AsyncAwaitBestPractices.MVVM;
using dao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static evrenix.mobility.UIKit.Dialogs.Toast;
using static data.Referentiel;
using core;

namespace evrenix.mobility.Touch.ViewModels.Parc.FormParc
{
    /// <summary>
    /// Relies on the base FormParcViewModel for Entity, Personnalisation, ComplementsDataSource,
    /// LoadComplements and the HasModification flags.
    /// </summary>
    public class FormEditParcViewModel : FormParcViewModel
    {
        public ICommand LoadComplementsCommand { get ; set; }
        public ICommand SaveComplementsCommand { get; set; }

        public FormEditParcViewModel() : base()
        {
            // A synchronous Command that calls SaveComplements(true), so the success toast is
            // shown; the validation toast is shown either way.
            this.SaveComplementsCommand = new Command(() => { SaveComplements(true); });

            // AsyncCommand wraps the Task returned by LoadComplements.
            this.LoadComplementsCommand = new AsyncCommand(() => {
                return this.LoadComplements();
            });
        }

        public override Task Init(dao.ElementParc dao)
        {
            // The base task is returned to the caller unchanged, and LoadPersonnalisation is
            // started without being awaited, so a caller awaiting Init does not wait for the
            // personalisation.
            var result = base.Init(dao);

            LoadPersonnalisation();

            return result;
        }
        /// <summary>
        /// Returns true only when the base personalisation succeeded and Entity, Personnalisation
        /// and the entity's type are all set; in every other case it returns false and no field
        /// setting is changed.
        /// </summary>
        protected override async Task<bool> LoadPersonnalisation()
        {
            var ret= await base.LoadPersonnalisation();

            if (ret)
            {
                //Configuration personnalisée en fonction du type Element
                if ((Entity != null && Personnalisation != null) && Entity.TypeElementParc != null)
                {
                    // For the four listed type codes, twelve identification, warranty and
                    // service-date fields are hidden, locked and made optional.
                    if (((Entity.TypeElementParc.Code.Equals(CodeLibelles.TypeElementParc.CodeSurAdresse) ||
                        Entity.TypeElementParc.Code.Equals(CodeLibelles.TypeElementParc.CodeAdresse) ||
                        Entity.TypeElementParc.Code.Equals(CodeLibelles.TypeElementParc.CodeSurTech))) ||
                        Entity.TypeElementParc.Code.Equals(CodeLibelles.TypeElementParc.CodeMagasin))
                    {
                        Personnalisation.RefExterne.Visible = false;
                        Personnalisation.RefExterne.ReadOnly = true;
                        Personnalisation.RefExterne.Required = false;

                        Personnalisation.NumeroSerie.Visible = false;
                        Personnalisation.NumeroSerie.ReadOnly = true;
                        Personnalisation.NumeroSerie.Required = false;

                        Personnalisation.ReferenceFabricant.Visible = false;
                        Personnalisation.ReferenceFabricant.ReadOnly = true;
                        Personnalisation.ReferenceFabricant.Required = false;

                        Personnalisation.Fabricant.Visible = false;
                        Personnalisation.Fabricant.ReadOnly = true;
                        Personnalisation.Fabricant.Required = false;

                        Personnalisation.Fournisseur.Visible = false;
                        Personnalisation.Fournisseur.ReadOnly = true;
                        Personnalisation.Fournisseur.Required = false;

                        Personnalisation.Criticite.Visible = false;
                        Personnalisation.Criticite.ReadOnly = true;
                        Personnalisation.Criticite.Required = false;

                        Personnalisation.NumeroImmo.Visible = false;
                        Personnalisation.NumeroImmo.ReadOnly = true;
                        Personnalisation.NumeroImmo.Required = false;

                        Personnalisation.EtatInventaire.Visible = false;
                        Personnalisation.EtatInventaire.ReadOnly = true;
                        Personnalisation.EtatInventaire.Required = false;

                        Personnalisation.DateFinGarantie.Visible = false;
                        Personnalisation.DateFinGarantie.ReadOnly = true;
                        Personnalisation.DateFinGarantie.Required = false;

                        Personnalisation.DateMiseEnService.Visible = false;
                        Personnalisation.DateMiseEnService.ReadOnly = true;
                        Personnalisation.DateMiseEnService.Required = false;

                        Personnalisation.DateFinDeService.Visible = false;
                        Personnalisation.DateFinDeService.ReadOnly = true;
                        Personnalisation.DateFinDeService.Required = false;

                        Personnalisation.SoumisAReglementation.Visible = false;
                        Personnalisation.SoumisAReglementation.ReadOnly = true;
                        Personnalisation.SoumisAReglementation.Required = false;
                    }

                    // The model note is hidden when the element has no model id or its note is
                    // empty.
                    if (string.IsNullOrEmpty(Entity.ElementParcModeleId) || string.IsNullOrEmpty(Entity.NoteModele))
                    {
                        Personnalisation.NoteModele.Visible = false;
                        Personnalisation.NoteModele.ReadOnly = true;
                        Personnalisation.NoteModele.Required = false;
                    }

                    // Applies to every type: Appellation and QuantiteInstallee are hidden, and
                    // Fournisseur is locked and optional. Fournisseur's visibility is left as set
                    // above, so it stays visible for types outside the four codes.
                    Personnalisation.Appellation.Visible = false;
                    Personnalisation.Appellation.Required = false;
                    Personnalisation.Appellation.ReadOnly = true;

                    Personnalisation.Fournisseur.ReadOnly = true;
                    Personnalisation.Fournisseur.Required = false;

                    Personnalisation.QuantiteInstallee.Visible = false;
                    Personnalisation.QuantiteInstallee.ReadOnly = true;
                    Personnalisation.QuantiteInstallee.Required = false;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Binds each non-header row's value to its entity before testing it, and stops at the
        /// first required row that is empty. An empty list returns true.
        /// </summary>
        public bool CheckMandatoryComplements(bool showToast = false)
        {
            // Iterates over a ToList copy of the data source.
            foreach (FormComplementsViewModel complement in this.ComplementsDataSource.ToList())
            {
                if (complement.IsHeader==true)
                    continue;
                
                complement.BindToEntity();

                //si Obligatoire vérification si non vide
                if (complement.Required && complement.IsEmpty())
                {
                    if (showToast)
                    {
                        // Only one toast appears even when several rows are missing, because the
                        // loop returns at the first one.
                        Toast.Show(EBadge.FAILED, Trad.erreur_validation_complements_message.UpperFirstChar());

                    }
                    return false;
                }
            }
            return true;

        }
        /// <summary>
        /// showToast only controls the success toast. The mandatory check always passes true, and
        /// if any required complement is empty, nothing is saved.
        /// </summary>
        public void SaveComplements(bool showToast=true)
        {
            if (!CheckMandatoryComplements(true))
            {
                return;
            }                

            if (this.ComplementsDataSource == null)
                return;
            
            foreach (FormComplementsViewModel model in this.ComplementsDataSource.ToList())
            {
                if (model.IsHeader == true)
                    continue;
                
                //Convertie la valeur du champs en Property temporaire
                model.BindToEntity(this.Entity,null, this.Entity?.TypeElementParc, this.Entity?.PerspectiveFamille);

                // Only rows whose entity records modified properties are saved. ObjId-typed rows
                // whose format lacks "CODELIBELLE|" are skipped.
                if (model.Entity != null && (model.Entity?.ModifiedProperty.Count > 0))
                {
                    //le typeTendance ObjId n'est pas membre de la méthode d'extension HaveChange ()
                    if(model.Entity.Description?.TypeProprieteId == data.Referentiel.CodeLibelles.TypePropriete.ObjId.Id && model.Entity.Description?.Format?.Contains("CODELIBELLE|") != true)
                        continue;
                        
                    model.Entity.Save();
                }
            }
            // Cleared after the loop even when some rows were skipped.
            this.HasModificationComplements = false;
            
            if (showToast)
            {
                Toast.Show(EBadge.Done, Trad.modifications_enregistrees.UpperFirstChar());
            }
        }
        /// <summary>
        /// IsLoading stays true until one of the three return paths resets it.
        /// </summary>
        protected override async Task<bool> Submit()
        {
            this.IsLoading = true;
            // A failed base validation ends the submit before anything is saved.
            if (!await base.Submit())
            {
                IsLoading = false;
                return false;
            }

            Dictionary<string, FormComplementsViewModel> complements = new Dictionary<string, FormComplementsViewModel>();

            // Loads the complements on demand when the list is null or empty, so the required
            // checks below also run when the user never opened the complements view.
            if ((this.ComplementsDataSource?.Count ?? 0) == 0)
            {
                await LoadComplements();
            }

            if (this.ComplementsDataSource != null)
            {
                foreach (FormComplementsViewModel complement in this.ComplementsDataSource.ToList())
                {
                    if (complement.IsHeader)
                        continue;

                    complements[complement.DescriptionModel.Code]= complement;
                }
            }
            
            // The main entity is saved before the complements are validated, so a failure at the
            // check below returns false with the entity already saved.
            if (this.Entity.HaveChanged)
                this.Entity.Save();

            if ((this.ComplementsDataSource?.Count ?? 0) > 0)
            {
                if (!CheckMandatoryComplements(true))
                {
                    IsLoading = false;
                    return false;
                }
                // Passes false so that the single success toast below is not shown twice.
                this.SaveComplements(false);
            }
            
            Toast.Show(EBadge.Done, Trad.modifications_enregistrees.UpperFirstChar());
            // Both modification flags are cleared only on this successful path.
            HasModificationFormulaire = false;
            HasModificationComplements = false;
            IsLoading = false;
            return true;
        }
    }
}
