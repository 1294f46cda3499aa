/*
 * Drives the edit form for one reading record (a HistoriqueCompteurMesure), either loaded for
 * editing through Init or built by Create, which fills defaults and then calls Init. Init clears
 * the picker selections, runs the base initialisation, and starts independent background loaders.
 * Each loader reads offline data and posts its picker list and selected index back to the main
 * thread. The index setters turn a picker choice into the reading's own fields, and
 * LoadPersonnalisation decides which fields are shown, required or read-only. Submit validates,
 * binds to the entity, derives ReleveFait from the value type and saves; report readings compute
 * their own next reading.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using Plugin.Media.Abstractions;
using Plugin.NFC;
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using static evrenix.mobility.UIKit.Dialogs.Toast;
using Device = Xamarin.Forms.Device;

namespace evrenix.mobility.Touch.ViewModels.Releve
{
    using CodeLibelle = dao.CodeLibelle;
    public class FormReleveLibreViewModel : ReleveViewModel
    {
        /// <summary>
        /// Id of the extra place entry that LoadLieux appends. Selecting it copies LieuLibre into
        /// Lieu instead of using the entry's id.
        /// </summary>
        public static readonly string KEY_LIEULIBRE = "UndefinedLieu_key";
        /// <summary>
        /// Lower-case keyword searched case-insensitively in the property and nature notes; when
        /// found, the conformity field becomes required and visible.
        /// </summary>
        public static readonly string KEY_CONFORMITE_REQUIRED = "conformiteobligatoire";
        /// <summary>
        /// Id of the first enum picker entry; selecting it clears ValeurString rather than storing
        /// the entry's title.
        /// </summary>
        public static readonly string KEY_VALEUR_NON_DEFINIE = "undefinedValue";

        #region -Members-

        /// <summary>
        /// Picker indexes start at -1, which every index setter treats as no selection and leaves
        /// the bound fields untouched.
        /// </summary>
        private int _typeReleveIndex = -1;
        private List<ProprieteDesc> _typesReleveDataSource = new List<ProprieteDesc>();
        private int _conformiteIndex = -1;
        private List<CodeLibelle> _conformitesDataSource = new List<CodeLibelle>();
        private int _lieuIndex = -1;
        private List<CodeLibelle> _lieuxDataSource = new List<CodeLibelle>();
        private string _lieuLibre = string.Empty;
        private List<ModelItem> _valeurItemsDataSource = new List<ModelItem>();
        private int _valeurItemIndex = -1;

        /// <summary>
        /// Input constraints for the value editors; these defaults apply until LoadValeurReleve
        /// reads the property description and overrides them.
        /// </summary>
        private int _maxLength = 255;
        private int _digits = 4;
        private int _decimalDigits = 0;
        private bool _timeAllowed = true;
        /// <summary>
        /// Separate date and time parts shown by the editors; their setters recombine them into
        /// ValeurDate.
        /// </summary>
        private DateTime _valeurDateView = DateTime.MinValue;
        private TimeSpan _valeurHeureView = TimeSpan.Zero;
        private bool _hasRapport = false;
        private string _note;
        #endregion

        #region -Properties-

        public int TypeReleveIndex
        {
            get => _typeReleveIndex;
            set
            {
                SetProperty(ref _typeReleveIndex, value);
                // The range check makes -1, or any index past the end of an empty or shorter list,
                // store the index only, without changing ProprieteDesc.
                if (value >= 0 && value <= TypesReleveDataSource.Count - 1)
                {
                    var element = TypesReleveDataSource[value];
                    ProprieteDesc = element?.Id ?? string.Empty;
                    ProprieteDescLibelle = element?.Libelle ?? string.Empty;
                }
            }
        }

        public List<ProprieteDesc> TypesReleveDataSource
        {
            get => _typesReleveDataSource;
            set => SetProperty(ref _typesReleveDataSource, value);
        }

        public int ConformiteIndex
        {
            get => _conformiteIndex;
            set
            {
                SetProperty(ref _conformiteIndex, value);
                if (value >= 0 && value <= ConformitesDataSource.Count - 1)
                {
                    var element = ConformitesDataSource[value];
                    // Conformity ids are numeric strings ("0", "1", "-1" from LoadConformites), so
                    // Conforme receives the parsed number; a non-numeric id changes nothing.
                    if (element != null && int.TryParse(element.Id, out int conforme))
                    {
                        Conforme = conforme;
                        Conformite = element.Libelle;
                    }
                }
            }
        }

        public List<CodeLibelle> ConformitesDataSource
        {
            get => _conformitesDataSource;
            set => SetProperty(ref _conformitesDataSource, value);
        }

        public int LieuIndex
        {
            get => _lieuIndex;
            set
            {
                SetProperty(ref _lieuIndex, value);
                if (value >= 0 && value <= LieuxDataSource.Count - 1)
                {
                    // For the free-entry item, Lieu takes whatever LieuLibre holds at the moment
                    // of selection; later edits to LieuLibre do not follow unless Submit copies
                    // them.
                    if (LieuxDataSource[value]?.Id == KEY_LIEULIBRE)
                    {
                        Lieu = LieuLibre;
                    }
                    else
                    {
                        Lieu = LieuxDataSource[value]?.Id;
                    }
                }
            }
        }

        public List<CodeLibelle> LieuxDataSource
        {
            get => _lieuxDataSource;
            set => SetProperty(ref _lieuxDataSource, value);
        }

        public string LieuLibre
        {
            get => _lieuLibre;
            set => SetProperty(ref _lieuLibre, value);
        }

        public List<ModelItem> ValeurItemsDataSource
        {
            get => _valeurItemsDataSource;
            set => SetProperty(ref _valeurItemsDataSource, value);
        }

        public int ValeurItemIndex
        {
            get => _valeurItemIndex;
            set
            {
                SetProperty(ref _valeurItemIndex, value);
                if (value >= 0 && value < ValeurItemsDataSource.Count)
                {
                    // ValeurEnum is the position in the list including the clear entry. For
                    // example, format "B;A" gives [clear, A, B], and index 2 stores ValeurEnum 2
                    // and ValeurString "B".
                    ValeurEnum = value;
                    ValeurString = ValeurItemsDataSource[value]?.Id == KEY_VALEUR_NON_DEFINIE ? string.Empty : ValeurItemsDataSource[value]?.Title ?? string.Empty;
                }
            }
        }

        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        public int Digits
        {
            get => _digits;
            set => SetProperty(ref _digits, value);
        }

        public int DecimalDigits
        {
            get => _decimalDigits;
            set => SetProperty(ref _decimalDigits, value);
        }

        public bool TimeAllowed
        {
            get => _timeAllowed;
            set => SetProperty(ref _timeAllowed, value);
        }

        public DateTime ValeurDateView
        {
            get => _valeurDateView;
            set
            {
                // SetProperty only reports true on a real change, so re-setting the same date does
                // not rewrite ValeurDate. When time is allowed, the new day keeps the current time
                // of day; otherwise the value is truncated to midnight.
                if (SetProperty(ref _valeurDateView, value))
                {
                    ValeurDate = TimeAllowed ?
                        value.Date.Add(ValeurDate.TimeOfDay) :
                        value.Date;
                }
            }
        }

        public TimeSpan ValeurHeureView
        {
            get => _valeurHeureView;
            set
            {
                // When time is not allowed the whole assignment is ignored, including the backing
                // field, so the stored value stays at midnight.
                if (TimeAllowed && SetProperty(ref _valeurHeureView, value))
                {
                    ValeurDate = ValeurDate.Date.Add(value);
                }
            }
        }

        /// <summary>
        /// Computed from ValeurBool, so anything toggling ValeurBool must raise a change for this
        /// name itself.
        /// </summary>
        public string ValueBoolText => ValeurBool ? Trad.oui : Trad.non;

        public bool HasRapport
        {
            get => _hasRapport;
            set => SetProperty(ref _hasRapport, value);
        }

        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        #endregion -Properties-

        #region -Commands-

        public ICommand LoadMatriculeAppareilCommand { get; private set; }

        public ICommand LoadPersonnalisationCommand { get; private set; }

        public ICommand LoadValeurReleveCommand { get; private set; }

        public ICommand SubmitCommand { get; private set; }

        public ICommand ChangeValueBoolCommand { get; private set; }

        /// <summary>
        /// Hides the base command so that a reading tied to a report searches the next reading
        /// inside that report type; otherwise it defers to the base command.
        /// </summary>
        public new ICommand LoadRelevesSuivantCommand { get; protected set; }

        #endregion -Commands-

        #region -Constructors-

        public FormReleveLibreViewModel() : base()
        {
            LoadRelevesSuivantCommand = new Command(() =>
            {
                if (Rapport != null)
                {
                    // Runs on a worker thread without awaiting; LoadReleveSuivantFromRapport posts
                    // its result back to the main thread.
                    Task.Run(LoadReleveSuivantFromRapport).ConfigureAwait(false);
                }
                else
                {
                    base.LoadRelevesSuivantCommand?.Execute(null);
                }
            });

            LoadMatriculeAppareilCommand = new Command(LoadMatriculeAppareil);
            LoadPersonnalisationCommand = new Command(() => LoadPersonnalisation());
            LoadValeurReleveCommand = new Command(LoadValeurReleve);
            SubmitCommand = new Command(() => Submit(true));
            ChangeValueBoolCommand = new Command(() =>
            {
                // The toggle runs on the main thread and is refused when the value field is
                // read-only; ValueBoolText is raised explicitly because it has no setter.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (!Personnalisation.ValeurLue.ReadOnly)
                    {
                        ValeurBool = !ValeurBool;
                        RaisePropertyChange(nameof(ValueBoolText));
                        HasModifications = true;
                    }
                });
            });
        }

        #endregion -Constructors-

        #region -Methodes-

        public virtual Task Init(HistoriqueCompteurMesure releveLibre = null)
        {
            // Clearing the selections first keeps indexes from a previously shown reading from
            // pointing into the lists that the loaders are about to replace.
            LieuLibre = string.Empty;
            LieuIndex = -1;
            TypeReleveIndex = -1;
            ConformiteIndex = -1;
            AnomalieIndex = -1;

            var t = base.Init(releveLibre);
            // With no reading there is nothing to load, so only the base initialisation task is
            // returned.
            if (releveLibre == null) return t;

            HasRapport = !string.IsNullOrEmpty(releveLibre.RapportId);

            // Each loader below runs in parallel and is not awaited, so their lists and selections
            // can arrive in any order after Init returns.
            LoadRelevesSuivantCommand.Execute(null);
            Task.Run(LoadTypesReleve).ConfigureAwait(false);
            Task.Run(LoadConsignes).ConfigureAwait(false);
            Task.Run(LoadConformites).ConfigureAwait(false);
            Task.Run(LoadAnomalies).ConfigureAwait(false);
            Task.Run(LoadLieux).ConfigureAwait(false);
            Task.Run(LoadMatriculeAppareil).ConfigureAwait(false);
            // This runs on a worker thread and, like the other loaders, hands its property
            // assignments back to the main thread.
            Task.Run(LoadValeurReleve).ConfigureAwait(false);
            // Because && binds tighter than ||, this is true when the intervention exists and is
            // not NotReadOnly, or when the report is signed.
            bool overrideReadOnly =
            releveLibre?.Intervention != null &&
            InterventionFactory.Factory.IsReadOnly(releveLibre.Intervention) != InterventionFactory.InterventionReadOnly.NotReadOnly ||
            releveLibre?.Rapport?.Signe == true;

            if (overrideReadOnly)
            {
                // The |= can only switch ReadOnly on; a writable reading never clears a read-only
                // state already set by the base.
                ReadOnly |= overrideReadOnly;
            }

            if (HasRapport)
            {
                Title = Entity.Rapport?.TypeRapportReleve?.Libelle?.UpperFirstChar();
                Subtitle = Entity.Rapport?.NomComplet?.UpperFirstChar();
            }

            // A newly created reading counts as modified so that it can be saved even if the user
            // changes nothing.
            if (CreationMode) HasModifications = true;
            if (string.IsNullOrEmpty(Title)) Title = Trad.releve_libre;
            Note = releveLibre?.ProprieteDesc?.Note ?? string.Empty;

            // Called last so that the ReadOnly computed above is copied into Personnalisation
            // before the field rules are applied.
            LoadPersonnalisation();
            return t;
        }

        /// <summary>
        /// Builds a new reading with the given order number and the current time passed through
        /// RoundDateTime. It attaches the optional property and report, then hands the result to
        /// Init in creation mode.
        /// </summary>
        public void Create(RapportReleve rapport = null, ProprieteDesc proprieteDesc = null, int numeroOrdreAAssigner = 0)
        {
            var historiqueCompteurMesure = DomainObjectFactory.NewObject<HistoriqueCompteurMesure>();
            historiqueCompteurMesure.NumeroOrdre = numeroOrdreAAssigner;
            historiqueCompteurMesure.DateHeure = tools.EvrenixUtils.RoundDateTime(DateTime.Now);
            if (proprieteDesc != null)
            {
                historiqueCompteurMesure.ProprieteDesc = proprieteDesc;
                historiqueCompteurMesure.NatureReleve = proprieteDesc?.NatureReleve;
            }

            if (rapport != null)
            {
                historiqueCompteurMesure.Rapport = rapport;
            }

            // The intervention comes from the report when there is one, otherwise from the
            // factory's current intervention.
            historiqueCompteurMesure.Intervention = historiqueCompteurMesure.Rapport?.Intervention ?? InterventionFactory.Factory.Entity;

            // Uses the device serial of the first nature-to-person link whose nature matches the
            // reading's nature; without a match it stays empty.
            if (string.IsNullOrEmpty(historiqueCompteurMesure.MatriculeAppareil))
            {
                var tab = data.DataManager.Offline.GetObjects<DomainObject>(engine.Filtres.GetRelNatureRelevePersonneFiltre());

                foreach (RelNatureRelevePersonne rel in tab)
                {
                    if (rel.Nature == historiqueCompteurMesure.NatureReleve)
                    {
                        historiqueCompteurMesure.MatriculeAppareil = rel.MatriculeAppareil;
                        break;
                    }
                }
            }

            // Must be set before Init, because Init and LoadPersonnalisation read CreationMode to
            // mark modifications and keep the property type editable.
            CreationMode = true;
            Init(historiqueCompteurMesure);
        }

        /// <summary>
        /// Steps run in a fixed order: place fallback, mandatory fields, persistence rules, binding
        /// to the entity, ReleveFait, save, then base submission. The base submission only runs
        /// when Save succeeds, and IsLoading is reset in finally on every path, including early
        /// returns.
        /// </summary>
        public override bool Submit(bool backAfterSubmitted = true)
        {
            IsLoading = true;
            try
            {
                // A typed free place that was never picked through LieuIndex is still saved as the
                // place.
                if (string.IsNullOrEmpty(Lieu) && !string.IsNullOrEmpty(LieuLibre))
                {
                    Lieu = LieuLibre;
                }

                if (!CheckMandatory())
                {
                    Toast.Show(EBadge.Warning, Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }

                if (!CheckPersistent()) return false;

                BindToEntity();

                // ReleveFait depends on the value type: a date counts once it differs from
                // MinValue, enum/id/string counts once ValeurString is non-empty, and every other
                // type counts as done.
                if (Entity.ProprieteDesc.TypePropriete.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeDate)
                {
                    Entity.ReleveFait = Entity.ValeurDate != DateTime.MinValue;
                }
                else if (Entity.ProprieteDesc.TypePropriete.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeEnum ||
                    Entity.ProprieteDesc.TypePropriete.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeId ||
                    Entity.ProprieteDesc.TypePropriete.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeString)
                {
                    Entity.ReleveFait = !string.IsNullOrEmpty(Entity.ValeurString);
                }
                else
                {
                    Entity.ReleveFait = true;
                }

                if (Entity.Save()) base.Submit(backAfterSubmitted);
            }
            catch (Exception e)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.Error, nameof(Submit), e.Message, e, true);
                Toast.Show(EBadge.Warning, Trad.erreur_inconnue.UpperFirstChar());
            }
            finally
            {
                IsLoading = false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, showing a single warning. Conforme 0
        /// is the undefined entry from LoadConformites.
        /// </summary>
        private bool CheckPersistent()
        {
            if (Personnalisation.Conforme.Required && Conforme == 0)
            {
                Toast.Show(EBadge.Warning, Trad.conformite_releve_renseigne.UpperFirstChar());
                return false;
            }
            else if (DateHeure == DateTime.MinValue)
            {
                Toast.Show(EBadge.Warning, Trad.date_releve_obligatoire.UpperFirstChar());
                return false;
            }
            else if (DateHeure.Date > DateTime.Now)
            {
                Toast.Show(EBadge.Warning, Trad.date_releve_pas_futur.UpperFirstChar());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletion is refused, with a warning, for a mandatory reading, a reading in a signed
        /// report or a read-only form; the result of Entity.Delete is returned unchanged.
        /// </summary>
        public bool Delete()
        {
            if (Entity == null) return false;

            if (Obligatoire)
            {
                Toast.Show(EBadge.Warning, Trad.releve_obligatoire_impossible_supprime.UpperFirstChar());
                return false;
            }
            else if (Entity.Rapport != null && Entity.Rapport.Signe)
            {
                Toast.Show(EBadge.Warning, Trad.releve_signe_impossible_supprime.UpperFirstChar());
                return false;
            }
            else if (ReadOnly)
            {
                Toast.Show(EBadge.Warning, Trad.intervention_readonly.UpperFirstChar());
                return false;
            }

            if (!Entity.Delete("")) return false;

            return true;
        }

        protected override bool LoadPersonnalisation()
        {
            // The current ReadOnly is copied before the base rules run; if they fail, the whole
            // form is forced read-only.
            Personnalisation.ReadOnly = ReadOnly;

            if (!base.LoadPersonnalisation())
            {
                Personnalisation.ReadOnly = true;
                return false;
            }

            // Specific nature codes hide and unrequire some fields; the else-if chain means the
            // service check only applies to other natures.
            if (NatureReleve == "METEO")
            {
                Personnalisation.Conforme.Required = false;
                Personnalisation.Conforme.Visible = false;
                Personnalisation.MatriculeAppareil.Required = false;
                Personnalisation.MatriculeAppareil.Visible = false;
                Personnalisation.Lieu.Required = false;
                Personnalisation.Lieu.Visible = false;
                Personnalisation.AnomalieReleve.Required = false;
                Personnalisation.AnomalieReleve.Visible = false;
            }
            else if (NatureReleve == "TEMEXT")
            {
                Personnalisation.MatriculeAppareil.Visible = true;
                Personnalisation.Lieu.Visible = true;
                Personnalisation.Conforme.Required = false;
                Personnalisation.Conforme.Visible = false;

                Personnalisation.AnomalieReleve.Required = false;
                Personnalisation.AnomalieReleve.Visible = false;
            }
            else if (EvrenixServices.IsValid("AA82"))
            {
                Personnalisation.MatriculeAppareil.Visible = true;
                Personnalisation.Lieu.Visible = true;

                Personnalisation.AnomalieReleve.Visible = true;
            }

            // Runs after the nature rules, so the note keyword can make conformity required and
            // visible even for a nature that hid it above.
            if (Entity?.ProprieteDesc?.Note?.ToLower()?.Contains(KEY_CONFORMITE_REQUIRED) == true || Entity?.NatureReleve?.Note?.ToLower()?.Contains(KEY_CONFORMITE_REQUIRED) == true)
            {
                Personnalisation.Conforme.Required = true;
                Personnalisation.Conforme.Visible = true;
            }

            // An existing reading cannot change its property type; only creation mode leaves it
            // editable.
            if (!CreationMode) Personnalisation.ProprieteDesc.ReadOnly = true;

            // Each value kind keeps its Required flag only when it matches the property's type.
            // With a Date type, for example, only ValeurDate.Required can stay true and all the
            // others become false.
            Personnalisation.ValeurBool.Required = Entity?.ProprieteDesc?.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete?.CodeBool && Personnalisation.ValeurBool.Required;
            Personnalisation.ValeurDate.Required = Entity?.ProprieteDesc?.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete?.CodeDate && Personnalisation.ValeurDate.Required;
            Personnalisation.ValeurDecimal.Required = Entity?.ProprieteDesc?.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete?.CodeDecimal && Personnalisation.ValeurDecimal.Required;
            Personnalisation.ValeurEnum.Required = Entity?.ProprieteDesc?.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete?.CodeEnum && Personnalisation.ValeurEnum.Required;
            Personnalisation.ValeurInt.Required = Entity?.ProprieteDesc?.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete?.CodeInt && Personnalisation.ValeurInt.Required;
            Personnalisation.ValeurString.Required = Entity?.ProprieteDesc?.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete?.CodeString && Personnalisation.ValeurString.Required;
            Personnalisation.ValeurTexte.Required = Entity?.ProprieteDesc?.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete?.CodeText && Personnalisation.ValeurTexte.Required;

            return true;
        }

        /// <summary>
        /// Builds the anomaly list for the reading's nature, sorted by label through the filter,
        /// with a "no anomaly" entry inserted at index 0.
        /// </summary>
        private void LoadAnomalies()
        {
            var liste = new List<AnomalieReleve>();

            Filtre filtre = new Filtre(nameof(RelAnomalieNature));
            filtre.AddFiltreAttribute(nameof(RelAnomalieNature.NatureId), Entity.NatureReleveId);
            filtre.AddFiltreAttribute(nameof(RelAnomalieNature.Libelle), SortOrder.ASC);

            var tab = data.DataManager.Offline.GetObjects<RelAnomalieNature>(filtre);

            liste.AddRange(tab.Select(x => x.Anomalie));
            liste.Insert(0, new AnomalieReleve() { Id = "aucuneAnomalie", Code = "aucuneAnomalie", Libelle = Trad.aucune_anomalie });

            MainThread.BeginInvokeOnMainThread(() =>
            {
                AnomaliesDataSource = liste;
                // A null AnomalieReleve selects the placeholder at index 0; a stored id missing
                // from the list gives -1, meaning no selection.
                AnomalieIndex = liste.FindIndex(x => x.Id == (AnomalieReleve ?? "aucuneAnomalie"));
            });
        }

        /// <summary>
        /// Fills MatriculeAppareil only when it is empty, using the first nature-to-person link
        /// whose nature equals the reading's nature object. It assigns the property directly on
        /// whatever thread calls it.
        /// </summary>
        private void LoadMatriculeAppareil()
        {
            var nature = data.DataManager.Offline.GetObject<NatureReleve>(nameof(NatureReleve), NatureReleve);

            if (string.IsNullOrEmpty(MatriculeAppareil))
            {
                var tab = data.DataManager.Offline.GetObjects<DomainObject>(engine.Filtres.GetRelNatureRelevePersonneFiltre());

                foreach (RelNatureRelevePersonne rel in tab)
                {
                    if (rel.Nature == nature)
                    {
                        MatriculeAppareil = rel.MatriculeAppareil;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Fixed three-entry list: undefined, conforming and non-conforming.
        /// </summary>
        private void LoadConformites()
        {
            var conformites = new List<CodeLibelle>
            {
                new CodeLibelle() { Id = "0", Libelle = Trad.non_defini },
                new CodeLibelle() { Id = "1", Libelle = Trad.conforme },
                new CodeLibelle() { Id = "-1", Libelle = Trad.non_conforme }
            };

            // A Conforme outside 0, 1 and -1 falls back to the first entry; for example, Conforme
            // 1 selects index 1.
            var currentConformite = conformites.Find(x => x.Id == Conforme.ToString()) ?? conformites.First();

            MainThread.BeginInvokeOnMainThread(() =>
            {
                ConformitesDataSource = conformites;
                ConformiteIndex = conformites.FindIndex(x => x.Id == currentConformite.Id);
            });
        }

        /// <summary>
        /// Builds the place list from distinct non-empty term labels, adds the current place if
        /// missing, sorts by label, then appends the free-entry option. Returns false without
        /// touching the lists when there is no entity.
        /// </summary>
        protected virtual bool LoadLieux()
        {
            if (Entity == null) return false;

            var lieuxDataSource = new List<CodeLibelle>();

            var relTermes = data.DataManager.Offline.GetObjects<RelTerme>(engine.Filtres.GetRelTermesReleveFiltre()).Where(x => x.Terme != null).ToList();
            var termesLibelle = relTermes?.Select(x => x.Terme.Libelle)?.Distinct();

            foreach (var termeLibelle in termesLibelle)
            {
                if (!string.IsNullOrEmpty(termeLibelle) && lieuxDataSource.Find(x => x.Id == termeLibelle) == null)
                    lieuxDataSource.Add(new CodeLibelle() { Id = termeLibelle, Libelle = termeLibelle });
            }

            // Keeps a place that was typed freely earlier selectable, since it has no matching
            // term.
            if (!string.IsNullOrEmpty(Lieu) && lieuxDataSource.Find(x => x.Id == Lieu) == null)
                lieuxDataSource.Add(new CodeLibelle() { Id = Lieu, Libelle = Lieu });

            lieuxDataSource = lieuxDataSource.OrderBy(x => x.Libelle).ToList();

            // The free-entry option is added after sorting so it stays last; the configuration
            // value defaults to true when absent.
            if (ConfigurationManagerAccess.Manager.GetBoolValue("synchro.compteur.saisieLibreLieu", true))
            {
                lieuxDataSource.Add(new CodeLibelle() { Id = KEY_LIEULIBRE, Libelle = Trad.saisir_lieu_libre });
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                LieuxDataSource = lieuxDataSource;
                // Selecting the index sets Lieu again to the same id; a null or unmatched Lieu
                // leaves the index at -1.
                LieuIndex = lieuxDataSource.FindIndex(0, x => x.Id == Lieu);
            });

            return true;
        }

        private void LoadTypesReleve()
        {
            var typesReleve = engine.Sync.Engine.GetReleveSaisieLibre().Cast<ProprieteDesc>().ToList();

            // An existing reading whose property has no nature and is missing from the free-entry
            // types is appended, so its current type can still be shown as selected.
            if (Entity.ProprieteDesc != null && Entity.ProprieteDesc.NatureReleve == null &&
                !typesReleve.Any(x => x.Id == Entity.ProprieteDescId))
                typesReleve.Add(Entity.ProprieteDesc);

            MainThread.BeginInvokeOnMainThread(() =>
            {
                TypesReleveDataSource = typesReleve;
                TypeReleveIndex = typesReleve.FindIndex(x => x.Id == ProprieteDesc);
            });
        }

        /// <summary>
        /// Reads the property description by its id and configures the value editor for its type;
        /// nothing happens if the description is not found.
        /// </summary>
        private void LoadValeurReleve()
        {
            var proprieteDesc = data.DataManager.Offline.GetObject<ProprieteDesc>(nameof(ProprieteDesc), ProprieteDesc);
            if (proprieteDesc == null) return;

            if (proprieteDesc.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeEnum)
            {
                var listeItems = new List<ModelItem>
                {
                    new ModelItem()
                    {
                    Id = KEY_VALEUR_NON_DEFINIE,
                    Title = Trad.picker_clear_value_title.UpperFirstChar()
                    }
                };

                // Enum choices come from Format split on ';', trimmed and sorted after the clear
                // entry. For example, "Yes; No" gives [clear, No, Yes].
                listeItems.AddRange(proprieteDesc.Format.Split(';').Select(arg => new ModelItem() { Id = arg.Trim(), Title = arg.Trim() }).OrderBy(x => x.Title));
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ValeurItemsDataSource = listeItems;
                    // Index 0 is the clear entry, so selecting it sets ValeurEnum to 0 and
                    // clears ValeurString.
                    ValeurItemIndex = string.IsNullOrEmpty(ValeurString) ? -1 : listeItems.FindIndex(x => x.Id == ValeurString);
                });
            }
            else if (proprieteDesc.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeInt ||
                    proprieteDesc.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeDecimal)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Digits = proprieteDesc.NumberOfDigits;
                    DecimalDigits = proprieteDesc.NumberOfDecimalDigits;
                });
            }
            else if (proprieteDesc.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeString)
            {
                // For strings, the number before the first '|' is the maximum length, so "50|x"
                // gives MaxLength 50; a non-numeric prefix keeps the default 255.
                if (proprieteDesc.Format.Contains("|") && proprieteDesc.Format.Length >= 2)
                {
                    if (int.TryParse(proprieteDesc.Format.Split('|')[0], out int maxLength)) MainThread.BeginInvokeOnMainThread(() => MaxLength = maxLength);
                }
            }
            else if (proprieteDesc.TypePropriete?.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeDate)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // TimeAllowed is set first because the two view setters below read it. An
                    // empty format or one containing "T" allows a time part.
                    TimeAllowed = string.IsNullOrEmpty(proprieteDesc.Format) || proprieteDesc.Format.Contains("T");
                    ValeurDateView = ValeurDate.Date;
                    ValeurHeureView = ValeurDate.TimeOfDay;
                });
            }
        }

        /// <summary>
        /// Finds the next reading of the same report type that is not yet done. It searches after
        /// the current one first, then wraps to the ones before it.
        /// </summary>
        private void LoadReleveSuivantFromRapport()
        {
            if (Rapport == null) return;

            var tempReleves = new List<HistoriqueCompteurMesure>();
            if (InterventionFactory.Factory.LoadRelevesOfTypeRapport(Entity?.Rapport?.TypeRapportReleveId ?? string.Empty)) tempReleves = InterventionFactory.Factory.RelevesOfRapportsData.Cast<HistoriqueCompteurMesure>().ToList();

            HistoriqueCompteurMesure releveSuivant = null;
            int index = -1;

            // With fewer than two readings, or when the current one is not in the list, no next
            // reading is proposed.
            if (tempReleves.Count >= 2)
            {
                index = tempReleves.FindIndex(x => x.Id == Entity.Id);

                if (index >= 0)
                {
                    if (index < tempReleves.Count - 1) releveSuivant = tempReleves.Skip(index + 1).FirstOrDefault(x => !x.ReleveFait);
                    // Example: five readings, current at index 2, only index 0 not done; nothing
                    // matches after index 2, so the wrap finds index 0.
                    if (releveSuivant == null && index > 0) releveSuivant = tempReleves.Take(index).FirstOrDefault(x => !x.ReleveFait);

                }
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                ReleveSuivant = releveSuivant;
                IsReleveSuivantVisible = releveSuivant != null;
            });
        }

        /// <summary>
        /// Any FormReleveLibreViewModel sending this message marks this instance as modified; the
        /// message name must match the sender's string exactly.
        /// </summary>
        public void MessageSubscribe()
        {
            MessagingCenter.Subscribe<FormReleveLibreViewModel>(this, "prorieteDesc_ValueChanged", sender =>
            {
                HasModifications = true;
            });
        }


        /// <summary>
        /// Uses the same subscriber and message name, so it removes the handler registered by
        /// MessageSubscribe.
        /// </summary>
        public void MessageUnsubscribe()
        {
            MessagingCenter.Unsubscribe<FormReleveLibreViewModel>(this, "prorieteDesc_ValueChanged");
        }

        #endregion -Methodes-
    }
}
