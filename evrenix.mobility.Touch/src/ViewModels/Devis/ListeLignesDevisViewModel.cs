/*
 * Shows the lines of one quote (devis) and lets the user refresh, delete or open them. Init stores
 * the quote and makes it the factory's persistent object. LoadData reads the quote's lines from
 * offline storage on a background task, builds one display model per line with parent and child
 * flags, icons and colours, orders each group's children after their parent, and then publishes
 * the list on the main thread. Refresh loads the lines and documents through the factory in online
 * mode and then calls LoadData. Delete removes a line, or a parent and its children, then
 * recomputes and saves the header amount. LoadData and Delete apply the same status rule to decide
 * whether lines may change.
 */
using data;
using dao;
using engine;
using service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using Xamarin.Essentials;
using Xamarin.Forms;
using tools;
using Microsoft.AppCenter.Analytics;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.UIKit;

namespace evrenix.mobility.Touch.ViewModels.Devis
{
    public partial class ListeLignesDevisViewModel : Common.ViewModelBase
    {
        /// <summary>
        /// The quote whose lines are listed. It is set by Init and read by LoadData, Refresh and
        /// Delete.
        /// </summary>
        private dao.Devis _devis = null;
        private ObservableCollection<LigneDevisModel> _dataSource = null;
        private bool _dataSourceIsEmpty = false;
        /// <summary>
        /// Row colours are assigned once in the static constructor. Kit is used for ouvrage groups,
        /// lot for other parent/child groups and default for standalone lines.
        /// </summary>
        private static readonly Color COLOR_KIT, COLOR_LOT, COLOR_DEFAULT;

        static ListeLignesDevisViewModel()
        {
            COLOR_KIT = ViewForms.Resources.Colors.Marine;
            COLOR_LOT = ViewForms.Resources.Colors.Ciel2;
            COLOR_DEFAULT = ViewForms.Resources.Colors.Azur1;
        }

        public dao.Devis Devis
        {
            get => _devis;
            set => SetProperty(ref _devis, value);
        }

