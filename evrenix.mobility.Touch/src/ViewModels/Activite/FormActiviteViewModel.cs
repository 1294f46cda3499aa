/*
 * Backs the form that creates, edits and deletes an activity time entry (a dao.LigneDepense whose
 * optional sub-line carries a note), and adds a modal picker that returns an activity through a
 * callback. Create or Init prepares the shared Entity, then LoadData runs LoadPersonnalisation,
 * which decides on a background task which fields are read-only, required or visible.
 * SelectIntervenant opens a person picker whose callback, IntervenantSelected, writes the chosen
 * person back. Submit validates, copies form values into Entity, saves the sub-line and then the
 * line, and navigates back. Init must run before LoadData, because LoadPersonnalisation starts
 * from the read-only value Init computed and reads Entity.
 */
using System;
using System.Collections.Generic;
using engine;
using System.Reflection;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Personne;
using evrenix.mobility.Touch.ViewForms.Personne;
using data;
using static data.Referentiel;
using evrenix.mobility.UIKit.Dialogs;
using core;
using evrenix.mobility.Touch.ViewModels.LigneDepense;
using dao;
using dotMorten.Xamarin.Forms;
using static engine.Sync;
using service;
using tools;


namespace evrenix.mobility.Touch.ViewModels.Activite
{
    using Intervention = dao.Intervention;
    /// <summary>
    /// Form state for one time entry. Entity, Personnalisation and most bound fields come from the
    /// base LigneDepenseViewModel, and this class adds the activity, the note and the rules for
    /// time entries.
    /// </summary>
    public class FormActiviteViewModel : LigneDepense.LigneDepenseViewModel
    {
        /// <summary>
        /// Set once personalisation has been applied, so later LoadData calls skip it. It stays
        /// false if the background work throws before its assignment, so the next load tries again.
        /// </summary>
        private bool _persoLoaded = false;
        /// <summary>
        /// Read-only state computed by Init from the entry. LoadPersonnalisation restores it before
        /// adding its own restrictions.
        /// </summary>
        private bool _initReadOnly = false;
        /// <summary>
        /// Raised by Init for a new entry and by a person selection, and cleared after a successful
        /// save.
        /// </summary>
        private bool _hasModification = false;
        public bool HasModification
        {
            get
            {
                return _hasModification;
            }
            set
            {
                SetProperty(ref _hasModification, value);
            }
        }

        dao.Activite _selectedActivity;

        private string _selectedActivityLibelle;

        public string SelectedActivityLibelle
        {
            get
            {
                return _selectedActivityLibelle;
            }
            set
            {
                SetProperty(ref _selectedActivityLibelle, value);
            }
        }

