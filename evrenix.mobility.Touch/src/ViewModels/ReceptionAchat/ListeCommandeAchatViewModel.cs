/*
 * Loads the purchase order lines and purchase requests for one establishment, groups them under
 * their parent order or request, and lets the user filter and select lines. The selection is then
 * either passed to a callback or used to open a new purchase delivery note form. One Init overload
 * starts a standalone delivery note from an establishment. The other adds lines to an existing
 * note and takes a callback plus the lines already in it. LoadData fills DataSource on a
 * background task, either from a fresh sync when the sync trail has expired or from the offline
 * database. Search rebuilds DataSource from OfficialDataSource. SelectOrderLine keeps the two
 * selection lists and the single-supplier rule in step with the checked rows.
 */
using AsyncAwaitBestPractices.MVVM;
using core;
using evrenix.mobility.Touch.ViewForms.ReceptionAchat;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static data.Enums;
using engine;
using service;
using SQLite;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.ReceptionAchat
{
    using Etablissement = dao.Etablissement;
    public class ListeCommandeAchatViewModel : ViewModelBase
    {

        #region Attributes

        /// <summary>
        /// Backing field of the Etablissement property below, even though it is declared next to
        /// Fournisseur.
        /// </summary>
        Etablissement _etablissement;
        /// <summary>
        /// Supplier that every selected line must share. It is set by Init, or by SelectOrderLine
        /// from the first selected line. It is also the supplier passed to the delivery note form.
        /// </summary>
        public Etablissement Fournisseur
        {
            get => _fournisseur;
            set => SetProperty(ref _fournisseur, value);
        }

        Etablissement _fournisseur;
        /// <summary>
        /// Establishment whose orders are listed. IsFournisseur, derived from it, picks which sync
        /// call and offline filter LoadData uses.
        /// </summary>
        public Etablissement Etablissement
        {
            get => _etablissement;
            set => SetProperty(ref _etablissement, value);
        }


        /// <summary>
        /// True only when Etablissement is non-null and its Fournisseur flag is true. A null
        /// establishment falls into the reception-address branches of LoadData.
        /// </summary>
        public bool IsFournisseur
        {
            get => Etablissement?.Fournisseur == true;
        }

        /// <summary>
        /// When non-null, Submit hands the selection to this delegate instead of creating a
        /// delivery note. LoadData also ignores a selection reset in that mode.
        /// </summary>
        public ActionCallBack<object> CallBack { get; set; }

        ObservableCollectionFast<OrderList> _dataSource = new ObservableCollectionFast<OrderList>();
        /// <summary>
        /// Only assigning a new collection raises the two derived flags. Adding to or removing from
        /// the current collection does not, so LoadData and Search always assign a fresh
        /// collection.
        /// </summary>
        public ObservableCollectionFast<OrderList> DataSource
        {
            get => _dataSource;
            set
            {
                SetProperty(ref _dataSource, value);
                RaisePropertyChange(nameof(IsDataSourceEmpty));
                RaisePropertyChange(nameof(IsEmptyListMessageVisible));
            }
        }

        /// <summary>
        /// Unfiltered result of the last LoadData. Search always starts from this list, so each new
        /// search text filters the full list rather than the previous result.
        /// </summary>
        public ObservableCollectionFast<OrderList> OfficialDataSource { get; private set; } = new ObservableCollectionFast<OrderList>();
        public bool IsDataSourceEmpty => _dataSource.Count == 0;

        /// <summary>
        /// The empty-list message stays hidden while the first load spinner is showing, even though
        /// DataSource is still empty then.
        /// </summary>
        public bool IsEmptyListMessageVisible => !IsLoading && IsDataSourceEmpty;

        /// <summary>
        /// Current user selection, kept across reloads and searches. LoadData re-ticks rows whose
        /// Id is in these lists, and Submit sends these lists.
        /// </summary>
        public List<LigneCommandeAchat> SelectedOrderLines { get; private set; } = new List<LigneCommandeAchat>();
        public List<DemandeAchat> SelectedRequestOrderLines { get; private set; } = new List<DemandeAchat>();
        /// <summary>
        /// Lines already in the delivery note, as given to Init. LoadData ticks them and copies
        /// them into the selection lists once, then clears them.
        /// </summary>
        public List<LigneCommandeAchat> AddedOrderLines { get; private set; } = new List<LigneCommandeAchat>();
        public List<DemandeAchat> AddedRequestOrderLines { get; private set; } = new List<DemandeAchat>();

        /// <summary>
        /// Replaced by Search whenever a new search starts while another is running. The older run
        /// then sees its captured token cancelled and does not overwrite DataSource.
        /// </summary>
        CancellationTokenSource _tokenSource = new CancellationTokenSource();
        public CancellationToken CancellationToken { get; private set; }

        /// <summary>
        /// Set when a non-empty search starts and reset only when a search completes without being
        /// cancelled.
        /// </summary>
        bool _searchRunning = false;

        string _searchText = string.Empty;
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        /// <summary>
        /// Computed from plain lists that raise no events, so LoadData and SelectOrderLine raise
        /// this property by hand after changing the selection.
        /// </summary>
        public bool IsSubmitButtonVisible => SelectedOrderLines.Count > 0 || SelectedRequestOrderLines.Count > 0;

        bool _isSubmitting = false;
        public bool IsSubmitting
        {
            get => _isSubmitting;
            set => SetProperty(ref _isSubmitting, value);
        }

        string _submitButtonName = string.Empty;
        public string SubmitButtonName
        {
            get => _submitButtonName;
            set => SetProperty(ref _submitButtonName, value);
        }

        /// <summary>
        /// Set to false when no connection is possible or when either fetch block in LoadData
        /// throws. Set back to true at the start of each connected load.
        /// </summary>
        bool _isOnline = true;
        public bool IsOnline
        {
            get => _isOnline;
            set => SetProperty(ref _isOnline, value);
        }

        #endregion

        #region Commands

        public ICommand LoadCommand { get; private set; }
        public ICommand SynchroCommand { get; private set; }
        public ICommand SearchCommand { get; private set; }
        public ICommand SelectOrderLineCommand { get; private set; }
        public ICommand CheckCommand { get; private set; }
        public ICommand SubmitCommand { get; private set; }

        #endregion

        #region Constructor
        public ListeCommandeAchatViewModel() : base()
        {
            #region Commands

            // The bool parameter asks LoadData to drop the current selection; Synchro passes true.
            LoadCommand = new Command<bool>(LoadData);
            SynchroCommand = new Command(Synchro);
            SearchCommand = new AsyncCommand(Search);
            SelectOrderLineCommand = new Command<OrderLineViewModel>(SelectOrderLine);
            CheckCommand = new Command<OrderLineViewModel>(Check);
            SubmitCommand = new Command(Submit);

            #endregion
        }

        #endregion

        #region Initialisation

        /// <summary>
        /// Standalone mode: no callback is set, so Submit will build a new delivery note. When the
        /// establishment is a supplier, it also becomes the fixed supplier for selection.
        /// </summary>
        public virtual Task Init(Etablissement etablissement)
        {
            Etablissement = etablissement;
            if (IsFournisseur) Fournisseur = etablissement;
            SubmitButtonName = Touch.Cultures.Trad.creer_br.UpperFirstChar();
            return base.Init();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Working copy used by Search. It first holds a snapshot of OfficialDataSource, then the
        /// matching groups when a search completes uncancelled.
        /// </summary>
        List<OrderList> _tempDataSource = new List<OrderList>();

        /// <summary>
        /// Mode for adding lines to an existing delivery note. Both Etablissement and Fournisseur
        /// become the note's supplier, so the supplier branches of LoadData apply only if that
        /// supplier's Fournisseur flag is set. A null note leaves both null. The added lists may be
        /// null, and LoadData checks for that.
        /// </summary>
        public virtual Task Init(
            LivraisonAchat bonLivraison,
            ActionCallBack<object> callback = null,
            List<LigneCommandeAchat> addedOrderLines = null,
            List<DemandeAchat> addedRequestOrderLines = null)
        {
            Fournisseur = bonLivraison?.Fournisseur;
            Etablissement = bonLivraison?.Fournisseur;
            CallBack = callback;
            AddedOrderLines = addedOrderLines;
            AddedRequestOrderLines = addedRequestOrderLines;
            SubmitButtonName = Touch.Cultures.Trad.valider.UpperFirstChar();
            return base.Init();
        }

        private void LoadData(bool reinitModeSelection = false)
        {
            // The spinner shows only on a first load. A pull-to-refresh (IsRefreshing) or a list
            // that already has rows does not show it.
            IsLoading = IsRefreshing == false && DataSource.Count == 0;
            RaisePropertyChange(nameof(IsEmptyListMessageVisible));
            // In callback mode the selection is never reset, so lines picked for the existing note
            // survive a refresh.
            reinitModeSelection = reinitModeSelection && CallBack == null;
            
            // Not awaited, so LoadData returns at once and all the work below, including the
            // DataSource assignment, runs on a pool thread.
            Task.Run(() =>
            {
                var orderLines = new List<LigneCommandeAchat>();
                var requestOrderLines = new List<DemandeAchat>();

                //Récupération des commandes
                if (EvrenixServices.CanConnect)
                {
                    IsOnline = true;
                    try
                    {
                        // Stays empty when the offline read finds no supplier orders. It may
                        // become null if the sync returns null, which is checked further down.
                        var commands = new List<LigneCommandeAchat>();
                        //Vérification si la sync est à faire suivant la gestion du délai (15 ou 5 minutes)
                        //Gestion du temps
                        if (IsFournisseur)
                        {                     
                            //Vérification qur cette commande est déjà synchronisée
                            if (SQLLocalManager.IsExpiredSyncTrail(15, nameof(LigneCommandeAchat), Fournisseur.GetUniqueId(), ESyncTrailName.LigneCommandeAchat.ToString()))
                            {
                                //Mise à jour de la date de sync
                                commands = EvrenixServices.ExecuteAndResult(() =>
                                {
                                    // The trail is appended inside the same delegate just before
                                    // the sync call starts. The expiry window then counts from
                                    // this attempt: 15 for suppliers here, 5 for reception
                                    // addresses.
                                    SQLLocalManager.AppendSyncTrail(nameof(LigneCommandeAchat), Fournisseur.GetUniqueId(), ESyncTrailName.LigneCommandeAchat.ToString());
                                    return Sync.Engine.SyncCommandeAchatFournisseur(Fournisseur);
                                });
                            }
                            else
                            {
                                //L'historiue des synchro est valable, on récupère directement les valeurs de la base
                                var commandeAchatList = DataManager.Offline.GetObjects<CommandeAchat>(Filtres.GetCommandesAchatsFournisseurFiltre(Fournisseur.GetUniqueId()));
                                // Order ids are joined with "|" into one filter argument, for
                                // example "A","B" gives "A|B". Aggregate throws on an empty
                                // sequence, hence the Any check first.
                                var ids = commandeAchatList.Select(x => x.Id).Distinct().ToList();
                                if (ids != null && ids.Any())
                                {
                                    commands = DataManager.Offline.GetObjects<LigneCommandeAchat>(Filtres.GetLignesCommandesFournisseurFiltre(ids.Aggregate((a, b) => a + "|" + b)));
                                }
                            }
                        }
                        else
                        {                                
                            //Vérification qur cette commande est déjà synchronisée
                            if (SQLLocalManager.IsExpiredSyncTrail(5, nameof(LigneCommandeAchat), Etablissement.GetUniqueId(), ESyncTrailName.LigneCommandeAchat.ToString()))
                            {
                                //Mise à jour de la date de sync
                                commands = EvrenixServices.ExecuteAndResult(() =>
                                {
                                    SQLLocalManager.AppendSyncTrail(nameof(LigneCommandeAchat), Etablissement.GetUniqueId(), ESyncTrailName.LigneCommandeAchat.ToString());
                                    // Reception-address branch: orders are synced for the
                                    // establishment as the delivery address instead of by
                                    // supplier.
                                    return Sync.Engine.SyncCommandeAchatAdresseReception(Etablissement);
                                });
                            }
                            else
                            {
                                //L'historiue des synchro est valable, on récupère directement les valeurs de la base
                                commands = DataManager.Offline.GetObjects<LigneCommandeAchat>(Filtres.GetLignesCommandesEtablissementFiltre(Etablissement.GetUniqueId()));
                            }
                        }

                        if (commands != null)
                        {
                            orderLines.AddRange(commands);
                        }
                    }
                    catch
                    {
                        // A failure here leaves orderLines empty or partly filled, but the request
                        // fetch below still runs.
                        IsOnline = false;
                    }
                    try
                    {
                        var requestOrders = new List<DemandeAchat>();
                        // Requests already turned into order lines (those with a DAId) are
                        // excluded so they are not listed twice. With DAIds "R1","R2" the
                        // exclusion argument is "R1|R2". With none it is an empty string, because
                        // Aggregate cannot run on an empty sequence.
                        IEnumerable<string> linesId = orderLines.Where(l => !string.IsNullOrEmpty(l.DAId)).Select(l => l.DAId);
                        var listeIdsExclus = (linesId.Count() > 0) ? linesId.Aggregate((a, b) => a + "|" + b) : string.Empty;

                        if (IsFournisseur)
                        {
                            //Vérification qur cette demandes est déjà synchronisée
                            if (SQLLocalManager.IsExpiredSyncTrail(5, nameof(DemandeAchat), Fournisseur.GetUniqueId(), ESyncTrailName.DemandeAchat.ToString()))
                            {
                                //Mise à jour de la date de sync
                                requestOrders = EvrenixServices.ExecuteAndResult(() =>
                                {
                                    SQLLocalManager.AppendSyncTrail(nameof(DemandeAchat), Fournisseur.GetUniqueId(), ESyncTrailName.DemandeAchat.ToString());
                                    return Sync.Engine.SyncDemandeAchatFournisseur(Fournisseur, listeIdsExclus);
                                }, true, false);
                            }
                            else
                            {
                                //L'historiue des synchro est valable, on récupère directement les valeurs de la base
                                var dem = DataManager.Offline.GetObjects<DemandeAchat>(Filtres.GetDemandesAchatFournisseurFiltre(Fournisseur.GetUniqueId(), listeIdsExclus));
                                // Only this offline supplier path recomputes received quantities:
                                // each request's QuantiteReceptionnee is reset to 0, then the
                                // QuantiteAchatVente of every delivery line pointing to it is
                                // added. For example, delivery lines of 3 and 2 give 5. Resetting
                                // first keeps repeated loads from adding up.
                                if (dem != null && dem.Any())
                                {
                                    // The request ids are "|"-joined the same way as above. The
                                    // Any check guarantees at least one id.
                                    var idsDemandeAchat = dem.Select(x => x.GetUniqueId()).Aggregate((a, b) => a + "|" + b);
                                    var lignesLivraisonAchat = DataManager.Offline.GetObjects<LigneLivraisonAchat>(Filtres.GetLignesLivraisonAchatFiltre(idsDemandeAchat));
                                    requestOrders = dem.OfType<DemandeAchat>().ToList();
                                    foreach (var demande in requestOrders)
                                    {
                                        demande.QuantiteReceptionnee = 0;
                                        var lignesRecept = lignesLivraisonAchat.Where(x => x.DemandeAchatId == demande.Id)?.ToList();
                                        if (lignesRecept != null)
                                        {
                                            foreach (var ligneRecep in lignesRecept)
                                            {
                                                demande.QuantiteReceptionnee += ligneRecep.QuantiteAchatVente;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            //Vérification qur cette demandes est déjà synchronisée
                            if (SQLLocalManager.IsExpiredSyncTrail(5, nameof(DemandeAchat), Etablissement.GetUniqueId(), ESyncTrailName.DemandeAchat.ToString()))
                            {
                                //Mise à jour de la date de sync
                                requestOrders = EvrenixServices.ExecuteAndResult(() =>
                                {
                                    SQLLocalManager.AppendSyncTrail(nameof(DemandeAchat), Etablissement.GetUniqueId(), ESyncTrailName.DemandeAchat.ToString());
                                    return Sync.Engine.SyncDemandeAchatAdresseReception(Etablissement, listeIdsExclus);
                                }, true, false);
                            }
                            else
                            {
                                //L'historiue des synchro est valable, on récupère directement les valeurs de la base
                                requestOrders = DataManager.Offline.GetObjects<DemandeAchat>(Filtres.GetDemandesAchatEtablissementFiltre(Etablissement.GetUniqueId(),listeIdsExclus));
                            }
                        }

                        // A null result from the sync is tolerated and simply adds nothing.
                        if (requestOrders != null)
                        {
                            requestOrderLines.AddRange(requestOrders);
                        }
                    }
                    catch
                    {
                        IsOnline = false;
                    }
                }
                else
                {
                    // Without a connection nothing is read, not even from the offline database, so
                    // the list comes out empty.
                    IsOnline = false;
                }

                //Liste temporaire
                var orderList = new List<OrderList>();

                //Contiendra toutes les commandes et lignes de commandes, y  compris celles ajoutées au groupe
                var allLines = new List<OrderLineViewModel>();
                // Order lines take their order header id (EnteteId) as parent, so lines of one
                // order share a group.
                foreach (var ligne in orderLines)
                {
                    var line = new OrderLineViewModel(ligne, ligne.EnteteId);
                    if (AddedOrderLines != null && AddedOrderLines.Count > 0)
                    {
                        // A line passed in through AddedOrderLines starts ticked. The Id check
                        // keeps it from being added twice when the same line was already selected.
                        line.IsSelected = AddedOrderLines.Any(x => x.Id == ligne?.Id);
                        if (line.IsSelected && !SelectedOrderLines.Any(x => x.Id == ligne?.Id))
                        {
                            //Ligne sélectionnée et déjà dans le groupe
                            SelectedOrderLines.Add(ligne);
                        }
                    }

                    // Unless a reset was requested, earlier selections are restored by Id after
                    // the reload. With a reset, rows stay unticked and the selection lists are
                    // emptied after the rebuild.
                    if (!line.IsSelected && !reinitModeSelection && SelectedOrderLines.Count > 0)
                    {
                        line.IsSelected = SelectedOrderLines.Any(x => x.Id == ligne?.Id);
                        //Mise à jour de la sélection si la ligne a été sélectionnée dans un autre groupe
                    }

                    allLines.Add(line);
                }

                foreach (var da in requestOrderLines)
                {
                    // A request is its own parent, so each request forms a one-row group keyed by
                    // its Id.
                    var add = new OrderLineViewModel(da, da.Id);
                    if (AddedRequestOrderLines != null && AddedRequestOrderLines.Count > 0)
                    {
                        add.IsSelected = AddedRequestOrderLines.Any(x => x.Id == da?.Id);
                        if (add.IsSelected && !SelectedRequestOrderLines.Any(x => x.Id == da?.Id))
                        {
                            //Ligne sélectionnée et déjà dans le groupe
                            SelectedRequestOrderLines.Add(da);
                        }
                    }

                    if (!add.IsSelected && !reinitModeSelection && SelectedRequestOrderLines.Count > 0)
                    {
                        add.IsSelected = SelectedRequestOrderLines.FirstOrDefault(x => x.Id == da?.Id) != null;
                        //Mise à jour de la sélection si la ligne a été sélectionnée dans un autre groupe
                    }

                    allLines.Add(add);
                }

                // Init stores the caller's list references, so this also empties the caller's
                // lists. Later reloads then rely only on the selection lists.
                AddedOrderLines?.Clear();
                AddedRequestOrderLines?.Clear();

                var groups = allLines.GroupBy(r => r.IdParent);
                foreach (var group in groups)
                {
                    // Rows whose parent id is the empty string are dropped. A null key does not
                    // equal string.Empty, so a null-keyed group is still kept.
                    if (group?.Key != string.Empty)
                    {
                        OrderList lineList = null;
                        //Recherche si c'est une demande d'achat ou une commande
                        if (group.FirstOrDefault().IsRequestOrder)
                        {
                            lineList = new OrderList(group.Key, true);
                        }
                        else
                        {
                            // The OrderList constructor loads the order or request header from the
                            // offline database using the group key.
                            lineList = new OrderList(group.Key);
                        }

                        if (group.Count() > 0)
                        {
                            // IsFirst and IsLast drive the rounded corners and margins of the row
                            // card. The same label ordering is used when adding the rows below, so
                            // the flags match the visual order. For labels B, A, C, A is first and
                            // C is last; a one-row group gets both flags.
                            group.OrderBy(x => x.Order.Libelle).First().IsFirst = true;
                            group.OrderBy(x => x.Order.Libelle).Last().IsLast = true;
                        }

                        lineList.AddRange(group.ToList().OrderBy(x => x.Order.Libelle));

                        orderList.Add(lineList);
                    }
                }

                // Request groups have no Commande, so their first two sort keys are empty and they
                // sort before order groups whose supplier label is set. Order groups sort by
                // supplier then order label. Request groups then sort by supplier then request
                // label.
                DataSource = new ObservableCollectionFast<OrderList>(orderList
                    .OrderBy(x => x.Commande?.Fournisseur?.Libelle ?? string.Empty)
                    .ThenBy(x => x.Commande?.Libelle ?? string.Empty)
                    .ThenBy(x => x.DemandeAchat?.Fournisseur?.Libelle ?? string.Empty)
                    .ThenBy(x => x.DemandeAchat?.Libelle ?? string.Empty));

                // Both properties refer to the same collection here. Search later assigns
                // DataSource a new collection, so OfficialDataSource keeps the full list.
                OfficialDataSource = DataSource;

                if (reinitModeSelection)
                {
                    // Cleared after the rebuild because, in reset mode, no row was ticked from
                    // these lists.
                    SelectedOrderLines.Clear();
                    SelectedRequestOrderLines.Clear();
                }

                IsLoading = false;
                RaisePropertyChange(nameof(IsEmptyListMessageVisible));
                RaisePropertyChange(nameof(IsSubmitButtonVisible));
            });
        }

        private void Submit()
        {
            if (CallBack != null)
            {
                // The live selection lists themselves are passed, not copies, so later selection
                // changes here are visible to the receiver.
                CallBack(new Tuple<List<LigneCommandeAchat>, List<DemandeAchat>>(SelectedOrderLines, SelectedRequestOrderLines));
            }
            else
            {
                CreateDeliveryNote();
            }
        }

        /// <summary>
        /// Async void fire-and-forget: the form view model and page are built on a pool thread.
        /// Flags are reset and navigation happens on the main thread once they are ready. Both
        /// IsSubmitting and IsLoading stay true until then.
        /// </summary>
        private async void CreateDeliveryNote()
        {
            //Création du bon de livraison d'achat
            IsSubmitting = true;
            IsLoading = true;
            await Task.Run(() =>
            {
                var vm = new FormBonLivraisonAchatViewModel();
                vm.Create(SelectedOrderLines, SelectedRequestOrderLines, Fournisseur);
                var page = new FormBonLivraisonAchatView { BindingContext = vm };
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsSubmitting = false;
                    IsLoading = false;
                    Navigation.PushAsync(page);
                });
            });            
        }

        /// <summary>
        /// Search runs in two passes. The first keeps whole order groups whose header fields match.
        /// The second builds, for each remaining group, a copy holding only the rows whose own
        /// fields match. With empty text both passes are skipped and a copy of OfficialDataSource
        /// is shown again.
        /// </summary>
        private async Task Search()
        {
            BlockingCollection<OrderList> result = new BlockingCollection<OrderList>();

            // Ids of orders matched on their header in the first pass.
            var ordersFound = new HashSet<string>();
            _tempDataSource = OfficialDataSource.ToList();
            // Comparisons use ToSearchString of the lower-cased text as the needle.
            var searchContent = SearchText.ToLowerInvariant();

            // Cancelling the old source signals the earlier, still running search. The new source
            // then serves this run.
            if (_searchRunning)
            {
                _tokenSource.Cancel();
                _tokenSource = new CancellationTokenSource();
            }
            // Captured before any await, so the final checks test this run's own token even after
            // a newer search replaces _tokenSource.
            var searchToken = _tokenSource.Token;

            if (!string.IsNullOrEmpty(SearchText))
            {
                _searchRunning = true;
                // Any exception, including the cancellation raised by WithCancellation, is
                // swallowed here. A cancelled first pass just leaves result incomplete, and the
                // check after the second pass keeps it from being shown.
                try
                {
                    if (!string.IsNullOrEmpty(SearchText))
                    {
                        // Only order groups can match here, because request groups have no
                        // Commande and SearchCommandeAchat returns false for null.
                        var query = _tempDataSource
                        .AsParallel()
                        .WithCancellation(_tokenSource.Token)
                        .Where(x => SearchCommandeAchat(x.Commande, searchContent, tools.Tools.ToSearchString(searchContent)));

                        if (!_tokenSource.Token.IsCancellationRequested && query.Any())
                        {
                            foreach (var commandeListe in query)
                            {
                                // Matched groups go into the result whole, with all their rows.
                                ordersFound.Add(commandeListe.Commande.Id);
                                result.Add(commandeListe);
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }



                // The second pass runs on a pool thread. Each group is filtered separately and its
                // own failures are swallowed, so one bad group does not stop the others.
                await Task.Run(() =>
                {
                    foreach (var commandeListe in _tempDataSource)
                    {
                        try
                        {
                            // Each row is matched through the entity it wraps; a row with no Order
                            // or Persistent never matches.
                            var query = commandeListe
                        .AsParallel()
                        .WithCancellation(_tokenSource.Token)
                        .Where(x => SearchLigneCommandeAchat(x.Order?.Persistent, searchContent, tools.Tools.ToSearchString(searchContent)));

                            // A group already placed in result by the first pass can still reach
                            // this block. The alreadyExists lookups below are what keep its full
                            // version rather than adding a filtered copy.
                            if (!_tokenSource.Token.IsCancellationRequested && query.Any() && (ordersFound.Count == 0 || !ordersFound.Contains(commandeListe.Commande?.Id) || !ordersFound.Contains(commandeListe.DemandeAchat?.Id))) //Si la commande trouvée dans la liste n'a pas déjà été trouvée dans une autre commande
                            {
                                if (commandeListe.IsRequestOrder)
                                {
                                    // A filtered copy holds only the matching rows. Its header is
                                    // reloaded from the offline database by id. The rows keep the
                                    // IsFirst and IsLast flags set for the full group.
                                    var newCommandeListe = new OrderList(commandeListe.DemandeAchat?.Id ?? string.Empty, true);
                                    newCommandeListe.AddRange(query.ToList());
                                    var alreadyExists = result.FirstOrDefault(x => x.DemandeAchat?.Id == commandeListe.DemandeAchat.Id);
                                    if (alreadyExists == null)
                                    {
                                        result.Add(newCommandeListe);
                                    }
                                }
                                else
                                {
                                    var newCommandeListe = new OrderList(commandeListe.Commande?.Id ?? string.Empty);
                                    newCommandeListe.AddRange(query.ToList());
                                    var alreadyExists = result.FirstOrDefault(x => x.Commande?.Id == commandeListe.Commande.Id);
                                    if (alreadyExists == null)
                                    {
                                        result.Add(newCommandeListe);
                                    }
                                }
                            }

                        }
                        catch (Exception)
                        {

                        }
                    }
                    // An uncancelled run swaps in its results. A cancelled one leaves the
                    // snapshot, which the early return below then discards.
                    if (!searchToken.IsCancellationRequested) _tempDataSource = result.ToList();
                });
            }

            // A cancelled run stops here without touching DataSource. The newer search will set
            // it.
            if (searchToken.IsCancellationRequested) return;
            var filteredCommandeAchatList = new ObservableCollectionFast<OrderList>(_tempDataSource);
            _searchRunning = false;

            // DataSource raises property changes bound to the view, so it is assigned on the main
            // thread.
            MainThread.BeginInvokeOnMainThread(() => DataSource = filteredCommandeAchatList);
        }

        /// <summary>
        /// Case-insensitive substring test over the order's supplier id, supplier names and label,
        /// then the order's own label and id. It stops at the first hit. Fields are compared raw,
        /// without ToSearchString. For example, a needle of "dup" matches a supplier named
        /// "Dupont".
        /// </summary>
        private bool SearchCommandeAchat(CommandeAchat commandeAchat, string search, string searchR)
        {
            if (commandeAchat == null) return false;

            // A missing field yields a null int?, and null >= 0 is false, so absent fields never
            // match.
            if (commandeAchat.FournisseurId?.IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (commandeAchat.Fournisseur?.Nom?.IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (commandeAchat.Fournisseur?.NomComplet?.IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (commandeAchat.Fournisseur?.Libelle?.IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (commandeAchat.Libelle?.IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (commandeAchat.Id?.IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            return false;
        }

        /// <summary>
        /// Row-level test. The supplier fields are read from the entity only when it is a request;
        /// for an order line they are passed as null. The row's label and id are tested for both
        /// kinds. Each field goes through ToSearchString, like the needle.
        /// </summary>
        private bool SearchLigneCommandeAchat(DomainObject ligneCommande, string search, string searchR)
        {
            if (ligneCommande == null) return false;

            var demande = ligneCommande as DemandeAchat;

            if (tools.Tools.ToSearchString(demande?.FournisseurId).IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (tools.Tools.ToSearchString(demande?.Fournisseur?.Nom).IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (tools.Tools.ToSearchString(demande?.Fournisseur?.NomComplet).IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (tools.Tools.ToSearchString(demande?.Fournisseur?.Libelle).IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;

            if (tools.Tools.ToSearchString(ligneCommande.Libelle).IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            if (tools.Tools.ToSearchString(ligneCommande.Id).IndexOf(searchR, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            return false;
        }

        /// <summary>
        /// Only flips the row flag; the selection lists are updated by SelectOrderLine, which reads
        /// IsSelected as the new state.
        /// </summary>
        private void Check(OrderLineViewModel orderLine = null)
        {
            if (orderLine != null)
            {
                orderLine.IsSelected = !orderLine.IsSelected;
            }
        }

        /// <summary>
        /// Reconciles the selection lists with a row's IsSelected. A ticked row is added only if
        /// its supplier equals Fournisseur, and the first pick sets Fournisseur when none is fixed.
        /// An unticked row is removed by Id. Outside supplier mode, Fournisseur is cleared once
        /// nothing is selected. For example, picking a line of supplier S sets Fournisseur to S; a
        /// later line of supplier T is rejected.
        /// </summary>
        private void SelectOrderLine(OrderLineViewModel orderLine = null)
        {
            if (orderLine != null)
            {
                if (orderLine.IsSelected)
                {
                    //Demande achat dans la ligne et pas dans la liste
                    if (orderLine.Order.Persistent != null && !orderLine.IsRequestOrder && !SelectedOrderLines.Contains(orderLine.Order.Persistent) && (orderLine.Order.Persistent as LigneCommandeAchat) is LigneCommandeAchat selectedOrders)
                    {
                        //Vérifie que le contexte fournisseur est bien défini
                        if (Fournisseur == null) Fournisseur = selectedOrders.Entete?.Fournisseur;
                        //Le fournisseur de la commande correspond-il au fournisseur des commandes sélectionnées ?
                        if (Fournisseur != null && Fournisseur == selectedOrders.Entete?.Fournisseur)
                        {
                            // An order line's supplier is taken from its header (Entete); a
                            // request carries its supplier directly.
                            SelectedOrderLines.Add(orderLine.Order.Persistent as LigneCommandeAchat);
                        }
                        else
                        {
                            // Rejected: the row is unticked again and a warning toast is shown. It
                            // reports a missing supplier if none could be set, or a supplier
                            // different from the current one.
                            orderLine.IsSelected = false;
                            if (Fournisseur == null) Toast.Show(Toast.EBadge.Warning, Touch.Cultures.Trad.fournisseur_vide_impossible.UpperFirstChar());
                            else Toast.Show(Toast.EBadge.Warning, Touch.Cultures.Trad.selection_fournisseur_diff_impossible.UpperFirstChar());
                        }
                    }
                    else if (orderLine.Order.Persistent != null && orderLine.IsRequestOrder && !SelectedRequestOrderLines.Contains(orderLine.Order.Persistent) && (orderLine.Order.Persistent as DemandeAchat) is DemandeAchat selectedRequestOrders)
                    {
                        //Vérifie que le contexte fournisseur est bien défini
                        if (Fournisseur == null) Fournisseur = selectedRequestOrders?.Fournisseur;
                        //Le fournisseur de la commande correspond-il au fournisseur des commandes sélectionnées ?
                        if (Fournisseur != null && Fournisseur == selectedRequestOrders.Fournisseur)
                        {
                            SelectedRequestOrderLines.Add(orderLine.Order.Persistent as DemandeAchat);
                        }
                        else
                        {
                            orderLine.IsSelected = false;
                            if (Fournisseur == null) Toast.Show(Toast.EBadge.Warning, Touch.Cultures.Trad.fournisseur_vide_impossible.UpperFirstChar());
                            else Toast.Show(Toast.EBadge.Warning, Touch.Cultures.Trad.selection_fournisseur_diff_impossible.UpperFirstChar());
                        }
                    }
                }
                else
                {
                    //Suppression de la liste des commandes sélectionnées 
                    if (orderLine.Order.Persistent != null && !orderLine.IsRequestOrder)
                    {
                        // Removal matches on Id, so any entry with that Id goes, not just the same
                        // instance.
                        SelectedOrderLines.RemoveAll(x => x.Id == orderLine?.Order.Persistent?.Id);
                    }
                    else if (orderLine.Order.Persistent != null && orderLine.IsRequestOrder)
                    {
                        SelectedRequestOrderLines.RemoveAll(x => x.Id == orderLine?.Order.Persistent?.Id);
                    }

                    //Si le fournisseur n'est pas celui principal et qu'il n'y a plus de ligne de commande sélectionnée alors on reset le fournisseur
                    if (!IsFournisseur && SelectedOrderLines.Count == 0 && SelectedRequestOrderLines.Count == 0) Fournisseur = null;
                }
                // The selection counts may have changed, so the submit button's visibility is
                // re-evaluated.
                RaisePropertyChange(nameof(IsSubmitButtonVisible));
            }
        }

        /// <summary>
        /// Pull-to-refresh with a selection reset. LoadData returns as soon as its task starts, so
        /// IsRefreshing drops right away. Because IsRefreshing was true when LoadData computed
        /// IsLoading, the spinner does not show either.
        /// </summary>
        private void Synchro()
        {
            IsRefreshing = true;
            LoadData(true);
            IsRefreshing = false;
        }

        #endregion

        #region List class
        /// <summary>
        /// One displayed group: the rows of one order or one request, with its header loaded from
        /// the offline database. Only its own flags raise PropertyChanged; adding rows raises
        /// nothing, so groups are filled before being put into DataSource.
        /// </summary>
        public class OrderList : List<OrderLineViewModel>, INotifyPropertyChanged
        {
            public CommandeAchat Commande { get; private set; }
            public DemandeAchat DemandeAchat { get; private set; }
            public string Id { get; private set; }
            /// <summary>
            /// The label falls back from the order, to the request, to an empty string; the
            /// supplier name below does the same.
            /// </summary>
            public string Libelle => Commande?.Libelle ?? DemandeAchat?.Libelle ?? string.Empty;
            public string NomFournisseur => Commande?.Fournisseur?.Nom ?? DemandeAchat?.Fournisseur?.Nom ?? string.Empty;

            private bool _isRequestOrder = false;
            public bool IsRequestOrder
            {
                get => _isRequestOrder;
                set
                {
                    _isRequestOrder = value;
                    NotifyPropertyChanged(nameof(IsRequestOrder));
                }
            }

            private bool _isSelected = false;
            public bool IsSelected
            {
                get => _isSelected;
                set
                {
                    _isSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                }
            }

            private bool _inSelectionMode = false;
            public bool InSelectionMode
            {
                get => _inSelectionMode;
                set
                {
                    _inSelectionMode = value;
                    NotifyPropertyChanged(nameof(InSelectionMode));
                }
            }

            private bool _isReadOnly = false;
            public bool IsReadOnly
            {
                get => _isReadOnly;
                set
                {
                    _isReadOnly = value;
                    NotifyPropertyChanged(nameof(IsReadOnly));
                }
            }

            /// <summary>
            /// Exposes the group itself as its row list for binding.
            /// </summary>
            public List<OrderLineViewModel> LignesCommandesDataSource => this;


            /// <summary>
            /// Each construction reads the header from the offline database. Search builds a new
            /// group for every filtered copy, so it reads once per such group.
            /// </summary>
            public OrderList(string entityId = null, bool isRequestOrder = false)
            {
                if (isRequestOrder)
                {
                    IsRequestOrder = true;
                    DemandeAchat = DataManager.Offline.GetObject<DemandeAchat>("DemandeAchat", entityId);
                }
                else
                {
                    IsRequestOrder = false;
                    Commande = DataManager.Offline.GetObject<CommandeAchat>("CommandeAchat", entityId);
                }

                Id = entityId;
            }


            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills in the calling property's name when no name is passed.
            /// </summary>
            private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Objets affichés dans la liste
        /// <summary>
        /// One row: a snapshot of an order line or a purchase request in an OrderModel, plus the
        /// position flags used to draw the group as one card.
        /// </summary>
        public class OrderLineViewModel : ViewModelBase
        {

            private bool _isSelected = false;
            public bool IsSelected
            {
                get => _isSelected;
                set => SetProperty(ref _isSelected, value);
            }

            private bool _inSelectionMode = false;
            public bool InSelectionMode
            {
                get => _inSelectionMode;
                set => SetProperty(ref _inSelectionMode, value);
            }

            private bool _isReadOnly = false;
            public bool IsReadOnly
            {
                get => _isReadOnly;
                set => SetProperty(ref _isReadOnly, value);
            }

            /// <summary>
            /// Permet d'indiquer que c'est une demande d'achat
            /// </summary>
            public bool IsRequestOrder => Order?.Persistent is DemandeAchat;

            // Define CornerRadius of custom control
            public CornerRadius OrderCornerRadius
            {
                // CornerRadius order is top-left, top-right, bottom-left, bottom-right. A single
                // row rounds all corners, the first row only the top, the last only the bottom,
                // and middle rows none.
                get
                {
                    if (IsLast && IsFirst)
                    {
                        return new CornerRadius(2, 2, 2, 2);
                    }
                    else if (IsLast && !IsFirst)
                    {
                        return new CornerRadius(0, 0, 2, 2);
                    }
                    else if (!IsLast && IsFirst)
                    {
                        return new CornerRadius(2, 2, 0, 0);
                    }
                    else
                    {
                        return new CornerRadius(0, 0, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Left and right are always 10; the bottom is 10 for the last row (a single row
            /// included) and 5 otherwise. So only IsLast changes the result.
            /// </summary>
            public Thickness OrderLineMargin
            {
                get
                {
                    if (IsFirst && !IsLast)
                    {
                        return new Thickness(10, 0, 10, 5);
                    }
                    else if (IsLast && !IsFirst)
                    {
                        return new Thickness(10, 0, 10, 10);
                    }
                    else if (!IsFirst && !IsLast)
                    {
                        return new Thickness(10, 0, 10, 5);
                    }
                    else
                    {
                        return new Thickness(10, 0, 10, 10);
                    }
                }
            }

            /// <summary>
            /// Same pattern as above with a 15/5 side inset: the bottom is 10 only when the row is
            /// last, else 0.
            /// </summary>
            public Thickness OrderLineBorderMargin
            {
                get
                {
                    if (IsFirst && !IsLast)
                    {
                        return new Thickness(15, 0, 5, 0);
                    }
                    else if (IsLast && !IsFirst)
                    {
                        return new Thickness(15, 0, 5, 10);
                    }
                    else if (!IsFirst && !IsLast)
                    {
                        return new Thickness(15, 0, 5, 0);
                    }
                    else
                    {
                        return new Thickness(15, 0, 5, 10);
                    }
                }
            }

            /// <summary>
            /// Quantities and label are copied at construction. Later changes to the wrapped entity
            /// show only through Persistent.
            /// </summary>
            public OrderModel Order { get; private set; }
            /// <summary>
            /// The order header id for order lines and the request's own id for requests; LoadData
            /// groups rows by it.
            /// </summary>
            public string IdParent { get; private set; }
            public string Id { get; private set; }

            /// <summary>
            /// Plain properties with no change notification. LoadData sets them before the group is
            /// bound, so the layout properties above read them once.
            /// </summary>
            public bool IsFirst { get; set; }
            public bool IsLast { get; set; }

            /// <summary>
            /// Only order lines and purchase requests are handled. Any other type leaves Order
            /// null, so reading Order.Persistent.Id throws.
            /// </summary>
            public OrderLineViewModel(DomainObject ligne, string idParent = "")
            {
                if (ligne is LigneCommandeAchat persistent)
                {
                    Order = new OrderModel
                    {
                        Persistent = persistent,
                        Libelle = persistent.Libelle,
                        ArticleId = persistent.ArticleId,
                        QuantiteAchatVente = persistent.QuantiteAchatVente,
                        QuantiteReceptionnee = persistent.QuantiteReceptionnee,
                    };
                }
                else if (ligne is DemandeAchat demandeAchat)
                {
                    Order = new OrderModel
                    {
                        Persistent = demandeAchat,
                        Libelle = demandeAchat.Libelle,
                        ArticleId = demandeAchat.ArticleId,
                        QuantiteAchatVente = demandeAchat.QuantiteAchatVente,
                        QuantiteReceptionnee = demandeAchat.QuantiteReceptionnee,
                    };
                }

                IdParent = idParent;
                Id = Order.Persistent.Id;
            }

        }

        #endregion
    }
}
