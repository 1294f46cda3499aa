/*
 * Lets the user edit an activity, loading its data through the view model once and flagging
 * unsaved changes as edit controls report them. OnBindingContextChanged swaps in the bound
 * FormActiviteViewModel, and OnAppearing and the handlers use whichever view model is current.
 * Each handler checks the loaded Entity first and only ever sets HasModification to true.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Extensions;
using System.ComponentModel;
using dao;
using evrenix.mobility.Touch.ViewModels.Activite;

namespace evrenix.mobility.Touch.ViewForms.Activite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormActiviteView : ContentPage, IBasePage
    {
        bool _firstAppearing = true;
        /// <summary>
        /// Created with a null argument so the handlers have a view model before a binding context
        /// arrives.
        /// </summary>
        FormActiviteViewModel currentViewModel = new FormActiviteViewModel(null);
        public FormActiviteView()
        {
            InitializeComponent();
        }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// A binding context of another type leaves the previous view model in place.
			if (BindingContext != null && BindingContext is FormActiviteViewModel)
				currentViewModel = (FormActiviteViewModel)this.BindingContext;
		}
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the first appearance runs LoadCommand; later appearances, including those
            // through ApplyOnAppearing, skip the load.
            if (_firstAppearing)
            {
                this.currentViewModel.LoadCommand.Execute(null);
                _firstAppearing = false;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Tablets get 30 units of horizontal padding and other idioms get 10, with no vertical
            // padding.
            content.Padding = Device.Idiom.Equals(TargetIdiom.Tablet) ? new Thickness(30,0) : new Thickness(10,0);
        }

        void OnModificationRealise(object sender, ToggledEventArgs e)
        {
            // A null Entity means nothing is loaded yet, so a toggle is not counted as an edit.
            if (currentViewModel.Entity != null)
            if (currentViewModel.Realise != currentViewModel.Entity.Realise)
            {
                currentViewModel.HasModification = true;
            }
        }
        void OnModificationDuree(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged fires for every property of the picker, so only changes to Time are
            // compared.
            if (e.PropertyName == nameof(CustomControls.CustomTimeSpanPicker.Time))
                if (currentViewModel.Entity != null)
                    if (currentViewModel.Entity.DureeAchatVente != ((CustomControls.CustomTimeSpanPicker)sender).Time)
                    {
                        currentViewModel.HasModification = true;
                    }
        }
        void OnModificationTime(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TimePicker.Time))
                if (currentViewModel.Entity!=null)
                    if (currentViewModel.Entity.DateAchatVente.TimeOfDay != ((TimePicker)sender).Time)
                    {
                        currentViewModel.HasModification = true;
                    }
        }

        void OnModificationLibelle(object sender, System.EventArgs e)
        {
           if (currentViewModel != null)
            if (currentViewModel.Entity != null )
            {
                // Any text event counts as an edit without comparing old and new values.
                currentViewModel.HasModification = true;
            }
        }

        public void ApplyOnAppearing()
        {
           // Exposes the protected OnAppearing to IBasePage callers.
           OnAppearing();
        }

        void OnModificationNote(object sender, TextChangedEventArgs e)
        {
           if (currentViewModel != null)
                if (currentViewModel.Entity != null )
                    if (currentViewModel.Entity.SousLigneDepense != null)
                    {
                        if (currentViewModel.Entity.SousLigneDepense.Note != e.NewTextValue)
                         currentViewModel.HasModification = true;
                    }
        }
    }
}
