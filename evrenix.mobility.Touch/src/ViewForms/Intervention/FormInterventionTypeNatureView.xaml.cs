/*
 * Binds maintenance type pickers to an intervention view model and reacts to type changes. Setting
 * the binding context caches the view model, which the picker handler compares with the stored
 * entity to flag changes and adjust the stop-duration requirement.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using dao;

using evrenix.mobility.Touch.ViewModels.Intervention;

namespace evrenix.mobility.Touch.ViewForms.Intervention
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormInterventionTypeNatureView : ContentView
    {

        FormInterventionViewModel currentViewModel = null;


        public FormInterventionTypeNatureView(FormInterventionViewModel vm)
        {
            InitializeComponent();

            BindingContext=vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();


            if (BindingContext != null &&
                BindingContext is FormInterventionViewModel)
            {
                // Any other context keeps the previously cached view model.
                currentViewModel = (FormInterventionViewModel)BindingContext;
            }
        }
		
	
        void OnModification(object sender, System.EventArgs e)
        {
            var p = (Picker)sender;

            if (currentViewModel != null &&
			currentViewModel.Entity != null)
            {
                // Only the maintenance type picker counts, and only when its type differs from the
                // entity's (a null type is ignored) or the subtype differs.
                if (
			p.Equals(TypeMaintenancePicker) &&
			(
                         (currentViewModel.TypeMaintenance != null && currentViewModel.TypeMaintenance != currentViewModel.Entity.TypeMaintenance?.Id)  ||            
                         (currentViewModel.SousTypeMaintenance != currentViewModel.Entity.SousTypeMaintenance?.Id)
                        )
                     )
                {
                    currentViewModel.ComplementsLoaded = false;
                    currentViewModel.HasModificationFormulaire = true;
                    
                    var parametre = ((data.IDataManager)data.DataManager.Offline).GetObject<Parametre>(new data.Filtre("Parametre"));
                    // A missing parameter or list makes this false; otherwise a type absent from
                    // the list, or a null type checked as empty string, makes the duration
                    // optional.
                    if (!parametre?.TypesArret?.Contains(currentViewModel.TypeMaintenance != null ? currentViewModel.TypeMaintenance : string.Empty) == true)
                    {
                        currentViewModel.Personnalisation.DureeArret.Required= false;
                    }
                }

            }
        }
    }
}