        private string _note;
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                SetProperty(ref _note, value);
            }
        }

        public dao.Activite SelectedActivity
        {
            get { return _selectedActivity; }
            set { SetProperty(ref _selectedActivity, value); }
        }

        public ICommand SelectIntervenantCommand { get; set; }

        public ICommand SubmitCommand { get; set; }

        public ICommand LoadCommand { get; set; }

        /// <summary>
        /// The optional activity only fills the selected activity and its label. The commands are
        /// bound here, while the entry itself arrives later through Create or Init.
        /// </summary>
        public FormActiviteViewModel(dao.Activite activite = null)
        {
            if (activite != null)
            {
                SelectedActivity = activite;
                SelectedActivityLibelle = activite.Libelle;
            }

            SelectIntervenantCommand = new Command(SelectIntervenant);
            SubmitCommand = new Command(Submit);
            LoadCommand = new Command(LoadData);
        }

        /// <summary>
        /// Expects a non-null line, since its label and sub-line are read directly. toCreate marks
        /// a new entry as modified from the start.
        /// </summary>
        public virtual Task Init(dao.LigneDepense ligneDepense = null, bool toCreate = false)
        {
            Task result = base.Init(ligneDepense);
            if (ligneDepense.Libelle != null)
                SelectedActivityLibelle = ligneDepense.Libelle ?? string.Empty;
            Note = ligneDepense.SousLigneDepense?.Note ?? string.Empty;
            Title = Trad.activite;
            HasModification = toCreate;
            // LoadPersonnalisation starts again from this initial value.
            _initReadOnly = InterventionFactory.Factory.IsReadonly(ligneDepense);
            Personnalisation.ReadOnly = _initReadOnly;
            DureeAchatView = Entity.DureeAchatVente;
            return result;
        }

        /// <summary>
        /// LoadPersonnalisation is async void, so it returns at its first await and IsLoading goes
        /// back to false before the background work ends.
        /// </summary>
        protected override void LoadData()
        {
            IsLoading = true;
            base.LoadData();
            LoadPersonnalisation();
            IsLoading = false;
        }

        /// <summary>
        /// Applies field rules on a thread-pool task. The name readonlysaisie is inverted: it
        /// starts true, and once any rule sets it to false the whole form becomes read-only.
        /// </summary>
        public async void LoadPersonnalisation()
        {
            // Guards against applying the rules twice, which would stack restrictions on an
            // already loaded state.
            if (_persoLoaded) return;

            Personnalisation.ReadOnly = _initReadOnly;
            await Task.Run(() =>
            {
                bool readonlysaisie = true;


                var modifRapport = EvrenixUtils.GetNiveauModifRapport();

                // In the mode where users may only change their own entries, an entry for another
                // person, or for no person, locks the form.
                if (modifRapport == Enums.ENiveauModifRapport.PointageUtilisateurConnecte)
                {
                    if (Entity.ImputationPersonneId != EvrenixServices.Utilisateur || Entity.ImputationPersonneId == null)
                    {
                        readonlysaisie = false;
                    }
                }

                // An absence entry locks the form unless the configuration key allows changing
                // time entries.
                if (Entity.ImputationActivite?.Absence ?? false)
                {
                    if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.intervention.autoriserModificationPointage"))
                    {
                        readonlysaisie = false;
                    }
                }

                // A validation at either level on the sub-line locks the form.
                if (Entity.SousLigneDepense?.Validation1 == true || Entity.SousLigneDepense?.Validation2 == true)
                {
                    readonlysaisie = false;
                }

                if (!readonlysaisie)
                {
                    Personnalisation.ReadOnly = true;
                }

                // Maps each ModelLigneDepense property to its string value, with a trailing "Id"
                // cut from the key, so ImputationPersonneId is matched as "ImputationPersonne".
                // Null values, or a null Entity, give an empty string.
                var dicoMatch = new Dictionary<string, string>();
                foreach (var field in typeof(ModelLigneDepense).GetRuntimeProperties())
                {
                    var fieldName = field.Name;
                    if (fieldName.EndsWith("Id"))
                    {
                        fieldName = fieldName.Substring(0, fieldName.Length - 2);
                    }

                    dicoMatch[fieldName] = Entity == null ? "" : field.GetValue(Entity.Model)?.ToString() ?? "";
                }

                var result1 = LoadPersonnalisation("Activite", dicoMatch);
                Personnalisation.Load(result1);

                var dicoMatch2 = new Dictionary<string, string>();
                dicoMatch2.Add("NoteSousLigne", Note);
                // The note belongs to the "Rapport" rules, matched only on the note text. The
                // first result alone sets the note flags, defaulting to editable, optional and
                // visible when a flag is null.
                var result2 = LoadPersonnalisation("Rapport", dicoMatch2);

                if (result2.Count > 0)
                {
                    Personnalisation.Note = new PersonnalisationViewModel
                    {
                        ReadOnly = result2.First().ReadOnly ?? false,
                        Required = result2.First().Required ?? false,
                        Visible = result2.First().Visible ?? true
                    };
                }
                // Set before the date rules below, which therefore still run on this pass but
                // never on a later one.
                _persoLoaded = true;

                // An existing entry already marked done keeps both its person and its done flag.
                if (!Entity.ToCreate && Entity.Realise)
                {
                    Personnalisation.ImputationPersonne.ReadOnly = true;
                    Personnalisation.Realise.ReadOnly = true;
                }

                if (Entity.FigeePersonne)
                {
                    Personnalisation.ImputationPersonne.ReadOnly = true;
                }
                // A frozen date is locked only when it lies in the future.
                if (Entity.FigeeDate)
                {
                    if (Entity.DateAchatVente.Date > DateTime.Today)
                    {
                        Personnalisation.DateAchatVente.ReadOnly = true;
                    }
                }
                // For a past date the done checkbox is locked exactly when it is already checked.
                // For a future date it is forced off and locked, and today's entries keep their
                // current rule.
                if ((Entity.DateAchatVente.Date < DateTime.Today))
                {
                    Personnalisation.Realise.ReadOnly = Realise;
                }
                if ((Entity.DateAchatVente.Date > DateTime.Today))
                {
                    Realise = false;
                    Entity.Realise = false;
                    Personnalisation.Realise.ReadOnly = true;
                }
            });
        }
        #region Methods
        /// <summary>
        /// The picker gets the person list, IntervenantSelected as callback, the entry, and a flag
        /// telling it whether a person is already chosen. The push is posted to the main thread
        /// because navigation is UI work.
        /// </summary>
        private void SelectIntervenant()
        {
            SelectionPersonneViewModel selectionPersonneViewModel = new SelectionPersonneViewModel();
            selectionPersonneViewModel.Init(Trad.intervenant.UpperFirstChar(), ListIntervenants, IntervenantSelected, string.IsNullOrEmpty(ImputationPersonneLibelle), Entity);
            SelectionPersonneView view = new SelectionPersonneView(selectionPersonneViewModel);

            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                Navigation.PushAsync(view)
            );
        }

        /// <summary>
        /// Always returns true. A null argument clears the person and puts the "enter a worker"
        /// prompt in the label.
        /// </summary>
        public bool IntervenantSelected(object o)
        {
            dao.Personne intervenant = DomainObjectFactory.NewObject<dao.Personne>();
            try
            {
                // If the cast fails, the warning is logged and the freshly created Personne set up
                // above is used in its place.
                intervenant = (dao.Personne)o;
            }
            catch (Exception e)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.WARN, "IntervenantSelected", e.Message, e);
            }

            ImputationPersonne = intervenant?.Id;
            ImputationPersonneLibelle = string.IsNullOrEmpty(intervenant?.NomComplet) ? Trad.saisir_intervenant.UpperFirstChar() : intervenant.NomComplet;
            IntervenantLibelle = ImputationPersonneLibelle;
            HasModification = true;
            return true;
        }

        /// <summary>
        /// Any exception from binding or saving lands in the catch, which shows the "time entry not
        /// saved" toast and leaves the form open.
        /// </summary>
        private void Submit()
        {
            IsLoading = true;

            try
            {
                // The mandatory-field check, or a required but empty note, stops the submit before
                // anything is written to Entity.
                if (!CheckMandatory() || Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.erreur_validation_message.UpperFirstChar());
                    IsLoading = false;
                    return;
                }
                BindToEntity();
                if (Entity.SousLigneDepense != null)
                    Entity.SousLigneDepense.Note = Note;
                Entity.DureeAchatVente = DureeAchatView;
                if (SelectedActivity != null)
                {
                    Entity.ImputationActivite = SelectedActivity;
                }
                Entity.Libelle = SelectedActivityLibelle ?? string.Empty;
                // An unset date falls back to the workflow's current date. A past date then counts
                // as done and a future date as not done, while today keeps what the user chose.
                if (Entity.DateAchatVente == DateTime.MinValue)
                {
                    Entity.DateAchatVente = WorkflowIntervention.Instance.DateCourante;
                }
                if (Entity.DateAchatVente.Date < DateTime.Today)
                {
                    Entity.Realise = true;
                }
                if (Entity.DateAchatVente.Date > DateTime.Today)
                {
                    Entity.Realise = false;
                }
                if (Entity.TauxHoraire == null)
                {
                    Entity.TauxHoraire = engine.Sync.Engine.CurrentUser.TauxHoraire;
                }

                Entity.TypeMouvement = CodeLibelles.TypeMouvement.ObjT40PointageHeures;
                Entity.TypeAchatVente = CodeLibelles.TypeAchatVente.ObjInterneMO;

                // The sub-line is saved first, and if its save fails the line is not saved. Either
                // failure is turned into an exception so that the catch reports it.
                if ((Entity.SousLigneDepense == null || Entity.SousLigneDepense.Save()) && Entity.Save())
                {
                    Toast.Show(Toast.EBadge.OK, Trad.modifications_enregistrees.UpperFirstChar());
                    HasModification = false;
                }
                else
                {
                    throw new Exception();
                }
                IsLoading = false;

                // Navigation back happens only after both saves succeeded.
                AbstractAppManager.Instance.Back(true);

            }
            catch (Exception)
            {
                IsLoading = false;
                Toast.Show(Toast.EBadge.ERROR, Trad.pointage_non_enregistre.UpperFirstChar());
            }
        }

        /// <summary>
        /// Builds a new entry for the current resource and opens it with Init. Without an
        /// intervention parent, the start and the quantity are guessed from the user's availability
        /// slots and the entries already done that day.
        /// </summary>
        public void Create(DomainObject parentObject = null)
        {
            var objectToCreate = DomainObjectFactory.NewObject<dao.LigneDepense>();
            objectToCreate.ImputationPersonne = WorkflowInterventionFactory.Factory.Resource;

            // When the workflow's current date is today, the current time of day is used. Any
            // other day keeps that date's own value.
            if (objectToCreate.DateAchatVente == DateTime.MinValue)
            {
                objectToCreate.DateAchatVente = WorkflowIntervention.Instance.DateCourante == DateTime.Today ? DateTime.Now : WorkflowIntervention.Instance.DateCourante;
            }

            objectToCreate.SousLigneDepense = DomainObjectFactory.NewObject<SousLigneDepense>();
            objectToCreate.TauxHoraire = engine.Sync.Engine.CurrentUser.TauxHoraire;
            // Still unset means the workflow date itself was MinValue, so the entry starts one
            // hour ago and counts as done. An entry for today also counts as done.
            if (objectToCreate.DateAchatVente == DateTime.MinValue)
            {
                objectToCreate.DateAchatVente = DateTime.Now.AddHours(-1);
                objectToCreate.Realise = true;
            }
            else
            {
                if (objectToCreate.DateAchatVente.Date == DateTime.Today)
                {
                    objectToCreate.Realise = true;
                }
            }

            // With no parent given and a ready workflow, the entry is attached to the selected
            // intervention.
            if (parentObject == null && WorkflowInterventionFactory.Factory.State == EWorkFlowInterventionState.Ready)
            {
                parentObject = WorkflowIntervention.Instance.InterventionSelectionnee;
            }

            if (parentObject is Intervention intervention)
            {
                objectToCreate.ImputationIntervention = intervention;
                Init(objectToCreate, true);
            }
            else
            {
                // Only slots on the entry's day count. plusTot and plusTard are the end and start
                // of the slot that ends first, refDate is the latest slot start, and dateFin is
                // the latest slot end.
                var dispos = DashBoardFactory.Factory.RecupererDisponibilites(objectToCreate.DateAchatVente.Date, engine.Sync.Engine.CurrentUser);
                DateTime plusTot = DateTime.MinValue;
                DateTime dateFin = DateTime.MinValue;
                DateTime plusTard = DateTime.MinValue;
                DateTime refDate = DateTime.MinValue;

                foreach (Disponibilite disponibilite in dispos)
                {
                    if (disponibilite.Jour == objectToCreate.DateAchatVente.Date)
                    {
                        if (plusTot == DateTime.MinValue || disponibilite.Debut.Add(disponibilite.Quantite.DecimalToTime()) < plusTot)
                        {
                            plusTard = disponibilite.Debut;
                            plusTot = disponibilite.Debut.Add(disponibilite.Quantite.DecimalToTime());
                        }
                        if (refDate == DateTime.MinValue || disponibilite.Debut > refDate)
                        {
                            refDate = disponibilite.Debut;
                        }
                        if (dateFin == DateTime.MinValue || disponibilite.Debut.Add(disponibilite.Quantite.DecimalToTime()) > dateFin)
                        {
                            dateFin = disponibilite.Debut.Add(disponibilite.Quantite.DecimalToTime());
                        }
                    }
                }
                // Starts at midnight and moves to the end of a done entry or absence on that day
                // whose start is later than the current value. The result depends on the order in
                // which the offline store returns the entries.
                DateTime dernPointage = objectToCreate.DateAchatVente.Date;

                foreach (dao.LigneDepense ann in DataManager.Offline.GetObjects<dao.LigneDepense>(Filtres.GetPointagesFiltre()))
                {
                    if (ann.DateAchatVente.Date == objectToCreate.DateAchatVente.Date)
                    {
                        if (ann.DateAchatVente > dernPointage && (ann.Realise || (ann.ImputationActivite != null && ann.ImputationActivite.Absence)))
                        {
                            dernPointage = ann.DateAchatVenteFin;
                        }
                    }
                }

                // Example with slots 08:00–12:00 and 13:00–17:00 and a done entry 08:00–12:00:
                // dernPointage becomes 12:00, which is not after 13:00, so the entry runs
                // 13:00–17:00. With no done entry it covers 08:00–12:00, and with no slot the
                // quantity is 1.
                if (dernPointage != objectToCreate.DateAchatVente.Date && dernPointage <= refDate && refDate != DateTime.MinValue)
                {
                    objectToCreate.DateAchatVente = refDate;
                    objectToCreate.QuantiteAchatVente = dateFin.Subtract(refDate).TimeToDecimal();
                }
                else if (plusTard != DateTime.MinValue)
                {
                    objectToCreate.DateAchatVente = plusTard;
                    objectToCreate.QuantiteAchatVente = plusTot.Subtract(plusTard).TimeToDecimal();
                }
                else
                {
                    objectToCreate.QuantiteAchatVente = 1;
                }

                Init(objectToCreate, true);

            }
        }


        /// <summary>
        /// Every refusal ends in an error toast and returns without deleting anything. An empty id
        /// counts as an unavailable activity.
        /// </summary>
        public void Delete(string id)
        {
            dao.LigneDepense objectToDelete = null;
            if (!string.IsNullOrEmpty(id))
            {
                // For an id with a prefix, only the part between the first and second dot is kept,
                // so "X.123" becomes "123".
                if (id.Contains("."))
                {
                    id = id.Split('.')[1];
                }
                objectToDelete = DomainObjectFactory.GetObject<dao.LigneDepense>(id);
                if (objectToDelete == null)
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.error_activite_pas_dispo.UpperFirstChar());
                    return;
                }

            }
            if (objectToDelete == null)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_activite_pas_dispo.UpperFirstChar());
                return;
            }
            if (objectToDelete.ImputationIntervention != null)
            {
                // Any non-zero read-only state of the linked intervention blocks deletion.
                if ((int)InterventionFactory.Factory.IsReadOnly(objectToDelete.ImputationIntervention) != 0)
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.intervention_readonly.UpperFirstChar());
                    return;
                }
            }
            if (objectToDelete.SousLigneDepense?.Validation1 == true)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_activite_valide_supprime.UpperFirstChar());
                return;
            }
            objectToDelete.Delete();
            Toast.Show(Toast.EBadge.OK, Trad.activite_supprime.UpperFirstChar());

        }

        #endregion

    }
}

