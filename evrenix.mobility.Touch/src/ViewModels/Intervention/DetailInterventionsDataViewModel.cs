/*
 * Holds one row of the intervention detail list. Its DetailInterventionModel carries an
 * intervention, a task or a meter reading, and the Is* properties test which of these is set. The
 * status setters turn a ModelItem's ids back into Statut and SousStatut objects through
 * DomainObjectFactory, then raise notifications so the label and colours are read again. The
 * defect toggles and the status-change commands hand control to the parent
 * DetailInterventionsViewModel, which receives the intervention or marks this row as current. The
 * open commands start the task, reading or intervention forms. The IsFirstOfAdress and
 * IsLastOfAdress flags shape the rounded corners. The constructor stores only the parent, and
 * Model must be assigned before any command or the Statut, HasDefaut or IsParcVisible members are
 * used, because they dereference it without a check.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.Models;
using evrenix.mobility.Touch.ViewForms.Releve;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Releve;
using dao;
using static data.Referentiel;
using engine;
using static engine.Sync;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    /// <summary>
    /// Row view model for one intervention, task or meter reading in the detail list, delegating
    /// defect and status changes to the parent view model.
    /// </summary>
    public class DetailInterventionsDataViewModel : ViewModelBase
    {
        #region Accesseurs

        /// <summary>
        /// Parent list view model, set by the constructor; HasDefaut, HasDefautLeve and every
        /// command call it without a null check.
        /// </summary>
        public DetailInterventionsViewModel InstanceDetailInterventionsVM
        {
            get => _detailInterventionsVM;
            set => SetProperty(ref _detailInterventionsVM, value);
        }
        private DetailInterventionsViewModel _detailInterventionsVM;

        public DetailInterventionModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                // The defect flags are written to their fields directly so that loading a model
                // does not call the parent's Defaut/DefautLeve setters.
                SetProperty(ref _model, value);

                // When the new model has no intervention, both flags fall back to false, so a task
                // or reading row starts with no defect shown.
                _hasDefaut = Model.Intervention?.Reserve ?? false;
                _hasDefautLeve = Model.Intervention?.LeveeDeReserve ?? false;
            }
        }
        DetailInterventionModel _model;

        /// <summary>
        /// Builds a new ModelItem on every read and returns null when the row has no task or the
        /// task has no status.
        /// </summary>
        public ModelItem StatutTache
        {
            get
            {
                // Task label prefers the sub-status label; SousStatut is "" rather than null when
                // there is no sub-status.
                return Model?.Tache?.Statut != null ? new ModelItem()
                {
                    Title = Model.Tache.SousStatut?.Libelle ?? Model.Tache.Statut.Libelle,
                    Statut = Model.Tache.StatutId,
                    SousStatut = Model.Tache.SousStatut?.Id ?? ""
                } : null;
            }
            set
            {
                if (value != null)
                {
                    // The setter dereferences Model.Tache directly, so a non-null value may only
                    // be assigned on a row that has a task.
                    Model.Tache.Statut = (Statut)DomainObjectFactory.GetObject("Statut", value.Statut);
                    // An empty SousStatut ("") is not null, so it is still passed to the factory
                    // lookup.
                    Model.Tache.SousStatut = value.SousStatut != null ? (SousStatut)DomainObjectFactory.GetObject("SousStatut", value.SousStatut) : null;
                }

                // These notifications fire even for a null value, so assigning null leaves the
                // task unchanged but refreshes its label and colours.
                OnPropertyChanged(nameof(StatutTache));
                RaisePropertyChange(nameof(BackgroundColorTache));
                RaisePropertyChange(nameof(ForegroundColorTache));
            }
        }
        /// <summary>
        /// Carries the intervention's StatutId and sub-status id in the ModelItem, so the same item
        /// can be assigned back through the setter.
        /// </summary>
        public ModelItem StatutIntervention
        {
            get
            {
                // Intervention label joins status and sub-status, e.g. "Abandoned - No access".
                return Model?.Intervention?.Statut != null ? new ModelItem()
                {
                    Title = Model.Intervention.SousStatut != null ? Model.Intervention.Statut?.Libelle + " - " + Model.Intervention.SousStatut?.Libelle : Model.Intervention.Statut.Libelle,
                    Statut = Model.Intervention.StatutId,
                    SousStatut = Model.Intervention.SousStatut?.Id ?? ""
                } : null;
            }
            set
            {
                // A null value leaves the intervention unchanged, while the notifications below
                // still run.
                if (value != null)
                {
                    // Requires an intervention on the model; as with the task setter, an empty
                    // SousStatut id is still passed to the factory lookup.
                    Model.Intervention.Statut = (Statut)DomainObjectFactory.GetObject("Statut", value.Statut);
                    Model.Intervention.SousStatut = value.SousStatut != null ? (SousStatut)DomainObjectFactory.GetObject("SousStatut", value.SousStatut) : null;
                }

                OnPropertyChanged(nameof(StatutIntervention));
                // Assigning null does nothing to the value; these setters exist only to raise
                // change notifications so the colours are read again.
                BackgroundColorIntervention = null;
                ForegroundColorIntervention = null;
            }
        }
        /// <summary>
        /// Write-only: routes to the intervention status when an intervention is present, otherwise
        /// to the task status.
        /// </summary>
        public ModelItem Statut
        {
            set
            {
                // Model itself must be set; a reading row has no intervention, so its value goes
                // to StatutTache, whose setter then needs a task.
                if (Model.Intervention != null)
                {
                    StatutIntervention = value;
                }
                else
                {
                    StatutTache = value;
                }
            }
        }
        public string NumeroIntervention
        {
            // Same rule as the abandon screen title. A row with no intervention, an intervention
            // still to create, or one whose unique id contains '-' shows the not-synchronised
            // label. For example, a created intervention with Id "1234" shows Trad.num followed by
            // "1234".
            get { return Model?.Intervention?.ToCreate == false && Model?.Intervention.GetUniqueId().Contains("-") == false ? Trad.num + Model?.Intervention.Id : Trad.non_synchronise.UpperFirstChar(); }
        }
        /// <summary>
        /// The parent is notified first even when there is no intervention; the local flag changes
        /// only when an intervention exists.
        /// </summary>
        public bool HasDefaut
        {
            get => _hasDefaut;
            set
            {
                InstanceDetailInterventionsVM.Defaut(Model.Intervention, value);

                if (Model.Intervention != null) SetProperty(ref _hasDefaut, value);
            }
        }
        private bool _hasDefaut = false;

        public bool HasDefautLeve
        {
            get => _hasDefautLeve;
            set
            {
                InstanceDetailInterventionsVM.DefautLeve(Model.Intervention, value);

                if (Model.Intervention != null) SetProperty(ref _hasDefautLeve, value);
            }
        }
        private bool _hasDefautLeve = false;

        /// <summary>
        /// Defaults to an empty ElementParc, so IsParcVisible can read its Id before an address is
        /// assigned.
        /// </summary>
        public ElementParc ParcAdresse { get; set; } = new ElementParc();

        /// <summary>
        /// For a reading, the site is shown only when its element id is set and differs from the
        /// address's element; interventions always show it.
        /// </summary>
        public bool IsParcVisible
        {
            get
            {
                if (IsReleve)
                {
                    // The meter's element is checked before the intervention's park. For example,
                    // a meter on element "P1" under an address whose element is "P1" hides the
                    // site, and one on "P2" shows it.
                    if (Model.Releve.CompteurMesure != null && Model.Releve.CompteurMesure.ElementParc != null)
                    {
                        return !string.IsNullOrEmpty(Model.Releve.CompteurMesure.ElementParcId) && Model.Releve.CompteurMesure.ElementParcId != ParcAdresse.Id;
                    }
                    else if (Model.Releve.Intervention != null && Model.Releve.Intervention.Parc != null)
                    {
                        return !string.IsNullOrEmpty(Model.Releve.Intervention.ParcId) && Model.Releve.Intervention.ParcId != ParcAdresse.Id;
                    }
                }
                else if (IsIntervention)
                {
                    return true;
                }

                // Task rows, and readings with neither a meter element nor an intervention park,
                // reach this line and hide the site.
                return false;
            }
        }
        public bool TypeTacheVisible
        {
            get { return _typeTacheVisible; }
            set { SetProperty(ref _typeTacheVisible, value); }
        }
        private bool _typeTacheVisible = false;

        public bool ReadOnly
        {
            // Read-only when either this row or its model is flagged.
            get => _readOnly || (Model?.ReadOnly ?? false);
            // The setter raises no change notification, so a bound view picks up a new value only
            // when it reads ReadOnly again.
            set
            {
                _readOnly = value;
            }
        }
        private bool _readOnly = false;

        public string BackgroundColorTache
        {
            get
            {
                // Falls back to dark grey with white text, below, when there is no task, no status
                // or no colour on the status.
                return Model?.Tache?.Statut?.CouleurFond ?? Colors.GrisFonce9.ToHex();
            }
            // The assigned value is discarded; this setter only signals that the colour must be
            // read again.
            set
            {
                OnPropertyChanged("BackgroundColorTache");
            }
        }
        public string ForegroundColorTache
        {
            get
            {
                return Model?.Tache?.Statut?.CouleurTexte ?? Colors.White.ToHex();
            }
            set
            {
                OnPropertyChanged("ForegroundColorTache");
            }
        }
        public string BackgroundColorIntervention
        {
            get
            {
                // Same fallback as the task colours, based on the intervention's status.
                return Model?.Intervention?.Statut?.CouleurFond ?? Colors.GrisFonce9.ToHex();
            }
            set
            {
                OnPropertyChanged("BackgroundColorIntervention");
            }
        }
        public string ForegroundColorIntervention
        {
            get
            {
                return Model?.Intervention?.Statut?.CouleurTexte ?? Colors.White.ToHex();
            }
            set
            {
                OnPropertyChanged("ForegroundColorIntervention");
            }
        }

        public string TypeReleve
        {
            get
            {
                if (Model?.Releve != null)
                {
                    // A meter of type Etat gives the state label and a meter of type Mesure gives
                    // the measure label. Any other type, or a reading with no meter or no meter
                    // type, gives the generic meter label. Rows that are not readings get an empty
                    // string.
                    if (Model?.Releve?.CompteurMesure?.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeEtat)
                    {
                        return Trad.etat;
                    }
                    else if (Model?.Releve?.CompteurMesure?.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeMesure)
                    {
                        return Trad.mesure;
                    }
                    else
                    {
                        return Trad.compteur;
                    }
                }
                else return "";
            }
        }

        public bool HasAssociatedThings { get; set; } = false;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }
        private bool _isSelected;

        public bool IsAssociated
        {
            get => _isAssociated;
            set
            {
                SetProperty(ref _isAssociated, value);
            }
        }
        private bool _isAssociated = false;

        public bool IsLastOfAdress
        {
            get
            {
                return _islastOfAdress;
            }
            set
            {
                // The corner radius depends on both position flags, so it is re-raised whenever
                // either one changes.
                SetProperty(ref _islastOfAdress, value);

                RaisePropertyChange(nameof(CornerRadiusGroupAdress));
            }
        }
        private bool _islastOfAdress = false;

        public bool IsFirstOfAdress
        {
            get
            {
                return _isFirstOfAdress;
            }
            set
            {
                SetProperty(ref _isFirstOfAdress, value);

                RaisePropertyChange(nameof(CornerRadiusGroupAdress));
            }
        }
        private bool _isFirstOfAdress = false;

        public bool IsTache
        {
            get
            {
                return Model?.Tache != null;
            }
        }
        public bool IsIntervention
        {
            get
            {
                return Model?.Intervention != null;
            }
        }
        public bool IsReleve
        {
            get
            {
                return Model?.Releve != null;
            }
        }

        /// <summary>
        /// Rounds only the outer corners of a group of rows sharing an address: top on the first
        /// row, bottom on the last, all four on a single row.
        /// </summary>
        public CornerRadius CornerRadiusGroupAdress
        {
            get
            {
                // A row that is both first and last stands alone in its address group and gets a
                // radius of 2 on all four corners.
                if (IsLastOfAdress && IsFirstOfAdress)
                {
                    return new CornerRadius(2d);
                }
                else if (IsLastOfAdress && !IsFirstOfAdress)
                {
                    return new CornerRadius(0d, 0d, 2d, 2d);
                }
                else if (!IsLastOfAdress && IsFirstOfAdress)
                {
                    return new CornerRadius(2d, 2d, 0d, 0d);
                }
                else
                {
                    return new CornerRadius(0d);
                }
            }
        }
        /// <summary>
        /// IsLast takes priority over IsAssociated; neither IsLast nor IsAssociated raises a
        /// change, so this is read only when the binding is refreshed.
        /// </summary>
        public CornerRadius CornerRadiusElements
        {
            get
            {
                if (IsLast) return new CornerRadius(0d, 0d, 10d, 10d);
                else if (IsAssociated) return new CornerRadius(0d);
                else return new CornerRadius(10d);
            }
        }

        public ICommand DefautCommand { get; set; }
        public ICommand DefautLeveCommand { get; set; }
        public bool IsLast { get; set; } = false;

        public bool IsRequiredForgottenReleve { get; set; }
        public ICommand OpenTaskCommand { get; private set; }

        public ICommand OpenInterventionCommand { get; private set; }

        public ICommand OpenCompteurCommand { get; private set; }

        public ICommand OpenXAMLCompteurCommand { get; private set; }

        public ICommand ChangeInterventionStatusCommand { get; private set; }
        public ICommand ChangeTacheStatusCommand { get; private set; }
        #endregion

        #region Constructeur
        /// <summary>
        /// Assigns IsSelected through its setter so the view starts unselected; Model is left unset
        /// here.
        /// </summary>
        public DetailInterventionsDataViewModel(DetailInterventionsViewModel instance)
        {
            IsSelected = false;
            InstanceDetailInterventionsVM = instance;

            DefautCommand = new Command(Defaut);
            DefautLeveCommand = new Command(DefautLeve);
            OpenTaskCommand = new Command(OpenTask);
            OpenCompteurCommand = new Command(OpenCompteur);
            OpenInterventionCommand = new Command(OpenIntervention);
            // Loads the allowed statuses and marks this row as current before the parent opens its
            // status change.
            ChangeInterventionStatusCommand = new Command(() =>
            {
                InstanceDetailInterventionsVM.DataSourceStatutsInterventions = InterventionFactory.Factory.LoadStatusIntervention(Model.Intervention);
                InstanceDetailInterventionsVM.CurrentDetailInterventionViewModel = this;
                InstanceDetailInterventionsVM.ChangeInterventionStatus(null, null);
            });
            ChangeTacheStatusCommand = new Command(() =>
            {
                // Unlike the intervention command, this does not reload
                // DataSourceStatutsInterventions, so the parent works with whatever status list it
                // already holds.
                InstanceDetailInterventionsVM.CurrentDetailInterventionViewModel = this;
                InstanceDetailInterventionsVM.ChangeTacheStatus(null, null);
            });
        }

        /// <summary>
        /// Re-raises all six status and colour properties on the main thread, so it can be called
        /// from a background task after the model's statuses change outside the setters.
        /// </summary>
        public void RefreshBindings()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                RaisePropertyChange(nameof(StatutTache));
                RaisePropertyChange(nameof(BackgroundColorTache));
                RaisePropertyChange(nameof(ForegroundColorTache));

                RaisePropertyChange(nameof(StatutIntervention));
                RaisePropertyChange(nameof(BackgroundColorIntervention));
                RaisePropertyChange(nameof(ForegroundColorIntervention));
            });
        }
        #endregion

        #region Méthodes

        private void OpenTask()
        {
            // Each open command closes the parent's menus before doing anything else.
            InstanceDetailInterventionsVM.HideMenus();

            // In selection mode a tap toggles selection instead of opening the form.
            if (InstanceDetailInterventionsVM.SelectionTacheMode)
            {
                IsSelected = !IsSelected;
            }
            else
            {
                // Opens the task form with the task and the factory's current intervention entity,
                // and does nothing when the row has no task. IsLoading is cleared here even though
                // this method never sets it.
                if (Model.Tache != null) AbstractAppManager.Instance.PresentContentPage<FormTacheInterventionViewModel>(new object[] { Model.Tache, InterventionFactory.Factory.Entity });
                IsLoading = false;
            }
        }

        private void OpenCompteur()
        {
            InstanceDetailInterventionsVM.HideMenus();

            // Checks the right to create a meter reading before opening either reading form.
            if (!DroitManager.Authorized("releveCompteur.nouveau", "intervention"))
            {
                // When the right is missing, only the message is shown and IsLoading is left as it
                // was.
                DroitManager.NotAllowedMessage();
            }
            else
            {
                // A reading with no meter id opens the free-reading form; one linked to a meter
                // opens the meter form.
                if (Model.Releve != null && string.IsNullOrEmpty(Model.Releve.CompteurMesureId))
                {
                    FormReleveLibreViewModel viewmodel = new FormReleveLibreViewModel() { Title = Trad.releve_libre.UpperFirstChar() };
                    viewmodel.Init(Model.Releve);

                    FormReleveLibreView formReleveLibre = new FormReleveLibreView();
                    formReleveLibre.BindingContext = viewmodel;

                    // Only the push runs on the main thread; the view model and the page are built
                    // on the calling thread.
                    MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(formReleveLibre));
                }
                else if (Model.Releve != null)
                {
                    FormReleveCompteurViewModel viewmodel = new FormReleveCompteurViewModel();
                    viewmodel.Init(Model.Releve);

                    var view = new FormReleveCompteurView() { BindingContext = viewmodel };

                    MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(view));
                }
                // Reached only when authorised; a row without a reading opens no form but still
                // clears IsLoading.
                IsLoading = false;
            }
        }

        private void OpenIntervention()
        {
            InstanceDetailInterventionsVM.HideMenus();

            if (InstanceDetailInterventionsVM.SelectionInterventionMode)
            {
                IsSelected = !IsSelected;
            }
            else
            {
                // IsLoading covers the synchronous InterventionUtils.Edit call; with no
                // intervention it is set and cleared at once.
                IsLoading = true;
                if (Model.Intervention != null) InterventionUtils.Edit(Model.Intervention.Id);
                IsLoading = false;
            }
        }

        /// <summary>
        /// async void with no await: runs synchronously and only toggles the flag through its
        /// setter.
        /// </summary>
        async void Defaut()
        {
            HasDefaut = !HasDefaut;
        }

        /// <summary>
        /// Same pattern as Defaut: flipping HasDefautLeve through its setter sends the new value to
        /// the parent's DefautLeve before the local flag is updated.
        /// </summary>
        async void DefautLeve()
        {
            HasDefautLeve = !HasDefautLeve;
        }

        #endregion
    }
}
