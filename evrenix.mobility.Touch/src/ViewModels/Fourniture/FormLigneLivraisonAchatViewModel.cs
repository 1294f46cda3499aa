/*
 * Runs the form for receiving one purchase-order line (LigneLivraisonAchat) and linking it to a
 * LivraisonAchat header. Create or Init prepares the line and chooses its header. The user then
 * edits the quantity, ReferenceBL, the note and photos, and Submit saves everything. Submit first
 * attaches the line to the latest header used by the same order, or to one whose ReferenceBL
 * matches. Otherwise it asks before creating a header and runs again from the dialog callbacks.
 * Photos with no Persistent are new files uploaded on save, and removed stored photos are deleted
 * on save.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static data.Referentiel;
using static engine.Sync;
using service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using tools;

namespace evrenix.mobility.Touch.ViewModels.Fourniture
{
    using Personne = dao.Personne;
    using Intervention = dao.Intervention;
    public class FormLigneLivraisonAchatViewModel : LigneLivraisonAchatViewModel
    {
        #region Fields
        /// <summary>
        /// Ordered quantity of the order line; Add never raises the received quantity above it.
        /// </summary>
        private decimal _quantiteCommande = 0;
        private string _fournisseurLibelle;
        private string _ligneCommandeLibelle;
        private string _referenceBL;
        private string _noteBL;
        private bool _hasModification = false;
        private LivraisonAchat _currentBL;
        /// <summary>
        /// Photos shown on the form; an entry whose Persistent is null is a new file that Submit
        /// uploads, and the others come from stored documents read by LoadPicture.
        /// </summary>
        private ObservableCollection<MediaModelBL> _takenPicturesDataSource = new ObservableCollection<MediaModelBL>();
        /// <summary>
        /// Stored photos the user removed; their documents are deleted only after Entity.Save
        /// succeeds in Submit.
        /// </summary>
        private ObservableCollection<MediaModelBL> _deletePicturesDataSource = new ObservableCollection<MediaModelBL>();
        #endregion

        #region Properties

        public bool HasModification
        {
            get => _hasModification;
            set => SetProperty(ref _hasModification, value);
        }
        public string FournisseurLibelle
        {
            get => _fournisseurLibelle;
            set => SetProperty(ref _fournisseurLibelle, value);
        }
        public string LigneCommandeLibelle
        {
            get => _ligneCommandeLibelle;
            set => SetProperty(ref _ligneCommandeLibelle, value);
        }
        public decimal QuantiteCommande
        {
            get => _quantiteCommande;
            set => SetProperty(ref _quantiteCommande, value);
        }

        public string ReferenceBL {
            get => _referenceBL;
            set => SetProperty(ref _referenceBL, value);
        }
        public string NoteBL
        {
            get => _noteBL;
            set => SetProperty(ref _noteBL, value);
        }
        public ObservableCollection<MediaModelBL> TakenPicturesDataSource
        {
            get => _takenPicturesDataSource;
            set => SetProperty(ref _takenPicturesDataSource, value);
        }
        public ObservableCollection<MediaModelBL> DeletePicturesDataSource
        {
            get => _deletePicturesDataSource;
            set => SetProperty(ref _deletePicturesDataSource, value);
        }

        /// <summary>
        /// Headers of every delivery line of the same order, oldest line first, so one header can
        /// appear once per line; filled by Create and Submit and searched by reference in Submit.
        /// </summary>
        public List<LivraisonAchat> ListeMatchingBL { get; set; }
        public LivraisonAchat CurrentBL
        {
            get => _currentBL;
            set => SetProperty(ref _currentBL, value);
        }

        public ICommand ShowDialogAddPictureCommand { get; set; }
        public ICommand ShowDialogRemovePictureCommand { get; set; }
        public ICommand OpenPictureCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        #endregion

        #region Constructeur
        public FormLigneLivraisonAchatViewModel()
        {
            OpenPictureCommand = new Command<MediaModelBL>(OpenPicture);
            ShowDialogAddPictureCommand = new Command(ShowDialogAddPicture);
            ShowDialogRemovePictureCommand = new Command<MediaModelBL>(ShowDialogRemovePicture);
            // The task returned by Submit is discarded, so the command does not wait for the save
            // or its dialogs.
            SubmitCommand = new Command(async () => Submit());
        }

        #endregion

        #region Methode
        public virtual Task Init(LigneLivraisonAchat ligneLivraison, LivraisonAchat foundedBL, bool toCreate = false)
        {
            // The rest of Init reads Entity, so the line is handed to the base class first; the
            // base task is returned without being awaited.
            var ret = base.Init(ligneLivraison);
            BindToView();
            Title = Trad.reception.UpperFirstChar();
            // A found header is used only for a new line; an existing line keeps its own Entete,
            // which may be null.
            if (toCreate && foundedBL != null)
                CurrentBL = foundedBL;
            else
                CurrentBL = Entity.Entete;
            // With no header, the supplier label falls back to the supplier on the order's header,
            // then to an empty string.
            FournisseurLibelle = CurrentBL?.Fournisseur?.Libelle ?? Entity.LigneCommande?.Entete?.Fournisseur?.Libelle ?? "";
            LigneCommandeLibelle = Entity.LigneCommande?.Libelle ?? string.Empty;
            QuantiteCommande = Entity.LigneCommande?.QuantiteAchatVente ?? 0;
            ReferenceBL = CurrentBL?.ReferenceBL ?? "";
            NoteBL = CurrentBL?.Note ?? "";
            // Photos are attached to the header, so with no header there is nothing to load.
            if (CurrentBL != null)
                LoadPicture();
            // A new line starts as modified, so it counts as unsaved before any edit.
            HasModification = toCreate;

            return ret;
        }

        /// <summary>
        /// Builds an unsaved delivery line for ligneCmde and opens the form on it, pre-selecting
        /// the latest header already used by the same order.
        /// </summary>
        public void Create(LigneCommandeAchat ligneCmde, Intervention intervention)
        {
            LigneLivraisonAchat lligneLivraison = DomainObjectFactory.NewObject<LigneLivraisonAchat>();
            lligneLivraison.LigneCommande = ligneCmde;
            lligneLivraison.Commande = ligneCmde.Entete;
            lligneLivraison.ImputationIntervention = intervention;
            lligneLivraison.Libelle = ligneCmde.Libelle ;
            // Defaults to what remains to receive, e.g. 10 ordered and 4 already received gives 6.
            lligneLivraison.QuantiteAchatVente = ligneCmde.QuantiteAchatVente - ligneCmde.QuantiteReceptionnee;
            lligneLivraison.ImputationIntervention = ligneCmde.ImputationIntervention;
            lligneLivraison.ImputationPersonne = DataManager.Offline.GetObject<Personne>("Personne", EvrenixServices.Utilisateur);
            lligneLivraison.Statut = data.Referentiel.Statuts.LigneLivraisonAchat.ObjCreee;
            Filtre filtreLigne = new Filtre("LigneCommandeAchat");
            filtreLigne.AddFiltreAttribute("EnteteId", $"{ligneCmde.EnteteId}!");
            var listeIdLigneCommande = DataManager.Offline.GetObjects<LigneCommandeAchat>(filtreLigne).Select(x => x.Id);
            // Collects the delivery lines that belong to any line of the same order, sorts them by
            // creation date and keeps their headers.
            ListeMatchingBL = DataManager.Offline.GetObjects<LigneLivraisonAchat>("LigneLivraisonAchat")
                                    .Where(x => listeIdLigneCommande.Contains(x.LigneCommandeId))
                                    .OrderBy(x => x.DateCreation)
                                    .Select(x => x.Entete).ToList();
            // The header of the most recently created delivery line, or null when the order has no
            // delivery yet.
            var resultBL = ListeMatchingBL?.LastOrDefault();
            Init(lligneLivraison, resultBL, true);
        }
        /// <summary>
        /// Fills TakenPicturesDataSource from the documents of CurrentBL, keeping each document in
        /// Persistent so Submit neither uploads it again nor loses track of it for deletion.
        /// </summary>
        private void LoadPicture()
        {
            LivraisonAchatFactory.Factory.Persistent = CurrentBL as DomainObject;
            LivraisonAchatFactory.Factory.LoadDocuments();
            foreach (RelDocumentFichier docData in LivraisonAchatFactory.Factory.DocumentsData)
            {
                // A document not yet sent uses its local file name; a stored one uses "in_" plus
                // the file's unique id and the extension of its original name, both under the
                // update directory.
                var filePath = docData.ToCreate ? Path.Combine(AppManagerAccess.Manager.UpdateDirectory, docData.NomFichierLocal) : // Nouveau document
                                                    Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "in_" + docData.Fichier.GetUniqueId() + Path.GetExtension(docData.Fichier.Nom));
                if (!string.IsNullOrEmpty(filePath))
                {
                    MediaModelBL takenPictureModel = new MediaModelBL(filePath) { Persistent = docData };
                    TakenPicturesDataSource.Add(takenPictureModel);
                }
            }
        }

        /// <summary>
        /// Shows the loader while the photo picker runs; each picked path becomes a new photo with
        /// no Persistent, to be uploaded on submit.
        /// </summary>
        private async void PickPicture()
        {
            IsLoading = true;
            var file = await CameraService.PickPhoto(true, (filePath) =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    MediaModelBL takenPictureModel = new MediaModelBL(filePath);
                    TakenPicturesDataSource.Add(takenPictureModel);
                    HasModification = true;
                }
            });
            IsLoading = false;
        }

        /// <summary>
        /// Same flow as PickPicture, but captures a new photo with the camera.
        /// </summary>
        private async void TakePicture()
        {
            IsLoading = true;
            var file = await CameraService.TakePhoto("LigneLivraisonAchat", "", true, (filePath) =>
            {
                if (!string.IsNullOrEmpty(filePath))
                {
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        MediaModelBL takenPictureModel = new MediaModelBL(filePath);
                        TakenPicturesDataSource.Add(takenPictureModel);
                        HasModification = true;
                    }

                }
            });
            IsLoading = false;
        }
        private async void OpenPicture(MediaModelBL model)
        {
            await LauncherAppService.OpenFileAsync(model.Path, EApplicationContentType.Image);
        }
        /// <summary>
        /// A stored photo is queued for deletion and marks the form modified; a photo that was
        /// never saved is only dropped from the list.
        /// </summary>
        private void RemovePicture(MediaModelBL model)
        {
            if (model == null)
                return;

            if (model?.Persistent != null) { DeletePicturesDataSource.Add(model); HasModification = true; }
            TakenPicturesDataSource.Remove(model);
        }
        private async void ShowDialogAddPicture()
        {

            // The action sheet is configured off the UI thread, and only the call that shows it is
            // sent to the main thread.
            await Task.Run(() =>
            {
                var cfg = new Acr.UserDialogs.ActionSheetConfig();
                cfg.Cancel = new Acr.UserDialogs.ActionSheetOption(Trad.annuler.UpperFirstChar(), null);

                cfg.Add(Trad.prendre_une_photo.UpperFirstChar(), () =>
                {
                    TakePicture();
                });
                cfg.Add(Trad.phototheque.UpperFirstChar(), () =>
                {
                    PickPicture();
                });

                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.ActionSheet(cfg));
            });
        }

        /// <summary>
        /// Asks for confirmation before removing; answering no does nothing.
        /// </summary>
        private void ShowDialogRemovePicture(MediaModelBL model)
        {
            Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.ask_confirmer_suppression_image.UpperFirstChar(), () =>
            {
                RemovePicture(model);
            }, () =>
            {
            }, Trad.oui, Trad.non);
        }

        /// <summary>
        /// Saves the line and its header. It returns false when the form stays open, including when
        /// a dialog will call Submit again. withNewBL is true only on the call that follows the
        /// creation of a new header, so that header is not replaced by the latest one.
        /// </summary>
        private async Task<bool> Submit(bool withNewBL = false)
        {
            BindToEntity();
            // A received quantity of zero deletes the line instead of saving it and closes the
            // form.
            if (Entity.QuantiteAchatVente == 0)
            {
                Entity.Delete();
                Toast.Show(Toast.EBadge.BADGE_SUCCESS, Trad.reception_supprime.UpperFirstChar());
                Close();
                return true;
            }
            // ReferenceBL is required for every save other than the zero-quantity delete.
            if (string.IsNullOrEmpty(ReferenceBL))
            {
                Toast.Show(Toast.EBadge.BADGE_INFO, Trad.referenceBL_olibgatoire.UpperFirstChar());
                return false;
            }
            // Like Create, the line is moved to the header of the most recently created delivery
            // line of the same order, when there is one.
            if (!withNewBL)
            {
                Filtre filtreLigneCommande = new Filtre("LigneCommandeAchat");
                filtreLigneCommande.AddFiltreAttribute("EnteteId", $"{Entity.LigneCommande.EnteteId}!");
                var listeIdLigneCommande = DataManager.Offline.GetObjects<LigneCommandeAchat>(filtreLigneCommande).Select(x => x.Id);
                ListeMatchingBL = DataManager.Offline.GetObjects<LigneLivraisonAchat>("LigneLivraisonAchat")
                                        .Where(x => listeIdLigneCommande.Contains(x.LigneCommandeId))
                                        .OrderBy(x => x.DateCreation)
                                        .Select(x => x.Entete).ToList();
                var resultBL = ListeMatchingBL?.LastOrDefault();
                if (resultBL != null)
                {
                    Entity.Entete = resultBL;
                }
            }
            // No header exists for the order yet, so one is created from the form values.
            if (Entity?.Entete == null)
            {
                Entity.Entete = CreateBL();
            }
            else
            {
                if (Entity?.Entete != null && Entity.Entete.ReferenceBL != ReferenceBL)
                {
                    // The reference search runs only when the list holds more than one header;
                    // with a single entry it goes straight to the question.
                    var matchingRefBL = ListeMatchingBL != null && ListeMatchingBL.Count > 1 ? ListeMatchingBL.Find(x => x.ReferenceBL == ReferenceBL) : null;
                    if (matchingRefBL != null)
                    {
                        Entity.Entete = matchingRefBL;
                    }
                    else
                    {
                        // Yes creates a new header and submits with withNewBL so the new header is
                        // kept. No renames the current header to the typed reference and submits
                        // again, which then passes this check because the references match.
                        Dialog.ShowQuestion("", Trad.ask_confirm_creation_bl.UpperFirstChar(), () =>
                        {
                            Entity.Entete = CreateBL();
                            Entete = Entity.EnteteId;
                            Submit(true);
                        }
                        , () =>
                        {
                            Entity.Entete.ReferenceBL = ReferenceBL;
                            Entity.Entete.Save();
                            Submit();

                        }, Trad.oui, Trad.non);
                        // The dialog callbacks submit again once the user has decided.
                        return false;
                    }
                }
                // The typed note always overwrites the note on the header that was kept.
                Entity.Entete.Note = NoteBL;
                Entity.Entete.Save();
            }

            // Photos are handled only after the line saves, so a failed save leaves the stored
            // documents unchanged.
            if (Entity.Save())
            {
                LivraisonAchatFactory.Factory.Persistent = Entity.Entete;
                foreach (var model in TakenPicturesDataSource)
                {
                    // Only new photos are uploaded; photos loaded from the header already have a
                    // document.
                    if (model.Persistent == null) LivraisonAchatFactory.Factory.AjouterPhoto(Entity.Entete, model.Path, "");
                }

                foreach (var model in DeletePicturesDataSource)
                {
                    if (model.Persistent != null) model.Persistent.Delete();
                }

                // When CheckValidationBL shows its dialog, that dialog closes the form, so the
                // toast and Close here run only when no dialog was shown.
                bool isValidation = CheckValidationBL();

                if (!isValidation)
                {
                    Toast.Show(Toast.EBadge.BADGE_SUCCESS, Trad.reception_enregistre.UpperFirstChar());
                    Close();
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates and saves a header using the order's supplier, the typed reference and note, the
        /// current time and the line's ImputationPersonne; returns null when the save fails.
        /// </summary>
        private LivraisonAchat CreateBL()
        {
            LivraisonAchat resultBL = DomainObjectFactory.NewObject<LivraisonAchat>();
            resultBL.Fournisseur = Entity?.LigneCommande?.Entete?.Fournisseur;
            resultBL.ReferenceBL = ReferenceBL;
            resultBL.DateLivraison = DateTime.Now;
            resultBL.Receptionneur = Entity?.ImputationPersonne;
            resultBL.Note = NoteBL;
            if (resultBL.Save())
                return resultBL;
            return null;
        }
        /// <summary>
        /// Returns true only when it has shown the dialog that offers to finish the header; both
        /// answers then close the form.
        /// </summary>
        private bool CheckValidationBL()
        {
            // Without the customization flag tied to the validated LivraisonAchat status, the
            // offer is never made.
            if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation($"droit.statut.{data.Referentiel.Statuts.LivraisonAchat.CodeValidee}") == false)
                return false;

            InterventionFactory.Factory.LoadRessources();

            Filtre filtreLigneCommande = new Filtre("LigneCommandeAchat");
            filtreLigneCommande.AddFiltreAttribute("EnteteId", $"{Entity.CommandeId}!");
            List<LigneCommandeAchat> listeLigneCommande = DataManager.Offline.GetObjects<LigneCommandeAchat>(filtreLigneCommande);
            Filtre filtreLigneLivraison = new Filtre("LigneLivraisonAchat");
            filtreLigneCommande.AddFiltreAttribute("EnteteId", $"{Entity.CommandeId}!");
            var listLigneBL = DataManager.Offline.GetObjects<LigneLivraisonAchat>(filtreLigneLivraison);
            // Any order line with no delivery line pointing to it ends the check. An order with no
            // lines skips the loop and goes straight to the dialog.
            foreach (var ligneCmde in listeLigneCommande)
            {
                if (listLigneBL.Exists(x => x.LigneCommandeId == ligneCmde.GetUniqueId()) == false)
                    return false;
            }

            // Yes sets the header's SousStatut and saves it; No only confirms that the line was
            // saved. Both answers close the form.
            Dialog.ShowQuestion(Trad.avertissement.UpperFirstChar(), Trad.ask_confirmer_terminer_bl.UpperFirstChar(), () =>
            {
                Entity.Entete.SousStatut = new SousStatut("LIVATOUCHT");
                Entity.Entete.Save();
                Toast.Show(Toast.EBadge.BADGE_SUCCESS, Trad.confirm_bl_termine.UpperFirstChar());
                Close();
            }, () =>
            {
                Toast.Show(Toast.EBadge.BADGE_SUCCESS, Trad.reception_enregistre.UpperFirstChar());
                Close();
            }, Trad.oui, Trad.non);
            return true;
        }
        /// <summary>
        /// Removes the top page of the main page's navigation stack on the UI thread.
        /// </summary>
        private void Close()
        {
            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1]));
        }
        public void Add()
        {
            // Increments by one without passing the ordered quantity, e.g. with 5 ordered and 5
            // received, nothing changes.
            if (Entity != null && (QuantiteAchatVente + 1) <= QuantiteCommande)
            {
                QuantiteAchatVente += 1;
                HasModification = true;
            }
        }

        public void Remove()
        {
            // A quantity below 1, e.g. 0.5, is set to 0 instead of going negative; HasModification
            // is set in both branches.
            if (this != null && QuantiteAchatVente >= 1)
            {
                QuantiteAchatVente += -1;
                HasModification = true;
            }
            else
            {
                QuantiteAchatVente = 0;
                HasModification = true;
            }
        }
        #endregion
    }
    /// <summary>
    /// One photo on the form: its file path, an image source for display, and the stored document
    /// it came from, or null for a new photo.
    /// </summary>
    public class MediaModelBL
    {
        public string Path { get; set; }
        public ImageSource Source { get; set; }
        public RelDocumentFichier Persistent { get; set; }
        public MediaModelBL(string filePath)
        {
            // An empty path leaves Path and Source null.
            if (!string.IsNullOrEmpty(filePath))
            {
                Path = filePath;
                Source = ImageSource.FromFile(Path);
            }
        }
    }
}
