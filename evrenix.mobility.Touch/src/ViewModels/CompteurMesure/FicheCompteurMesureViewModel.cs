/*
 * Drives the detail page of one meter. Init hands the meter to the base class and to
 * ReleveCompteurFactory. LoadDernierReleve turns the meter's last reading into display text, and
 * LoadRecapButton adds the history action. LoadBlocParc fills the linked park-item block, and its
 * property updates are queued on the main thread. The recap buttons and the floating menu show the
 * same history ModelCommand, whose command closes the menus and pushes a history page built on the
 * current Entity. The Load methods read Entity, so they show nothing while it is null.
 */
using AsyncAwaitBestPractices.MVVM;
using core;
using dao;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewForms.CompteurMesure;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Parc;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.CompteurMesure
{
    public class FicheCompteurMesureViewModel : CompteurMesureViewModel
    {
        #region vars
        private bool _isFloatingActionMenuPlusOpen = false;
        /// <summary>
        /// LoadRecapButton adds the same ModelCommand object to this list and to
        /// FloatingActionMenuPlusDataSource, so both show one shared instance.
        /// </summary>
        private ObservableCollection<ModelCommand> _recapButtonsList = new ObservableCollection<ModelCommand>();
        private ObservableCollectionFast<ModelCommand> _floatingActionMenuPlusDataSource = new ObservableCollectionFast<ModelCommand>();
        private string _libelleCompteur = string.Empty;
        private string _dateDernierReleve = string.Empty;
        private string _valeurDernierReleve = string.Empty;
        private string _natureDernierReleve = string.Empty;
        private ImageSource _iconeParc = null;
        private string _libelleParc = string.Empty;
        private bool _isBlocParcVisible = false;
        #endregion

        #region Properties
        public bool IsFloatingActionMenuPlusOpen
        {
            get => _isFloatingActionMenuPlusOpen;
            // Opening or closing this menu sets IsMenuOpen to the same value; HideMenus also sets
            // IsMenuOpen itself.
            set
            {
                SetProperty(ref _isFloatingActionMenuPlusOpen, value);
                IsMenuOpen = value;
            }
        }
        public ObservableCollection<ModelCommand> RecapButtonsList
        {
            get => _recapButtonsList;
            set => SetProperty(ref _recapButtonsList, value);
        }
        public ObservableCollectionFast<ModelCommand> FloatingActionMenuPlusDataSource
        {
            get => _floatingActionMenuPlusDataSource;
            set => SetProperty(ref _floatingActionMenuPlusDataSource, value);
        }
        public string LibelleCompteur
        {
            get => _libelleCompteur;
            set => SetProperty(ref _libelleCompteur, value);
        }
        public string DateDernierReleve
        {
            get => _dateDernierReleve;
            set => SetProperty(ref _dateDernierReleve, value);
        }
        public string ValeurDernierReleve
        {
            get => _valeurDernierReleve;
            set => SetProperty(ref _valeurDernierReleve, value);
        }
        public string NatureDernierReleve
        {
            get => _natureDernierReleve;
            set => SetProperty(ref _natureDernierReleve, value);
        }
        public ImageSource IconeParc
        {
            get => _iconeParc;
            set => SetProperty(ref _iconeParc, value);
        }
        public string LibelleParc
        {
            get => _libelleParc;
            set => SetProperty(ref _libelleParc, value);
        }
        public bool IsBlocParcVisible
        {
            get => _isBlocParcVisible;
            set => SetProperty(ref _isBlocParcVisible, value);
        }
        public ICommand LoadBlocParcCommand { get; private set; }
        public ICommand OpenHistoriqueCommand { get; private set; }
        #endregion

        #region Functions
        public FicheCompteurMesureViewModel()
        {
            this.LoadBlocParcCommand = new AsyncCommand(this.LoadBlocParc);
            this.OpenHistoriqueCommand = new Command(this.OpenHistorique);
        }

        public override Task Init(dao.CompteurMesure compteur)
        {
            // The base task is returned unawaited. The lines before the return run as soon as
            // base.Init returns, reading Entity as it is at that moment.
            Task res = base.Init(compteur);
            Title = Trad.compteur.UpperFirstChar();
            LibelleCompteur = Entity?.Libelle ?? string.Empty;
            // The meter is the factory's current object, so the history opened from this page
            // reads this meter's readings.
            ReleveCompteurFactory.Factory.Persistent = null;
            ReleveCompteurFactory.Factory.Persistent = compteur;
            return res;
        }

        public void LoadDernierReleve()
        {
            if (Entity is null)
                return;

            // DateTime.MinValue is taken as no reading and shown as empty. Otherwise "g" gives the
            // short date and short time of the current culture.
            DateDernierReleve = Entity.DateHeureReleve == DateTime.MinValue ? string.Empty : Entity.DateHeureReleve.ToString("g", tools.EvrenixUtils.CurrentCulture);
            // The value and the unit are joined by one space, so with no unit the text ends with
            // that space.
            ValeurDernierReleve = $"{tools.EvrenixUtils.DecimalTostring(Entity.ValeurLue, 3)} {Entity.UniteComptageMesure?.Libelle ?? string.Empty}";
            NatureDernierReleve = Entity.DerniereNatureRelevee?.Libelle ?? string.Empty;
        }

        public void LoadRecapButton()
        {
            // The history button is added once, however often the page appears.
            if (RecapButtonsList.Any(x => "HISTORIQUE".Equals(x.Tag)))
                return;

            // The duplicate check looks only at the Tag, so changing the Tag here would add a
            // second button on the next call.
            ModelCommand historyCommand = new ModelCommand()
            {
                Title = Trad.historique.UpperFirstChar(),
                Command = OpenHistoriqueCommand,
                Icone = FileImageExtension.Convert("historique.png"),
                Tag = "HISTORIQUE"
            };
            RecapButtonsList.Add(historyCommand);
            FloatingActionMenuPlusDataSource.Add(historyCommand);
        }

        public void HideMenus()
        {
            IsFloatingActionMenuPlusOpen = false;
            IsMenuOpen = false;
        }

        private async Task LoadBlocParc()
        {
            // With no park item the block is left as it was, which is hidden at first because
            // IsBlocParcVisible starts false.
            ElementParc parc = Entity?.ElementParc;
            if (parc is null)
                return;

            // A failed icon load is swallowed so that the label below is still set; the icon then
            // stays as it was.
            try
            {
                var image = await ParcUtils.GetIconeParc(parc);
                MainThread.BeginInvokeOnMainThread(() => IconeParc = image);
            }
            catch { }

            // Bound properties are set on the main thread because this code may resume off it
            // after the await. Example: Libelle "P12" with Appellation "Nord" gives "P12 (Nord)",
            // and an empty Appellation gives "P12"; the block shows only when the result is not
            // empty.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                LibelleParc = string.IsNullOrEmpty(parc.Appellation) ? parc.Libelle : $"{parc.Libelle} ({parc.Appellation})";
                IsBlocParcVisible = !string.IsNullOrEmpty(LibelleParc);
            });
        }

        private void OpenHistorique()
        {
            // The menus are closed before the history page is pushed, so they are not left open
            // when the user comes back.
            HideMenus();
            var vm = new ListeHistoriqueCompteurMesureViewModel();
            vm.Init(Entity);
            var view = new ListeHistoriqueCompteurMesureView { BindingContext = vm };
            // Navigation is queued on the main thread, so this method returns before the page is
            // shown.
            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(view));
        }
        #endregion
    }
}