        public ObservableCollection<LigneDevisModel> DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                SetProperty(ref _dataSource, value);
                // The flag is recomputed on every assignment, so a null collection and an empty
                // collection both count as empty. Removals inside the collection bypass this
                // setter, so Delete updates the flag itself.
                DataSourceEmpty = (value == null || value.Count == 0);
            }
        }

        public bool DataSourceEmpty
        {
            get => _dataSourceIsEmpty;
            set => SetProperty(ref _dataSourceIsEmpty, value);
        }

        public ICommand DeleteCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }
        public ICommand OpenLigneDevisCommand { get; private set; }

        /// <summary>
        /// Init replaces a null caller value with an empty string, so this is never null after
        /// Init.
        /// </summary>
        public string CallerShapetype { get; private set; } = string.Empty;

        public ListeLignesDevisViewModel()
        {
            RefreshCommand = new Command(Refresh);
            // Delete receives the display model, while opening a line receives the dao line
            // itself.
            DeleteCommand = new Command<LigneDevisModel>(Delete);
            OpenLigneDevisCommand = new Command<dao.LigneDevis>(OuvrirLigneDevis);
        }

        public virtual Task Init(dao.Devis devis, string callerShapetype = null)
        {
            Devis = devis;
            // Delete later calls LoadLignes on the factory, so the factory has to point at this
            // quote first. LoadData also calls Devis.GetUniqueId() without a null check, so Init
            // must run before LoadData.
            DevisFactory.Factory.Persistent = devis;
            CallerShapetype = callerShapetype ?? string.Empty;
            return base.Init();
        }

        public async void LoadData()
        {
            // IsLoading is cleared only in the main-thread callback at the end, after the new list
            // has been assigned.
            IsLoading = true;

            // The work runs off the UI thread. The currency label comes from the factory entity's
            // currency, falls back to the base currency, and ends as an empty string if neither
            // exists.
            await Task.Run(() =>
            {
                //--La devise du devis
                string deviseLibelle = DevisFactory.Factory.Entity?.Devise != null ? DevisFactory.Factory.Entity.Devise.Libelle : EvrenixUtils.GetDeviseDeBase()?.Libelle ?? string.Empty;

                //--La source de donnée
                Filtre filtre = new Filtre("LigneDevis");
                filtre.AddFiltreAttribute("Entete", Devis.GetUniqueId());

                // Lines are taken only from offline storage, ordered by NumeroOrdre.
                List<dao.LigneDevis> lignes = new List<dao.LigneDevis>(data.DataManager.Offline.GetObjects<dao.LigneDevis>(filtre).OrderBy(x => x.NumeroOrdre));

                List<LigneDevisModel> listeLigneModel = new List<LigneDevisModel>();

                bool devisImmutable = false;

                // Lines stay editable only when the quote is in the created status, or in the sent
                // status with the option allowing edits of sent quotes set to true. For example, a
                // sent quote with the option false gives read-only lines.
                if(this.Devis?.StatutId != data.Referentiel.Statuts.Devis.ObjCree.Id &&
                    !(this.Devis?.StatutId == data.Referentiel.Statuts.Devis.ObjEnvoye.Id && Convert.ToBoolean(core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.autoriserModifDevisEnvoye")))
                     )
                {
                    devisImmutable = true;
                }

                //--Pour obtenir la relation de Mere lots et Mere Kit vers les enfants
                List<string> idLotMere = new List<string>();

                // idLotMere collects each distinct parent id referenced by a child line. It is
                // used later to mark the first and last child of each group.
                foreach (dao.LigneDevis ligne in lignes)
                {
                    if (string.IsNullOrEmpty(ligne.MereId) == false && idLotMere.Contains(ligne.MereId) == false)
                        idLotMere.Add(ligne.MereId);

                    // The sort key glues level, order number and id as text, so a child sorts
                    // right after its parent: a child of a parent at level 1, order 3 gets "13"
                    // plus the parent id plus its own order. The list itself is sorted on these
                    // values, not on this text.
                    string sortKey = ligne.Mere != null ?
                                      $"{ligne.Mere.Niveau}{ligne.Mere.NumeroOrdre}{ligne.MereId}{ligne.NumeroOrdre}" :
                                      $"{ligne.Niveau}{ligne.NumeroOrdre}{ligne.Id}";

                    // IsMere scans every line for one whose MereId equals this line's id. Remise
                    // is multiplied by 100, so 0.15 is shown as 15. Statut also holds the currency
                    // label.
                    LigneDevisModel model = new LigneDevisModel()
                    {
                        MereId = ligne.MereId,
                        Tag = ligne.GetUniqueId(),
                        Title = ligne.Article?.Code ?? string.Empty,
                        Libelle = ligne.Article != null ? ligne.Article.Libelle : ligne.Libelle,
                        Description = string.Format("{0} {1} x {2} {3}",
                            ligne.QuantiteAchatVente.DecimalTostring(),
                            ligne.UniteAchatVente?.Code ?? string.Empty,
                            ligne.PrixUnitaire.DecimalTostring(),
                            deviseLibelle),
                        Montant = ligne.Montant,
                        Remise = ligne.Remise * 100,
                        Statut = deviseLibelle,
                        Persistent = ligne,
                        ReadOnly = devisImmutable,
                        SortKey = sortKey,
                        IsMere = lignes.Any(d => d.MereId == ligne.GetUniqueId()),
                        IsFille = string.IsNullOrEmpty(ligne.MereId) == false,
                        ImputationParcLibelle = ligne.ImputationParc?.LibelleAppellation ?? string.Empty,
                    };

                    string imputationParcIcone = ParcFactory.GetIconeParc(ligne.ImputationParc);
                    // A fixed address icon is used when the park element yields no icon.
                    model.ImputationParcIcone = string.IsNullOrEmpty(imputationParcIcone) ? "typeElementParc_ADRESSE.png" : imputationParcIcone;

                    // A child tests its parent's article type and a parent tests its own. An
                    // ouvrage type marks a kit and any other type marks a lot, so exactly one of
                    // IsLot and IsOuvrageKit is true for a group line and neither is true for a
                    // standalone line.
                    model.IsLot = model.IsFille ? ligne.Mere?.Article?.TypeArticle?.Code != Referentiel.CodeLibelles.TypeArticle.CodeOuvrage :
                                  model.IsMere ? (model.Persistent as dao.LigneDevis)?.Article?.TypeArticle?.Code != Referentiel.CodeLibelles.TypeArticle.CodeOuvrage : false;

                    model.IsOuvrageKit = model.IsFille ? ligne.Mere?.Article?.TypeArticle?.Code == Referentiel.CodeLibelles.TypeArticle.CodeOuvrage :
                                         model.IsMere ? (model.Persistent as dao.LigneDevis)?.Article?.TypeArticle?.Code == Referentiel.CodeLibelles.TypeArticle.CodeOuvrage : false;

                    // The kit image is checked after the lot image. Since the two flags exclude
                    // each other, at most one of these overrides applies.
                    string imageSource = "devis_bleu_old.png";

                    if (model.IsLot) imageSource = model.IsFille ? "devis_canard.png" : "lot_ligne_devis.png";
                    if (model.IsOuvrageKit) imageSource = model.IsFille ? "devis_marine.png" : "kit_ligne_devis.png";

                    model.ImageSource = FileImageExtension.Convert(imageSource);

                    // Group parents get a top margin and the last child gets a bottom margin,
                    // which visually frames each group.
                    if (model.IsMere && (model.IsLot || model.IsOuvrageKit))
                    {
                        model.Margin = new Thickness(0,10,0,0);
                    }

                    // The colour follows the same order as the image: default, then lot, then kit.
                    model.Color = COLOR_DEFAULT;
                    if (model.IsLot) model.Color = COLOR_LOT;
                    if (model.IsOuvrageKit) model.Color = COLOR_KIT;

                    listeLigneModel.Add(model);
                }

                // The list is re-sorted by the parent's level, order and id, then its own order, so
                // children follow their parent; the first/last marking below relies on this order.
                listeLigneModel = listeLigneModel
                    .OrderBy(x => ((dao.LigneDevis)x.Persistent).Mere?.Niveau ?? ((dao.LigneDevis)x.Persistent).Niveau)
                    .ThenBy(x => ((dao.LigneDevis)x.Persistent).Mere?.NumeroOrdre ?? ((dao.LigneDevis)x.Persistent).NumeroOrdre)
                    .ThenBy(x => ((dao.LigneDevis)x.Persistent).Mere != null ? ((dao.LigneDevis)x.Persistent).MereId : $"{((dao.LigneDevis)x.Persistent).Id}")
                    .ThenBy(x => x.IsFille)
                    .ThenBy(x => ((dao.LigneDevis)x.Persistent).NumeroOrdre)
                    .ToList();

                // Each id came from a child line that produced a model with IsFille set, so First
                // and Last find a match. A group with a single child gets both IsFirst and IsLast
                // on the same model.
                idLotMere.ForEach(id =>
                {
                    LigneDevisModel child = listeLigneModel.First(x => x.IsFille && x.MereId == id);

                    if (child != null)
                        if (child != null)
                            child.IsFirst = true;

                    LigneDevisModel last = listeLigneModel.Last(x => x.IsFille && x.MereId == id);

                    if (last != null)
                        if (last != null)
                        {
                            last.IsLast = true;
                            last.Margin = new Thickness(0, 0, 0, 10);
                        }
                });

                // Assigning DataSource goes through its setter on the UI thread, which also
                // refreshes DataSourceEmpty.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    DataSource = new ObservableCollection<LigneDevisModel>(listeLigneModel);
                    IsLoading = false;
                });
            });
        }

        private async void Refresh()
        {
            await Task.Run(() =>
            {
                // The refreshing indicator is set on the main thread because this code runs on a
                // background task.
                MainThread.BeginInvokeOnMainThread(() => IsRefreshing = true);

                if (this.Devis == null) return;

                EvrenixServices.Execute(() =>
                {
                    Filtre filtre = new Filtre("Devis");
                    filtre.AddFiltreAttribute("IdentifiantId", null, this.Devis.GetUniqueId());

                    DataManager.Offline.Append(filtre.ShapeType, DataManager.Offline.GetObject<dao.DomainObject>(filtre));

                    DevisFactory.Factory.Persistent = this.Devis;
                    // Online mode is on only while the lines and documents load. The finally block
                    // turns it off again even if a load throws.
                    DevisFactory.Factory.OnLine = true;

                    try
                    {
                        DevisFactory.Factory.LoadLignes();
                        DevisFactory.Factory.LoadDocuments();

                        engine.Sync.Engine.SyncDeleteHistoryTrace(false, false, null, new string[] { "LigneDevis" });
                    }
                    finally
                    {
                        DevisFactory.Factory.OnLine = false;
                    }
                }, true, true);

                // After the online load, LoadData rebuilds the display list from offline storage.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    LoadData();
                    IsRefreshing = false;
                });
            });
        }

        private void Delete(LigneDevisModel ligneDevisModel)
        {
            dao.LigneDevis ligneDevis = ligneDevisModel.Persistent as dao.LigneDevis;

            //--Si on supprime à partir d'un document qui n'a pas un statut "Crée" on alerte l'utilisateur qu'il n'est pas autorisé.
            if (this.Devis == null || 
                (this.Devis.StatutId != data.Referentiel.Statuts.Devis.ObjCree.Id &&
                !(this.Devis?.StatutId == data.Referentiel.Statuts.Devis.ObjEnvoye.Id && Convert.ToBoolean(core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.autoriserModifDevisEnvoye")))
                ))
            {
                Toast.Show(Toast.EBadge.Warning, Trad.warn_suppression_devis.UpperFirstChar(), 0);
                return;
            }

            if(ligneDevisModel.IsMere)
            {
                //--On récupère tous les fills
                List<LigneDevisModel> fills = DataSource.Where(l => l.Persistent != null && ((dao.LigneDevis)l.Persistent).MereId == ligneDevis.GetUniqueId()).ToList();

                foreach (LigneDevisModel fill in fills)
                {
                    dao.LigneDevis ligne = fill.Persistent as dao.LigneDevis;

                    DataSource.Remove(fill);

                    // Each line's park imputation code is removed before the line itself is
                    // deleted. An empty string is passed when the line has no code.
                    dao.DevisFactory.RemoveImputationCodeParc(ligne?.CodeImputationParc ?? string.Empty, default);

                    ligne.Delete();
                }

                // The parent is removed and deleted only after all of its children.
                DataSource.Remove(ligneDevisModel);

                dao.DevisFactory.RemoveImputationCodeParc(((dao.LigneDevis)ligneDevisModel.Persistent)?.CodeImputationParc ?? string.Empty, default);
                ligneDevis.Delete();
            }
            else
            {
                DataSource.Remove(ligneDevisModel);

                dao.DevisFactory.RemoveImputationCodeParc(((dao.LigneDevis)ligneDevisModel.Persistent)?.CodeImputationParc ?? string.Empty, default);
                ligneDevis.Delete();
            }

            // Remove acts on the collection without going through the DataSource setter, so
            // emptiness is refreshed here.
            DataSourceEmpty = DataSource.Count == 0;

            //--On sauvegarde l'entete pour enregistrer le nouveau montant
            if(ligneDevis.Entete != null)
            {
                // The lines are reloaded through the factory, which Init pointed at this quote.
                // Only lines without a parent are summed: top-level lines of 100 and 20 with
                // children of 60 and 40 give a header amount of 120.
                DevisFactory.Factory.LoadLignes();
                ligneDevis.Entete.Montant = DevisFactory.Factory.LignesData.Where(l => (l as dao.LigneDevis).Mere == null).Sum(l => (l as dao.LigneDevis).Montant);
                ligneDevis.Entete.Save();
            }
        }

        private async void OuvrirLigneDevis(dao.LigneDevis ligneDevis)
        {
            // Information lines open the info form with the line and false. Every other line type
            // gets a line form view model, which is initialised before its page is pushed.
            if(ligneDevis.TypeLigneId == data.Referentiel.CodeLibelles.TypeLigneDevis.ObjInfo.Id)
            {
                AbstractAppManager.Instance.PresentContentPage<FormDevis.FormLigneInfoViewModel>(new object[] { ligneDevis, false });
            }
            else
            {
                FormLigneDevis.FormLigneDevisViewModel vm = new FormLigneDevis.FormLigneDevisViewModel();
                await vm.Init(ligneDevis, false);
                ViewForms.Devis.FormLigneDevis.FormLigneDevisView view = new ViewForms.Devis.FormLigneDevis.FormLigneDevisView() { BindingContext = vm };

                // The page push is posted to the main thread, since this runs after an await.
                Device.BeginInvokeOnMainThread(() =>
                {
                    App.CurrentPage.Navigation.PushAsync(view);
                });
            }
        }

        /// <summary>
        /// A ModelItem list carrying a heading. Its LignesDevisModelItem property returns the list
        /// itself.
        /// </summary>
        public class LignesDevisListe : List<core.ModelItem>
        {
            public string Heading { get; set; }

            public List<core.ModelItem> LignesDevisModelItem { get => this; }
        }
    }
}
