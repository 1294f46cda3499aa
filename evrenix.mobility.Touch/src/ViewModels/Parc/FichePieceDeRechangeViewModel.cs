/*
 * Backs the detail sheet of one ElementParc. Init reloads the element from the offline store,
 * hands it to the base view model, binds its values to the form, starts loading field
 * customisation and publishes the entity through ParcFactory.Factory. The commands then edit the
 * bound fields. Submit copies them back to the entity and saves it, and Cancel restores the note
 * and quantity from the entity. Refresh syncs the element in the background, then re-runs Init and
 * RefreshView with the stored copy. Entity and the optional FormComplementsViewModel are the state
 * that these paths share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Engine;
using core;
using dao;
using evrenix.mobility.Touch.ViewModels.Parc.FormPieceDeRechange;
using data;
using Xamarin.Forms;
using evrenix.mobility.Touch.Services;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Reflection;
using static data.Referentiel;

namespace evrenix.mobility.Touch.ViewModels.Parc
{
    using Article = dao.Article;
    public class FichePieceDeRechangeViewModel : ElementParcViewModel
    {
        Article _article;
        public Article Article
        {
            get => _article; 
            set => SetProperty(ref _article, value);
        }

        bool _isArticleVisible = false;
        public bool IsArticleVisible
        {
            get => _isArticleVisible;
            set => SetProperty(ref _isArticleVisible, value);
        }

        /// <summary>
        /// Stays null until CreateFormComplements runs, so the refresh paths check it before
        /// resetting or reloading the complements.
        /// </summary>
        public FormComplementPieceDeRechangeViewModel FormComplementsViewModel;

        int _criticiteIndex = -1;
        public int CriticiteIndex
        {
            get { return _criticiteIndex; }
            // Setting -1 clears the selection without touching Criticite. Any other index copies
            // that item's Tag, so index 2 stores the third item's code. The index must be within
            // CriticiteDataSource.
            set {
                SetProperty(ref _criticiteIndex, value);
                if (value > -1)
                    Criticite = CriticiteDataSource[value].Tag.ToString();
            }
        }

        List<ModelItem> _criticiteDataSource = new List<ModelItem>();
        public List<ModelItem> CriticiteDataSource
        {
            get { return _criticiteDataSource; }
            set { SetProperty(ref _criticiteDataSource, value); }
        }


        /// <summary>
        /// Cleared in the finally block of Refresh, whichever way that method leaves its try block.
        /// </summary>
        bool _refreshing = false;

        bool _hasModificationFormulaire = false;
        public bool HasModificationFormulaire 
        { 
            get => _hasModificationFormulaire; 
            set => SetProperty(ref _hasModificationFormulaire, value); 
        }

        public ICommand OpenArticleCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand RefreshCommand { get; set; }
        public ICommand IncrementQuantiteInstalleeCommand { get; set; }
        public ICommand DecrementQuantiteInstalleeCommand { get; set; }
        public ICommand CreateFormComplementsCommand { get; set; }
        public ICommand LoadCriticiteCommand { get; set; }

        public FichePieceDeRechangeViewModel()
        {

            OpenArticleCommand = new AsyncCommand(OpenArticle);
            SubmitCommand = new AsyncCommand(Submit);
            CancelCommand = new Command(Cancel);
            RefreshCommand = new Command(() =>
            {
                Refresh();
            });
            IncrementQuantiteInstalleeCommand = new Command(IncrementQuantiteInstallee);
            DecrementQuantiteInstalleeCommand = new Command(DecrementQuantiteInstallee);
            CreateFormComplementsCommand = new Command(CreateFormComplements);
            LoadCriticiteCommand = new Command(LoadCriticite);
        }

        /// <summary>
        /// Returns the base Init task so callers can await it, while the loading, binding and
        /// personalisation steps run right after that task starts. A null argument only runs the
        /// parameterless base Init.
        /// </summary>
        public virtual Task Init(ElementParc pieceDeRechange)
        { 
            if (pieceDeRechange != null)
            {
                IDataManager dm = DataManager.Offline;
                // The stored copy is fetched by unique id so the form works on the offline data,
                // not on the instance passed in.
                var persistant = dm.GetObject<ElementParc>(typeof(ElementParc).Name, pieceDeRechange.GetUniqueId());

                Task t = base.Init(persistant);

                this.Load(false);
                this.BindToView();
                LoadPersonnalisation();
                ParcFactory.Factory.Persistent = Entity;

                this.Article = Entity.Article;
                this.IsArticleVisible = (this.Article != null);

                                
                return t;
            }
            else
            {
                return base.Init();
            }
        }

        /// <summary>
        /// Builds the default-value dictionary on a worker thread, loads the personalisation for
        /// "ElementParc" from it, and then narrows the visibility of the model note.
        /// </summary>
        protected virtual async Task<bool> LoadPersonnalisation()
        {
            Personnalisation.ReadOnly = false;
            return await Task.Run(() =>
            {
                //reconstitution des valeurs par défaut
                Dictionary<string, string> dico = new Dictionary<string, string>();
                foreach (PropertyInfo prop in typeof(data.ModelElementParc).GetRuntimeProperties())
                {
                    string propName = prop.Name;

                    // Only properties whose lowercased name contains "quantite", "note" or
                    // "criticite" are kept.
                    if (!propName.ToLower().Contains("quantite") &&
                        !propName.ToLower().Contains("note") &&
                        !propName.ToLower().Contains("criticite"))
                        continue;

                    // A trailing "Id" is stripped, so "CriticiteId" becomes the key "Criticite".
                    // Without an Entity every value is an empty string.
                    if (propName.EndsWith("Id"))
                    {
                        propName = propName.Substring(0, propName.Length - 2);
                    }
                    dico[propName] = Entity == null ? "" : (prop.GetValue(Entity.Model)?.ToString() ?? "");
                }

                List<PersonnalisationModel> e = LoadPersonnalisation("ElementParc", dico);
                Personnalisation.Load(e);

                // The model note stays visible only when the personalisation allows it and
                // NoteModele has text.
                Personnalisation.NoteModele.Visible = Personnalisation.NoteModele.Visible && (!string.IsNullOrEmpty(NoteModele));

                return true;
            });
        }

        /// <summary>
        /// Each call replaces the complements view model with a new one initialised on the current
        /// Entity.
        /// </summary>
        private void CreateFormComplements()
        {
            FormComplementsViewModel = new FormComplementPieceDeRechangeViewModel();
            FormComplementsViewModel.Init(Entity);
        }

        /// <summary>
        /// Runs on a worker thread. It remembers the position of the item whose Id equals the
        /// current Criticite, and the index stays -1 when none matches. Both the list and the index
        /// are then assigned on the main thread, list first, because the index setter reads from
        /// the list.
        /// </summary>
        protected async void LoadCriticite()
        {

            await Task.Run(() =>
            {
                int index = -1;
                List<ModelItem> _listCriticitesModels = new List<ModelItem>();

                foreach (var criticite in engine.Sync.GetCodesLibelle(SCodeClasse.CL_CRITICITE))
                {
                    _listCriticitesModels.Add(new core.ModelItem()
                    {
                        SortKey = "",
                        Tag = criticite.Id,
                        Title = criticite.Libelle,
                        Id = criticite.GetUniqueId()
                    });

                    if (Criticite == criticite.Id)
                        index = _listCriticitesModels.Count - 1;
                }
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    CriticiteDataSource = _listCriticitesModels;
                    CriticiteIndex = index;
                });
            });
        }

        /// <summary>
        /// The view is created before the worker task, and the view model is bound inside that
        /// task. The page is pushed only when an Article exists; otherwise an error toast is shown
        /// and the result is false.
        /// </summary>
        async Task<bool> OpenArticle()
        {
            ViewForms.Article.FicheArticleView ficheArticle = new ViewForms.Article.FicheArticleView();
            bool result = await Task.Run(() => {
                if (this.Article != null)
                {
                    ViewModels.Article.FicheArticleViewModel ficheArticleViewModel = new ViewModels.Article.FicheArticleViewModel();
                    ficheArticleViewModel.Init(this.Article, null);
                    ficheArticle.BindingContext = ficheArticleViewModel;
                    return true;
                } else return false;
            });
            if (result)
            {
                Navigation.PushAsync(ficheArticle);
                return true;
            }
            else
            {
                Toast.Show(Toast.EBadge.Erreur, "A LOCALISER : Article null");
                return false;
            }
        }

        void IncrementQuantiteInstallee()
        {
            QuantiteInstallee++;
        }

        /// <summary>
        /// Keeps the quantity at zero or above: 1 becomes 0, 0 stays 0, and a negative value is
        /// reset to 0.
        /// </summary>
        void DecrementQuantiteInstallee()
        {
            if (this != null && this.QuantiteInstallee >= 1)
            {
                QuantiteInstallee--;
            }
            else
            {
                QuantiteInstallee = 0;
            }
        }

        /// <summary>
        /// Returns false when a refresh is already flagged, when no connection is available, or
        /// when an exception is thrown. If a sync is already running, it shows a toast and returns
        /// true.
        /// </summary>
        bool Refresh()
        {

            string newId = String.Empty;

            //cette variable permet d'éviter plusieurs rafraîchissement en même temps, à cause de plusieurs clics rapides
            //mais surtout, permet d'éviter des erreurs liées au NullReferenceException, accédant à des champs instanciés sur le QuickForm dans Personnalisation
            if (!_refreshing)
            {
                _refreshing = true;
                try
                {
                    if (!engine.Sync.Engine.Running)
                    {
                        if (!service.EvrenixServices.CanConnect)
                        {
                            return false;
                        }

                        // The first action runs in the background. When ParcFactory.Factory has no
                        // Entity it runs a full parc sync; otherwise it syncs that entity and
                        // records the returned id. The second action runs afterwards and uses that
                        // id.
                        core.AppManagerAccess.Manager.BackgroundWork(() =>
                        {
                            service.EvrenixServices.Execute(() =>
                            {
                                if (ParcFactory.Factory.Entity == null)
                                {
                                    //nous allons le sync complet de la parcelle ici
                                    engine.Sync.Engine.SyncParc();
                                }
                                else
                                {
                                    newId = engine.Sync.Engine.SyncElementParc(ParcFactory.Factory.Entity);
                                }
                            });

                        }, () =>
                        {
                            //Entité mise à jour
                            IDataManager dm = DataManager.Offline;
                            // Reloads the stored element and runs Init on it again. BindToView is
                            // then called explicitly, and complements are marked unloaded before
                            // RefreshView reloads them.
                            var persistant = dm.GetObject<ElementParc>(typeof(ElementParc).Name, newId);
                            this.Init(persistant);
                            //A faire explicitement, la classe est en version refresh
                            this.BindToView();

                            if (FormComplementsViewModel != null)
                            {
                                FormComplementsViewModel.IsComplementsLoaded = false;
                            }

                            RefreshView();
                        });

                        return true;
                    }
                    else
                    {
                        Acr.UserDialogs.UserDialogs.Instance.Toast(Cultures.Trad.maj_deja_encours.UpperFirstChar());
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    _refreshing = false;
                }

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// IsLoading is reset in the finally block whatever happens. The method returns false only
        /// when a mandatory field is missing. When Save returns false, no toast is shown and
        /// HasModificationFormulaire keeps its value, but the result is still true.
        /// </summary>
        protected virtual async Task<bool> Submit()
        {
            base.IsLoading = true;
            try
            {
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.Erreur, Cultures.Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }

                BindToEntity();
                if (Entity.Save())
                {
                    Toast.Show(Toast.EBadge.Info, Cultures.Trad.modifications_enregistrees.UpperFirstChar());
                    HasModificationFormulaire = false;
                };
            }
            finally
            {
                base.IsLoading = false;
            }

            return true;
        }

        /// <summary>
        /// Restores the note and installed quantity from the entity on the main thread and clears
        /// the modification flag. Other fields are left as they are.
        /// </summary>
        private void Cancel()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Note = Entity.Note;
                QuantiteInstallee = Entity.QuantiteInstallee;
                HasModificationFormulaire = false;
            });
            
        }
        /// <summary>
        /// Copies the article, note, model note and quantity from the entity on the main thread.
        /// When complements exist, it clears their loaded flag before executing their load command
        /// so that they are read again.
        /// </summary>
        private void RefreshView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Article = Entity.Article;
                IsArticleVisible = this.Article != null;
                Note = Entity.Note;
                NoteModele = Entity.NoteModele;
                QuantiteInstallee = Entity.QuantiteInstallee;
                if (FormComplementsViewModel != null)
                {
                    FormComplementsViewModel.IsComplementsLoaded = false;
                    FormComplementsViewModel.LoadComplementsCommand.Execute(null);
                }
            });
            
        }
    }
}
