/*
 * Drives the form for entering one reading of a counter, measure or state against a
 * `CompteurMesure`, on top of the shared `ReleveViewModel`. `Create` reuses an open reading of the
 * same counter or builds a new one. `Init` then loads it, sets the type-dependent title and
 * buttons, and starts background loads of instructions, previous readings and anomalies. `Submit`
 * runs `CheckPersistent` and the date checks, saves the reading and copies the new last value onto
 * the counter in the offline store. Changing the counter goes through a separate form whose
 * callback, `CompteurChanged`, reinitialises this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms.CompteurMesure;
using evrenix.mobility.Touch.ViewForms.Releve;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.CompteurMesure;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static data.Referentiel;
using engine;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Releve
{
    using Intervention = dao.Intervention;
    using CompteurMesure = dao.CompteurMesure;
    public class FormReleveCompteurViewModel : ReleveViewModel
    {
        #region Fields

        #region Messages

        /// <summary>
        /// Sent through MessagingCenter by `LoadPrecedentsReleves`, with this view model as sender,
        /// once the previous-reading properties have been set on the main thread.
        /// </summary>
        public const string MSG_DERNIERE_VALEUR_CHANGED = nameof(MSG_DERNIERE_VALEUR_CHANGED);

        #endregion Messages

        /// <summary>
        /// `DateTime.MinValue` stands for "no previous reading", so the date comparison in
        /// `CheckPersistent` can never reject against it.
        /// </summary>
        private DateTime _dateDernierReleve = DateTime.MinValue;
        private decimal _valeurDernierReleve = 0;
        private string _valeurDernierReleveText = string.Empty;
        private string _natureDernierReleve = string.Empty;
        private string _titleDernierReleve = string.Empty;
        private bool _isHistoryVisible = false;
        private bool _isChangerCompteurVisible = false;
        /// <summary>
        /// Both bounds start at the full decimal range, so the bound checks pass until `BindToView`
        /// narrows them for the counter type.
        /// </summary>
        private decimal _borneMax = decimal.MaxValue;
        private decimal _borneMin = decimal.MinValue;

        private string _subtitle = string.Empty;

        #endregion Fields

        #region Properties

        public DateTime DateDernierReleve
        {
            get => _dateDernierReleve;
            set => SetProperty(ref _dateDernierReleve, value);
        }

        public decimal ValeurDernierReleve
        {
            get => _valeurDernierReleve;
            set => SetProperty(ref _valeurDernierReleve, value);
        }

        public string ValeurDernierReleveText
        {
            get => _valeurDernierReleveText;
            set => SetProperty(ref _valeurDernierReleveText, value);
        }

        public string NatureDernierReleve
        {
            get => _natureDernierReleve;
            set => SetProperty(ref _natureDernierReleve, value);
        }

        public string TitleDernierReleve
        {
            get => _titleDernierReleve;
            set => SetProperty(ref _titleDernierReleve, value);
        }

        public bool IsHistoryVisible
        {
            get => _isHistoryVisible;
            set => SetProperty(ref _isHistoryVisible, value);
        }

        public bool IsChangerCompteurVisible
        {
            get => _isChangerCompteurVisible;
            set => SetProperty(ref _isChangerCompteurVisible, value);
        }

        /// <summary>
        /// Set only in `Init` from the counter type code, falling back to the counter code when the
        /// type or its code is null; the three `Is…` properties compare against it.
        /// </summary>
        public string TypeCompteur { get; private set; }

        public decimal BorneMax
        {
            get => _borneMax;
            set => SetProperty(ref _borneMax, value);
        }

        public decimal BorneMin
        {
            get => _borneMin;
            set => SetProperty(ref _borneMin, value);
        }

        /// <summary>
        /// State-type readings keep their yes/no value in `ValeurLue`: any value above zero shows
        /// as yes, and zero or a negative value shows as no.
        /// </summary>
        public string ValueBoolText => ValeurLue > 0 ? Trad.oui : Trad.non;

        public string Subtitle
        {
            get => _subtitle;
            set => SetProperty(ref _subtitle, value);
        }

        public bool IsCompteur => TypeCompteur == CodeLibelles.TypeCompteur.CodeCompteur;
        public bool IsMesure => TypeCompteur == CodeLibelles.TypeCompteur.CodeMesure;
        public bool IsEtat => TypeCompteur == CodeLibelles.TypeCompteur.CodeEtat;

        #endregion Properties

        #region Commands

        public ICommand OpenHistoryCommand { get; private set; }

        public ICommand SubmitCommand { get; private set; }

        public ICommand ChangerCompteurCommand { get; private set; }

        public ICommand ChangeValueBoolCommand { get; private set; }

        #endregion Commands

        public FormReleveCompteurViewModel()
        {
            LoadConsignesCommand = new Command(() => LoadConsignes());
            OpenHistoryCommand = new AsyncCommand(OpenHistoryAsync);
            SubmitCommand = new Command(() => { Submit(); });
            ChangerCompteurCommand = new AsyncCommand(ChangerCompteurAsync);
            // Flips `ValeurLue` between 1 and 0 on the main thread unless the field is read-only.
            // `ValueBoolText` is computed, so its change is raised by hand.
            ChangeValueBoolCommand = new Command(() =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (!Personnalisation.ValeurLue.ReadOnly)
                    {
                        ValeurLue = ValeurLue > 0 ? 0 : 1;
                        RaisePropertyChange(nameof(ValueBoolText));
                        HasModifications = true;
                    }
                });
            });
        }

        #region Methods

        /// <summary>
        /// Returns false only for a null counter. Any other input ends in `Init` on either a reused
        /// open reading or a new one, and returns true. `numeroOrdreAAssigner` becomes the
        /// reading's order number in both cases.
        /// </summary>
        public bool Create(CompteurMesure compteurMesure, RapportReleve rapport = null, int numeroOrdreAAssigner = 0)
        {
            if (compteurMesure == null)
                return false;

            // Releve par ordre
            Filtre filtreReleveIntervention = new Filtre("HistoriqueCompteurMesure");

            // Without a persistent intervention no intervention filter is added, so candidates
            // come from the whole offline history.
            if (InterventionFactory.Factory.Persistent != null)
                filtreReleveIntervention.AddFiltreAttribute("Intervention", null, InterventionFactory.Factory.Persistent.Id + "!");

            // Matches on the counter's unique id and keeps only readings not yet done. The first
            // match wins when there are several.
            var objs = DataManager.Offline.GetObjects<HistoriqueCompteurMesure>(filtreReleveIntervention, 0)
                .FindAll(x => x.CompteurMesure?.GetUniqueId() == compteurMesure?.GetUniqueId() &&
                              !x.ReleveFait);
            
            if (objs.Count >= 1)
            {
                // This unrounded time is replaced by a rounded one in `Init`, because the reading
                // is still not done.
                objs[0].DateHeure = DateTime.Now;
                objs[0].NumeroOrdre = numeroOrdreAAssigner;
                Init(objs[0]);
                // `CreationMode` is left untouched on this path. `CompteurChanged` relies on it to
                // decide whether it may swap the counter on an unsaved reading.
                return true;
            }

            // Creation release
            var releve = DomainObjectFactory.NewObject<HistoriqueCompteurMesure>();
            releve.NumeroOrdre = numeroOrdreAAssigner;
            // New readings are attached to the current intervention, which is null when none is
            // persistent.
            releve.DateHeure = tools.EvrenixUtils.RoundDateTime(DateTime.Now);
            releve.Intervention = (Intervention)InterventionFactory.Factory.Persistent;
            releve.CompteurMesure = compteurMesure;
            releve.NatureReleve = null;

            if (rapport != null)
            {
                releve.Rapport = rapport;
            }

            // affectation automatique du matricule de l'appareil selon personne (pour intervention située)
            if (string.IsNullOrEmpty(releve.MatriculeAppareil) && (releve.CompteurMesure == null || releve.CompteurMesure.TypeCompteur == CodeLibelles.TypeCompteur.ObjMesure))
            {
                #region Matricule appareil vide si compteur objet mesure

                List<DomainObject> relNatureReleve = DataManager.Offline.GetObjects<DomainObject>(Filtres.GetRelNatureRelevePersonneFiltre(), 0);

                // Takes the device number from the first person-nature relation whose `Nature`
                // equals the reading's `NatureReleve`. Each object returned by the filter is cast
                // to `RelNatureRelevePersonne` by the loop.
                foreach (RelNatureRelevePersonne rel in relNatureReleve)
                {
                    if (rel.Nature == releve.NatureReleve)
                    {
                        releve.MatriculeAppareil = rel.MatriculeAppareil;
                        break;
                    }
                }

                #endregion Matricule appareil vide si compteur objet mesure
            }

            // Marks the reading as new. `CompteurChanged` uses this when the reading is not yet in
            // the offline store.
            CreationMode = true;

            Init(releve);
            return true;
        }

        /// <summary>
        /// On a missing reading or counter, it shows a toast and returns null instead of a task.
        /// Otherwise it returns the base initialisation task, without waiting for the background
        /// loads started below.
        /// </summary>
        public override Task Init(HistoriqueCompteurMesure releve)
        {
            if (releve == null || releve?.CompteurMesure == null)
            {
                Toast.Show(Toast.EBadge.Error, $"{Trad.le_releve}{Trad.pas_pu_recupere}");
                return null;
            }

            // Readings already done keep their saved time; open ones are stamped with the current
            // rounded time.
            if (!releve.ReleveFait)
                releve.DateHeure = tools.EvrenixUtils.RoundDateTime(DateTime.Now);

            var retour = base.Init(releve);

            LoadRelevesSuivantCommand?.Execute(null);

            TypeCompteur = releve.CompteurMesure?.TypeCompteur?.Code ?? CodeLibelles.TypeCompteur.CodeCompteur;
            // The change-counter button appears only for counter-type readings that are still open
            // and when the `changerCompteur` right is granted.
            IsChangerCompteurVisible = IsCompteur && !ReleveFait && DroitManager.Authorized("changerCompteur", "compteurMesure", false, true);
            Title = IsCompteur ? Trad.releve_compteur : IsEtat ? Trad.releve_etat : Trad.releve_mesure;
            Subtitle = $"{Entity.CompteurMesure?.Libelle}" + $" - ({Entity?.CompteurMesureCode})";

            // The factory's persistent counter must be set before the background loads start.
            // `LoadPrecedentsReleves` reads history through this factory, and `OpenHistoryAsync`
            // reads the same value.
            ReleveCompteurFactory.Factory.Persistent = releve.CompteurMesure;

            // Gere l'etat lecture seule
            if(releve.Intervention != null && (int)InterventionFactory.Factory.IsReadOnly(releve.Intervention) != 0)
            {
                // `ReadOnly` is only ever raised here, never cleared, so a reinitialisation keeps
                // an earlier read-only state.
                ReadOnly = true;
            }

            if (TypeCompteur == CodeLibelles.TypeCompteur.CodeEtat)
                RaisePropertyChange(nameof(ValueBoolText));

            // These loads are fire-and-forget. `LoadConsignes` and `LoadPrecedentsReleves` move
            // their UI updates onto the main thread themselves.
            Task.Run(() =>
            {
                LoadConsignesCommand?.Execute(null);
            }).ConfigureAwait(false);

            // Charge les valeurs relevées précédémment
            Task.Run(LoadPrecedentsReleves).ConfigureAwait(false);

            Task.Run(() =>
            {
                LoadAnomaliesCommand?.Execute(null);
            }).ConfigureAwait(false);

            // Charge la personnalisation
            LoadPersonnalisation();

            // Returns the base initialisation task.
            return retour;
        }

        public override void BindToView()
        {
            base.BindToView();

            // Only counter-type readings are bounded: the maximum is the counter's
            // `LimiteCompteur` and the minimum is 0. For example, with a limit of 99999, a reading
            // of 100000 fails in `CheckPersistent`. Other types keep the full decimal range.
            BorneMax = Entity?.CompteurMesure?.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeCompteur ? Entity.CompteurMesure.LimiteCompteur : decimal.MaxValue;
            BorneMin = Entity?.CompteurMesure?.TypeCompteur?.Code == CodeLibelles.TypeCompteur.CodeCompteur ? 0 : decimal.MinValue;
        }

        /// <summary>
        /// Order of checks: mandatory fields, `CheckPersistent`, date present, date not in the
        /// future. Each failure shows a toast and returns false. Because `CheckPersistent` runs
        /// before the empty-date check, an empty date with a known last reading shows the "earlier
        /// than last reading" message first.
        /// </summary>
        public override bool Submit(bool backAfterSubmitted = true)
        {
            if (!CheckMandatory())
            {
                Toast.Show(Toast.EBadge.Error, Trad.erreur_validation_message.UpperFirstChar());
                return false;
            }

            if (!CheckPersistent())
                return false;

            if (DateHeure == DateTime.MinValue)
            {
                Toast.Show(Toast.EBadge.Error, Trad.date_releve_obligatoire.UpperFirstChar());
                return false; ;
            }

            // Only the date part is compared with the current time, so any time today passes,
            // while tomorrow fails.
            if (DateHeure.Date > DateTime.Now)
            {
                Toast.Show(Toast.EBadge.Error, Trad.date_releve_pas_futur.UpperFirstChar());
                return false;
            }

            // Set before `BindToEntity`, so the saved entity carries the done flag that the
            // counter update below tests.
            if (Entity.CompteurMesureId != null)
            {
                ReleveFait = true;
            }

            // Bind des données
            BindToEntity();

            // Enregistrement du relevé
            if (Entity.Save())
            {
                // mise à jour de la dernière valeur releve au compteur
                if (Entity.CompteurMesure != null && Entity.ReleveFait && Entity.DateHeure >= Entity.CompteurMesure.DateHeureReleve)
                {
                    // The counter's last values move forward only when this reading is at least as
                    // recent as the counter's stored reading time. A back-dated reading is saved
                    // but leaves the counter unchanged.
                    ModelCompteurMesure compteurModel = (ModelCompteurMesure)Entity.CompteurMesure.Model;
                    compteurModel.DateHeureReleve = Entity.DateHeure;
                    compteurModel.ValeurLue = Entity.ValeurLue;
                    compteurModel.ValeurReelle = Entity.ValeurReelle;

                    // The updated counter model is written to the offline store under the counter
                    // type name.
                    DataManager.Offline.Append(nameof(CompteurMesure), compteurModel);
                }

                // Mise à jour du relevé suivant, si il y en a un
                if (!string.IsNullOrEmpty(ReleveSuivant?.Id ?? string.Empty))
                {
                    // Reloads the next reading from the offline store, so the view model holds the
                    // stored copy after this save.
                    HistoriqueCompteurMesure releveSuivant = DataManager.Offline.GetObject<HistoriqueCompteurMesure>(nameof(HistoriqueCompteurMesure), ReleveSuivant.Id);
                    ReleveSuivant = releveSuivant;
                }

                // Base submission, and any navigation back, happens only after a successful save;
                // a failed save returns false.
                return base.Submit(backAfterSubmitted);
            }

            return false;

        }

        /// <summary>
        /// The date rule applies to every type; the value and anomaly rules below apply only to
        /// counters. The anomaly is the selected entry, or null when the index is outside the list.
        /// </summary>
        private bool CheckPersistent()
        {
            if (DateDernierReleve > DateHeure)
            {
                Toast.Show(Toast.EBadge.Error, Trad.date_releve_anterieur_dernier_releve.UpperFirstChar());
                return false;
            }

            if (IsCompteur)
            {
                var anomalie = AnomalieIndex >= 0 && AnomalieIndex < AnomaliesDataSource.Count ?
                    AnomaliesDataSource[AnomalieIndex] : null;

                if(ValeurLue > BorneMax)
                {
                    Toast.Show(Toast.EBadge.Error, $"{string.Format(Trad.error_borne_max_atteinte.UpperFirstChar(), Math.Round(BorneMax, 0))}");
                    return false;
                }

                if (ValeurLue < BorneMin)
                {
                    Toast.Show(Toast.EBadge.Error, $"{string.Format(Trad.error_borne_min_atteinte.UpperFirstChar(), Math.Round(BorneMin, 0))}");
                    return false;
                }

                // A zero reading passes unless a selected anomaly forbids a missing reading; with
                // no anomaly, zero is accepted here.
                if (ValeurLue == 0)
                {
                    if(anomalie != null && !anomalie.AutoriseAbsenceReleve)
                    {
                        Toast.Show(Toast.EBadge.Error, Trad.anomalie_autorise_pas_absence_releve.UpperFirstChar());
                        return false;
                    }
                }
                else
                {
                    // A non-zero value with a real anomaly (not `aucuneAnomalie`) is rejected when
                    // that anomaly does not accept a value.
                    if(anomalie != null && anomalie.Id != "aucuneAnomalie" && !anomalie.ValeurRecevable)
                    {
                        Toast.Show(Toast.EBadge.Error, Trad.anomalie_pas_type_valeur_recevable.UpperFirstChar());
                        return false;
                    }
                }

                // A drop below the last value needs an anomaly. For example, with a last value of
                // 1200 and a reading of 1150, no anomaly or `aucuneAnomalie` is rejected with the
                // counter's stored value and date. Another anomaly must allow lower readings. A
                // last value of 0 skips this check.
                if (ValeurDernierReleve != 0 && ValeurLue < ValeurDernierReleve)
                {
                    if (anomalie == null || (anomalie != null && anomalie.Id == "aucuneAnomalie"))
                    {
                        Toast.Show(Toast.EBadge.Error, $"{string.Format(Trad.dernier_releve_a_le.UpperFirstChar(), Entity.CompteurMesure.ValeurLue, Entity.CompteurMesure.DateHeureReleve)}");
                        return false;
                    }

                    if (anomalie != null && !anomalie.AutoriseReleveInferieur)
                    {
                        Acr.UserDialogs.UserDialogs.Instance.Toast(Trad.anomalie_autorise_pas_releve_inferieur.UpperFirstChar());
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The view model's read-only state is copied in before the base load, and a failed base
        /// load forces read-only. Afterwards the listed fields are made optional. For the counter
        /// code the boolean field is made optional, and for the state code the decimal field is
        /// made required.
        /// </summary>
        protected override bool LoadPersonnalisation()
        {
            Personnalisation.ReadOnly = ReadOnly;

            if (!base.LoadPersonnalisation())
            {
                Personnalisation.ReadOnly = true;
                return false;
            }

            Personnalisation.MatriculeAppareil.Required = false;
            Personnalisation.Lieu.Required = false;
            Personnalisation.Rapport.Required = false;
            Personnalisation.Conforme.Required = false;

            Personnalisation.ValeurTexte.Required = false;
            Personnalisation.ValeurString.Required = false;
            Personnalisation.ValeurDate.Required = false;
            Personnalisation.ValeurInt.Required = false;
            Personnalisation.ValeurEnum.Required = false;

            if (Entity.CompteurMesureCode == CodeLibelles.TypeCompteur.CodeCompteur)
            {
                Personnalisation.ValeurBool.Required = false;
            }
            else if (Entity.CompteurMesureCode == CodeLibelles.TypeCompteur.CodeEtat)
            {
                Personnalisation.ValeurDecimal.Required = true; 
            }

            return true;
        }

        /// <summary>
        /// Adds the counter's next-reading instruction after the base list, on the main thread. It
        /// returns true even when the base load fails, and in that case adds nothing.
        /// </summary>
        protected override bool LoadConsignes()
        {
            if (base.LoadConsignes())
            {
                if (!string.IsNullOrEmpty(Entity?.CompteurMesure?.ConsigneProchainRelevage))
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ConsignesDataSource.Add(new ConsigneParc
                        {
                            Libelle = Trad.consigne_dernier_releve,
                            Note = Entity.CompteurMesure.ConsigneProchainRelevage
                        });

                        RaisePropertyChange(nameof(ConsignesDataSource));
                    });
                }
            }

            return true;
        }

        /// <summary>
        /// Runs on a background task started by `Init`. The shown date and value come from the
        /// counter itself. The history is used only for the history button and, as a fallback
        /// nature label, the entry with the highest `ValeurReelle`.
        /// </summary>
        public void LoadPrecedentsReleves()
        {
            HistoriqueCompteurMesure dernierReleve = null;
            string titleDernierReleve = IsCompteur ? Trad.releve_precedent : IsEtat ? Trad.etat_precedent : Trad.mesure_precedent;

            List<HistoriqueCompteurMesure> historique = ReleveCompteurFactory.Factory.LoadHistorique() ? ReleveCompteurFactory.Factory.HistoriqueData : new List<HistoriqueCompteurMesure>();

            // Récupère le dernier relevé
            if (historique.Count > 0)
                dernierReleve = historique.OrderByDescending(x => x.ValeurReelle).FirstOrDefault();

            MainThread.BeginInvokeOnMainThread(() =>
            {
                DateDernierReleve = Entity.CompteurMesure?.DateHeureReleve ?? DateTime.MinValue;
                ValeurDernierReleve = Entity.CompteurMesure?.ValeurLue ?? 0;
                // State readings show yes or no. Other types show the value with three decimals,
                // followed by the counter's unit label when there is one.
                ValeurDernierReleveText = IsEtat ? ValeurDernierReleve > 0 ? Trad.oui.UpperFirstChar() : Trad.non.UpperFirstChar() : $"{tools.EvrenixUtils.DecimalTostring(ValeurDernierReleve, 3)} {Entity.CompteurMesure.UniteComptageMesure?.Libelle ?? string.Empty}";
                NatureDernierReleve = Entity.CompteurMesure?.DerniereNatureRelevee?.Libelle ?? dernierReleve?.NatureReleve?.Libelle ?? string.Empty;
                TitleDernierReleve = titleDernierReleve;
                IsHistoryVisible = historique.Count > 0;

                MessagingCenter.Send(this, MSG_DERNIERE_VALEUR_CHANGED);
            });
        }

        /// <summary>
        /// Builds the history list for the factory's persistent counter. The page push is posted to
        /// the main thread and not awaited, so the task completes before navigation happens.
        /// </summary>
        public async Task OpenHistoryAsync()
        {
            var vm = new ListeHistoriqueCompteurMesureViewModel();
            vm.Init(ReleveCompteurFactory.Factory.Persistent as CompteurMesure);

            var view = new ListeHistoriqueCompteurMesureView
            {
                BindingContext = vm
            };

            MainThread.BeginInvokeOnMainThread(() => App.CurrentPage.Navigation.PushAsync(view));
        }

        /// <summary>
        /// Passes the last read value and `CompteurChanged` as the callback the change form calls
        /// with the new counter id.
        /// </summary>
        public async Task ChangerCompteurAsync()
        {
            var vm = new FormChangementCompteurViewModel();
            vm.Init(Entity?.CompteurMesure, ValeurDernierReleve, CompteurChanged);

            var view = new FormChangementCompteurView()
            {
                BindingContext = vm
            };

            await App.CurrentPage.Navigation.PushAsync(view);
        }

        /// <summary>
        /// Returns false for an empty id and true otherwise, even when neither branch below runs. A
        /// copy of this reading found in the offline store wins. Otherwise, only a new reading has
        /// its counter swapped to the one loaded by id. Both branches reinitialise the form and go
        /// back one page.
        /// </summary>
        private bool CompteurChanged(string compteurId)
        {

            if (string.IsNullOrEmpty(compteurId))
                return false;


            var releve = DataManager.Offline.GetObject<DomainObject>(nameof(HistoriqueCompteurMesure), Entity.Id) as HistoriqueCompteurMesure;

            if (releve != null && releve != null)
            {
                Init(releve);
                AbstractAppManager.Instance.Back(true);
            }
            else if (CreationMode)
            {
                var nouveauCompteur = DataManager.Offline.GetObject<CompteurMesure>(nameof(CompteurMesure), compteurId);
                Entity.CompteurMesure = null;
                Entity.CompteurMesure = nouveauCompteur;

                Init(Entity);

                AbstractAppManager.Instance.Back(true);
            }

            return true;
        }

        #endregion Methods
    }
}
