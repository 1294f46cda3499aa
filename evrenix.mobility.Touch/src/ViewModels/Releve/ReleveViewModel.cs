/*
 * Drives the screen for entering one meter or free-form reading on top of the shared historique
 * view model. Init stamps a missing time, loads the parameter rows that BindToView and LoadNatures
 * read, then binds entity values into the view properties, including the split date and time pair
 * that rebuilds DateHeure. Commands fill the instruction list, the anomaly picker and the nature
 * picker. Data is read from DataManager.Offline, often on a worker thread, and then published back
 * on the main thread. LoadReleveSuivant picks the next unfinished reading of the intervention or
 * tour, and OpenReleveSuivant replaces the current page with a form for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms;
using evrenix.mobility.Touch.ViewForms.Releve;
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static data.Referentiel;
using tools;
using Xamarin.Forms;
using static evrenix.mobility.Touch.ViewModels.Common.ViewModelBase;
using static core.ConfigurationManagerAccess;
using static core.StringExtensions;
using PersonnalisationModel = evrenix.mobility.Touch.PersonnalisationModel;
using System.Linq;
using Xamarin.Essentials;
using System.Reflection;

namespace evrenix.mobility.Touch.ViewModels.Releve
{
    using CompteurMesure = dao.CompteurMesure;
    public class ReleveViewModel : HistoriqueCompteurMesureViewModel
    {
        #region Property

        /// <summary>
        /// Bindable flag for the view; no logic in this class reads it.
        /// </summary>
        private bool _readOnly = false;
        public bool ReadOnly
        {
            get => _readOnly;
            set => SetProperty(ref _readOnly, value);
        }

        private ObservableCollection<ConsigneParc> _consignesDataSource = new ObservableCollection<ConsigneParc>();

        private DateTime _dateReleveView = DateTime.MinValue;

        /// <summary>
        /// Date half of the edited timestamp. Setting MinValue also resets the time to zero, so
        /// DateHeure becomes exactly MinValue instead of MinValue plus a leftover time.
        /// </summary>
        public DateTime DateReleveView
        {
            get => _dateReleveView;
            set
            {
                SetProperty(ref _dateReleveView, value);
                if (value.Equals(DateTime.MinValue))
                {
                    HeureReleveView = TimeSpan.Zero;
                }
                // Recombines the new date with the current time half, so the time of day survives
                // a date change.
                DateHeure = value.Add(HeureReleveView);
            }
        }

        private TimeSpan _heureReleveView = TimeSpan.Zero;

        public TimeSpan HeureReleveView
        {
            get => _heureReleveView;
            set
            {

                // Equal values are ignored, so rebinding the same time leaves DateHeure untouched.
                if (value != _heureReleveView)
                {
                    SetProperty(ref _heureReleveView, value);
                    // Keeps the day already in DateHeure and swaps only its time of day. For
                    // example, 14:30 on a DateHeure of the same day at 09:00 gives that day at
                    // 14:30.
                    DateHeure = DateHeure.Date + value;
                }
            }
        }

        private List<AnomalieReleve> _anomaliesDataSource = new List<AnomalieReleve>();

        /// <summary>
        /// Picker items for anomalies, rebuilt by LoadAnomalies with the "aucuneAnomalie" entry at
        /// index 0.
        /// </summary>
        public List<AnomalieReleve> AnomaliesDataSource
        {
            get => _anomaliesDataSource;
            set => SetProperty(ref _anomaliesDataSource, value);
        }

        private int _anomalieIndex = -1;
        /// <summary>
        /// Picker position into AnomaliesDataSource. Its setter turns a valid position into the
        /// AnomalieReleve id and label.
        /// </summary>
        public int AnomalieIndex
        {
            get => _anomalieIndex;
            set
            {
                SetProperty(ref _anomalieIndex, value);

                // Out-of-range positions, such as -1 when FindIndex has no match, leave the
                // selected anomaly as it was.
                if (value >= 0 && value < AnomaliesDataSource.Count)
                {
                    var anomalie = AnomaliesDataSource[value];

                    // The sentinel entry stands for "no anomaly" and is stored as empty strings,
                    // not as its own id.
                    if (anomalie?.Id == "aucuneAnomalie")
                    {
                        AnomalieReleve = string.Empty;
                        AnomalieReleveLibelle = string.Empty;
                    }
                    else
                    {
                        AnomalieReleve = anomalie?.Id ?? string.Empty;
                        AnomalieReleveLibelle = anomalie?.Libelle ?? string.Empty;
                    }
                }
            }
        }

        public ObservableCollection<ConsigneParc> ConsignesDataSource
        {
            get => _consignesDataSource;
            set => SetProperty(ref _consignesDataSource, value);
        }

        /// <summary>Define the next reason/read</summary>
        public HistoriqueCompteurMesure ReleveSuivant
        {
            get ;
            protected set ;
        }

        /// <summary>
        /// Shown only when LoadReleveSuivant found an unfinished reading to move to.
        /// </summary>
        private bool _isReleveSuivantVisible = false;
        public bool IsReleveSuivantVisible
        {
            get => _isReleveSuivantVisible;
            set => SetProperty(ref _isReleveSuivantVisible, value);
        }




        /// <summary>
        /// Set by derived view models. When true, Init does not stamp a time and
        /// LoadPersonnalisation does not lock DateHeure.
        /// </summary>
        public bool CreationMode { get; protected set; }
        /// <summary>
        /// Items for the nature picker, refilled by LoadNatures each time the picker opens.
        /// </summary>
        private List<ModelItem> _listNatures = new List<ModelItem>();
        /// <summary>
        /// Parametre rows from LoadParametres. Only the first row is used, for the default nature
        /// and for the pose and depose natures that are excluded.
        /// </summary>
        private List<Parametre> _listParametres = new List<Parametre>();

        private bool _hasModifications = false;
        /// <summary>
        /// Raised when the nature changes through the picker. Back asks for confirmation while it
        /// is set, and Submit clears it.
        /// </summary>
        public bool HasModifications
        {
            get => _hasModifications;
            set => SetProperty(ref _hasModifications, value);
        }

        #region Public
        /// <summary>
        ///     Définir la liste des relevés liés à l'intervention pour 
        ///     passer du relevé X au relevé X + 1
        /// </summary>
        public List<HistoriqueCompteurMesure> RelevesIntervention { get; private set; } = new List<HistoriqueCompteurMesure>();

        #endregion

        private string _subtitle = string.Empty;
        public string Subtitle
        {
            get => _subtitle;
            set => SetProperty(ref _subtitle, value);
        }

        private bool _isEcartVisible = false;
        /// <summary>
        /// Reset to false by LoadPersonnalisation.
        /// </summary>
        public bool IsEcartVisible
        {
            get => _isEcartVisible;
            set => SetProperty(ref _isEcartVisible, value);
        }

        #endregion

        #region Command

        /// <summary>Load consignes</summary>
        public ICommand LoadConsignesCommand { get; protected set;}

        /// <summary>Load next read</summary>
        public ICommand LoadRelevesSuivantCommand { get; protected set;}

        public ICommand SelectNatureCommand { get; set; }

        #endregion

        #region Life Cyle Controller

        /// <summary>
        /// The next-reading lookup runs on the thread pool, and LoadReleveSuivant posts its result
        /// back itself. The anomaly and nature commands call their methods directly.
        /// </summary>
        public ReleveViewModel()
        {
            LoadConsignesCommand = new Command(() => LoadConsignes());
            LoadRelevesSuivantCommand = new Command(() => Task.Run(() => LoadReleveSuivant()).ConfigureAwait(false));
            LoadAnomaliesCommand = new Command(LoadAnomalies);
            SelectNatureCommand = new Command(SelectNature);
        }

        public virtual Task Init(HistoriqueCompteurMesure releve)
        {
            // A reading that is neither new nor done gets the current rounded time when it has no
            // date or sits exactly at midnight. A reading that is done keeps its stored time.
            if(!CreationMode && !releve.ReleveFait && (releve.DateHeure == DateTime.MinValue || releve.DateHeure.TimeOfDay == TimeSpan.Zero))
                releve.DateHeure = EvrenixUtils.RoundDateTime(DateTime.Now);

            // The base task is returned without being awaited, so LoadParametres and Load run
            // right after the base call starts.
            Task task = base.Init(releve);
            // Must run before BindToView and LoadNatures, which both read _listParametres[0].
            LoadParametres();

            Load(true);

            return task;
        }

        /// <summary>
        /// Copies the entity timestamp into the date and time pair and chooses the initial nature
        /// label.
        /// </summary>
        public override void BindToView()
        {
            base.BindToView();

            // Store view report modification
            DateReleveView = Entity.DateHeure.Date;
            HeureReleveView = Entity.DateHeure.TimeOfDay;

            // A nature already on the reading wins. Otherwise the default nature from the first
            // parameter row is used. When neither exists, the label shows the "select a nature"
            // prompt.
            if (_listParametres[0].NatureReleveDefautId != null && string.IsNullOrEmpty(NatureReleve))
            {
                NatureReleve = _listParametres[0].NatureReleveDefautId;
                NatureReleveLibelle = _listParametres[0].NatureReleveDefaut?.Libelle.UpperFirstChar();
            }
            else if (string.IsNullOrEmpty(NatureReleve))
            {
                NatureReleveLibelle = Trad.select_nature_releve.UpperFirstChar();
            }

        }

        /// <summary>
        /// Marks the reading as done in the cached intervention list, so the next-reading search
        /// skips it. Returns true in every case.
        /// </summary>
        public virtual bool Submit(bool backAfterSubmitted = true)
        {
            int index = RelevesIntervention.FindIndex(x => x.Id == Entity.Id);
            if (index > -1)
                RelevesIntervention[index].ReleveFait = true;

            if (backAfterSubmitted)
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Cleared before navigating, so the view model no longer reports pending
                    // changes when the page goes back.
                    HasModifications = false;
                    AbstractAppManager.Instance.Back(true);
                });

            return true;
        }

        /// <summary>
        /// Returns false at the first field that the profile marks required and that has no usable
        /// value. Numbers must be above zero, and dates must have a year after 1901, so
        /// DateTime.MinValue counts as missing.
        /// </summary>
        public bool CheckMandatory()
        {
            if (Personnalisation.ValeurLue.Required && ValeurLue <= 0)
                return false;
            if (Personnalisation.ValeurReelle.Required && ValeurReelle <= 0)
                return false;
            if (Personnalisation.NumeroOrdre.Required && !(NumeroOrdre > 0))
                return false;
            if (Personnalisation.Conformite.Required && string.IsNullOrEmpty(Conformite))
                return false;
            if (Personnalisation.Conforme.Required && Conforme == 0)
                return false;
            if (Personnalisation.DateHeure.Required && !(DateHeure.Year > 1901))
                return false;
            if (Personnalisation.ConsigneProchainReleve.Required && string.IsNullOrEmpty(ConsigneProchainReleve))
                return false;
            if (Personnalisation.MatriculeAppareil.Required && string.IsNullOrEmpty(MatriculeAppareil))
                return false;
            if (Personnalisation.Lieu.Required && string.IsNullOrEmpty(Lieu))
                return false;
            if (Personnalisation.Intervention.Required && string.IsNullOrEmpty(this.Intervention))
                return false;
            if (Personnalisation.Rapport.Required && string.IsNullOrEmpty(Rapport))
                return false;
            if (Personnalisation.CompteurMesure.Required && string.IsNullOrEmpty(this.CompteurMesure))
                return false;
            if (Personnalisation.ProprieteDesc.Required && string.IsNullOrEmpty(ProprieteDesc))
                return false;
            if (Personnalisation.NatureReleve.Required && string.IsNullOrEmpty(NatureReleve))
                return false;
            if (Personnalisation.AnomalieReleve.Required && string.IsNullOrEmpty(AnomalieReleve))
                return false;
            if (Personnalisation.ElementParc.Required && string.IsNullOrEmpty(ElementParc))
                return false;
            if (Personnalisation.ValeurString.Required && string.IsNullOrEmpty(ValeurString))
                return false;
            if (Personnalisation.ValeurTexte.Required && string.IsNullOrEmpty(ValeurTexte))
                return false;
            if (Personnalisation.ValeurInt.Required && !(ValeurInt > 0))
                return false;
            if (Personnalisation.ValeurEnum.Required && !(ValeurEnum > 0))
                return false;
            if (Personnalisation.ValeurDecimal.Required && ValeurDecimal <= 0)
                return false;
            if (Personnalisation.ValeurDate.Required && !(ValeurDate.Year > 1901))
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;

            return true;
        }

        /// <summary>
        /// Runs on a worker thread. It builds the nature list and opens the picker with arguments
        /// in the order that SelectionNatureReleveViewModel.Init expects: title, items, callback,
        /// empty flag, parent object.
        /// </summary>
        public async void SelectNature()
        {
            await Task.Run(() =>
            {
                IsLoading = true;
                LoadNatures();
                // The empty flag is true when no nature is chosen yet. SelectNature_Callback
                // receives the choice.
                AbstractAppManager.Instance.PresentContentPage<SelectionNatureReleveViewModel>(new object[]
                {
                    Trad.nature,
                    _listNatures,
                    new ActionCallBack<object>(SelectNature_Callback),
                    string.IsNullOrEmpty(NatureReleve),
                    Entity
                });
                IsLoading = false;
            });
        }

        #endregion

        #region Load

        /// <summary>
        /// Builds a map from each ModelHistoriqueCompteurMesure property to its value on the entity
        /// and passes it as request values for the "HistoriqueCompteurMesure" profile.
        /// </summary>
        protected virtual bool LoadPersonnalisation()
        {
            Dictionary<string, string> valeursRequete = new Dictionary<string, string>();
            foreach (PropertyInfo prop in typeof(ModelHistoriqueCompteurMesure).GetRuntimeProperties())
            {
                var key = prop.Name;
                // A trailing "Id" is stripped, so "NatureReleveId" becomes the key "NatureReleve".
                // If a property without the suffix also exists, the later one overwrites the
                // earlier one.
                if (key.EndsWith("Id"))
                {
                    key = key.Substring(0, key.Length - 2);
                }

                // Without an entity, every value is an empty string, and null values also become
                // empty strings.
                valeursRequete[key] = Entity != null ? prop.GetValue(Entity.Model)?.ToString() ?? string.Empty : string.Empty;
            }

            List<PersonnalisationModel> personnalisationItems = LoadPersonnalisation("HistoriqueCompteurMesure", valeursRequete, "");

            // Apply profil
            Personnalisation.Load(personnalisationItems);

            // Force former readonly mode
            Personnalisation.DateHeure.Required = true;
            Personnalisation.DateHeure.Visible = true;
            if (!CreationMode && ReleveFait) Personnalisation.DateHeure.ReadOnly = true;
 
            // Force nature hidden if no natures saved
            Filtre filter = new Filtre("NatureReleve");
            List<DomainObject> objs = DataManager.Offline.GetObjects<DomainObject>(filter, 0);
            // With no nature stored offline, the nature field is hidden even if the profile shows
            // it.
            if (objs.Count() <= 0) Personnalisation.NatureReleve.Visible = false;

            IsEcartVisible = false;

            return true;
        }

        /// <summary>
        /// Gathers the instructions shown for the reading. The meter note comes first, then the
        /// park instructions for the nature's instruction type, keeping only those with a note.
        /// </summary>
        protected virtual bool LoadConsignes()
        {
            string consigneMode = ConfigurationManagerAccess.Manager.GetValue("synchro.compteur.groupeConsigneReleve", "");
            NatureReleve natureReleveEntity = DataManager.Offline.GetObject<NatureReleve>("NatureReleve", this.NatureReleve);

            List<ConsigneParc> consignes = new List<ConsigneParc>();
            //Ajout du libellé et de la note dans les consignes
            if (!string.IsNullOrEmpty(Entity?.CompteurMesure?.Note ?? string.Empty))
            {
                consignes.Add(new ConsigneParc()
                {
                    Libelle = Trad.consigne_compteur,
                    Note = Entity?.CompteurMesure?.Note
                });
            }
            if (Entity?.Intervention?.Parc != null)
            {

                string parcId = Entity.Intervention.ParcId;
                // In "ADRESSE" mode, the address-level park replaces the intervention park when
                // one is found. Otherwise the intervention park is kept.
                if (consigneMode == "ADRESSE")
                {
                    //Recherche du parc DUMMY correspondant à tous les parcs de la même adresse.
                    ElementParc dummy = ParcFactory.Factory.RechercheParcAdresse(Entity.Intervention.Parc);
                    if (!(dummy is null))
                    {
                        parcId = dummy.Id;
                    }
                }

                //Si la nature est vide (null, '') alors on n'affiche rien
                if (natureReleveEntity?.TypeConsigne != null)
                {
                    //Recheche des consignes Nature + Type de la NatureReleve
                    //Si la NatureReleve n'a pas de type alors pas de consigne supplémentaire (ne peut pas être à null) 
                    Filtre filtre = new Filtre("ConsigneParc");
                    filtre.AddFiltreAttribute("Parc", parcId);
                    filtre.AddFiltreAttribute("NatureReleve", "%");
                    filtre.AddFiltreAttribute("TypeConsigne", natureReleveEntity?.TypeConsigne.Code); 
                    List<ConsigneParc> consignesTypes = DataManager.Offline.GetObjects<ConsigneParc>(filtre, 0);
                    foreach (ConsigneParc consigne in consignesTypes)
                    {
                        if (!string.IsNullOrEmpty(consigne?.Note ?? string.Empty))
                            consignes.Add(consigne);
                    }
                }
            }

            // A new collection is assigned on the main thread, because this method can run off the
            // UI thread through the command.
            MainThread.BeginInvokeOnMainThread(() => ConsignesDataSource = new ObservableCollection<ConsigneParc>(consignes));
            return true;
        }

        /// <summary>
        /// Picks the next unfinished reading. It searches forward from the current one first, then
        /// wraps to earlier ones. For the list A, B, C, D with B current and C done, it picks D. If
        /// C and D are both done, it picks A.
        /// </summary>
        private void LoadReleveSuivant()
        {
            // Cas Création / Nouveau
            if (string.IsNullOrEmpty(InterventionFactory.Factory.PersistentId))
                return;

            List<HistoriqueCompteurMesure> releves = RelevesIntervention;
            HistoriqueCompteurMesure releveSuivant = null;
            int index = -1;

            // Seek all own releves from tour
            if (releves.Count == 0)
                releves = InterventionFactory.Factory.GetRelevesTournee();

            // With fewer than two readings there is nothing to move to, so ReleveSuivant is
            // cleared.
            if (releves.Count >= 2)
            {
                index = releves.FindIndex(x => x.Id == Entity.Id);

                // If the current reading is not in the list, nothing is selected.
                if (index >= 0)
                {
                    // Find next 
                    if (index < releves.Count - 1)
                        releveSuivant = releves.Skip(index + 1).FirstOrDefault(x => !x.ReleveFait);

                    // Find prec
                    if (releveSuivant == null && index > 0)
                        releveSuivant = releves.Take(index).FirstOrDefault(x => !x.ReleveFait);
                }
            }

            // The list, the choice and the visibility flag are published together on the main
            // thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                RelevesIntervention = releves;
                ReleveSuivant = releveSuivant;

                IsReleveSuivantVisible = ReleveSuivant != null;

            });
        }

        #endregion

        #region Natures

        public ICommand LoadAnomaliesCommand { get; private set; }

        /// <summary>
        /// Rebuilds _listNatures from every stored nature in sorted order. The natures whose code
        /// matches the pose or depose parameter are left out, and the current nature is marked
        /// focused.
        /// </summary>
        public void LoadNatures()
        {
            Filtre filter = new Filtre("NatureReleve");
            List<DomainObject> lstNatures = DataManager.Offline.GetObjects<DomainObject>(filter, 0);
            lstNatures.Sort();

            _listNatures.Clear();

            foreach (NatureReleve nature in lstNatures)
            {
                // Compares each nature code with the id fields of the first parameter row, so
                // LoadParametres must have run.
                if (_listParametres[0].NatureReleveDeposeId != nature.Code && _listParametres[0].NatureRelevePoseId != nature.Code)
                {
                    _listNatures.Add(new ModelItem(nature)
                    {
                        Tag = nature.GetUniqueId(),
                        Title = nature.Code,
                        SubTitle = nature.Libelle.UpperFirstChar(),
                        Focused = nature?.Id == NatureReleve
                    });
                }
            }
        }

        /// <summary>
        /// Replaces the cached parameter rows with every Parametre stored offline.
        /// </summary>
        public void LoadParametres()
        {
            _listParametres = DataManager.Offline.GetObjects<Parametre>("Parametre", 0);
        }

        /// <summary>
        /// Called by the nature picker. It returns true and marks the view model modified only when
        /// the chosen id differs from the current one.
        /// </summary>
        public bool SelectNature_Callback(object o)
        {
            // Fallback used when the cast fails: the error is logged and this new object stays the
            // candidate.
            NatureReleve nature = DomainObjectFactory.NewObject<NatureReleve>();

            try
            {
                nature = (NatureReleve)o;
            }
            
            catch(Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.ERROR, "NatureSelected", ex.Message, ex, true);
            }

            if (nature?.Id != NatureReleve)
            {
                NatureReleve = nature?.Id;
                // An empty or null id shows the "select a nature" prompt instead of a label.
                NatureReleveLibelle = nature != null && nature.Id != null && nature?.Id != "" ? nature?.Libelle.UpperFirstChar() : Trad.select_nature_releve.UpperFirstChar(); 

                HasModifications = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Load all anomalies depending on nature and setup datasource
        /// </summary>
        public void LoadAnomalies()
        {
            // Builds the anomaly choices allowed for the current nature and reading state, sorted
            // by label, behind the "no anomaly" entry.
            if (Entity is null)
                return;

            List<AnomalieReleve> listeAnomalies = new List<AnomalieReleve>();
            // Without a meter there is no state check, so only the null check in
            // IsAnomalieAcceptable applies.
            EAnomalieState state = Entity.CompteurMesure != null ? FindAnomalie() : EAnomalieState.AucuneAnomalie;

            if (Entity.NatureReleve != null)
            {
                // Only anomalies that RelAnomalieNature links to the reading's nature are kept.
                List<RelAnomalieNature> allConstraints = DataManager.Offline.GetObjects<RelAnomalieNature>("RelAnomalieNature", 0);
                foreach (RelAnomalieNature rel in allConstraints)
                {
                    if (Entity.NatureReleve == rel.Nature && IsAnomalieAcceptable(rel.Anomalie, state)) 
                        listeAnomalies.Add(rel.Anomalie);
                }
            }
            else // if nature is undefined, display all anomalies
            {
                List<AnomalieReleve> all = DataManager.Offline.GetObjects<AnomalieReleve>("AnomalieReleve", 0);
                foreach (AnomalieReleve obj in all)
                {
                    if (IsAnomalieAcceptable(obj, state))
                        listeAnomalies.Add(obj);
                }
            }

            listeAnomalies = listeAnomalies.OrderBy(x => x.Libelle).ToList();
            // The sentinel at index 0 lets the picker show "no anomaly". The AnomalieIndex setter
            // turns it back into empty strings.
            listeAnomalies.Insert(0, new AnomalieReleve {Id = "aucuneAnomalie", Code = "aucuneAnomalie", Libelle = Trad.aucune_anomalie});

            MainThread.BeginInvokeOnMainThread(() =>
            {
                AnomaliesDataSource = listeAnomalies;
                // The list is assigned before the index, because the index setter reads
                // AnomaliesDataSource. An empty AnomalieReleve selects the sentinel.
                AnomalieIndex = listeAnomalies.FindIndex(x => x.Id == (String.IsNullOrEmpty(AnomalieReleve) ? "aucuneAnomalie" : AnomalieReleve));
            });

        }
        /// <summary>
        /// Reading state that filters anomalies. Anything other than AucuneAnomalie makes
        /// IsAnomalieAcceptable check the anomaly's flags.
        /// </summary>
        public enum EAnomalieState
        {
            AucuneAnomalie = 0,
            ValeurRecevable = 1,
            EnAnomalieAbsenceReleve = 2,
            EnAnomalieReleveInferieur = 3
        };

        /// <summary>
        /// 1) Evaluate the state of the entity according to former reading
        /// 2) Define states of valid anomalies
        /// </summary>
        /// <returns>EAnomalieState</returns>
        private EAnomalieState FindAnomalie()
        {
            CompteurMesure cpt = Entity.CompteurMesure;
            EAnomalieState state = EAnomalieState.AucuneAnomalie;
            // Only meters of the CodeCompteur type are judged. Every other type keeps
            // AucuneAnomalie.
            if ((cpt?.TypeCompteur?.Code ?? string.Empty) == CodeLibelles.TypeCompteur.CodeCompteur)
            {
                if (ValeurLue == 0)
                {
                    // A zero reading is acceptable only if the meter's last value is also zero,
                    // the reading is done, and either no anomaly is set or the set anomaly does
                    // not allow a missing reading. Any other zero reading counts as missing.
                    if (cpt.ValeurLue == 0 && ReleveFait && (string.IsNullOrEmpty(AnomalieReleve) ||
                        (DataManager.Offline.GetObject<DomainObject>("AnomalieReleve", AnomalieReleve) is AnomalieReleve analineRel && analineRel?.AutoriseAbsenceReleve == false)))
                    {
                        state = EAnomalieState.ValeurRecevable;
                    }
                    else
                    {
                        state = EAnomalieState.EnAnomalieAbsenceReleve;
                    }
                }
                else if (ValeurLue < cpt.ValeurLue && DateHeure > cpt.DateHeureReleve)
                {
                    state = EAnomalieState.EnAnomalieReleveInferieur;
                }
                else if (ValeurLue != 0)
                {
                    state = EAnomalieState.ValeurRecevable;
                }
            }

            return state;
        }

        /// <summary>
        /// Null anomalies are rejected. In the AucuneAnomalie state, any other anomaly is accepted
        /// without checking its flags.
        /// </summary>
        private bool IsAnomalieAcceptable(AnomalieReleve anomalie, EAnomalieState state)
        {
            if (anomalie is null)
                return false;

            if (state == EAnomalieState.AucuneAnomalie)
                return true;

            // The anomaly must declare itself compatible with the meter's type: counter, state or
            // measure.
            if (!anomalie.CompatibleCompteur && (Entity.CompteurMesure?.TypeCompteur?.Code ?? string.Empty) == CodeLibelles.TypeCompteur.CodeCompteur)
                return false;
            if (!anomalie.CompatibleEtat && (Entity.CompteurMesure?.TypeCompteur?.Code ?? string.Empty) == CodeLibelles.TypeCompteur.CodeEtat)
                return false;
            if (!anomalie.CompatibleMesure && (Entity.CompteurMesure?.TypeCompteur?.Code ?? string.Empty) == CodeLibelles.TypeCompteur.CodeMesure)
                return false;

            // The state decides which permission flag the anomaly must carry.
            switch (state)
            {
                case EAnomalieState.EnAnomalieAbsenceReleve:
                    return anomalie.AutoriseAbsenceReleve;
                case EAnomalieState.EnAnomalieReleveInferieur:
                    return anomalie.AutoriseReleveInferieur;
                case EAnomalieState.ValeurRecevable:
                    return anomalie.ValeurRecevable;
            }

            // Reached only for a state that none of the cases lists.
            return true;
        }

        #endregion

        #region Action

        /// <summary>
        /// Opens the form for ReleveSuivant. Nothing happens when both readings have a meter or
        /// both have a ProprieteDesc. A reading with only a ProprieteDesc gets the free-form form,
        /// and one with only a meter gets the meter form.
        /// </summary>
        public void OpenReleveSuivant()
        {
            if (ReleveSuivant is null)
                return;


            if ((ReleveSuivant.CompteurMesure != null && Entity.CompteurMesure != null) ||
                (ReleveSuivant.ProprieteDesc != null && Entity.ProprieteDesc != null))
                return;

            if (ReleveSuivant.CompteurMesure is null && ReleveSuivant.ProprieteDesc != null)
            {
                FormReleveLibreViewModel formReleveViewModel = new FormReleveLibreViewModel();
                formReleveViewModel.Init(ReleveSuivant);

                FormReleveLibreView view = new FormReleveLibreView
                {
                    BindingContext = formReleveViewModel
                };
                // The removal runs after the awaited push, so the stack never lacks a page in
                // between.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // affiche React suivant
                    await App.CurrentPage.Navigation.PushAsync(view);
                    // remove current react after open the new one
                    App.CurrentPage.Navigation.RemovePage(App.PreviousPage);
                });
            }
            else if (ReleveSuivant.CompteurMesure != null && ReleveSuivant.ProprieteDesc is null)
            {
                FormReleveCompteurViewModel formReleveViewModel = new FormReleveCompteurViewModel();
                formReleveViewModel.Init(ReleveSuivant);

                FormReleveCompteurView view = new FormReleveCompteurView
                {
                    BindingContext = formReleveViewModel
                };

                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // affiche React suivant
                    await App.CurrentPage.Navigation.PushAsync(view);
                    // remove current react after open the new one
                    App.CurrentPage.Navigation.RemovePage(App.PreviousPage);
                });
            }
        }

        #endregion

        /// <summary>
        /// With pending changes, the user must confirm before leaving. Declining keeps the page
        /// open.
        /// </summary>
        protected override async void Back()
        {
            if(HasModifications)
            {
                bool backAuthorized = await Dialog.ShowQuestionAsync(Trad.alert_modifications_en_cours_title.UpperFirstChar(),
                    Trad.alert_modifications_en_cours_message.UpperFirstChar(), Trad.continuer.UpperFirstChar(), Trad.annuler.UpperFirstChar());

                if(backAuthorized)
                    base.Back();
            }
            else
            {
                base.Back();
            }
        }
    }
}
