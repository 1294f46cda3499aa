/*
 * Lists intervention requests for one filter, with text search and filtering by status. LoadData
 * resolves the filter from the offline recap categories, the park factory's request filter, or the
 * filter given to Init. LoadDemandeIntervention then fetches the requests on a worker thread,
 * synchronising first when asked or when HaveLocalData reports false, builds a display model for
 * each, and publishes them on the main thread. OfficialDataSource keeps the full list while
 * DIDataSource is the visible subset. Search rebuilds the visible subset from the full list using
 * the stored text and SelectedStatut, and LoadStatutDI rebuilds the status picker from the
 * statuses found in the visible subset. MediaModel pairs a file path with an image source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.DemandeIntervention;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;
using evrenix.mobility.Touch.ViewForms.Resources;
using core;
using data;
using dao;
using Acr.UserDialogs;
using service;
using tools;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.DemandeIntervention
{
    /// <summary>
    /// With a null or empty path, both Path and Source stay null.
    /// </summary>
    public class MediaModel
    {
        public string Path { get; set; }

        public ImageSource Source { get; set; }
        public MediaModel(string filePath)
        {
            if(!string.IsNullOrEmpty(filePath))
            {
                Path = filePath;
                Source = ImageSource.FromFile(Path);
            }
        }
    }

    public class ListeDemandeInterventionViewModel : ViewModelBase
    {
        /// <summary>
        /// Full list of built models; Search always filters from this one.
        /// </summary>
        private List<DemandeInterventionModel> _officialDataSource;
        /// <summary>
        /// Visible subset, replaced by each Search.
        /// </summary>
        private List<DemandeInterventionModel> _diDataSource;
        private bool _dataSourceEmpty = false;
        private ObservableCollectionFast<ModelItem> _listeStatutDI;
        private string _selectedStatut;
        private int _pickerStatutIndex;
        private bool _readOnly;

        /// <summary>
        /// Cancellation Token
        /// </summary>
        public System.Threading.CancellationToken CancellationToken { get; private set; }

        /// <summary>
        /// Search replaces this source after cancelling it; CancellationToken keeps the token taken
        /// from the first source in the constructor.
        /// </summary>
        System.Threading.CancellationTokenSource tokenSource = new System.Threading.CancellationTokenSource();

        /// <summary>
        /// Last search text, already lower-cased; a status change or a reload reapplies it.
        /// </summary>
        string searchParameter = "";

        /// <summary>
        /// Identifier of the filter
        /// </summary>
        public string FiltreId { get; private set; }

        /// <summary>
        /// FiltreDI instance
        /// </summary>
        public Filtre FiltreDI { get; private set; }

        /// <summary>
        /// Boolean to show data is empty or not
        /// </summary>
        public bool DataSourceEmpty
        {
            get => _dataSourceEmpty;
            set => SetProperty(ref _dataSourceEmpty, value);
        }

        /// <summary>
        /// Status list used to filter the requests
        /// </summary>
        public ObservableCollectionFast<ModelItem> ListeStatutDI { get { return _listeStatutDI;} 
            set 
            {
                SetProperty(ref _listeStatutDI, value);
            } 
        }

        /// <summary>
        /// Assigns the field directly without SetProperty and reruns Search with the stored text
        /// only when the value actually changes.
        /// </summary>
        public string SelectedStatut { get => _selectedStatut; 
            set
            {
                if (_selectedStatut != value)
                {
                    _selectedStatut = value;
                    Search(searchParameter);
                }
            }
        }

        public int PickerStatutIndex { get => _pickerStatutIndex; 
            set
            {
                SetProperty(ref _pickerStatutIndex, value);
            } 
        }

        public bool ReadOnly { get{ return _readOnly; } set { SetProperty(ref _readOnly, value); } }

        private string _pageSubName  = "";
        public string PageSubName { get => _pageSubName; set { SetProperty(ref _pageSubName, value); } }

        // Liste des demandes d'interventions
        public List<DemandeInterventionModel> OfficialDataSource { get => _officialDataSource; set { SetProperty(ref _officialDataSource, value); } }
        // Liste des demandes d'interventions
        public List<DemandeInterventionModel> DIDataSource { get => _diDataSource; set { SetProperty(ref _diDataSource, value); } }

        public ICommand SearchCommand { get; private set; }
        public ICommand OpenDemandeInterventionCommand { get; private set; }

        /// <summary>
        /// Once a non-empty search sets this, it stays true, so every later Search cancels the
        /// current token source and creates a new one.
        /// </summary>
        bool searchRunning = false;

        public ListeDemandeInterventionViewModel()
        {
            SearchCommand = new Command<string>(Search);
            CancellationToken = tokenSource.Token;
            OpenDemandeInterventionCommand = new Command<string>(OuvrirDemandeIntervention);
            // Refreshing the page reruns the whole filter resolution and load.
            RefreshPageCommand = new Command(LoadData);
        }

        /// <summary>
        /// Only stores settings; no data is loaded until LoadData runs. An empty page name falls
        /// back to the translated "demandes" title.
        /// </summary>
        public Task Init(string filtreId="", string pageName="", Filtre filtreDI=null, bool readOnly=false)
        {
            var task = base.Init();
            FiltreId = filtreId;
            FiltreDI = filtreDI;
            Title = string.IsNullOrEmpty(pageName) ? Trad.demandes.UpperFirstChar() : pageName;
            ReadOnly = readOnly;
            return task;
        }

        #region method

        /// <summary>
        /// Resolution order: a recap filter whose Id equals FiltreId, then the park factory's
        /// filter, then FiltreDI.
        /// </summary>
        public void LoadData()
        {
            Filtre filtre = null;
            if (!string.IsNullOrEmpty(FiltreId))
            {
                // Recap categories are loaded on first use.
                if (RecapitulatifFactory.Offline.CategoriesData == null)
                {
                    RecapitulatifFactory.Offline.LoadCategorie();
                }
                // Flattens the filters of every category and takes the first one whose Id equals
                // FiltreId.
                filtre = RecapitulatifFactory.Offline.CategoriesData.SelectMany(x => x.filtres).ToList().Find(x => x.Id == FiltreId);
            }
            //projet passé directemment !
            if (filtre == null)
            {
                // The park filter applies only when a park is persistent and that filter's unique
                // id equals FiltreId; its label is then replaced with the park's Libelle.
                if (ParcFactory.Factory.Persistent != null && ParcFactory.Factory.FiltreDemandeIntervention.GetUniqueId() == FiltreId)
                {
                    filtre = ParcFactory.Factory.FiltreDemandeIntervention;
                    filtre.Libelle = ((ElementParc)ParcFactory.Factory.Persistent).Libelle;
                }
                else if (this.FiltreDI != null)
                {
                    filtre = this.FiltreDI;
                    filtre.Libelle = this.FiltreDI.Libelle;
                }
            }

            // FiltreId is normalised to the resolved filter's unique id, or to empty when nothing
            // was resolved; the persistent request is cleared before loading.
            DemandeInterventionFactory.Factory.Persistent = null;
            FiltreId = filtre == null ? string.Empty : filtre.GetUniqueId();
            PageSubName = filtre == null ? string.Empty : filtre.Libelle;
            LoadDemandeIntervention(filtre);
        }

        /// <summary>
        /// Runs on a worker thread on the filter LoadData resolved; bound collections are set only
        /// through the main-thread dispatch below.
        /// </summary>
        private async void LoadDemandeIntervention(Filtre filtre, bool actualiser=false)
        {
            await Task.Run(() =>
            {
                ShowLoader();  
                // LoadData has already tried the park filter and emptied FiltreId when nothing
                // matched, so this finds none either; with no filter, filtre.Id below throws.
                //projet passé directemment !
                if (filtre == null)
                {
                    if (ParcFactory.Factory.Persistent != null && ParcFactory.Factory.FiltreDemandeIntervention.GetUniqueId() == FiltreId)
                    {
                        filtre = ParcFactory.Factory.FiltreDemandeIntervention;
                    }
                }

                // Example: a call with actualiser false on a filter where HaveLocalData(filtre, 5)
                // is false becomes a refresh, so the filter is synchronised before the local read.
                actualiser = actualiser || !DomainObjectFactory.HaveLocalData(filtre, 5);
                var list = GetDataSource(filtre.Id, actualiser, () =>
                {
                    try
                    {
                        if (actualiser)
                        {
                            // Synchronises only the requests, without their associated data.
                            SyncFiltre(filtre, false);
                        }
                        return DataManager.Offline.GetObjects<DomainObject>(filtre);
                    }
                    catch (Exception ex)
                    {
                        //erreur aussi dans le cas d'authorisation
                        Diagnostic.Log(Diagnostic.ELevelLog.Error, "LoadDemandeIntervention", ex.Message, ex, true);
                        // Any failure during the sync or the read yields an empty list, so the
                        // page shows no requests instead of raising.
                        return new List<DomainObject>() ;
                    }
                });
                // When GetDataSource returns null, the local store is read directly.
                if(list==null)
                {
                    list = DataManager.Offline.GetObjects<DomainObject>(filtre);
                }
                var temp = new List<DemandeInterventionModel>();
                // The foreach casts each DomainObject to dao.DemandeIntervention, so the filter
                // must yield only requests.
                foreach (dao.DemandeIntervention di in list)
                {
                   temp.Add(PrepareModel(di));
                }
                dao.DemandeInterventionFactory.Factory.Persistent = null;
                // Bound properties are set on the main thread; Search then reapplies the stored
                // text and status to the fresh list.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    OfficialDataSource = temp;
                    DIDataSource = temp;
                    DataSourceEmpty = DIDataSource.Count <= 0;
                    LoadStatutDI();
                    Search(searchParameter);
                });
                // Hiding the loader is also dispatched to the main thread, after the publish
                // above.
                ShowLoader(false);
            });
        }

        /// <summary>
        /// Get the datasource according to several refresh consideration and external surcharge
        /// </summary>
        /// <returns>list of object prepared</returns>
        public List<DomainObject> GetDataSource(string filtreId, bool actualiser, Func<List<DomainObject>> action)
        {
            List<DomainObject> list = null;
            try
            {
                if (actualiser)
                {
                    list = service.EvrenixServices.ExecuteAndResult(() =>
                    {
                        engine.Sync.Engine.RaiseSynchroEvent(-1, Trad.actualisation.UpperFirstChar());
                        return action.Invoke();
                    }, true);
                }
                else
                {
                    list = action.Invoke();
                }
            }
            finally
            {
                engine.Sync.Engine.RaiseSynchroEvent(-1, string.Empty, string.Empty, engine.SynchroEventArgs.EState.End);
            }
            return list;
        }

        /// <summary>
        /// Does nothing for a null filter; with no connection it only shows a toast saying the
        /// filter is not up to date.
        /// </summary>
        public void SyncFiltre(Filtre filtre, bool avecDonneesAssociees=true)
        {
            if (filtre != null)
            {
                if (!service.EvrenixServices.CanConnect)
                {
                    UserDialogs.Instance.Toast(Trad.connexion_impossible.UpperFirstChar() + " " + Trad.attention_filtre_non_ajour.UpperFirstChar());
                }
                else service.EvrenixServices.Execute(() => engine.Sync.Engine.SyncDemandesInterventions(filtre, true, avecDonneesAssociees), true);
            }
        }

        /// <summary>
        /// The background colour comes from the status's CouleurFond, or from the status default
        /// background colour when that is absent. The text is black on a transparent or white
        /// background and white on black; otherwise it uses the status's CouleurTexte, which
        /// defaults to white.
        /// </summary>
        DemandeInterventionModel PrepareModel(dao.DemandeIntervention demandeIntervention)
        {
            Color couleurStatut = BitmapTools.GetColor(demandeIntervention?.Statut?.CouleurFond, Colors.GetBackgroundStatut(demandeIntervention?.Statut).ToHex());
            string couleurTexteStatut = Colors.White.ToHex();
            if (couleurStatut.Equals(Color.Transparent) || couleurStatut.Equals(Colors.White))
            {
                couleurTexteStatut = Colors.Black.ToHex();
            }
            else if (couleurStatut.Equals(Colors.Black))
            {
                couleurTexteStatut = Colors.White.ToHex();
            }
            else couleurTexteStatut = BitmapTools.GetColor(demandeIntervention?.Statut?.CouleurTexte, Colors.White.ToHex()).ToHex();

            string client = "";
            if (demandeIntervention.Parc != null)
            {
                // Touch mode gives "<parc label> : Libelle (Appellation)". Otherwise the address
                // name and a newline come first when the address has a name, is not the user's
                // establishment and differs from the park's Libelle. Example: Libelle "Pump 3"
                // with Appellation "P3" gives "Pump 3 (P3)".
                if (IsTouchDI)
                {
                    client = string.Format("{0} : {1}", Trad.parc.UpperFirstChar(), demandeIntervention.Parc.Libelle);
                    if (!string.IsNullOrEmpty(demandeIntervention.Parc.Appellation))
                    {
                        client += " (" + demandeIntervention.Parc.Appellation + ")";
                    }
                } else
                {
                    if(demandeIntervention.Adresse != null && !string.IsNullOrEmpty(demandeIntervention.Adresse.Nom)
                        && engine.Sync.Engine.CurrentUser.Etablissement != demandeIntervention.Adresse && demandeIntervention.Adresse.Nom != demandeIntervention.Parc.Libelle)
                        client = demandeIntervention.Adresse.Nom + Environment.NewLine;
                    client +=(!string.IsNullOrEmpty(demandeIntervention.Parc.Appellation)) ? demandeIntervention.Parc.Libelle + " (" + demandeIntervention.Parc.Appellation + ")" : demandeIntervention.Parc.Libelle;
                }
                // Walks up Pere until an element with a Criticite is found or the top is reached.
                // The result is written onto the request's park, so a park without criticité shows
                // its nearest ancestor's.
                ElementParc root = demandeIntervention.Parc;
                while (root.Criticite == null && root.Pere != null)
                {
                    root = root.Pere;
                }
                demandeIntervention.Parc.Criticite = root.Criticite;
            }
            // Counts the document-file relations that match this request's type and unique id,
            // giving the attachment count.
            Filtre filtre = new Filtre("RelDocumentFichier");
            filtre.AddFiltreAttribute("Shapetype", null, "DemandeIntervention!");
            filtre.AddFiltreAttribute("Identifiant", null, demandeIntervention.GetUniqueId() + "!");

            var model = new DemandeInterventionModel() { Persistent = demandeIntervention, Client = client, IconeParc = ParcFactory.GetIconeParc(demandeIntervention.Parc) };
            // Requests flagged ToCreate or with a hyphen in their identifier show the
            // not-synchronised label; the others show the number prefix followed by their id.
            model.Tag = (demandeIntervention.ToCreate || demandeIntervention.GetUniqueId().Contains("-")) ? Trad.non_synchronise.UpperFirstChar() : Trad.num + demandeIntervention.GetUniqueId();
            model.NumberAttachments = DataManager.Offline.GetCount(filtre);
            model.CouleurStatut = couleurStatut.ToHex();
            model.CouleurPolice = couleurTexteStatut;
            // The date keeps the part before the first space of the culture's format. The time
            // keeps hours and minutes, so a TimeOfDay of 09:05:30 gives "09:05".
            model.DateCreation = demandeIntervention.DateCreation.Date.ToString().Split(' ')[0];
            model.HeureCreation = demandeIntervention.DateCreation.TimeOfDay.ToString().Split(':')[0] + ":" + demandeIntervention.DateCreation.TimeOfDay.ToString().Split(':')[1];

            return model;
        }
        
        /// <summary>
        /// Built from the visible subset, so the picker lists only statuses present in the current
        /// view, after a placeholder with an empty Id. When that subset is empty, the picker is
        /// left as it was.
        /// </summary>
        private void LoadStatutDI()
        {
            if (DIDataSource != null && DIDataSource.Count > 0)
            {
                List<string> res = DIDataSource.Select(x => x.DemandeIntervention?.StatutId).Distinct().ToList();
                List<ModelItem> list = new List<ModelItem>()
                {
                    new ModelItem()
                    {
                        Id="",
                        Title=Trad.valeur_selectionner.UpperFirstChar()
                    },
                };
                list.AddRange(DataManager.Offline.GetObjects<Statut>(engine.Filtres.GetStatutsFiltre(false))
                     .ToList().Where(x=>res.Contains(x.Id))
                     .Select(arg => new ModelItem(arg)).OrderBy(x=>x.Title));
                ListeStatutDI = new ObservableCollectionFast<ModelItem>(list);
                // With the placeholder and exactly one status, the picker shows the placeholder
                // when nothing is selected and the single status otherwise.
                if (list.Count == 2)
                {
                    PickerStatutIndex = string.IsNullOrEmpty(SelectedStatut) ? 0 : 1;
                }
            }
        }

        /// <summary>
        /// Does nothing in read-only mode. Touch mode opens the tag detail page and the standard
        /// mode opens the regular detail page; an unknown id shows the unknown-error toast.
        /// </summary>
        private void OuvrirDemandeIntervention(string demandeInterventionId)
        {
            if (!ReadOnly)
            {
                dao.DemandeIntervention demande = (dao.DemandeIntervention)DomainObjectFactory.GetObject("DemandeIntervention", demandeInterventionId);
                if (demande != null)
                {
                    if (IsTouchDI)
                    {
                        AbstractAppManager.Instance.PresentContentPage<FicheDemandeInterventionTagViewModel>(demande, false);
                    }
                    else
                    {
                        AbstractAppManager.Instance.PresentContentPage<FicheDemandeInterventionViewModel>(demande);
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(Cultures.Trad.erreur_inconnue);
                }
            }
        }

        /// <summary>
        /// Called from the worker thread, so IsLoading is always set through the main thread.
        /// </summary>
        private void ShowLoader(bool showLoader=true)
        {
            MainThread.BeginInvokeOnMainThread(() => IsLoading = showLoader);
        }

        /// <summary>
        /// The raw lower-cased text is matched against the id and, case-insensitively, against the
        /// appellation. The normalised text searchR is matched against the label, park label,
        /// description, full address and client line; the first match returns true.
        /// </summary>
        private bool SearchDemandeIntervention(DemandeInterventionModel model, string search, string searchR)
        {
            if (model == null) return false;
            if (model.DemandeIntervention == null) return false;
            if (model.DemandeIntervention.GetUniqueId().Contains(search)) return true;

            if (model.DemandeIntervention.Libelle.ToSearchString().Contains(searchR)) return true;

            if ((model.DemandeIntervention.Parc?.Libelle).ToSearchString().Contains(searchR)) return true;
            if (model.DemandeIntervention.DescriptifDemande.ToSearchString().Contains(searchR)) return true;
            if (model.DemandeIntervention.Parc?.Appellation?.ToUpper().Contains(search.ToUpper()) ?? false) return true;
            if ((model.DemandeIntervention.Adresse?.AdresseComplete).ToSearchString().Contains(searchR)) return true;
            if (model.Client.ToSearchString().Contains(searchR)) return true;
            return false;
        }

        /// <summary>
        /// Text is lower-cased and stored before filtering. There are three branches: text
        /// (optionally narrowed by status), status only, or everything, each ordered by Id
        /// descending. The parallel query is lazy and only runs at ToList on the main thread, where
        /// a cancellation by a newer search is caught.
        /// </summary>
        private void Search(string searchContent)
        {
            searchContent = searchContent.ToLowerInvariant();
            searchParameter = searchContent;
            IEnumerable<DemandeInterventionModel> query = new List<DemandeInterventionModel>();

            if (searchRunning)
            {
                tokenSource.Cancel();
                tokenSource = new System.Threading.CancellationTokenSource();
            }

            if (!String.IsNullOrEmpty(searchContent))
            {
                searchRunning = true;
                query = OfficialDataSource.AsParallel()
                                        .WithCancellation(tokenSource.Token)
                                        .Where(x => SearchDemandeIntervention(x, searchContent, searchContent.ToSearchString()))
                                        .OrderByDescending(x => x.Id);

                if (!string.IsNullOrEmpty(SelectedStatut))
                {
                    // Narrows the text matches to the selected status and keeps the same
                    // descending order.
                    query = query.AsParallel()
                                            .WithCancellation(tokenSource.Token)
                                            .Where(x => x.DemandeIntervention?.StatutId == SelectedStatut)
                                            .OrderByDescending(x => x.Id);
                }
            }
            else if (!string.IsNullOrEmpty(SelectedStatut))
            {
                query = OfficialDataSource.AsParallel()
                                        .WithCancellation(tokenSource.Token)
                                        .Where(x => x.DemandeIntervention?.StatutId == SelectedStatut)
                                        .OrderByDescending(x => x.Id);
            }
            else
            {
                query = OfficialDataSource.AsParallel()
                                        .WithCancellation(tokenSource.Token)
                                        .OrderByDescending(x => x.Id);
            }
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Materialising here runs the parallel query; the picker is then rebuilt from
                    // the new subset.
                    DIDataSource = new List<DemandeInterventionModel>(query.ToList());
                    DataSourceEmpty = DIDataSource.Count <= 0;
                    LoadStatutDI();
                }
                catch (OperationCanceledException)
                {
                    Console.WriteLine("Caught cancellation exception");
                }
            });
           
        }
        #endregion
    }
}
