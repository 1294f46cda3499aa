using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using evrenix.mobility.Touch.Core;
using evrenix.mobility.Touch.Network;
using evrenix.mobility.Touch.Services;
using System.Windows.Input;
using Xamarin.Forms;
using dao;
using data;
using evrenix.mobility.Touch.ViewModels.Scan;
using evrenix.mobility.UIKit.Dialogs;
using Acr.UserDialogs;
using evrenix.mobility.Touch.ViewForms.Releve;
using evrenix.mobility.Touch.ViewModels.Releve;
using evrenix.mobility.Touch.ViewForms.Achat.FormSortieStock;
using core;
using tools;
using Xamarin.Essentials;
using evrenix.mobility.Touch.ViewModels.Intervention;
using Microsoft.AppCenter.Crashes;
using evrenix.mobility.Touch.ViewModels.Achat;
using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    using Article = dao.Article;
    using CompteurMesure = dao.CompteurMesure;
    public abstract class ViewModelBase : PropertyNotifiable
    {
        private readonly NetworkHandler networkHandler;
        private readonly UserActivityHandler userActivityHandler;

        #region Common
        public bool FirstLoad { get; set; } = true;

        public INavigation Navigation
        {
            get
            {
                return Application.Current.MainPage.Navigation;
            }
        }

        private string title;

        private bool isLoading;

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                MainThread.BeginInvokeOnMainThread(() =>
                    {
                        SetProperty(ref isLoading, value);
                    }
                );
            }
        }

        private bool isBackgroundLoading;

        public bool IsBackgroundLoading
        {
            get { return isBackgroundLoading; }
            set
            {
                MainThread.BeginInvokeOnMainThread(() =>
                    {
                        SetProperty(ref isBackgroundLoading, value);
                    }
                );
            }
        }

        private string _syncEventMessage;
        public string SyncEventMessage
        {
            get { return _syncEventMessage; }
            set { SetProperty(ref _syncEventMessage, value); }
        }

        private bool isRefreshing;

        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                MainThread.BeginInvokeOnMainThread(() =>
                          {
                              SetProperty(ref isRefreshing, value);
                          }
                  );
            }
        }

        private bool backEnable;

        public bool IsDebug
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }

        public bool IsReleaseCandidate
        {
            get
            {
#if ReleaseCandidate
                return true;
#else
                return false;
#endif
            }
        }

        public bool IsTouchDI
        {
            get
            {
                return AppManagerAccess.Manager.ApplicationName == "EVRENIXTouchDI";
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.SetProperty(ref this.title, value);
            }
        }

        public virtual bool BackEnable
        {
            get
            {
                return backEnable;
            }
            set
            {
                SetProperty(ref backEnable, value);
            }
        }

        private bool _isScrollingUp = false;
        public bool IsScrollingUp
        {
            get { return _isScrollingUp; }
            set 
            { 
                SetProperty(ref _isScrollingUp, value);
                RaisePropertyChange(nameof(CanMenuBeVisible));
            }
        }
        
        private bool _isScrollingDown = false;
        public bool IsScrollingDown
        {
            get { return _isScrollingDown; }
            set 
            { 
                SetProperty(ref _isScrollingDown, value);
                RaisePropertyChange(nameof(CanMenuBeVisible));
            }
        }
        
        private bool _isAtTopScroll = true;
        public bool IsAtTopScroll
        {
            get { return _isAtTopScroll; }
            set { SetProperty(ref _isAtTopScroll, value); }
        }
        
        private UserActivityStatus _currentUserActivityStatus = UserActivityStatus.IsActive;
        public UserActivityStatus CurrentUserActivityStatus
        {
            get { return _currentUserActivityStatus; }
            set { SetProperty(ref _currentUserActivityStatus, value); }
        }
        
        public bool IsBackgroundSynchronizationPerforming
        {
            get
            {
                return engine.Sync.Engine.IsBackgroundSynchronizationPerforming;
            }
        }

        private bool _isMenuOpen = false;
        public bool IsMenuOpen
        {
            get { return _isMenuOpen; }
            set { SetProperty(ref _isMenuOpen, value); }
        }
        
        public bool CanMenuBeVisible
        {
            get
            {
                if (IsMenuOpen)
                {
                    return true;
                }
                
                if (IsScrollingDown)
                {
                    return false;
                }
                
                if (IsScrollingUp && !IsAtTopScroll)
                {
                    return true;
                }

                return CurrentUserActivityStatus == UserActivityStatus.IsActive;
            }
        }
        
        private NetworkStatus networkStatus;

        public NetworkStatus NetworkStatus
        {
            get
            {
                return networkStatus;
            }
            set
            {
                SetProperty(ref networkStatus, value);
            }
        }

        public IKeyboardService KeyboardService { get; private set; }

        public IUserActivityService UserActivityDetectionService { get; private set; }

        private static ILauncherAppService launcherAppService;

        public static ILauncherAppService LauncherAppService
        {
            get
            {
                if (launcherAppService == null)
                    launcherAppService = DependencyService.Get<ILauncherAppService>();
                return launcherAppService;
            }
        }

        private static INavigationService navigationService;

        protected static INavigationService NavigationService
        {
            get
            {
                if (navigationService == null)
                {
                    navigationService = DependencyService.Get<INavigationService>();
                }
                return navigationService;
            }
        }
        
        private static ICameraService cameraService;
        protected static ICameraService CameraService
        {
            get
            {
                if (cameraService == null)
                {
                    cameraService = new CameraService();
                }
                return cameraService;
            }
        }
        
        private static IGeolocationService geolocationService;
        protected static IGeolocationService GeolocationService
        {
            get
            {
                if (geolocationService == null)
                {
                    geolocationService = new GeolocationService();
                }
                return geolocationService;
            }
        }

        private static IMapService mapService;

        protected static IMapService MapService
        {
            get
            {
                if (mapService == null)
                    mapService = DependencyService.Get<IMapService>();
                return mapService;
            }
        }

        private static INFCService nfcService;

        protected static INFCService NFCService
        {
            get
            {
                if (nfcService == null)
                    nfcService = new NFCService();
                return nfcService;
            }
        }

        public ICommand RefreshPageCommand { get; set; }

        public ICommand BackCommand { get; set; }

        public ICommand HomeCommand { get; set; }

        public ICommand SecondButtonCommand { get; set; }

        protected ViewModelBase()
        {
            KeyboardService = DependencyService.Get<IKeyboardService>();

            BackCommand = new Command(Back);
            HomeCommand = new Command(Home);
            RefreshPageCommand = new Command(RefreshPage);

            networkHandler = new NetworkHandler((networkStatus) => NetworkStatus = networkStatus);

            userActivityHandler = new UserActivityHandler((status) =>
            {
                CurrentUserActivityStatus = status;
                RaisePropertyChange(nameof(CanMenuBeVisible));
            });
        }

        #endregion

        public virtual Task Init()
        {
            return Task.FromResult(true);
        }

        public virtual Task Load(bool reload = false)
        {
            this.FirstLoad = reload ? reload : false;
            return Task.FromResult(true);
        }

        protected Task ShowViewModel<TViewModel>(params object[] parameters) where TViewModel : ViewModelBase
        {
            return NavigationService.Navigate<TViewModel>(parameters);
        }

        protected Task ShowViewModelAndClearStack<TViewModel>(params object[] parameters) where TViewModel : ViewModelBase
        {
            return NavigationService.Navigate<TViewModel>(parameters, true, false);
        }

        protected virtual void Back()
        {
            AbstractAppManager.Instance.Back(true);
        }

        protected virtual void Home()
        {
            AbstractAppManager.Instance.NavigateToHome(true);
        }

        protected virtual void RefreshPage()
        {
        }

        #region Scanner

        /// <summary>
        /// Scanner appelé depuis la page courante
        /// </summary>
        public virtual void Scanner()
        {
            AbstractAppManager.Instance.Scanner(delegate (string content, string barcodeFormat)
            {
                AppManagerAccess.Manager.BackgroundWork(() =>
                {
                    System.Threading.Thread.Sleep(500);
                    OnScannerResult(content, barcodeFormat);
                });
            }, null);
        }


        /// <summary>
        /// Scanner appelé depuis une autre page
        /// </summary>
        /// <param name="contents"></param>
        public virtual void Receive(string contents, string format)
        {
            OnScannerResult(contents, format);
        }
        
        protected virtual async void OnScannerResult(string contents, string format)
        {
            var vm = App.CurrentPage?.BindingContext as ViewModelBase;

            if (vm != null)
            {
                vm.IsLoading = true;
            }

            try
            {
                if (format == "QR_CODE")
                {
                    if (contents.Contains("ShapeType"))
                    {
                        if (contents.Contains("Rejoindre"))
                        {
                            if (WorkflowIntervention.Instance.ActiviteCourante != null && WorkflowIntervention.Instance.ActiviteCourante.Pointage != null)
                            {
                                MainThread.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.erreur_activite_deja_encours.UpperFirstChar()));
                                return;
                            }

                            DomainObject o = null;

                            try
                            {
                                var itv = DomainObjectFactory.GetObject(contents);

                                o = DataManager.Offline.GetObject<DomainObject>("Intervention", itv.Id);

                                if (o == null)
                                {
                                    service.EvrenixServices.Execute(() => engine.Sync.Engine.SyncIntervention((dao.Intervention)itv), true, true);
                                }

                                o = DataManager.Offline.GetObject<DomainObject>("Intervention", itv.Id);

                                if (o == null)
                                {
                                    MainThread.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.erreur_itv_non_recuperee.UpperFirstChar()));
                                }
                            }
                            catch 
                            {
                                MainThread.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.erreur_recuperation_itv.UpperFirstChar()));
                                return;
                            }
                            
                            if (o != null)
                            {
                                InterventionUtils.Edit(o.Id, false);
                            }
                        }
                        else
                        {
                            DomainObject o = DomainObjectFactory.GetObject(contents);

                            if (o != null)
                            {
                                if (o.ShapeType == "ElementParc")
                                {
                                    var elementParc = ParcFactory.Factory.RechercheParc(o.Id);

                                    if (elementParc != null)
                                    {
                                        OnScannerElementParc(elementParc, null);
                                    }
                                    else
                                    {
                                        MainThread.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.erreur_parc_non_recupere.UpperFirstChar()));
                                    }
                                }
                                else if (o.ShapeType == "CompteurMesure")
                                {
                                    OnScannerCompteur(o);
                                }
                                else if (o.ShapeType == "Article")
                                {
                                    var article = StockFactory.Factory.RechercheArticle(o.Id);

                                    if (article != null)
                                        OnScannerArticle((Article)article, o);
                                    else
                                        Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.erreur_article_non_recupere.UpperFirstChar());
                                }
                                else if (o.ShapeType == "Ressource")
                                {
                                    var ressourceMaterielle = RessourceFactory.Factory.RechercheRessourceMaterielle(o.Id);

                                    if (ressourceMaterielle != null)
                                        OnScannerRessourceMaterielle(ressourceMaterielle, o);
                                    else
                                        evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.None, Trad.erreur_ressource_mat_non_recupere.UpperFirstChar(), 0);

                                }
                                else if (o.ShapeType == "ZoneAstreinte")
                                {
                                    var zoneAstreinte = ParcFactory.Factory.RechercheZoneAstreinte(o.Id);

                                    if (zoneAstreinte != null)
                                        OnScannerZoneAstreinte(zoneAstreinte, o, contents);
                                    else
                                        Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.erreur_zone_astreinte_non_recupere.UpperFirstChar());

                                }
                                else if (o.ShapeType == "Intervention")
                                {
                                    var intervention = InterventionFactory.Factory.RechercheIntervention(o.Id);

                                    if (intervention != null)
                                    {
                                        OnScannerIntervention(intervention, null);
                                    }
                                    else
                                    {
                                        MainThread.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.erreur_itv_non_recuperee.UpperFirstChar()));
                                    }
                                }
                                else
                                {
                                    tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Warn, "OnScannerResult", "Aucune action n'est possible sur l'entité " + o.ShapeType);
                                }
                            }
                            else
                            {
                                MainThread.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.entite_non_traitee_appli.UpperFirstChar() + " : " + contents));
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(contents))
                    {
                        Scanner2D(contents);
                        return;
                    }
                }
                else if ((format == "CODE_39" ||
                            format == "CODE_128" ||
                            format == "EAN_13") &&
                            !string.IsNullOrEmpty(contents))
                {
                    Scanner2D(contents);
                    return;
                }
            }
            catch (Exception e)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Fatal, "OnScannerResult", e.StackTrace, e);
            }
            finally
            {
                if (vm != null)
                {
                    vm.IsLoading = false;
                }
            }
        }



        protected virtual void OnScannerElementParc(ElementParc elementParc, DomainObject o)
        {
            dao.Intervention itv = o as dao.Intervention;

            if (itv == null && WorkflowIntervention.Instance.ActiviteCourante != null)
            {
                itv = WorkflowIntervention.Instance.ActiviteCourante.Intervention;
            }

            if (itv != null && elementParc != null)
            {
                InterventionFactory.Factory.Persistent = itv;

                if (itv.Parc?.Id == elementParc.Id)
                {
                    Dialog.ShowQuestion(Trad.attention, string.Format(Trad.ask_terminer_intervention, (itv.Libelle?.UpperFirstChar() ?? string.Empty) + " - " + itv.Id)
                    , () => AbstractAppManager.Instance.PresentContentPage<FicheInterventionViewModel>(itv, null, true)
                    , () => OuvrirParc(elementParc)
                    , Trad.oui, Trad.non);

                    return;
                }
                else
                {
                    if (InterventionFactory.Factory.SousInterventionsData != null && InterventionFactory.Factory.SousInterventionsData.Count > 0)
                    {
                        var coll = InterventionFactory.Factory.SousInterventionsData.Cast<dao.Intervention>().Where(arg => arg.Parc?.Id == elementParc.Id);

                        if (coll.Count() == 1)
                        {
                            itv = coll.First();

                            InterventionFactory.Factory.Persistent = itv;

                            Dialog.ShowQuestion(Trad.attention, string.Format(Trad.ask_terminer_intervention, (itv.Libelle?.UpperFirstChar() ?? string.Empty) + " - " + itv.Id)
                            , () => AbstractAppManager.Instance.PresentContentPage<FicheInterventionViewModel>(itv, null, true)
                            , () => OuvrirParc(elementParc)
                            , Trad.oui, Trad.non);

                            return;
                        }
                    }
                }
            }

            if (elementParc != null)
            {
                OuvrirParc(elementParc);
            }
        }

        protected virtual void OnScannerIntervention(dao.Intervention intervention, DomainObject o)
        {
            if (intervention != null)
            {
                OuvrirIntervention(intervention);
            }
        }

        protected virtual void OnScannerArticle(Article article, DomainObject o)
        {
            var lstDSM = RessourceFactory.Factory.RechercheITV_DSMEnCours(article);

            if (lstDSM.Count() >= 1)
            {
                Dialog.ShowQuestion(Trad.attention.UpperFirstChar(), Trad.warn_plusieurs_dsm_article_sur_itv.UpperFirstChar()
                    , () => { AjouterSortie(article); }
                    , () => { }
                , Trad.poursuivre.UpperFirstChar(), Trad.annuler.UpperFirstChar());
            }
            else
            {
                AjouterSortie(article);
            }
        }

        protected virtual void OnScannerRessourceMaterielle(Ressource ressource, DomainObject o)
        {
        }

        protected virtual void OnScannerCompteur(DomainObject cpt)
        {
            dao.Intervention intervention = null;

            if (WorkflowIntervention.Instance.ActiviteCourante != null)
                intervention = WorkflowIntervention.Instance.ActiviteCourante.Intervention;

            InterventionFactory.Factory.Persistent = intervention;

            if (InterventionFactory.Factory.Persistent != null)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Info, "OnScannerResult", "Recherche dans les relevés de l'intervention courante");
                InterventionFactory.Factory.LoadReleves();

                var histo = InterventionFactory.Factory.RelevesData.OfType<HistoriqueCompteurMesure>().FirstOrDefault(r => r.CompteurMesureCode == cpt.Id && r.ReleveFait == false);

                if (histo != null)
                {
                    FormReleveCompteurViewModel tIVM = new FormReleveCompteurViewModel();
                    tIVM.Init(histo);

                    FormReleveCompteurView releveView = new FormReleveCompteurView() { BindingContext = tIVM };

                    MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(releveView));

                    return;
                }
            }

            var compteur = ParcFactory.Factory.RechercheCompteurMesure(cpt.Id);

            if (compteur != null)
            {
                AjouterReleve(compteur);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.erreur_compteur_non_recupere.UpperFirstChar()));
            }
        }

        protected virtual void OnScannerZoneAstreinte(ZoneAstreinte zone, DomainObject o, string contents)
        {
        }

        protected void Scanner2D(string contents)
        {
            DomainObject o = DomainObjectFactory.GetObject(contents);

            var shapeId = o != null && !string.IsNullOrEmpty(o.Id) ? o.Id : contents;

            var article = StockFactory.Factory.RechercheArticle(shapeId, false) as Article;

            var element = ParcFactory.Factory.RechercheParc(shapeId, false);

            var compteur = ReleveCompteurFactory.Factory.RechercheCompteurMesure(shapeId, false);

            var itv = InterventionFactory.Factory.RechercheIntervention(shapeId, false);

            if (article != null && element != null)
            {
                SelectionElementScan(article, element);
            }
            else if (article != null)
            {
                OnScannerArticle(article, o);
            }
            else if (element != null)
            {
                OnScannerElementParc(element, null);
            }
            else if (compteur != null)
            {
                OnScannerCompteur(compteur);
            }
            else if (itv != null)
            {
                OnScannerIntervention(itv, null);
            }
            else
                MainThread.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.code_non_reconnu.UpperFirstChar()));
        }

        private void SelectionElementScan(DomainObject article, ElementParc equipement)
        {
            AbstractAppManager.Instance.PresentContentPage<SelectionScanViewModel>(Trad.selectionner,
                    new ActionCallBack(SelectScanItem), article, equipement);
        }

        private bool SelectScanItem(DomainObject o)
        {
            var vm = App.CurrentPage?.BindingContext as ViewModelBase;

            if (vm != null)
            {
                vm.IsLoading = true;
            }

            try
            {
                var p = o as ElementParc;

                if (p != null)
                {
                    OnScannerElementParc(p, null);
                }
                else
                {
                    var a = o as Article;

                    if (a != null)
                    {
                        OnScannerArticle(a, o);
                    }
                }
            }
            finally
            {
                if (vm != null)
                {
                    vm.IsLoading = false;
                }
            }

            return true;
        }

        #endregion

        public delegate bool ActionCallBack(DomainObject o);

        public delegate bool ActionCallBack<T>(T o);

        protected void OuvrirParc(ElementParc parc)
        {
            AbstractAppManager.Instance.PresentContentPage<ViewModels.Parc.FicheParcViewModel>(parc, false);
        }

        protected void OuvrirIntervention(dao.Intervention intervention)
        {
            AbstractAppManager.Instance.PresentContentPage<ViewModels.Intervention.FicheInterventionViewModel>(intervention, null, false);
        }

        protected virtual void AjouterSortie(DomainObject article, bool interventionLibre = true)
        {
            if (article is Article)
            {
                try
                {
                    FormSortieStockViewModel formSortieStockViewModel = new FormSortieStockViewModel();

                    var mustVisible = formSortieStockViewModel.Create(null, article as Article, string.Empty, !interventionLibre);

                    FormSortieStockView view = new FormSortieStockView() { BindingContext = formSortieStockViewModel };

                    if (mustVisible)
                        Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "Article", article.Id ?? "" },
                        { "ItvFactory", InterventionFactory.Factory?.Entity?.Id ?? "N/A" }                  
                    });

                    tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Fatal, "InterventionFactory/Create", e.Message, e);
                    throw e;
                }
            }
        }

        protected virtual void AjouterReleve(CompteurMesure compteur)
        {
            ((ReleveCompteurFactory.Factory)).Persistent = compteur;

            FormReleveCompteurViewModel tIVM = new FormReleveCompteurViewModel();

            tIVM.Create(compteur);

            FormReleveCompteurView releveView = new FormReleveCompteurView() { BindingContext = tIVM };

            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(releveView));
        }

        public virtual void NotifyStop()
        {
        }
        
        public virtual void NotifyStep(string message1 = "", string message2 = "")
        {
            this.SyncEventMessage = string.IsNullOrEmpty(message2) ? message1 : message1 + "\n" + message2;
        }

        /// <summary>
        /// Field rules of a form, read from the personalisation (keys in lower case): the key
        /// "shapeType.Field.attribute" (or "operation.Field.attribute" when an operation is given),
        /// attribute being visible, readonly, required, backcolor or forecolor, sets that attribute
        /// of the field. A value may name the form's values as ${Field}; a flag is "true", "false"
        /// or a test "left=right" / "left!=right" on them.
        /// </summary>
        protected List<PersonnalisationModel> LoadPersonnalisation(string shapeType, IDictionary<string, string> form, string operation = "")
        {
            List<PersonnalisationModel> personnalisation = new List<PersonnalisationModel>();
            string prefix = (string.IsNullOrEmpty(operation) ? shapeType : operation).ToLower() + ".";
            foreach (KeyValuePair<string, string> rule in ConfigurationManagerAccess.Manager.Personnalisations.Where(p => p.Key.ToLower().StartsWith(prefix)).ToList())
            {
                string[] parts = rule.Key.Substring(prefix.Length).Split('.');
                if (parts.Length != 2) continue;
                string field = form?.Keys.FirstOrDefault(k => k.ToLower() == parts[0].ToLower()) ?? parts[0];
                PersonnalisationModel model = GetPersonnalisationField(personnalisation, field);
                string value = rule.Value ?? string.Empty;
                if (form != null)
                    foreach (KeyValuePair<string, string> v in form)
                        value = value.Replace("${" + v.Key + "}", v.Value ?? string.Empty);
                switch (parts[1].ToLower())
                {
                    case "visible": model.Visible = TestPersonnalisation(value); break;
                    case "readonly": model.ReadOnly = TestPersonnalisation(value); break;
                    case "required": model.Required = TestPersonnalisation(value); break;
                    case "backcolor": model.BackColor = value; break;
                    case "forecolor": model.ForeColor = value; break;
                }
            }
            ProcessPersonnalisation(personnalisation, false, form);
            return personnalisation;
        }

        /// <summary>
        /// Applied to the rules LoadPersonnalisation read; a read-only model makes every field
        /// read-only. Forms override it to add their own locks.
        /// </summary>
        protected virtual void ProcessPersonnalisation(List<PersonnalisationModel> personnalisation, bool modelReadonly, IDictionary<string, string> form)
        {
            if (modelReadonly)
                personnalisation.ForEach(p => p.ReadOnly = true);
        }

        /// <summary>
        /// Gives the named fields the attributes the model sets (those left null stay as they are).
        /// </summary>
        protected void ProcessFields(List<PersonnalisationModel> personnalisation, PersonnalisationModel values, params string[] fields)
        {
            foreach (string field in fields)
            {
                PersonnalisationModel model = GetPersonnalisationField(personnalisation, field);
                if (values.Visible.HasValue) model.Visible = values.Visible;
                if (values.ReadOnly.HasValue) model.ReadOnly = values.ReadOnly;
                if (values.Required.HasValue) model.Required = values.Required;
                if (!string.IsNullOrEmpty(values.BackColor)) model.BackColor = values.BackColor;
                if (!string.IsNullOrEmpty(values.ForeColor)) model.ForeColor = values.ForeColor;
            }
        }

        private static PersonnalisationModel GetPersonnalisationField(List<PersonnalisationModel> personnalisation, string field)
        {
            PersonnalisationModel model = personnalisation.FirstOrDefault(p => string.Equals(p.Property, field, StringComparison.OrdinalIgnoreCase));
            if (model == null)
            {
                model = new PersonnalisationModel { Property = field };
                personnalisation.Add(model);
            }
            return model;
        }

        private static bool TestPersonnalisation(string value)
        {
            int i = value.IndexOf("!=", StringComparison.Ordinal);
            if (i >= 0) return value.Substring(0, i).Trim() != value.Substring(i + 2).Trim();
            i = value.IndexOf('=');
            if (i >= 0) return value.Substring(0, i).Trim() == value.Substring(i + 1).Trim();
            return value.Trim().ToLower() == "true";
        }
    }
}
