/*
 * Shows the detail rows of one intervention and lets the user change their statuses. LoadData asks
 * the shared InterventionFactory for the grouped detail on a worker thread, turns each section
 * into a row, marks which rows belong to an intervention's card, and then on the main thread
 * stores the rows in _allRows and publishes the search-filtered DataSource. The status filter
 * comes from Init or the filter screen's callback and forces a new read, while the search text
 * only narrows rows already built. In selection mode, the contextual menu drives the status
 * changes, which act on the selected rows of _allRows, save the changed objects and then leave the
 * selection mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    /// <summary>
    /// Detail tab of an intervention: the intervention, its sub-interventions, tasks and meter
    /// readings, as InterventionFactory.LoadDetail groups them, filtered by status (the filter
    /// screen's tokens) and by the search text. Rows can be selected (long press) to change the
    /// status of several tasks or sub-interventions at once.
    /// </summary>
    public class DetailInterventionsViewModel : InterventionViewModel
    {
        #region Properties

        /// <summary>
        /// The intervention whose detail is shown.
        /// </summary>
        public dao.Intervention CurrentItv { get; private set; }

        /// <summary>
        /// The intervention sheet's view model, which applies the main intervention's status.
        /// </summary>
        public InterventionViewModel InterventionViewModel { get; private set; }

        /// <summary>
        /// Filter tokens as handed over by Init or Filtrer_Callback. Both assignments coalesce to
        /// "", so this is never null.
        /// </summary>
        private string _filtreDetail = string.Empty;

        private ObservableCollectionFast<DetailInterventionsDataViewModel> _dataSource = new ObservableCollectionFast<DetailInterventionsDataViewModel>();
        public ObservableCollectionFast<DetailInterventionsDataViewModel> DataSource { get => _dataSource; set => SetProperty(ref _dataSource, value); }

        /// <summary>
        /// Every row built by the last load. DataSource is only the search-filtered view of it, and
        /// selection and status changes read this list, so they include rows the search hides.
        /// </summary>
        private List<DetailInterventionsDataViewModel> _allRows = new List<DetailInterventionsDataViewModel>();

        private ObservableCollectionFast<DetailInterventionModel> _parcsDataSource = new ObservableCollectionFast<DetailInterventionModel>();
        /// <summary>
        /// The equipment of the intervention, shown above its detail.
        /// </summary>
        public ObservableCollectionFast<DetailInterventionModel> ParcsDataSource { get => _parcsDataSource; set => SetProperty(ref _parcsDataSource, value); }

        private ObservableCollectionFast<ModelCommand> _menuContextualSource = new ObservableCollectionFast<ModelCommand>();
        public ObservableCollectionFast<ModelCommand> MenuContextualSource { get => _menuContextualSource; set => SetProperty(ref _menuContextualSource, value); }

        /// <summary>
        /// The view names the contextual menu so; it is the base's ContextualMenuIsOpen.
        /// </summary>
        public bool MenuContextualIsOpen
        {
            get => ContextualMenuIsOpen;
            set
            {
                ContextualMenuIsOpen = value;
                RaisePropertyChange(nameof(MenuContextualIsOpen));
            }
        }

        public List<ModelItem> DataSourceStatutsInterventions { get; set; } = new List<ModelItem>();

        /// <summary>
        /// The row whose status button was tapped.
        /// </summary>
        public DetailInterventionsDataViewModel CurrentDetailInterventionViewModel { get; set; }

        private bool _selectionTacheMode = false;
        /// <summary>
        /// The setter rebuilds the contextual menu on every assignment, even when the value does
        /// not change, so the menu always follows the current mode.
        /// </summary>
        public bool SelectionTacheMode
        {
            get => _selectionTacheMode;
            set { SetProperty(ref _selectionTacheMode, value); LoadMenuContextual(); }
        }

        private bool _selectionInterventionMode = false;
        public bool SelectionInterventionMode
        {
            get => _selectionInterventionMode;
            set { SetProperty(ref _selectionInterventionMode, value); LoadMenuContextual(); }
        }

        private string _searchText = string.Empty;
        public string SearchText { get => _searchText; set => SetProperty(ref _searchText, value); }

        private bool _typeTacheVisible = true;
        public bool TypeTacheVisible { get => _typeTacheVisible; set => SetProperty(ref _typeTacheVisible, value); }

        /// <summary>
        /// Set to reload the detail on the next appearing.
        /// </summary>
        public bool NeedRefresh { get; set; } = false;

        public bool LandscapeMode => App.IsLandscape;

        /// <summary>
        /// True when the status filter hides some lines (a shown group of the filter screen with
        /// an option left off).
        /// </summary>
        public bool FiltresActifs
        {
            // Example: _filtreDetail holds all five task and reading tokens, but CurrentItv has no
            // MereId and the ID_ITV_TERM token is missing, so the getter returns true.
            get
            {
                // An empty filter shows everything, so it never counts as active.
                if (string.IsNullOrEmpty(_filtreDetail))
                    return false;
                var tokens = new List<string>
                {
                    FiltreInterventionViewModel.ID_TACHE_A_FAIRE, FiltreInterventionViewModel.ID_TACHE_FAIT, FiltreInterventionViewModel.ID_TACHE_NON_FAIT,
                    FiltreInterventionViewModel.ID_RELEVE_FAIT, FiltreInterventionViewModel.ID_RELEVE_NON_FAIT
                };
                // The two intervention tokens only count for a main intervention, the same case in
                // which Filtrer asks for the intervention group to be shown.
                if (string.IsNullOrEmpty(CurrentItv?.MereId))
                {
                    tokens.Add(FiltreInterventionViewModel.ID_ITV_NON_TERM);
                    tokens.Add(FiltreInterventionViewModel.ID_ITV_TERM);
                }
                return tokens.Any(t => !ContainsToken(_filtreDetail, t));
            }
        }

        public ICommand SearchCommand { get; private set; }
        public ICommand OnSelectionModeCommand { get; private set; }
        public ICommand OpenParcCommand { get; private set; }
        public ICommand FiltrerCommand { get; private set; }

        #endregion

        #region Constructor / Init

        public DetailInterventionsViewModel() : base()
        {
            SearchCommand = new Command(ApplySearch);
            OnSelectionModeCommand = new Command<DetailInterventionsDataViewModel>(OnSelectionMode);
            OpenParcCommand = new Command<ElementParc>(parc => { if (parc != null) OuvrirParc(parc); });
            FiltrerCommand = new Command(Filtrer);
            // Pull-to-refresh always reloads, bypassing the cached rows.
            RefreshCommand = new Command(() => LoadData(true));
        }

        /// <summary>
        /// statut holds the status filter: the tokens of the filter screen (interventions, tasks,
        /// readings), in any separation; empty shows everything.
        /// </summary>
        public Task Init(dao.Intervention itv, InterventionViewModel instanceVm, string statut)
        {
            CurrentItv = itv;
            InterventionViewModel = instanceVm;
            // A null instanceVm keeps the current InstanceInterventionViewModel, while
            // InterventionViewModel on the line above is still set to null.
            InstanceInterventionViewModel = instanceVm ?? InstanceInterventionViewModel;
            _filtreDetail = statut ?? string.Empty;
            // A configuration value, true by default, that is passed to every row built
            // afterwards. Rows already built keep their old value.
            TypeTacheVisible = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("personnalisation.tacheintervention.typetache.visible", true);
            Title = Trad.detail.UpperFirstChar();
            // The menu is built here because one entry depends on CurrentItv's MereId, which was
            // just set.
            LoadMenuContextual();
            return base.Init(itv);
        }

        #endregion

        #region Data

        /// <summary>
        /// Reads the detail through InterventionFactory (online first when possible) and builds
        /// one row per line; without reload, a detail already built is kept.
        /// </summary>
        public async void LoadData(bool reload = false)
        {
            // Example: a second call with reload false and NeedRefresh false, once rows exist,
            // returns at once and keeps the rows already shown.
            if (CurrentItv == null || (!reload && !NeedRefresh && _allRows.Count > 0))
                return;

            // A reload uses the refresh indicator and a first load the loading indicator. Both are
            // cleared in finally.
            IsRefreshing = reload;
            IsLoading = !reload;
            try
            {
                List<DetailInterventionsDataViewModel> rows = await Task.Run(() =>
                {
                    // The factory is shared, so Persistent is pointed at this intervention before
                    // its detail is read. DetailDataGrouped is read right after in the same task.
                    InterventionFactory.Factory.Persistent = CurrentItv;
                    InterventionFactory.Factory.GetDataSource(() => InterventionFactory.Factory.LoadDetail(_filtreDetail).Result, true, false, false, true);

                    var result = new List<DetailInterventionsDataViewModel>();
                    // A null grouping yields no rows rather than an error.
                    foreach (InterventionFactory.SectionATrier section in InterventionFactory.Factory.DetailDataGrouped ?? new List<InterventionFactory.SectionATrier>())
                    {
                        var model = new DetailInterventionModel
                        {
                            Intervention = section.DomainObject as dao.Intervention,
                            Tache = section.DomainObject as TacheIntervention,
                            Releve = section.DomainObject as HistoriqueCompteurMesure
                        };
                        // Sections holding anything other than an intervention, a task or a
                        // reading get no row.
                        if (model.Intervention == null && model.Tache == null && model.Releve == null)
                            continue;

                        // A row's owning intervention is looked up in this order: the row itself,
                        // then the task's or reading's intervention, then the intervention being
                        // shown.
                        dao.Intervention itv = model.Intervention ?? model.Tache?.Intervention ?? model.Releve?.Intervention ?? CurrentItv;
                        // A row is editable only when the factory answers Not for its
                        // intervention. Every other answer makes it read-only, and read-only rows
                        // are skipped by selection and status changes.
                        model.ReadOnly = InterventionFactory.Factory.IsReadOnly(itv) != InterventionFactory.InterventionReadOnly.Not;
                        if (model.Releve != null)
                            model.IconeParc = global::evrenix.mobility.Touch.ViewModels.Parc.ParcUtils.GetIconeParc(model.Releve.CompteurMesure?.ElementParc ?? model.Releve.Intervention?.Parc).Result;

                        result.Add(new DetailInterventionsDataViewModel(this)
                        {
                            Model = model,
                            ParcAdresse = CurrentItv.Parc ?? new ElementParc(),
                            TypeTacheVisible = TypeTacheVisible,
                            IsFirstOfAdress = section.IsFirst,
                            IsLastOfAdress = section.IsLast,
                            IsRequiredForgottenReleve = model.Releve != null && model.Releve.IsObligatoire && !model.Releve.ReleveFait
                        });
                    }

                    // A task or reading directly under an intervention line is drawn as part of
                    // its card; the last one closes the card.
                    for (int i = 0; i < result.Count; i++)
                    {
                        // Trace for the kinds [Itv, Tache, Releve, Itv, Tache]: index 1 is
                        // associated after Itv, and index 2 is associated after an associated row
                        // and is last since index 3 is Itv. Index 4 is associated and last at the
                        // end. Both Itv rows get HasAssociatedThings.
                        bool associated = !result[i].IsIntervention && i > 0 && (result[i - 1].IsIntervention || result[i - 1].IsAssociated);
                        result[i].IsAssociated = associated;
                        result[i].IsLast = associated && (i == result.Count - 1 || result[i + 1].IsIntervention);
                        if (result[i].IsIntervention)
                            result[i].HasAssociatedThings = i < result.Count - 1 && !result[i + 1].IsIntervention;
                    }
                    return result;
                });

                var parcs = new List<DetailInterventionModel>();
                // Only an intervention with equipment gets the equipment header row.
                if (CurrentItv.Parc != null)
                    parcs.Add(new DetailInterventionModel { Intervention = CurrentItv });

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Rows are replaced on the main thread, so selections made on the old rows are
                    // dropped.
                    _allRows = rows;
                    ParcsDataSource = new ObservableCollectionFast<DetailInterventionModel>(parcs);
                    // The current search text is applied again to the new rows.
                    ApplySearch();
                    NeedRefresh = false;
                    RaisePropertyChange(nameof(FiltresActifs));
                });
            }
            catch (Exception ex)
            {
                // A failed load is only logged. The rows shown before stay in place.
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "DetailInterventionsViewModel/LoadData", ex.Message, ex);
            }
            finally
            {
                IsRefreshing = false;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Keeps the rows whose label (intervention, task or reading) or equipment contains the
        /// search text, case ignored.
        /// </summary>
        private void ApplySearch()
        {
            // The search text is trimmed, and an empty text keeps every row.
            string text = SearchText?.Trim() ?? string.Empty;
            IEnumerable<DetailInterventionsDataViewModel> rows = _allRows;
            if (text.Length > 0)
            {
                rows = rows.Where(r =>
                    Contains(r.Model.Intervention?.Libelle, text) || Contains(r.Model.Tache?.Libelle, text)
                    || Contains(r.Model.Releve?.Libelle, text) || Contains(r.Model.ParcReleve, text)
                    || Contains(r.Model.Intervention?.Parc?.Libelle, text));
            }
            DataSource = new ObservableCollectionFast<DetailInterventionsDataViewModel>(rows);
        }

        private static bool Contains(string value, string text)
        {
            // The match ignores case under the current culture, and a null field never matches.
            return value != null && value.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private static bool ContainsToken(string filtre, string token)
        {
            // Example: "A;B|C" splits into A, B and C. A token must match a whole entry, so "AB"
            // does not contain "A".
            return filtre.Split(new[] { ',', '|', ';' }, StringSplitOptions.RemoveEmptyEntries).Contains(token);
        }

        /// <summary>
        /// Any outside refresh, including one after a sync, reloads fully.
        /// </summary>
        protected override void RefreshView(bool fromSynchro = false)
        {
            LoadData(true);
        }

        #endregion

        #region Menus

        /// <summary>
        /// Filter and selection actions; in a selection mode, the status change of the selected
        /// rows and the way out.
        /// </summary>
        private void LoadMenuContextual()
        {
            var menu = new List<ModelCommand>();
            // In a selection mode, the menu offers only the status change, select all, select none
            // and cancel.
            if (SelectionTacheMode || SelectionInterventionMode)
            {
                menu.Add(new ModelCommand { Title = Trad.change_statut, Command = new Command(() =>
                {
                    HideMenus();
                    if (SelectionTacheMode) ChangeTacheStatus(null, null);
                    else ChangeInterventionStatus(null, null);
                }) });
                menu.Add(new ModelCommand { Title = Trad.tout_selectionner, Command = new Command(() => SelectAll(true)) });
                menu.Add(new ModelCommand { Title = Trad.tout_deselectionner, Command = new Command(() => SelectAll(false)) });
                menu.Add(new ModelCommand { Title = Trad.annuler, Command = new Command(() => OnSelectionMode(null)) });
            }
            else
            {
                menu.Add(new ModelCommand { Title = Trad.filtrer, Command = FiltrerCommand });
                menu.Add(new ModelCommand { Title = Trad.selectionner_taches, Command = new Command(() => { HideMenus(); SelectionTacheMode = true; }) });
                // Selecting interventions is only offered on a main intervention, since
                // sub-interventions have no sub-interventions of their own.
                if (string.IsNullOrEmpty(CurrentItv?.MereId))
                    menu.Add(new ModelCommand { Title = Trad.selectionner_intervention, Command = new Command(() => { HideMenus(); SelectionInterventionMode = true; }) });
            }
            MenuContextualSource = new ObservableCollectionFast<ModelCommand>(menu);
        }

        public void HideMenus()
        {
            // The change is queued on the main thread, so HideMenus can be called from any thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                MenuVisible = false;
                MenuContextualIsOpen = false;
                MenuIsOpen = false;
            });
        }

        public void OnMenuClicked()
        {
            MenuVisible = !MenuVisible;
            // The menu stays open while either the main menu or the contextual menu is visible.
            MenuIsOpen = MenuContextualIsOpen || MenuVisible;
        }

        /// <summary>
        /// A long press on a task or sub-intervention enters the selection of its kind with that
        /// row selected; with no row the selection ends and every row is unselected.
        /// </summary>
        private void OnSelectionMode(DetailInterventionsDataViewModel row)
        {
            HideMenus();
            // Readings and read-only rows cannot start a selection. A long press on one, like
            // cancel, ends any selection and clears it.
            if (row == null || row.IsReleve || row.ReadOnly)
            {
                SelectAll(false);
                SelectionTacheMode = false;
                SelectionInterventionMode = false;
                return;
            }
            // Only one kind is selectable at a time, so pressing a task leaves intervention
            // selection off.
            SelectionTacheMode = row.IsTache;
            SelectionInterventionMode = row.IsIntervention;
            row.IsSelected = true;
        }

        private void SelectAll(bool selected)
        {
            foreach (var row in _allRows)
                row.IsSelected = selected && !row.ReadOnly && ((SelectionTacheMode && row.IsTache) || (SelectionInterventionMode && row.IsIntervention));
        }

        private void Filtrer()
        {
            HideMenus();
            // The callback and a flag saying whether the intervention status group is shown, true
            // only for a main intervention, are handed to the filter screen.
            AbstractAppManager.Instance.PresentContentPage<FiltreInterventionViewModel>(
                new object[] { (ActionCallBack<string>)Filtrer_Callback, string.IsNullOrEmpty(CurrentItv?.MereId) });
        }

        /// <summary>
        /// The filter screen hands back its tokens; the detail is read again with them.
        /// </summary>
        public bool Filtrer_Callback(string filtre)
        {
            _filtreDetail = filtre ?? string.Empty;
            RaisePropertyChange(nameof(FiltresActifs));
            // The filter only applies when the detail is read, so it forces a reload instead of
            // filtering the rows in place.
            LoadData(true);
            return true;
        }

        #endregion

        #region Status changes

        /// <summary>
        /// Without a status the user picks one among DataSourceStatutsInterventions. The main
        /// intervention's status goes through the intervention sheet (confirmation, report,
        /// workflow); a sub-intervention is finished or abandoned through InterventionFactory,
        /// any other status is saved on it.
        /// </summary>
        public void ChangeInterventionStatus(Statut statut, SousStatut sousStatut)
        {
            // In selection mode the method acts on the selected intervention rows. Otherwise it
            // acts on the tapped row, and only if that row is an intervention.
            List<DetailInterventionsDataViewModel> rows = SelectionInterventionMode
                ? _allRows.Where(r => r.IsSelected && r.IsIntervention).ToList()
                : new List<DetailInterventionsDataViewModel> { CurrentDetailInterventionViewModel }.Where(r => r?.IsIntervention == true).ToList();
            if (rows.Count == 0)
                return;

            if (statut == null)
            {
                if (DataSourceStatutsInterventions == null || DataSourceStatutsInterventions.Count == 0)
                    DataSourceStatutsInterventions = InterventionFactory.Factory.LoadStatusIntervention(rows[0].Model.Intervention);
                // The chosen entry re-enters this method with a status, which then takes the
                // branch below.
                AskStatut(Trad.select_statut_intervention, DataSourceStatutsInterventions, ChangeInterventionStatus);
                return;
            }

            // Read-only rows are skipped silently, even when they are selected.
            foreach (DetailInterventionsDataViewModel row in rows.Where(r => !r.ReadOnly))
            {
                dao.Intervention itv = row.Model.Intervention;
                // The main intervention's change is handed to the sheet when its view model is a
                // FicheInterventionViewModel. Otherwise it falls through to the branches below
                // like any sub-intervention.
                if (itv == CurrentItv && InterventionViewModel is FicheInterventionViewModel fiche)
                {
                    fiche.ChangeInterventionStatus(new ModelItem { Statut = statut.Id, SousStatut = sousStatut?.Id });
                    continue;
                }

                if (statut.Id == Referentiel.Statuts.Intervention.CodeTerminee || statut.Id == Referentiel.Statuts.Intervention.CodeAbandonnee)
                {
                    // Finished or abandoned goes through Terminer. Any answer other than Autoriser
                    // only shows an error toast, and the row is still refreshed.
                    var autorisation = InterventionFactory.Factory.Terminer(itv, statut.Id == Referentiel.Statuts.Intervention.CodeAbandonnee, null, null, sousStatut);
                    if (autorisation != InterventionFactory.EAutorisationStatut.Autoriser)
                        Toast.Show(Toast.EBadge.Error, Trad.fin_itv_interdite.UpperFirstChar());
                }
                else
                {
                    itv.Statut = statut;
                    itv.SousStatut = sousStatut;
                    // It is saved only when something changed, for example not when the same
                    // status is chosen again.
                    if (itv.HaveChanged)
                        itv.Save();
                }
                row.RefreshBindings();
            }
            DataSourceStatutsInterventions = new List<ModelItem>();
            // A completed bulk change ends the selection and unselects every row.
            if (SelectionInterventionMode)
                OnSelectionMode(null);
        }

        /// <summary>
        /// Without a status the user picks one of the task statuses; it is saved on the tapped
        /// task, or on every selected one.
        /// </summary>
        public void ChangeTacheStatus(Statut statut, SousStatut sousStatut)
        {
            // In selection mode the method acts on the selected tasks. Otherwise it acts on the
            // tapped row, and only if it is a task.
            List<DetailInterventionsDataViewModel> rows = SelectionTacheMode
                ? _allRows.Where(r => r.IsSelected && r.IsTache).ToList()
                : new List<DetailInterventionsDataViewModel> { CurrentDetailInterventionViewModel }.Where(r => r?.IsTache == true).ToList();
            if (rows.Count == 0)
                return;

            if (statut == null)
            {
                // Unlike the intervention statuses, the task statuses are loaded again on every
                // request.
                AskStatut(Trad.select_statut_tache, InterventionFactory.Factory.LoadStatusTache(), ChangeTacheStatus);
                return;
            }

            foreach (DetailInterventionsDataViewModel row in rows.Where(r => !r.ReadOnly))
            {
                // The status and optional sub-status are set through the row, and the task is
                // saved only when it reports a change.
                row.StatutTache = new ModelItem { Statut = statut.Id, SousStatut = sousStatut?.Id };
                if (row.Model.Tache.HaveChanged)
                    row.Model.Tache.Save();
                row.RefreshBindings();
            }
            if (SelectionTacheMode)
                OnSelectionMode(null);
        }

        private void AskStatut(string title, List<ModelItem> statuts, Action<Statut, SousStatut> apply)
        {
            var cfg = new ActionSheetConfig
            {
                Title = title.UpperFirstChar(),
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar(), null)
            };
            foreach (ModelItem item in statuts)
            {
                cfg.Add(item.Title, () =>
                {
                    // The picked entry is resolved offline by id. An unknown status applies
                    // nothing, and an empty sub-status id means none.
                    Statut statut = DataManager.Offline.GetObject<Statut>(nameof(Statut), item.Statut);
                    SousStatut sousStatut = string.IsNullOrEmpty(item.SousStatut) ? null : DataManager.Offline.GetObject<SousStatut>(nameof(SousStatut), item.SousStatut);
                    if (statut != null)
                        apply(statut, sousStatut);
                });
            }
            // The sheet is opened on the main thread, since the status changes may be triggered
            // from menu commands.
            MainThread.BeginInvokeOnMainThread(() => UserDialogs.Instance.ActionSheet(cfg));
        }

        #endregion
    }
}
