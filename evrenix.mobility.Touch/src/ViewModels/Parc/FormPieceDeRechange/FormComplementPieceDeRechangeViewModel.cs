/*
 * Edits the complementary property values of a spare-part element and saves those that changed.
 * Init binds the part to the view and records it as the parc factory's persistent entity, so
 * LoadComplements, run through LoadComplementsCommand, reads the matching property definitions and
 * values. LoadComplements builds a sorted list with a header row before each category and
 * publishes it on the main thread. Submit checks required complements and saves modified ones,
 * while Cancel discards edits by forcing a reload. HasModificationComplements tracks unsaved
 * edits: it is set by "saveComplements" messages once MessageSubscribe has run and cleared after a
 * load, a submit or a cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using data;
using core;
using evrenix.mobility.Touch.ViewModels.Complements;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using evrenix.mobility.UIKit.Dialogs;
using static data.Referentiel;

namespace evrenix.mobility.Touch.ViewModels.Parc.FormPieceDeRechange {
    public class FormComplementPieceDeRechangeViewModel : ElementParcViewModel {

        /// <summary>
        /// True while complement edits are unsaved.
        /// </summary>
        public bool HasModificationComplements {
            get { return _hasModificationComplements; }
            set {
                SetProperty(ref _hasModificationComplements, value);
            }
        }

        /// <summary>
        /// Guards LoadComplements: once true, further loads return immediately until Cancel clears
        /// the backing field.
        /// </summary>
        public bool IsComplementsLoaded {
            get { return _isComplementsLoaded; }
            set => SetProperty(ref _isComplementsLoaded, value);
        }

        public bool IsComplementsLoading {
            get { return _isComplementsLoading; }
            set => SetProperty(ref _isComplementsLoading, value);
        }

        public ObservableCollectionFast<FormComplementsViewModel> ComplementsDataSource {
            get {
                return _complementsDataSource;
            }
            set {
                SetProperty(ref _complementsDataSource, value);
            }
        }
        
        public System.Windows.Input.ICommand SubmitCommand { get; set; }
        public System.Windows.Input.ICommand CancelCommand { get; set; }

        public System.Windows.Input.ICommand LoadComplementsCommand { get; set; }
        private bool _hasModificationComplements = false;
        private bool _isComplementsLoaded = false;
        private bool _isComplementsLoading = false;
        private ObservableCollectionFast<FormComplementsViewModel> _complementsDataSource = new ObservableCollectionFast<FormComplementsViewModel>();
        public FormComplementPieceDeRechangeViewModel() {

            SubmitCommand = new Command(Submit);
            CancelCommand = new Command(Cancel);
            LoadComplementsCommand = new AsyncCommand(() => LoadComplements());
        }

        /// <summary>
        /// Reloads the element with Load(false) and binds it to the view after the base
        /// initialisation; the persistent entity is replaced only when its id differs, so reopening
        /// the same part keeps the complements already held.
        /// </summary>
        public virtual Task Init(ElementParc pieceDeRechange) {
            Task task = base.Init(pieceDeRechange);
            // When launching the editing of the parc, we reload complements with the new parc
            Load(false);
            BindToView();

            // if persistent complements are not already those of the piece de rechange, assign them
            // otherwise we keep the old ones which saves loading from the database
            if (ParcFactory.Factory.PersistentId != Entity.Id) ParcFactory.Factory.Persistent = Entity;
            return task;
        }

        /// <summary>
        /// All the building happens on a background task; only the final assignments are sent to
        /// the main thread, which is where IsComplementsLoaded becomes true.
        /// </summary>
        protected virtual async Task LoadComplements() {
            if (IsComplementsLoaded) return;
            bool res = await Task.Run(() => {
                IsComplementsLoading = true;
                ParcFactory.Factory.LoadComplements();
                ParcFactory.Factory.GetDataSource(() => ParcFactory.Factory.LoadProprietes(), true, false, false, true);

                var complementsDataSource = new List<FormComplementsViewModel>();
                // Rows are sorted by category order, then category label, then the relation's own
                // order, then property label; missing categories sort as order 0 with an empty
                // label.
                var datasource = ParcFactory.Factory.ComplementsData
                                                    .OrderBy(r => r.Propriete?.CategoriePropriete?.NumeroOrdre ?? 0)
                                                    .ThenBy(r => r.Propriete?.CategoriePropriete?.Libelle ?? "")
                                                    .ThenBy(r => r.NumeroOrdre)
                                                    .ThenBy(r => r.Propriete?.Libelle);
                foreach (RelPropriete relPropriete in datasource) {
                    // Relations without a property or marked not visible get no row.
                    if (relPropriete?.Propriete == null) continue;
                    if (!relPropriete.Visible) continue;
                    // An existing value is matched by comparing its description to the relation's
                    // property; without a match the complement starts empty from the property
                    // definition.
                    ProprieteValeur existValue = (ProprieteValeur)ParcFactory.Factory.ProprietesData.Find(x => ((ProprieteValeur)x).Description == relPropriete.Propriete);
                    var newComplement = new FormComplementsViewModel();
                    if (existValue != null) {
                        newComplement.Init(existValue);
                    } else {
                        newComplement.Init(relPropriete.Propriete, null);
                    }
                    // Required and read-only come from the relation, overriding whatever Init set.
                    newComplement.Required = relPropriete.Obligatoire;
                    newComplement.ReadOnly = relPropriete.LectureSeule;
                    newComplement.BindToView();
                    newComplement.Owner = complementsDataSource;
                    complementsDataSource.Add(newComplement);
                }
                // GroupBy keeps groups in the order their first item appears, so the sorted order
                // carries through; for example categories A, A, B give a header A, two rows, a
                // header B, one row.
                var groupDatasource = complementsDataSource.GroupBy(a => a.DescriptionModel.Entity.CategoriePropriete?.Libelle ?? "");

                var newList = new List<FormComplementsViewModel>();
                foreach (var group in groupDatasource) {
                    newList.Add(new FormComplementsViewModel() { IsHeader = true, Header = group.Key });
                    newList.AddRange(group.ToList());
                }

                Device.BeginInvokeOnMainThread(() => {
                    ComplementsDataSource = new ObservableCollectionFast<FormComplementsViewModel>(newList);
                    IsComplementsLoaded = true;
                    IsComplementsLoading = false;
                    HasModificationComplements = false;
                });
                return true;
            });

        }

        /// <summary>
        /// Subscribe to messages from complements list
        /// - for modification
        /// </summary>
        public void MessageSubscribe() {
            // Any complement sending "saveComplements" marks the form as having unsaved edits; the
            // sender is not inspected.
            MessagingCenter.Subscribe<FormComplementsViewModel>(this, "saveComplements", (FormComplementsViewModel sender) => {
                HasModificationComplements = true;
            });
        }

        /// <summary>
        /// Unsubscribe to messages from complements list
        /// </summary>
        public void MessageUnsubscribe() {
            // Must pair with MessageSubscribe, since the subscription is keyed on this instance
            // and the message name.
            MessagingCenter.Unsubscribe<FormComplementsViewModel>(this, "saveComplements");
        }

        /// <summary>
        /// Check if required complements are not empty
        /// </summary>
        /// <param name="showToast"></param>
        /// <returns>true if ok</returns>
        public bool CheckMandatoryComplements(bool showToast = false) {
            // Each complement is bound to its entity before IsEmpty runs, so the check sees the
            // values currently in the view; the first empty required complement stops the loop.
            foreach (FormComplementsViewModel complement in ComplementsDataSource.ToList()) {
                if (complement.IsHeader) continue;
                complement.BindToEntity();

                // check if required
                if (complement.Required && complement.IsEmpty()) {
                    if (showToast) {
                        Toast.Show(Toast.EBadge.Error, Trad.erreur_validation_complements_message.UpperFirstChar());
                    }
                    return false;
                } 
            }
            return true;
        }

        /// <summary>
        /// Nothing is saved when a required complement is empty; otherwise each non-header
        /// complement is bound to Entity and its type, and only those with modified properties are
        /// saved.
        /// </summary>
        private void Submit() {
            // check compléments obligatoires pas remplis
            if(!CheckMandatoryComplements(true)) return;
            
            if (ComplementsDataSource != null) {
                foreach (FormComplementsViewModel complement in ComplementsDataSource.ToList()) {

                    if (complement.IsHeader) continue;

                    // Associer le complément (dao.ProprieteValeur) avec l'objet en cours de modification/création 
                    // on enregistre directement le nouveau compléments
                    complement.BindToEntity(Entity, null, Entity?.TypeElementParc, null);
                    if (complement.Entity != null) {
                        // pour les propriétés ObjId, seules celles au format CODELIBELLE| sont enregistrées
                        if (complement.Entity.Description?.TypeProprieteId ==  CodeLibelles.TypePropriete.ObjId.Id 
                            && complement.Entity.Description?.Format?.Contains("CODELIBELLE|") != true) continue;
                        if (complement.Entity.ModifiedProperty.Count > 0) complement.Entity.Save();
                    }
                }
                HasModificationComplements = false;
                Toast.Show(Toast.EBadge.Success, Trad.modifications_enregistrees.UpperFirstChar());
            }
        }

        /// <summary>
        /// The backing field is written directly so no setter runs, clearing the load guard, and
        /// the reload then replaces the list with the stored values, dropping unsaved edits.
        /// </summary>
        private async void Cancel() {
            _isComplementsLoaded = false;
            await LoadComplements();
            HasModificationComplements = false;
        }
    }
}