namespace evrenix.mobility.Touch.ViewModels.Activite
{
    using Intervention = dao.Intervention;
    /// <summary>
    /// Activity picker shown as a modal. Item loading and the callback come from
    /// SelectionViewModel, and this class only turns the tapped item into an activity.
    /// </summary>
    [SelectionModal]
    public class SelectionActiviteViewModel : SelectionViewModel
    {
        public ICommand SelectActiviteCommand { get; private set; }
        public ICommand LoadCommand { get; private set; }

        public SelectionActiviteViewModel()
        {
            ItemsSource = new ObservableCollectionFast<ModelItem>();
            SelectActiviteCommand = new Command<ModelItem>(OnSelectedActivite);
            LoadCommand = new Command(LoadItems);
        }

        public virtual Task Init(string title, List<ModelItem> dataSource, ActionCallBack<object> callback, bool isEmpty = false)
        {
            return base.Init(title, dataSource, callback, isEmpty);
        }


        /// <summary>
        /// Looks up the tapped item's activity again in the offline store by id. A null item looks
        /// up an empty id, and the callback receives whatever that lookup returns.
        /// </summary>
        private void OnSelectedActivite(ModelItem model)
        {
            Callback.Invoke(DataManager.Offline.GetObject<DomainObject>("Activite", ((dao.Activite)model?.Persistent)?.Id ?? ""));
        }
    }
}
