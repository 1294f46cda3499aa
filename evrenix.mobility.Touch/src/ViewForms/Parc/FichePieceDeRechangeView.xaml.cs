/*
 * A tabbed page for a spare-part record that builds its form sections once a
 * FichePieceDeRechangeViewModel is bound. On that first binding it creates three sections in turn:
 * quantity, note, then criticality. Each section is constructed inside a thread-pool task, and its
 * insertion into gridFormulaire is queued to the main thread. When the user switches to the
 * complement tab, the page creates the complements view model if needed and binds it to that tab.
 * Tab colours are chosen by platform when the page is constructed.
 */
using evrenix.mobility.Touch.ViewForms.Parc.FormPieceDeRechange;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.Touch.ViewModels.Parc.FormPieceDeRechange;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichePieceDeRechangeView : CustomControls.CustomTabbedPage, IBasePage
    {
        private FormPieceDeRechangeQuantite _sectionQuantiteInstallee;
        private FormPieceDeRechangeNote _sectionNote;
        private FormPieceDeRechangeCriticite _sectionCriticite;
        private FichePieceDeRechangeViewModel _currentViewModel;

        public FichePieceDeRechangeView()
        {
            InitializeComponent();
            SetTabColors();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Binding contexts that are null or of any other type are ignored, and
            // _currentViewModel keeps its previous value.
            if (base.BindingContext == null || !(base.BindingContext is FichePieceDeRechangeViewModel))
                return;
            // True only on the first accepted view model, so sections are built once; later
            // contexts just replace _currentViewModel, while the sections keep the instance passed
            // to their constructors.
            bool flag = _currentViewModel == null;
            _currentViewModel = (FichePieceDeRechangeViewModel)base.BindingContext;
            if (!flag || _currentViewModel == null || _sectionNote != null || _sectionQuantiteInstallee != null || _sectionCriticite != null)
                return;
            LoadPartiesFormulaire();
        }

        protected override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            try
            {
                // Proceeds only when CurrentPage changed to a complement tab whose binding context
                // is not yet a FormComplementPieceDeRechangeViewModel, so an already bound tab is
                // not rebound on every switch.
                if (!(propertyName == "CurrentPage") || !(CurrentPage is FormComplementPieceDeRechangeView) || 
                    CurrentPage.BindingContext is FormComplementPieceDeRechangeViewModel)
                    return;
                // The command is run only when FormComplementsViewModel is still null, so the
                // complements view model is created on the first visit and reused afterwards.
                if (_currentViewModel.FormComplementsViewModel == null)
                    _currentViewModel.CreateFormComplementsCommand.Execute(null);
                CurrentPage.BindingContext = _currentViewModel.FormComplementsViewModel;
            }
            catch
            {
            }
        }

        private void SetTabColors()
        {
            // Android gets white on marine; every other platform gets azure on dark grey.
            SelectedTabColor = Device.RuntimePlatform.Equals("Android") ? ViewForms.Resources.Colors.White : ViewForms.Resources.Colors.Azur1;
            UnselectedTabColor = Device.RuntimePlatform.Equals("Android") ? ViewForms.Resources.Colors.Marine : ViewForms.Resources.Colors.GrisFonce9;
        }

        /// <summary>
        /// Each load is awaited before the next starts, so creation order is quantity, note,
        /// criticality, while grid rows are 0 quantity, 1 criticality, 2 note.
        /// </summary>
        private async void LoadPartiesFormulaire()
        {
            bool quantiteLoaded = await this.LoadQuantiteInstallee();
            bool noteLoaded = await this.LoadPartieNote();
            bool crititeLoaded = await this.LoadPartieCriticite();
        }

        private async Task<bool> LoadQuantiteInstallee()
        {
            return await Task.Run(() =>
            {
                try
                {
                    this._sectionQuantiteInstallee = new FormPieceDeRechangeQuantite(this._currentViewModel);
                    // The grid may only be changed on the main thread; because the insertion is
                    // only queued, true can be returned before the section is actually in the
                    // grid.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        this.gridFormulaire.Children.Add(_sectionQuantiteInstallee);
                        Grid.SetRow(_sectionQuantiteInstallee, 0);
                    });
                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieCriticite()
        {
            return await Task.Run(() =>
            {
                try
                {
                    this._sectionCriticite = new FormPieceDeRechangeCriticite(this._currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        this.gridFormulaire.Children.Add(_sectionCriticite);
                        Grid.SetRow(_sectionCriticite, 1);
                    });
                    // Runs on the background task right after the grid insertion is queued, so
                    // criticality data may load before the section is displayed.
                    this._currentViewModel.LoadCriticiteCommand.Execute(null);
                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            });
        }

        private async Task<bool> LoadPartieNote()
        {
            return await Task.Run(() =>
            {
                try
                {
                    this._sectionNote = new FormPieceDeRechangeNote(this._currentViewModel);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        this.gridFormulaire.Children.Add(_sectionNote);
                        Grid.SetRow(_sectionNote, 2);
                    });
                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Lets callers outside the class trigger the protected OnAppearing; new hides any
        /// inherited member with the same signature.
        /// </summary>
        public new void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
