/*
 * Holds the view state for one expense line and converts between the entity's single purchase/sale
 * timestamp (DateAchatVente) and the separate date, time and duration fields the view binds to.
 * Setting the date also updates the Realise flag and whether it can be edited, based on how the
 * date compares with today. BindToView copies the entity values into these fields. LoadData fills
 * the list of intervenants from offline data on a background thread, then sets the displayed label
 * on the main thread.
 */
using engine;
using core;
using dao;
using data;
using tools;
using static engine.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace evrenix.mobility.Touch.ViewModels.LigneDepense
{
    public class LigneDepenseViewModel : evrenix.mobility.Touch.ViewModels.LigneDepenseViewModel
    {
        public string IntervenantLibelle
        {
            get => _intervenantLibelle;
            set => SetProperty(ref _intervenantLibelle, value, null, "IntervenantLibelle");
        }
        public List<ModelItem> ListIntervenants { get; protected set; } = new List<ModelItem>();

        private string _intervenantLibelle = "";
        private DateTime _date;
        private TimeSpan _time = new TimeSpan();
        private TimeSpan _duree = new TimeSpan();
        /// <summary>
        /// Rebuilds DateAchatVente from the new date plus the current TimeView.
        /// </summary>
        public DateTime DateView
        {
            get => _date;
            set
            {
                if (!EvrenixUtils.IsEmpty(value))
                {
                    // A past date that differs from the stored one forces Realise on and locks it.
                    // A future date forces it off and locks it. Today unlocks it. For example, if
                    // today is the 10th, the stored date is the 8th and the new date is the 5th,
                    // Realise becomes true and read-only.
                    if (value.Date < DateTime.Today)
                    {
                        // Re-setting the date that is already stored leaves Realise unchanged.
                        if (value.Date != this.DateAchatVente.Date)
                        {
                            Realise = true; Entity.Realise = true;
                            Personnalisation.Realise.ReadOnly = true;
                        }
                    }
                    else if (value.Date > DateTime.Today)
                    {
                        if (value.Date != this.DateAchatVente.Date)
                        {
                            Realise = false; Entity.Realise = false;
                            Personnalisation.Realise.ReadOnly = true;
                        }
                    }
                    else
                    {
                        Personnalisation.Realise.ReadOnly = false;
                    }
                }

                SetProperty(ref _date, value, null, "DateView");

                // A MinValue date also clears the time, so DateAchatVente stays exactly MinValue.
                if (value.Equals(DateTime.MinValue)) TimeView = TimeSpan.Zero;

                this.DateAchatVente = value.Add(TimeView);
            }
        }
        public TimeSpan TimeView
        {
            get => _time;
            set
            {
                if (value != _time)
                {
                    SetProperty(ref _time, value, null, "TimeView");

                    // Only hours and minutes are kept, so 14:35:50 is stored as 14:35.
                    this.DateAchatVente = this.DateAchatVente.Date.Add(new TimeSpan(value.Hours, value.Minutes, 0));
                }
            }
        }
        public TimeSpan DureeAchatView
        {
            get => _duree;
            set
            {
                SetProperty(ref _duree, value, null, "DureeAchatView");
            }
        }
        /// <summary>
        /// True for MinValue and for any date up to 1 Jan 1900.
        /// </summary>
        public bool DateIsNull => DateView <= new DateTime(1900, 1, 1);
        public LigneDepenseViewModel() : base()
        {

        }
        public virtual Task Init(dao.LigneDepense LigneDepense = null)
        {
            Task task = base.Init(LigneDepense);
            Load(false);
            // The sub-line is looked up by id after base initialisation.
            if (LigneDepense != null && !string.IsNullOrEmpty(LigneDepense.SousLigneDepenseId))
                this.Entity.SousLigneDepense = dao.DomainObjectFactory.GetObject<SousLigneDepense>(LigneDepense.SousLigneDepenseId);
            return task;
        }
        public override void BindToView()
        {
            base.BindToView();
            // The date is set before the time: the DateView setter first combines the new date
            // with the old TimeView, then TimeView replaces the time part.
            this.DateView = this.Entity.DateAchatVente.Date;
            this.TimeView = this.Entity.DateAchatVente.TimeOfDay;
            // The duration is converted from the decimal quantity.
            this.DureeAchatView = EvrenixUtils.DecimalToTime(this.QuantiteAchatVente);
        }
        /// <summary>
        /// Runs on the thread pool; because the method is async void, callers cannot await its
        /// completion.
        /// </summary>
        protected virtual async void LoadIntervenant()
        {
            await Task.Run(() =>
            {
                // Builds a pipe-separated site list: the user's establishment, the current
                // intervention's address, then supplier ids, e.g. "E1|A1|F1|F2".
                string sites = engine.Sync.Engine.CurrentUser?.EtablissementId + "|" + ((dao.BaseEntityFactory<dao.Intervention>)dao.InterventionFactory.Factory).Entity?.AdresseId + "|";
                Filtre filtre = new Filtre("RelFournisseur");
                filtre.AddFiltreAttribute("SiteImpute", engine.Sync.Engine.CurrentUser?.EtablissementId);
                List<dao.DomainObject> list = ((IDataManager)DataManager.Offline).GetObjects<dao.DomainObject>(filtre, 0);
                // The Count check guards Aggregate, which throws on an empty sequence.
                if (list.Count > 0)
                    sites += list.OfType<dao.RelFournisseur>().Select(f => f.FournisseurId).Aggregate((a, b) => a + "|" + b);

                Filtre filtreIntervenant = new Filtre("Personne", "Intervenant");
                filtreIntervenant.AddFiltreAttribute("Etablissement", sites);
                List<dao.DomainObject> listIntervenants = ((IDataManager)DataManager.Offline).GetObjects<dao.DomainObject>(filtreIntervenant, 0);
                listIntervenants.Sort();
                foreach (dao.Personne item in listIntervenants)
                {
                    // SubTitle is empty for team-service people, "1#" when there is no preferred
                    // team, otherwise "0#" plus the team label. Check matches on the unique id,
                    // while Focused matches on Id.
                    ListIntervenants.Add(new core.ModelItem(item)
                    {
                        Tag = item.GetUniqueId(),
                        Title = item.NomComplet,
                        SubTitle = item.ServiceEquipe ? "" : item.ServiceEquipePreferentiel == null ? "1#" : "0#" + item.ServiceEquipePreferentiel.Libelle,
                        Check = item.GetUniqueId() == this.ImputationPersonne,
                        Focused = item?.Id == this.ImputationPersonne
                    });
                }

                // The label is set on the main thread because the view binds to it.
                MainThread.BeginInvokeOnMainThread(() => IntervenantLibelle = ImputationPersonneLibelle);
            });
        }
        /// <summary>
        /// Starts loading intervenants without waiting for it to finish.
        /// </summary>
        protected virtual void LoadData()
        {
            LoadIntervenant();
        }
    }
}
