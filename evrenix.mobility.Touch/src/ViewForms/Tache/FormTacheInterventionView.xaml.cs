/*
 * A page for one task intervention that tracks edits to its form fields, shows or hides a
 * modification button bar while resizing the content to match, and moves to the previous or next
 * task by button or swipe. Field handlers compare the edited value with the entity in the view
 * model, set HasModifications and then run the bar animation. Navigate submits the current task
 * first and, only when that succeeds, runs the matching command and plays a slide-and-fade
 * transition.
 */
using System;
using System.CodeDom.Compiler;
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Touch.CustomControls;
using evrenix.mobility.Touch.ViewModels;
using core;
using dao;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Tache
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class FormTacheInterventionView : ContentPage, IBasePage
    {
        /// <summary>
        /// Content height read at the start of each bar animation; -1 until the first one.
        /// </summary>
        private double contentHeight = -1;
        /// <summary>
        /// Stops the show animation from replaying while the bar is already visible.
        /// </summary>
        private bool modificationButtonsShown = false;
        /// <summary>
        /// Default instance so handlers have a view model before any binding context arrives.
        /// </summary>
        private FormTacheInterventionViewModel currentViewModel = new FormTacheInterventionViewModel ();

        public FormTacheInterventionView ()
        {
            InitializeComponent ();
        }

        protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged ();
            // A binding context of any other type leaves the previous view model in place.
            if (BindingContext != null && BindingContext is FormTacheInterventionViewModel)
            {
                this.currentViewModel = (FormTacheInterventionViewModel)BindingContext;
            }
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing ();
            // Data loads before the animation so the bar matches HasModifications after loading.
            currentViewModel.LoadData ();
            AnimateModificationButtons ();
        }

        void OnPreviousTask (object sender, EventArgs e)
        {
            Navigate (NavigationDirection.RIGHT);
        }

        void OnNextTask (object sender, EventArgs e)
        {
            Navigate (NavigationDirection.LEFT);
        }

        void OnSwipeLeft (object sender, SwipedEventArgs e)
        {
            Navigate (NavigationDirection.LEFT);
        }

        void OnSwipeRight (object sender, SwipedEventArgs e)
        {
            Navigate (NavigationDirection.RIGHT);
        }

        void OnModificationLibelle (object sender, TextChangedEventArgs e)
        {
            // Both sides are lower-cased, so "Pompe" changed to "pompe" sets no flag. A null
            // entity value with non-null text counts as a change. No handler here clears the flag.
            if (e.NewTextValue != null && e.NewTextValue.ToLower () != ((DomainObject)currentViewModel.Entity).Libelle?.ToLower ())
            {
                currentViewModel.HasModifications = true;
                AnimateModificationButtons ();
            }
        }

        void OnModificationNote (object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null && e.NewTextValue.ToLower () != currentViewModel.Entity.Note?.ToLower ())
            {
                currentViewModel.HasModifications = true;
                AnimateModificationButtons ();
            }
        }

        void OnModificationCompteRendu (object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null && e.NewTextValue.ToLower () != currentViewModel.Entity.DescriptifCompteRendu?.ToLower ())
            {
                currentViewModel.HasModifications = true;
                AnimateModificationButtons ();
            }
        }

        void OnModificationCauseNonRealisation (object sender, EventArgs e)
        {
            // An index below zero means no selection, and indexing with it would fail.
            if (currentViewModel.CauseNonRealisationIndex < 0) return;

            if ((DomainObject)currentViewModel.CauseNonRealisationDataSource [currentViewModel.CauseNonRealisationIndex] != (DomainObject)currentViewModel.Entity.CauseNonRealisation)
            {
                currentViewModel.HasModifications = true;
                AnimateModificationButtons ();
            }
        }

        void OnModificationStatut (object sender, EventArgs e)
        {
            if (currentViewModel.StatutTacheIndex < 0) return;
            ModelItem item = currentViewModel.StatutDataSource [currentViewModel.StatutTacheIndex];
            // Either a different status id or a different sub-status counts as a change. A null
            // entity or status makes that side null.
            if (item.Statut != currentViewModel.Entity?.Statut?.Id || item.SousStatut != currentViewModel.Entity?.SousStatutId)
            {
                currentViewModel.HasModifications = true;
                AnimateModificationButtons ();
            }
        }

        void AnimateModificationButtons ()
        {

            if (currentViewModel.HasModifications)
            {
                if (modificationButtonsShown) return;
                modificationButtonsShown = true;
                // With content 600 high, HeightRequest runs from 600 to 530 over 400 ms while the
                // bar slides up to y 0.
                contentHeight = content.Height;
                Animation animation = new Animation (
                    callback: d => content.HeightRequest = d,
                    start: contentHeight,
                    end: (contentHeight - 70),
                    easing: Easing.CubicInOut
                );
                animation.Commit (
                    owner: this,
                    name: "a",
                    rate: 2000,
                    length: 400
                );
                sl_buttons.TranslateTo (0, 0, 650, Easing.CubicInOut);
            }
            else
            {
                // Unlike the show branch, this runs even when the bar is already hidden.
                modificationButtonsShown = false;
                contentHeight = content.Height;
                Animation animation = new Animation (
                    callback: d => content.HeightRequest = d,
                    start: contentHeight - 70,
                    end: contentHeight,
                    easing: Easing.CubicInOut
                );
                animation.Commit (
                    owner: this,
                    name: "a",
                    rate: 2000,
                    length: 600
                );
                // Moves the bar 70 down, the same amount the content grows.
                sl_buttons.TranslateTo (0, 70, 450, Easing.CubicInOut);
            }
        }

        async void Navigate (NavigationDirection direction)
        {
            try
            {
                // A false result stops navigation with no animation.
                bool isSubmited = currentViewModel.Submit (false);

                if (isSubmited == false)
                    return;

                // Updates the bar to HasModifications as Submit left it.
                AnimateModificationButtons ();
                if (direction.Equals (NavigationDirection.LEFT) && currentViewModel.NextTask != null)
                {
                    currentViewModel.NextCommand.Execute (null);

                    // The slide is not awaited and runs with the fade below; its distance is the
                    // width of App.CurrentPage.
                    content.TranslateTo (-App.CurrentPage.Width, 0, 350, Easing.CubicOut);
                }
                else if (direction.Equals (NavigationDirection.RIGHT) && currentViewModel.PreviousTask != null)
                {
                    currentViewModel.PreviousCommand.Execute (null);

                    content.TranslateTo (App.CurrentPage.Width, 0, 350, Easing.CubicOut);
                }
                // This fade also runs when no next or previous task exists, so the content fades
                // out and back in place.
                await content.FadeTo (0, 350, Easing.Linear);
                // The offset is reset while the content is invisible, so it reappears centred as
                // it fades back in.
                content.TranslationX = 0;
                content.FadeTo (1, 350, Easing.Linear);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets callers rerun the appearing logic, including the reload and the bar animation.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
