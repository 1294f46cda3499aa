/*
 * Lists an intervention's time entries grouped by person, with long-press action sheets and
 * navigation to the entry form. Init points the intervention factories at the intervention and
 * fills the action-sheet options. LoadData then pulls entries from InterventionFactory, styles
 * each by status and deadline, and groups them for the bound list. The field _pointageSelectionne
 * is shared state: LongPress and OpenPointage set it, and every action-sheet option reads it when
 * tapped. UI-bound properties and navigation started from worker threads are marshalled to the
 * main thread.
 */
using Acr.UserDialogs;
using evrenix.mobility.UIKit.Dialogs;
using core;
using dao;
using data;
using static data.Enums;
using static data.Referentiel;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Pointage;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Common;
using service;
using System;
using System.Windows.Input;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using tools;
using Xamarin.Forms;
using Toast = evrenix.mobility.UIKit.Dialogs.Toast;
using static tools.EvrenixUtils;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewModels.Pointage
{
    using Intervention = dao.Intervention;
    using LigneDepense = dao.LigneDepense;
    public class ListePointageViewModel : ViewModelBase
    {
        #region [ Properties ]  
        private ObservableCollectionFast<ListPointageDataModel> _dataSource = new ObservableCollectionFast<ListPointageDataModel>();
        public ObservableCollectionFast<ListPointageDataModel> DataSource
        {
            get => _dataSource;
            set => SetProperty(ref _dataSource, value);
        }

        public bool DataSourceEmpty
        {
            get => DataSource?.Count > 0;
        }

        private Intervention _intervention;
        public Intervention Intervention
        {
            get => _intervention;
            set => SetProperty(ref _intervention, value);
        }
        #endregion

        #region [ Commands Properties ]
        public ICommand AddPointageCommand { get; set; }

        public ICommand LongPressCommand { get; set; }

        public ICommand EditPointageCommand { get; set; }

        public ICommand RefreshCommand { get; set; }
        #endregion

        #region [ Attributs ]
        /// <summary>
        /// Holds the entry last long-pressed or opened; it must be set before a sheet is shown,
        /// since the options act on it.
        /// </summary>
        private PointageModel _pointageSelectionne = new PointageModel();
        #endregion

        #region [ Constructor ]
        /// <summary>
        /// comstructeur
        /// </summary>
        public ListePointageViewModel()
        {
            // Commandes
            AddPointageCommand = new Command(AddPointage);
            LongPressCommand = new Command<PointageModel>(LongPress);
            EditPointageCommand = new Command<PointageModel>(OpenPointage);
            RefreshCommand = new Command(async () => LoadData(true));

            // Two sheets are kept. The read-only one offers only consultation; the other offers
            // modification and, with the right, deletion. Both use a bottom sheet everywhere
            // except Android.
            _actionSheetConfigReadOnly = new ActionSheetConfig()
            {
                Title = Trad.pointage.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar()),
            };

            _actionSheetConfig = new ActionSheetConfig()
            {
                Title = Trad.pointage.UpperFirstChar(),
                UseBottomSheet = Device.RuntimePlatform != Device.Android,
                Cancel = new ActionSheetOption(Trad.annuler.UpperFirstChar()),
            };
        }
        #endregion

        #region [ Methods ]

        /// <summary>
        /// Points both factories at the intervention so later loads and forms work on it. A null
        /// intervention leaves the factories unchanged but clears Intervention, which makes
        /// LoadData return at once. The base task is returned unawaited.
        /// </summary>
        public virtual Task Init(Intervention intervention = null)
        {
            Task t = base.Init();
            if (intervention != null)
            {
                InterventionFactory.Factory.Persistent = intervention;
                ReleveCompteurFactory.Factory.Persistent = intervention;
            }

            Intervention = intervention;

            // The options are filled on a worker thread without awaiting, so they may still be
            // missing for a moment after Init returns.
            LoadAcrDialogs();
            return t;
        }

        /// <summary>
        /// Ajoute un pointage
        /// </summary>
        private async void AddPointage()
        {
            // Builds the new-entry form on a worker thread; the page push is sent to the main
            // thread because navigation is a UI operation.
            await Task.Run(() =>
            {
                IsLoading = true;
                FormPointageViewModel viewModel = new FormPointageViewModel();
                viewModel.Create(Intervention);

                FormPointageView page = new FormPointageView
                {
                    BindingContext = viewModel
                };

                MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page));
                IsLoading = false;
            });
        }
        /// <summary>
        /// Stores the model first so the sheet's options act on it; read-only entries get the
        /// consult-only sheet.
        /// </summary>
        private void LongPress(PointageModel model)
        {
            _pointageSelectionne = model;

            if (model.ReadOnly)
            {
                UserDialogs.Instance.ActionSheet(_actionSheetConfigReadOnly);
            }
            else
            {
                UserDialogs.Instance.ActionSheet(_actionSheetConfig);
            }
        }
        /// <summary>
        /// Records the entry as selected, then opens the form on its persisted LigneDepense,
        /// pushing the page on the calling thread.
        /// </summary>
        private void OpenPointage(PointageModel model)
        {
            _pointageSelectionne = model;
            // vue de détail
            FormPointageViewModel viewModel = new FormPointageViewModel();
            viewModel.Init((LigneDepense)model.Persistent, false);
            FormPointageView page = new FormPointageView
            {
                BindingContext = viewModel
            };
            Navigation.PushAsync(page);
        }

        private async void LoadAcrDialogs()
        {
            await Task.Run(() =>
            {
                // Each option reads the field _pointageSelectionne when tapped, not when added, so
                // it acts on whichever entry is selected at that time.
                _actionSheetConfig.Add(StringExtensions.UpperFirstChar(Trad.modifier_pointage), () => OpenPointage(_pointageSelectionne));
                if (DroitManager.Authorized("pointage.supprimer", "intervention"))
                {
                    // On Android delete is added as an ordinary option; on other platforms it
                    // becomes the sheet's Destructive option.
                    if (Device.RuntimePlatform == Device.Android) _actionSheetConfig.Add(StringExtensions.UpperFirstChar(Trad.supprimer_pointage), () => SupprimerPointage(_pointageSelectionne));
                    else _actionSheetConfig.Destructive = new ActionSheetOption(StringExtensions.UpperFirstChar(Trad.supprimer_pointage), () => SupprimerPointage(_pointageSelectionne));
                }

                _actionSheetConfigReadOnly.Add(StringExtensions.UpperFirstChar(Trad.consulter_pointage), () => OpenPointage(_pointageSelectionne));
            });
        }

        private readonly ActionSheetConfig _actionSheetConfigReadOnly;
        private readonly ActionSheetConfig _actionSheetConfig;

        /// <summary>
        /// Returns at once without an intervention. Unless a refresh is requested, one is forced
        /// when a connection is possible and this intervention's entry sync trail has expired
        /// against the limit passed as 1440. After any refreshed load the trail is appended again.
        /// </summary>
        public async void LoadData(bool refresh = false)
        {
            if (Intervention == null)
                return;

            RightsManagement();

            if (!refresh && Intervention != null && EvrenixServices.CanConnect && SQLLocalManager.IsExpiredSyncTrail(1440, "Intervention", Intervention?.Id, ESyncTrailName.Pointages.ToString()))
            {
                refresh = true;
            }

            await Task.Run(() =>
            {
                // A refresh turns on the refreshing indicator and a plain load the loading
                // indicator; both are bound, so they are set on the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = !refresh;
                    IsRefreshing = refresh;
                });

                // The refresh flag is passed for two arguments of GetDataSource; PointagesData is
                // read afterwards as the loaded list.
                InterventionFactory.Factory.GetDataSource((() => InterventionFactory.Factory.LoadPointages()), refresh, refresh, false, true);

                if (Intervention != null & refresh) { SQLLocalManager.AppendSyncTrail("Intervention", Intervention.Id, ESyncTrailName.Pointages.ToString()); }

                List<ListePointageModel> lmi = new List<ListePointageModel>();
                List<ListPointageDataModel> listTemp = new List<ListPointageDataModel>();

                List<LigneDepense> pointages = InterventionFactory.Factory.PointagesData;
                dao.Personne user = DataManager.Offline.GetObject<dao.Personne>("Personne", EvrenixServices.Utilisateur);
                List<ModelItem> titres = new List<ModelItem>();

                foreach (LigneDepense p in pointages)
                {
                    // Without a deadline, dateButee is MinValue, which skips the late check below.
                    DateTime dateButee = p.ImputationIntervention?.DateButee ?? DateTime.MinValue;

                    // Done entries with a zero quantity are left out of the list.
                    if (p.QuantiteAchatVente == 0 && p.Realise) continue;

                    bool isReadOnly = InterventionFactory.Factory.IsReadonly(p);

                    // ShapeType shows "__:__" for an entry whose time of day is zero; SousStatut
                    // follows the factory's read-only verdict.
                    ListePointageModel ppm = new ListePointageModel(p)
                    {
                        Description = p.DureeAchatVente.DurationToString(),
                        SubTitle = DateToString(p?.DateAchatVente.Date),
                        ShapeType = (p?.DateAchatVente.TimeOfDay == TimeSpan.Zero) ? "__:__" : DateTimeToString(p.DateAchatVente, ModeDateString.Max),
                        Title = p?.ImputationPersonne?.NomComplet,
                        DateAchatVente = p?.DateAchatVente ?? DateTime.MinValue,
                        Statut = p?.EtatId,
                        SousStatut = isReadOnly ? "pointageValider" : "pointageNonValider",
                        State = p.Realise ? ListPointageState.DONE : ListPointageState.NONE,
                        ReadOnly = isReadOnly
                    };

                    // The first matching case wins, in this order: done or finished sub-line, SP50
                    // sub-line, SP60 sub-line, frozen, late, planned. For example, a deadline at
                    // day D 00:00 flags an entry on day D+1 but not one on D at 15:00, because a
                    // zero deadline time compares dates only. A deadline at D 12:00 also flags D
                    // at 15:00.
                    if (p.Realise || (p.SousLigneDepense != null && p.SousLigneDepense.StatutId == Statuts.Pointage.CodeSP70Termine))
                    {
                        ppm.CSSName = Trad.realise;
                        ppm.CouleurStatut = Colors.Statuts.BgPointageRealise.ToHex();
                    } else if(p.SousLigneDepense?.StatutId == Statuts.Pointage.CodeSP50EnTrajet)
                    {
                        ppm.CSSName = p.SousLigneDepense.Statut.Libelle;
                        ppm.CouleurStatut = Colors.Statuts.BgPointageAccepte.ToHex();
                    } else if (p.SousLigneDepense != null && p.SousLigneDepense.StatutId == Statuts.Pointage.CodeSP60SurSite)
                    {
                        ppm.CSSName = p.SousLigneDepense.Statut.Libelle;
                        ppm.CouleurStatut = Colors.Statuts.BgPointageAccepte.ToHex();
                    } else if (p.FigeeDate)
                    {
                        ppm.CSSName = Trad.fige.UpperFirstChar();
                        ppm.CouleurStatut = Colors.Statuts.BgPointageFige.ToHex();
                    }
                    else if (dateButee != DateTime.MinValue && (p.DateAchatVente.Date > dateButee.Date || (dateButee.TimeOfDay != TimeSpan.Zero && p.DateAchatVente > dateButee)))
                    {
                        ppm.CSSName = Trad.en_retard;
                        ppm.CouleurStatut = Colors.Statuts.BgPointageEnRetard.ToHex();
                    }
                    else 
                    {
                        ppm.CSSName = Trad.planifie;
                        ppm.CouleurStatut = Colors.Statuts.BgPointagePlanifie.ToHex();
                    }

                    lmi.Add(ppm);
                }

                // Entries are grouped by person name (Title). A group keyed by the empty string
                // gets no heading and is left out of DataSource, though its entries still get
                // first and last flags. A null name is kept with a null heading.
                IEnumerable<IGrouping<string, ListePointageModel>> collection = lmi.GroupBy(x => x.Title);

                foreach (var sp in collection)
                {
                    if (sp.Key != "")
                    {
                        ListPointageDataModel ltemp = new ListPointageDataModel() { Heading = sp.Key };
                        ltemp.AddRange(sp.ToList());
                        listTemp.Add(ltemp);
                    }
                    // IsFirst and IsLast drive the corner and margin properties of
                    // ListePointageModel; a single-entry group sets both on the same entry.
                    if (sp.ToList().Count > 0)
                    {
                        sp.FirstOrDefault().IsFirst = true;
                        sp.LastOrDefault().IsLast = true;
                    }
                }

                // The whole collection is swapped in one assignment on the main thread, and both
                // indicators are cleared with it.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    DataSource = new ObservableCollectionFast<ListPointageDataModel>(listTemp);
                    IsLoading = false;
                    IsRefreshing = false;
                });

            });
        }

        /// <summary>
        /// After confirmation, deletes by the entry's Id through a new form view model, then
        /// reloads without asking for a refresh; an expired trail can still force one.
        /// </summary>
        private void SupprimerPointage(PointageModel model)
        {
            Dialog.ShowQuestion(Trad.supprimer_pointage.UpperFirstChar(), Trad.confirm_supprimer_pointage.UpperFirstChar(), () =>
            {
                FormPointageViewModel viewModel = new FormPointageViewModel();
                viewModel.Delete(model.Pointage.Id);
                LoadData();
            }, no: Trad.non, yes: Trad.oui);
        }

        /// <summary>
        /// The add button shows only when all three conditions hold: the "rapport.nouveau" right on
        /// interventions, the intervention's read-only state equal to NonInitialise, and the
        /// configuration flag. It is recomputed on each LoadData.
        /// </summary>
        public void RightsManagement()
        {
            ContextualMenuButtonVisible = DroitManager.Authorized("rapport.nouveau", "intervention")
                                          && InterventionFactory.Factory.IsReadOnly(InterventionFactory.Factory.Entity) == InterventionFactory.InterventionReadOnly.NonInitialise
                                          && ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.autoriserAjoutPointage");
        }

        private bool _ContextualMenuButtonVisible = false;

        public bool ContextualMenuButtonVisible { get => _ContextualMenuButtonVisible; set => SetProperty(ref _ContextualMenuButtonVisible, value); }

        #endregion
    }

    /// <summary>
    /// One person's group of entries; PersonnesModelItem returns the list itself so a view can bind
    /// to it as a property.
    /// </summary>
    public class ListPointageDataModel : List<PointageModel>
    {
        public string Heading { get; set; }
        public List<PointageModel> PersonnesModelItem => this;
    }

    public class ListePointageModel : PointageModel
    {
        public ListePointageModel()
        { }
        public ListePointageModel(LigneDepense pointage)
        : base(pointage) { }

        /// <summary>
        /// Rounds only a group's outer corners, with 10 on top for the first entry and 10 at the
        /// bottom for the last. A one-entry group is therefore rounded on all four corners and a
        /// middle entry on none.
        /// </summary>
        public CornerRadius CornerRadiusPointage
        {
            get
            {
                double bottomCornerRadius = 0;
                double topCornerRadius = 0;
                if(IsFirst) topCornerRadius = 10;
                if(IsLast) bottomCornerRadius = 10;
                return new CornerRadius(topCornerRadius, topCornerRadius, bottomCornerRadius, bottomCornerRadius);
            }
        }

        public CornerRadius CornerRadiusSeparatorLine
        {
            get
            {
                double bottomCornerRadius = 0;
                double topCornerRadius = 0;
                if (IsFirst) topCornerRadius = 2;
                if (IsLast) bottomCornerRadius = 2;
                return new CornerRadius(topCornerRadius, topCornerRadius, bottomCornerRadius, bottomCornerRadius);
            }
        }

        /// <summary>
        /// Sides stay at 10. A middle entry gets (10, 0, 10, 2) and a one-entry group (10, 2, 10,
        /// 10), leaving a wider gap after each group's last entry.
        /// </summary>
        public Thickness MarginPointage
        {
            get
            {
                double top = 0;
                double bottom = 2;
                if (IsFirst) top = 2;
                if (IsLast) bottom = 10;
                return new Thickness(10, top, 10, bottom);
            }
        }

        /// <summary>
        /// Same first/last pattern for the separator, inset 15 on the left and 5 on the right; a
        /// middle entry's separator has no vertical margin.
        /// </summary>
        public Thickness MarginSeparatorLine
        {
            get
            {
                double top = 0;
                double bottom = 0;
                if (IsFirst) top = 2;
                if (IsLast) bottom = 10;
                return new Thickness(15, top, 5, bottom);
            }
        }
    }
}
