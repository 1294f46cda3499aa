/*
 * Shows and edits the billing proposals for the intervention currently held by
 * InterventionFactory. LoadData refreshes that intervention from the server when online. It then
 * either reports the sales document already attached to the intervention or fills
 * ArticlesAFacturer from FacturationFactory. The generate, reset and save commands change the
 * proposals through FacturationFactory and then rebuild or extend that collection. AjouterCommand
 * opens article selection, and ArticleSelected turns the chosen article into a new proposal form
 * pushed on the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using core;

using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.Facturation;
using evrenix.mobility.Touch.ViewModels.Article;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;

using dao;

using data;
using static data.Referentiel;

using static engine.Sync;

using service;

using tools;

using Xamarin.Essentials;
using Xamarin.Forms;

using Page = Xamarin.Forms.Page;

namespace evrenix.mobility.Touch.ViewModels.Facturation
{
    using Intervention = dao.Intervention;
    public class ListeFacturationViewModel : ViewModelBase
    {
        /// <summary>
        /// Bound list of proposal models. LoadData clears and refills it, while GenerationListePP
        /// only appends to it.
        /// </summary>
        public ObservableCollectionFast<PropositionPreparationModel> ArticlesAFacturer { get; set; } = new ObservableCollectionFast<PropositionPreparationModel>();
        public string PageName { get; private set; }

        /// <summary>
        /// Starts true and is set to false by LoadData when the intervention has a sales document
        /// id. InfosDocumentVente then holds the message describing that document.
        /// </summary>
        bool _hasNoDocumentVente = true;
        string _infosDocumentVente = "";

        public bool HasNoDocumentVente
        {
            get
            {
                return _hasNoDocumentVente;
            }

            set
            {
                _hasNoDocumentVente = value;
                OnPropertyChanged(nameof(HasNoDocumentVente));
            }
        }
        public string InfosDocumentVente
        {
            get
            {
                return _infosDocumentVente;
            }

            set
            {
                _infosDocumentVente = value;
                OnPropertyChanged(nameof(InfosDocumentVente));
            }
        }

        public ListeFacturationViewModel()
        {
            ArticlesAFacturer = new ObservableCollectionFast<PropositionPreparationModel>();
            PageName = Trad.facturation;

            GenerateList = new Command(GenerationListePP);
            ResetList = new Command(ResetListePP);
            SaveList = new Command(SaveListePP);

            AjouterCommand = new Command(() =>
            {
                // Saves every pending proposal before leaving the list, so edits made here are
                // stored before the article picker opens. ArticleSelected is the callback that
                // receives the chosen article.
                FacturationFactory.Factory.SaveAllPropositionPreparation();
                AbstractAppManager.Instance.PresentContentPage<SelectionArticleViewModel>(
                    InterventionFactory.Factory?.Entity,
                    false,
                    "ArticleVendu",
                    new ViewModelBase.ActionCallBack(ArticleSelected),
                    false);
            });

            IncrementQuantityCommand = new Command<PropositionPreparationModel>(Add);
            DecrementQuantityCommand = new Command<PropositionPreparationModel>(Remove);
            LongPressCommand = new Command<PropositionPreparationModel>(LongPress);
        }

        public async Task LoadData()
        {
            await Task.Run(() =>
            {
                // Clear and AddRange are sent to the main thread because the collection is bound.
                MainThread.InvokeOnMainThreadAsync(() => ArticlesAFacturer.Clear()).Wait();

                // When online, the intervention is reloaded from the server, written to the
                // offline store and made the factory's current entity, so the checks below use its
                // latest sales document fields. Offline, the existing entity is used as it is.
                if (EvrenixServices.CanConnect && InterventionFactory.Factory?.Entity != null)
                {
                    var current = DataManager.Online.GetObject<Intervention>("Intervention", InterventionFactory.Factory.Entity.Id);

                    if (current != null)
                    {
                        DataManager.Offline.Append("Intervention", current);

                        InterventionFactory.Factory.Entity = current;
                    }
                }

                // An intervention that already has a sales document id shows that document's
                // message, and no proposals are loaded.
                if (!string.IsNullOrEmpty(InterventionFactory.Factory.Entity.IdVente))
                {
                    var message = string.Empty;

                    // Picks the label from the document kind; an unknown kind gets the generic
                    // sales document text.
                    switch (InterventionFactory.Factory.Entity.ShapetypeVente)
                    {
                        case "CommandeVente":
                            message = Trad.document_commande_present_num.UpperFirstChar();
                            break;
                        case "LivraisonVente":
                            message = Trad.document_bon_livraison_present_num.UpperFirstChar();
                            break;
                        case "Devis":
                            message = Trad.document_devis_present_num.UpperFirstChar();
                            break;
                        case "FactureVente":
                            message = Trad.document_facture_present_num.UpperFirstChar();
                            break;
                        default:
                            message = Trad.document_vente_present_num.UpperFirstChar();
                            break;
                    }

                    HasNoDocumentVente = false;
                    // Example: with IdVente "F123" this produces the chosen message followed by "
                    // : F123".
                    InfosDocumentVente = string.Format(message + " : {0}", InterventionFactory.Factory.Entity.IdVente);
                }
                else
                {
                    // Proposals are added only when LoadFacturation reports success; otherwise the
                    // collection stays empty after the clear above.
                    if (FacturationFactory.Factory.LoadFacturation())
                    {
                        var data = FacturationFactory.Factory.FacturationData.Select(pp => new PropositionPreparationModel((PropositionPreparation)pp));

                        MainThread.InvokeOnMainThreadAsync(() => ArticlesAFacturer.AddRange(data)).Wait();
                    }
                }
            });
        }

        public bool ArticleSelected(DomainObject o)
        {
            // If the offline lookup throws, this empty article is what reaches the form. The error
            // is logged and the flow continues.
            var article = DomainObjectFactory.NewObject<dao.Article>();

            try
            {
                article = DataManager.Offline.GetObject<dao.Article>(nameof(dao.Article), o.Id);
            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, "ArticleSelected", ex.Message, ex, true);
            }

            // The form is built off the calling thread and only the push runs on the main thread.
            // The callback returns true without waiting for the page.
            Task.Run(() =>
            {
                IsLoading = true;

                var pageViewModel = new FormFacturationViewModel();
                pageViewModel.Create(article);

                var page = new FormFacturationView { BindingContext = pageViewModel };

                IsLoading = false;

                MainThread.BeginInvokeOnMainThread(() => Navigation.PushAsync(page));
            });

            var isnext = true;

            return isnext;
        }

        public ICommand GenerateList { get; private set; }
        public ICommand AjouterCommand { get; private set; }
        public ICommand ResetList { get; private set; }
        public ICommand SaveList { get; private set; }
        public ICommand IncrementQuantityCommand { get; set; }
        public ICommand DecrementQuantityCommand { get; set; }
        public ICommand LongPressCommand { get; set; }

        /// <summary>
        /// Quantity changes go through the model's QuantiteToogle.
        /// </summary>
        public virtual void Add(PropositionPreparationModel ppModel)
        {
            if (ppModel != null)
            {
                ppModel.QuantiteToogle += 1;
            }
        }

        public virtual void Remove(PropositionPreparationModel ppModel)
        {
            // When Quantite is at least 1, QuantiteToogle is lowered by one, and the item is
            // marked not to be billed if Quantite then reads 0. Otherwise the toggle is reset to 0
            // and the item is marked not to be billed.
            if (ppModel != null && ppModel.Quantite >= 1)
            {
                ppModel.QuantiteToogle += -1;

                if (ppModel.Quantite == 0) NePasFacturer(ppModel);
            }
            else
            {
                ppModel.QuantiteToogle = 0;
                NePasFacturer(ppModel);
            }
        }

        public virtual void Facturer(PropositionPreparationModel ppModel)
        {
            if (ppModel != null) ppModel.IsAFacturer = true;
        }

        public virtual void NePasFacturer(PropositionPreparationModel ppModel)
        {
            if (ppModel != null) ppModel.IsAFacturer = false;
        }

        private async void GenerationListePP()
        {
            await Task.Run(() =>
            {
                IsLoading = true;

                // Online, the intervention is first synchronized with the server and reloaded by
                // its unique id, so generation works from up-to-date data. Offline, proposals are
                // generated from local data only.
                if (EvrenixServices.CanConnect)
                {
                    bool result = EvrenixServices.ExecuteAndResult(() =>
                    {
                    EvrenixServices.Execute(() => engine.Sync.Engine.SyncIntervention(InterventionFactory.Factory.Entity, false, true));

                    InterventionFactory.Factory.Entity = DomainObjectFactory
                        .GetObject<Intervention>(InterventionFactory.Factory.Entity.GetUniqueId());

                        return FacturationFactory.Factory.GeneratePropositionPreparation();
                    });
                }
                else
                {
                    FacturationFactory.Factory.GeneratePropositionPreparation();
                }

                IsLoading = false;
            });

            // Runs after the background work and appends the generated proposals to whatever the
            // collection already holds.
            var temp = FacturationFactory.Factory.FacturationData.Select(pp => new PropositionPreparationModel((PropositionPreparation)pp));

            ArticlesAFacturer.AddRange(temp);
        }

        private void ResetListePP()
        {
            // After confirmation every proposal is deleted, LoadData clears and reloads the
            // collection, and GenerateList then generates new proposals and appends them.
            Dialog.ShowQuestion(Trad.avertissement, Trad.ask_confirm_reset_list, async () =>
            {
                await Task.Run(() =>
                {
                    IsLoading = true;

                    FacturationFactory.Factory.DeleteAllPropositionPreparation();

                    IsLoading = false;
                });

                await LoadData();

                GenerateList.Execute(null);
            });
        }

        private void SaveListePP()
        {
            IsLoading = true;

            FacturationFactory.Factory.SaveAllPropositionPreparation();

            Toast.Show(Toast.EBadge.Success, Trad.enregistrement_effectue.UpperFirstChar());

            // LoadData is started without being awaited, so IsLoading is cleared while the reload
            // may still be running.
            LoadData();

            IsLoading = false;
        }

        private void LongPress(PropositionPreparationModel model)
        {
            // Only a proposal created by the session user can be deleted; any other long press
            // does nothing. After confirmation the stored object is deleted and the list is
            // reloaded.
            if (model?.Persistent != null && model.Persistent.UserCreationId == EvrenixServices.SessionUser.User)
            {
                Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.ask_confirm_suppression, () =>
                {
                    model.Persistent.Delete();
                    LoadData();
                });
            }
        }
    }
}
