/*
 * Drives the creation flow of an intervention request. Create builds a new request, seeded from a
 * park element when one is given, sets its status to created, and initialises the form on it with
 * the park field hidden. Submit runs only after the base validation passes. It saves the entity,
 * attaches the taken photos, and moves a request whose identifier contains a hyphen from the
 * created status to a configured default status. It then either opens the complements page when
 * mandatory complements are missing, or goes on to the request's detail page. SaveComplements
 * writes edited complements and then reaches the same detail page, and Back is refused while
 * mandatory complements are still outstanding.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.DemandeIntervention;
using evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention;
using evrenix.mobility.Touch.ViewModels.Complements;
using evrenix.mobility.Touch.ViewModels.Common;
using data;
using dao;
using evrenix.mobility.UIKit.Dialogs;

namespace evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention
{
    public class FormCreateDemandeInterventionViewModel : FormDemandeInterventionViewModel
    {
        public ViewModelBase.ActionCallBack<object> CallBack { get; private set; }
        private bool _isComplementsObligatoire = false;
        public override bool CreationMode => true;
        /// <summary>
        /// Submit sets this to true when mandatory complements are missing; while it is true, Back
        /// shows a warning instead of leaving the page.
        /// </summary>
        public bool IsComplementsObligatoire { get => _isComplementsObligatoire; set => SetProperty(ref _isComplementsObligatoire, value); }
        public ICommand SaveComplementsCommand { get; private set; }

        public FormCreateDemandeInterventionViewModel()
        {
            // The command calls SaveComplements with its default, so a success toast is shown
            // after saving.
            SaveComplementsCommand = new Xamarin.Forms.Command(()=>SaveComplements());
        }

        /// <summary>
        /// Returns the base Init task; LoadPersonnalisation is started without being awaited, and
        /// the form is marked as modified from the start.
        /// </summary>
        public virtual Task Init(dao.DemandeIntervention demandeIntervention)
        {
            var result = base.Init(demandeIntervention);
            LoadPersonnalisation(Entity.Statut);
            HasModificationFormulaire = true;
            return result;
        }

        /// <summary>
        /// Passes on the base result; only when the base load succeeds is the park field made
        /// read-only, not required and invisible.
        /// </summary>
        protected override async Task<bool> LoadPersonnalisation(Statut statut = null)
        {
            var res = await base.LoadPersonnalisation(statut);
            //propriété caché !
            if(res)
            {
                Personnalisation.Parc.ReadOnly = true;
                Personnalisation.Parc.Required = false;
                Personnalisation.Parc.Visible = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops without saving or navigating when CheckMandatoryComplements(true) fails; otherwise
        /// ContinuerSubmit runs even when there is no complements source.
        /// </summary>
        public void SaveComplements(bool showToast=true)
        {
            if (!CheckMandatoryComplements(true))
            {
                return;
            }

            if (ComplementsDataSource != null)
            {
                // Iterates over a snapshot, so the loop is unaffected if the bound collection
                // changes meanwhile.
                foreach (FormComplementsViewModel model in ComplementsDataSource.ToList())
                {
                    if(model.IsHeader)
                    {
                        continue;
                    }
                    // Each row writes its value into the request first; only complements that end
                    // up with modified properties are saved.
                    model.BindToEntity(Entity);

                    if (model.Entity != null && model.Entity.ModifiedProperty.Count > 0)
                    {
                        // Complements of the CodeLibelles property type are skipped unless their
                        // format contains "CODELIBELLE|"; a modified complement of any other type
                        // is saved.
                        if (model.Entity.Description?.TypeProprieteId == data.Referentiel.CodeLibelles.TypePropriete.ObjId.Id && model.Entity.Description?.Format?.Contains("CODELIBELLE|") != true)
                        {
                            continue;
                        }
                        model.Entity.Save();
                    }
                }
                // The modified flag and the toast apply only when a complements source exists.
                HasModificationComplements = false;
                if (showToast)
                {
                    Toast.Show(Toast.EBadge.Success, Trad.modifications_enregistrees.UpperFirstChar());
                }
            }
            ContinuerSubmit();
        }

        /// <summary>
        /// Always returns true; a null parent or any parent that is not an ElementParc gives a
        /// plain new request.
        /// </summary>
        public bool Create(DomainObject parentObject= null)
        {
            dao.DemandeIntervention demande;

            if (parentObject is ElementParc parc)
            {
                demande = DemandeInterventionFactory.Factory.New(parc); 
            } else demande = DomainObjectFactory.NewObject<dao.DemandeIntervention>();
            demande.Statut = data.Referentiel.Statuts.DemandeIntervention.ObjCreee;
            // The new request becomes the factory's persistent object before the form is
            // initialised on it.
            DemandeInterventionFactory.Factory.Persistent = demande;
            Init(demande);
            return true;
        }

        /// <summary>
        /// Always returns true, including when the base validation fails, in which case nothing
        /// else happens.
        /// </summary>
        protected override async Task<bool> Submit()
        {
            if(await base.Submit())
            {
                if (Entity.HaveChanged)
                {
                    Entity.Save();
                }
                DemandeInterventionFactory.Factory.Persistent = Entity;
                foreach (var file in TakenPicturesDataSource)
                {
                    DemandeInterventionFactory.Factory.AjouterPhoto(Entity, file.Path, "", false, true);
                }

                // Example: a request whose identifier contains a hyphen and whose status is
                // created gets the status named by "option.intervention.statutDefautDI". If that
                // setting is empty, it gets CodeEnvoyee. If the identifier resolves no status, it
                // gets ObjEnvoyee. Its sub-status is cleared.
                if (Entity.GetUniqueId().Contains("-") && Entity.StatutId == data.Referentiel.Statuts.DemandeIntervention.CodeCreee)
                {
                    string statutDefautId = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.statutDefautDI");
                    if (string.IsNullOrEmpty(statutDefautId))
                    {
                        statutDefautId = data.Referentiel.Statuts.DemandeIntervention.CodeEnvoyee;
                    }
                    Statut statutDefaut = StatutHelper.GetObject(statutDefautId);
                    if (statutDefaut == null) statutDefaut = data.Referentiel.Statuts.DemandeIntervention.ObjEnvoyee;
                    Entity.Statut = statutDefaut;
                    Entity.SousStatut = null;
                    if (Entity.HaveChanged)
                    {
                        Entity.Save();
                    }
                }

                // Complements are loaded when none are loaded yet, so the mandatory check below
                // has rows to inspect.
                if ((ComplementsDataSource?.Count ?? 0) == 0)
                {
                    await LoadComplements();
                }

                if (!CheckMandatoryComplements(false))
                {
                    IsComplementsObligatoire = true;
                    // The creation page is removed when it is on top of the stack, so backing out
                    // of the complements page does not return to it.
                    if (Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last() is FormCreateDemandeInterventionView)
                    {
                        Xamarin.Forms.Application.Current.MainPage.Navigation.RemovePage(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last());
                    }

                    // The complements page binds to this same view model, so SaveComplements and
                    // Back there act on this request.
                    FormComplementsDemandeInterventionView view = new FormComplementsDemandeInterventionView
                    {
                        BindingContext = this
                    };
                        
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await App.CurrentPage.Navigation.PushAsync(view);
                    });
                }
                else
                {
                    ContinuerSubmit();
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the detail view model for the entity and pushes its page on the main thread, then
        /// removes the entry second from the top of the navigation stack.
        /// </summary>
        protected async Task<bool> ContinuerSubmit()
        {
            FicheDemandeInterventionViewModel vm = new FicheDemandeInterventionViewModel();
            vm.Init(Entity);
            FicheDemandeInterventionView view = new FicheDemandeInterventionView
            {
                BindingContext = vm
            };

            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                App.CurrentPage?.Navigation?.PushAsync(view);
                App.CurrentPage?.Navigation.RemovePage(App.CurrentPage?.Navigation.NavigationStack[App.CurrentPage.Navigation.NavigationStack.Count - 2]);
            });
            return true;
        }

        protected override void Back()
        {
            // Blocks leaving until the mandatory complements have been saved.
            if (IsComplementsObligatoire)
            {
                Toast.Show(Toast.EBadge.Warning, Trad.error_saisie_complements_obligatoire.UpperFirstChar());
            }
            else
            {
                base.Back();
            }
        }
    }
}
