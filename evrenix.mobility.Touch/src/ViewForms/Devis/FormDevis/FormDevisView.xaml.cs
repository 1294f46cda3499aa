/*
 * Builds three form sections once a FormDevisViewModel becomes the binding context, and sets page
 * padding by device idiom. OnBindingContextChanged starts LoadPartiesFormulaire the first time a
 * view model arrives. That method raises the view model's IsFormulaireLoading flag and awaits the
 * FormDevisClient, FormDevisLibelleInterlocuteurDate and FormDevisNotes loaders in turn. Each
 * loader builds its section on a pool thread with the current view model, then queues its
 * insertion into gridFormulaire on the main thread.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Devis;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Devis.FormDevis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormDevisView : ContentPage
    {
        /// <summary>
        /// Null until the first FormDevisViewModel is bound; while it is null, sections have not
        /// been requested yet.
        /// </summary>
        FormDevisViewModel _currentViewModel = null;

        //Sections du formulaire
        FormDevisClient _sectionClient;
        FormDevisLibelleInterlocuteurDate _sectionLibelleInterlocuteurDate;
        FormDevisNotes _sectionNotes;

        public FormDevisView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The is check already rejects null, so a null context skips both branches.
            if(BindingContext != null && BindingContext is FormDevisViewModel)
            {
                //State
                bool isDataRefreshing = _currentViewModel == null;

                // This is replaced on every later view model binding, but sections already built
                // keep the instance passed to their constructors.
                _currentViewModel = (FormDevisViewModel)BindingContext;

                if (isDataRefreshing)
                {
                    // Sections are built only while all three fields are null, so loading never
                    // adds a second copy of any section.
                    if (_currentViewModel != null && _sectionClient == null && _sectionLibelleInterlocuteurDate == null && _sectionNotes == null)
                    {
                        LoadPartiesFormulaire();
                    }
                }
            }
            else if(BindingContext != null)
            {
                // Any other context type is cleared; this re-enters the method with null, which
                // then does nothing.
                BindingContext = null;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Tablets get 30-unit side padding and other idioms get 10; this is reapplied on every
            // size allocation.
            if(Device.Idiom == TargetIdiom.Tablet)
            {
                gridFormulaire.Padding = new Thickness(30, 0, 30, 10);
                sl_buttons.Padding = new Thickness(30, 10, 30, 10);
            }
            else
            {
                gridFormulaire.Padding = new Thickness(10, 0, 10, 10);
                sl_buttons.Padding = new Thickness(10);
            }
        }

        async void LoadPartiesFormulaire()
        {
            _currentViewModel.IsFormulaireLoading = true;

            // Loaders are awaited one after another, but each only queues its grid insertion, so a
            // section may appear after the flag is cleared.
            bool clientLoaded = await LoadPartieClient();
            bool libelleInterlocuteurDateLoaded = await LoadPartieLibelleInterlocuteurDate();
            bool notesLoaded = await LoadPartieNotes();

            // If any loader returns false, IsFormulaireLoading is left true.
            if(clientLoaded && libelleInterlocuteurDateLoaded && notesLoaded)
            {
                _currentViewModel.IsFormulaireLoading = false;
            }
        }

        async Task<bool> LoadPartieClient()
        {
            return await Task.Run(() =>
            {
                try
                {
                    // The constructor runs on a thread-pool thread through Task.Run, and an
                    // exception here makes the loader return false.
                    _sectionClient = new FormDevisClient(_currentViewModel);
                    // The grid change is marshalled to the main thread, and true is returned
                    // without waiting for it to run.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionClient);
                        Grid.SetRow(_sectionClient, 0);
                    });

                    return true;
                }
                catch(Exception)
                {
                    return false;
                }
            });
        }

        async Task<bool> LoadPartieLibelleInterlocuteurDate()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionLibelleInterlocuteurDate = new FormDevisLibelleInterlocuteurDate(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionLibelleInterlocuteurDate);
                        Grid.SetRow(_sectionLibelleInterlocuteurDate, 1);
                    });

                    return true;
                }
                catch(Exception)
                {
                    return false;
                }
            });
        }

        async Task<bool> LoadPartieNotes()
        {
            return await Task.Run(() =>
            {
                try
                {
                    _sectionNotes = new FormDevisNotes(_currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        gridFormulaire.Children.Add(_sectionNotes);
                        // The notes section goes into row index 3, not 2.
                        Grid.SetRow(_sectionNotes, 3);
                    });

                    return true;
                }
                catch(Exception)
                {
                    return false;
                }
            });
        }
    }
}
