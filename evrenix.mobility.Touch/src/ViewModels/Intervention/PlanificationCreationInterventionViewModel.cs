/*
 * Records a planned time entry (pointage) against an intervention that is being created or
 * replanned, reusing the planning form of its base class. The constructor fills the title, labels,
 * date and default duration. Init runs the base setup, which picks the default intervenant, then
 * starts three background loaders that fill the pointage-type picker, the hourly-rate picker and
 * the personalised fields, each publishing its result on the main thread. Submit validates the
 * form, resolves the picked type and rate, and writes a LigneDepense with its SousLigneDepense. It
 * then copies the duration into the intervention's planned load, asks an underlying intervention
 * sheet to refresh its pointages and navigates back.
 */
using core;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static engine.Sync;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    using LigneDepense = dao.LigneDepense;
    public class PlanificationCreationInterventionViewModel : PlanificationViewModel
    {
        private bool _persoLoaded = false;
        /// <summary>
        /// Guards Submit against re-entry while a save runs.
        /// </summary>
        private bool _submitting = false;

        /// <summary>
        /// Passes no InterventionViewModel to the base, so the base constructor skips its own title
        /// and this one builds it. The suffix is planifier when the intervention has no
        /// InterventionPrecedenteId, otherwise replanifier. Intervention is dereferenced here
        /// without a null check, so a non-null intervention is required.
        /// </summary>
        public PlanificationCreationInterventionViewModel(dao.Intervention intervention) : base(null)
        {
            Intervention = intervention;

            Title = core.StringExtensions.UpperFirstChar(Cultures.Trad.intervention) + " > " + (string.IsNullOrEmpty(Intervention.InterventionPrecedenteId) ? Cultures.Trad.planifier : Cultures.Trad.replanifier);
            Libelle = core.StringExtensions.UpperFirstChar(Cultures.Trad.confirm_creation_pointage);
            ScheduleButtonName = core.StringExtensions.UpperFirstChar(Cultures.Trad.enregistrer);
            // Goes through the base Date setter, which keeps the time of day held in Time: with
            // Time at 14:30 the stored value is today at 14:30, not midnight.
            Date = WorkflowIntervention.Instance.DateCourante.Date;
            // Duration comes from the intervention's ChargeAPlanifier when it is positive, else
            // from the chargePlanificationDI setting when that is positive, else it stays at the
            // base default. Example: a charge of 0 with a setting of 2 uses 2; a charge of 1.5
            // uses 1.5 and ignores the setting.
            if (intervention?.ChargeAPlanifier > 0)
                Duree = EvrenixUtils.DecimalToTime(intervention.ChargeAPlanifier);
            else if (core.ConfigurationManagerAccess.Manager.GetDecimalPersonnalisation("option.intervention.chargePlanificationDI", decimal.Zero) > decimal.Zero)
                Duree = EvrenixUtils.DecimalToTime(core.ConfigurationManagerAccess.Manager.GetDecimalPersonnalisation("option.intervention.chargePlanificationDI", decimal.Zero));
            // This property hides the base SubmitCommand. The base constructor's command also
            // targets the virtual Submit, so both commands reach the override below.
            SubmitCommand = new Command(Submit);
        }

        public ICommand SubmitCommand { get; set; }

        /// <summary>
        /// Base Init runs first because it sets Intervenant, which LoadTauxHoraires reads to
        /// preselect a rate. The three loaders are async void and are not awaited, so the returned
        /// task is the base one and finishes independently of them.
        /// </summary>
        public override Task Init(decimal dureeAPlanifier = decimal.Zero)
        {
            var t = base.Init(dureeAPlanifier);
            BindToView();
            LoadTypesPointage();
            LoadPersonnalisation();
            LoadTauxHoraires();
            return t;
        }

        private async void LoadTypesPointage()
        {
            await Task.Run(() =>
            {
                // Load types of pointage
                var options = new List<ModelItem> { new ModelItem { Title = Cultures.Trad.non_defini, Tag = -1 } };
                // Set on the UI thread together with the list, so the change is raised once the
                // data source is assigned.

                foreach (EtatPointage etatPointage in DataManager.Offline.GetObjects<EtatPointage>(engine.Filtres.GetEtatsPointagesFiltre(), 0))
                {
                    // Each state keeps its Id as Tag and the object itself in Persistent; Submit
                    // later reloads the record by this Tag.
                    options.Add(new ModelItem { Title = etatPointage.Libelle, Tag = etatPointage.Id, Persistent = etatPointage });
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    TypePointageDataSource = options;
                    // Index 0 is the non défini placeholder, so no pointage type is preselected.
                    TypePointageIndex = 0;
                    RaisePropertyChange(nameof(TypePointageIndex));
                });
            });
        }

        private async void LoadTauxHoraires()
        {
            await Task.Run(() =>
            {
                // Load types of taux horaires
                var options = new List<ModelItem> { new ModelItem { Title = Cultures.Trad.non_defini, Tag = -1 } };
                // Stays 0, the non défini placeholder, when no rate matches the intervenant's
                // TauxHoraireId or when Intervenant is null.
                int tauxIndex = 0;

                foreach (TauxHoraire tauxHoraire in DataManager.Offline.GetObjects<TauxHoraire>(engine.Filtres.GetTauxHoraireFiltre(), 0))
                {
                    // Check carries the rate's Astreinte flag into the picker item.
                    options.Add(new ModelItem { Title = tauxHoraire.Libelle, Check = tauxHoraire.Astreinte, Tag = tauxHoraire.Id, Persistent = tauxHoraire });

                    if (tauxHoraire.Id == Intervenant?.TauxHoraireId)
                    {
                        // Index of the item just added: with the placeholder plus rates A and B, a
                        // match on B gives 2.
                        tauxIndex = options.Count - 1;
                    }
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    TauxHoraireDataSource = options;
                    // Assigned after the source so the picker finds the entry at that index.
                    TauxHoraireIndex = tauxIndex;
                    RaisePropertyChange(nameof(TauxHoraireIndex));
                });
            });
        }

        /// <summary>
        /// Fills the personalised fields from the current line's model: each ModelLigneDepense
        /// property becomes a key, with its value read from Entity.Model. Returns at once when
        /// _persoLoaded is true.
        /// </summary>
        public async void LoadPersonnalisation()
        {
            if (_persoLoaded) return;

            // Made editable on the calling thread before the background load starts.
            Personnalisation.ReadOnly = false;
            await Task.Run(() =>
            {
                var dataSource = new Dictionary<string, string>();

                foreach (System.Reflection.PropertyInfo p in typeof(ModelLigneDepense).GetRuntimeProperties())
                {
                    var name = p.Name;
                    // A trailing Id is dropped, so TauxHoraireId becomes the key TauxHoraire. If
                    // both Foo and FooId exist, whichever is enumerated later overwrites the
                    // other.
                    if (name.EndsWith("Id"))
                    {
                        name = name.Substring(0, name.Length - 2);
                    }
                    // Every key gets a string: the value's ToString, or empty when Entity is null
                    // or the property value is null.
                    dataSource[name] = Entity != null ? p.GetValue(Entity.Model)?.ToString() ?? "" : "";
                }

                // The two-argument LoadPersonnalisation builds the Pointage field list from these
                // values, and the control is loaded from the worker thread.
                List<PersonnalisationModel> list = LoadPersonnalisation("Pointage", dataSource);
                Personnalisation.Load(list);
            });
        }

        /// <summary>
        /// Runs off the UI thread; taps made while a save is running are ignored.
        /// </summary>
        protected override async void Submit()
        {
            // The flag is cleared after the await, so validation failures that return early inside
            // the task still release it.
            if (_submitting) return;
            _submitting = true;
            await Task.Run(() =>
            {

                // The mandatory-field check runs first; any failure shows the same generic
                // validation toast.
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Cultures.Trad.erreur_validation_message));
                    return;
                }

                DateTime now = DateTime.Now.ToUniversalTime();
                now = EvrenixUtils.RoundDateTime(now);
                // A missing intervenant, an unset Date or a zero duration is refused.
                if (Intervenant == null || Date == DateTime.MinValue || Duree.Equals(TimeSpan.Zero))
                {
                    Toast.Show(Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Cultures.Trad.erreur_validation_message));
                    return;
                }

                // In horodate-only mode a time of day is required.
                if (ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.horodateUniquement"))
                {
                    if (Time == TimeSpan.Zero)
                    {
                        Toast.Show(Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Cultures.Trad.heure_intervention_obligatoire));
                        return;
                    }
                    else
                    {
                        List<Disponibilite> listeDisponibilitesJour = DashBoardFactory.Factory.RecupererDisponibilites(Date.Date, engine.Sync.Engine.CurrentUser);
                        // A day with no availability only shows a toast; the save still goes
                        // ahead.
                        if (listeDisponibilitesJour.Count == 0)
                        {
                            Toast.Show(Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Cultures.Trad.plus_disponibilite_jour));
                        }
                    }
                }

                EtatPointage etatPointage = null;
                // The index must be within the picker; when the source is null the lifted
                // comparison is false and the type stays null.
                if (TypePointageIndex > -1 && TypePointageIndex < TypePointageDataSource?.Count)
                {
                    ModelItem selectedOption = TypePointageDataSource[TypePointageIndex];
                    // Tag -1 is the non défini placeholder added by the loader, and it leaves Etat
                    // empty.
                    if (selectedOption.Tag.ToString() != "-1")
                    {
                        etatPointage = DataManager.Offline.GetObject<EtatPointage>("EtatPointage", selectedOption.Tag.ToString());
                    }
                }

                TauxHoraire tauxHoraire = null;
                if (TauxHoraireIndex > -1 && TauxHoraireIndex < TauxHoraireDataSource?.Count)
                {
                    ModelItem selectedOption = TauxHoraireDataSource[TauxHoraireIndex];
                    if (selectedOption.Tag.ToString() != "-1")
                    {
                        tauxHoraire = DataManager.Offline.GetObject<TauxHoraire>("TauxHoraire", selectedOption.Tag.ToString());
                    }
                }

                // Without an intervention nothing is written, but the refresh message and the
                // navigation below still run.
                if (Intervention != null)
                {
                    LigneDepense depense = DomainObjectFactory.NewObject<LigneDepense>();
                    depense.ImputationIntervention = Intervention;
                    depense.ImputationAdresseItv = depense.ImputationIntervention?.Adresse;
                    depense.Libelle = depense.ImputationIntervention?.Libelle;
                    depense.ImputationParc = depense.ImputationIntervention?.Parc;
                    depense.ImputationPersonne = Intervenant;
                    depense.TypeMouvement = Referentiel.CodeLibelles.TypeMouvement.ObjT40PointageHeures;
                    // Duree is stored as a decimal quantity through TimeToDecimal.
                    depense.QuantiteAchatVente = EvrenixUtils.TimeToDecimal(Duree);
                    // Same value as Date, since the base setters keep Date's time of day equal to
                    // Time.
                    depense.DateAchatVente = Date.Date + Time;
                    depense.Etat = etatPointage;
                    depense.TauxHoraire = tauxHoraire;
                    depense.Realise = Realise;

                    // The planned status and the Astreinte flag live on the sub-line, which is
                    // saved before the line that references it.
                    depense.SousLigneDepense = DomainObjectFactory.NewObject<SousLigneDepense>();
                    depense.SousLigneDepense.ImputationIntervention = depense.ImputationIntervention;
                    depense.SousLigneDepense.Statut = Referentiel.Statuts.Pointage.ObjSP10Planifie;
                    depense.SousLigneDepense.Astreinte = Astreinte;
                    depense.SousLigneDepense.Save();

                    depense.Save();

                    // Overwrites the intervention's planned load with this entry's quantity rather
                    // than adding to it.
                    Intervention.ChargePrevu = depense.QuantiteAchatVente;
                    Intervention.Save();
                }

                // Runs only when the page under this one is an intervention sheet. Its
                // BindingContext must then be an InterventionViewModel for the cast to succeed.
                if (App.PreviousPage is evrenix.mobility.Touch.ViewForms.Intervention.FicheInterventionView)
                {
                    InterventionViewModel viewModel = (InterventionViewModel)App.PreviousPage.BindingContext;
                    MainThread.BeginInvokeOnMainThread(() => MessagingCenter.Instance.Send(viewModel, "refreshPointages"));
                }

                // Runs on the worker thread; the refresh message above is only queued at this
                // point and may be delivered after navigation starts.
                AbstractAppManager.Instance.Back(true);
            });
            _submitting = false;
        }
    }
}
