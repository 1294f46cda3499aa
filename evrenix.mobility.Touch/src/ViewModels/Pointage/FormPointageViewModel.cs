/*
 * Drives the form that creates or edits a time entry (a dao.LigneDepense) on top of the inherited
 * LigneDepenseViewModel. Init must run before LoadCommand; Create is an alternative entry point
 * that builds a new entry, pre-fills its start and length, and then calls Init. LoadData binds the
 * fields and fills the rate picker, the state picker and the field rules on background tasks, and
 * those results feed the intervenant-picker callback and Submit. Submit reads the picker rows
 * back, saves the sub-entry and the intervention, saves one entry per selected person, and then
 * navigates back. Delete removes an entry by id unless its intervention is read-only or the entry
 * is validated.
 */
using core;

using dao;

using data;
using static data.Enums;
using static data.Referentiel;

using engine;
using static engine.Sync;

using service;

using tools;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Pointage
{
    public class FormPointageViewModel : LigneDepense.LigneDepenseViewModel
    {
        #region déclarations de variables privées
        #region données
        int _tauxHoraireIndex = 0;
        int _typePointageIndex = 0;
        private bool _astreinte = false;
        /// <summary>
        /// Set only at the very end of the LoadPersonnalisation background task, so a second call
        /// made before that task finishes runs the whole rule computation again.
        /// </summary>
        bool _persoLoaded = false;
        /// <summary>
        /// True from Init when creating, set again when a person is picked, and cleared after a
        /// successful Submit.
        /// </summary>
        bool _hasModification = false;
        bool _toCreate = false;
        /// <summary>
        /// When true, Submit saves one copy of the entry per row of IntervenantsItemSource instead
        /// of saving Entity itself.
        /// </summary>
        bool _multiplesIntervenants = false;
        #endregion données
        #region sources de données
        List<ModelItem> _tauxHoraireDataSource = new List<ModelItem>();
        List<ModelItem> _typePointageDataSource = new List<ModelItem>();
        List<ModelItem> _intervenantsItemSource = new List<ModelItem>();
        #endregion sources de données
        #endregion déclarations de variables privées

        #region construction
        public FormPointageViewModel()
        {
            SelectIntervenantCommand = new Command(SelectIntervenant);
            SubmitCommand = new Command(Submit);
            LoadCommand = new Command(LoadData);
        }
        #endregion construction

        #region Entité SousLigneDepense
        /// <summary>
        /// The sub-entry found by Entity.SousLigneDepenseId during Init. It stays null when none
        /// exists, and Submit then creates one.
        /// </summary>
        public dao.SousLigneDepense SousLigneDepense { get; private set; }
        #endregion Entité SousLigneDepense

        #region accesseurs en écriture
        #region sources de données
        public List<ModelItem> TauxHoraireDataSource { get => _tauxHoraireDataSource; set => SetProperty(ref _tauxHoraireDataSource, value); }
        public List<ModelItem> IntervenantsItemSource { get => _intervenantsItemSource; set => SetProperty(ref _intervenantsItemSource, value); }
        public List<ModelItem> TypePointageDataSource { get => _typePointageDataSource; set => SetProperty(ref _typePointageDataSource, value); }

        #endregion sources de données

        #region sélection
        /// <summary>
        /// Position in TauxHoraireDataSource, where row 0 is the undefined placeholder with no
        /// Persistent object. Submit turns this index back into a rate id and a rate object.
        /// </summary>
        public int TauxHoraireIndex { get => _tauxHoraireIndex; set => SetProperty(ref _tauxHoraireIndex, value); }
        public int TypePointageIndex { get => _typePointageIndex; set => SetProperty(ref _typePointageIndex, value); }
        public bool HasModification { get => _hasModification; set => SetProperty(ref _hasModification, value); }
        public bool ToCreate { get => _toCreate; set => SetProperty(ref _toCreate, value); }
        public bool MultiplesIntervenants { get => _multiplesIntervenants; set => SetProperty(ref _multiplesIntervenants, value); }
        public bool Astreinte { get => _astreinte; set { SetProperty(ref _astreinte, value); } }
        /// <summary>
        /// True when the intervention's type id ends with the internal-activity code. Such entries
        /// edit the request and report texts and hide the rate, sub-entry and state fields.
        /// </summary>
        public bool IsActiviteInterne => !string.IsNullOrEmpty(Entity.ImputationIntervention?.TypeInterventionId)
                                        && Entity.ImputationIntervention.TypeInterventionId.EndsWith(CodeLibelles.TypeIntervention.CodeActiviteInterne);
        #endregion sélection

        #region saisie
        string _descriptifCompteRendu = "";
        public string DescriptifCompteRendu { get => _descriptifCompteRendu; set => SetProperty(ref _descriptifCompteRendu, value); }

        string _descriptifDemande = "";
        public string DescriptifDemande { get => _descriptifDemande; set => SetProperty(ref _descriptifDemande, value); }
        #endregion saisie
        #endregion accesseurs en écriture

        #region commandes

        #region SelectIntervenantCommand
        public ICommand SelectIntervenantCommand { get; set; }
        #endregion SelectIntervenantCommand

        #region SubmitCommand
        public ICommand SubmitCommand { get; set; }
        #endregion SubmitCommand

        #region LoadCommand
        public ICommand LoadCommand { get; set; }
        #endregion LoadCommand

        #region LoadPersonnesSelectedCommand
        public ICommand LoadPersonnesSelectedCommand { get; set; }
        #endregion LoadPersonnesSelectedCommand

        #endregion commandes

        #region méthodes

        #region initialisation de la ViewModel
        /// <summary>
        /// méthode commune d'initialisation de la ViewModel
        /// </summary>
        /// <param name="pointage"></param>
        public virtual Task Init(dao.LigneDepense pointage, bool toCreate = false)
        {
            // The base task is not awaited. The lookups below run synchronously, and that same
            // task is handed back to the caller.
            var t = base.Init(pointage);

            Title = Trad.intervention;

            // A new entry counts as modified from the start; an existing one counts as modified
            // only after the user changes something.
            HasModification = toCreate;
            ToCreate = toCreate;

            if (Entity != null)
            {
                // Reads the sub-entry from the offline store. Anything that is not a
                // dao.SousLigneDepense, including no match at all, takes the else branch and
                // leaves the sub-entry field non-editable.
                if (data.DataManager.Offline.GetObject<DomainObject>("SousLigneDepense", Entity?.SousLigneDepenseId) is dao.SousLigneDepense sld)
                {
                    SousLigneDepense = sld;
                    Astreinte = sld.Astreinte;
                }
                else
                {
                    Personnalisation.SousLigneDepenseDB.ReadOnly = true;
                }
            }

            // An intervention in any read-only state other than Not locks the whole form;
            // otherwise the entry-level IsReadonly overload decides.
            if ((pointage.ImputationIntervention != null) && (InterventionFactory.Factory.IsReadOnly(pointage.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not))
            {
                Personnalisation.ReadOnly = true;
            }
            else
            {
                Personnalisation.ReadOnly = InterventionFactory.Factory.IsReadonly(pointage);
            }

            return t;
        }
        #endregion initialisation de la ViewModel

        #region liaisons entre vues et modèles

        public override void BindToEntity()
        {
            base.BindToEntity();

            // Only internal activities carry the two description texts, and only when an
            // intervention is attached; BindToView below mirrors this condition.
            if (IsActiviteInterne && (Entity.ImputationIntervention != null))
            {
                Entity.ImputationIntervention.DescriptifCompteRendu = DescriptifCompteRendu;
                Entity.ImputationIntervention.DescriptifDemande = DescriptifDemande;
            }
        }

        public override void BindToView()
        {
            base.BindToView();

            if (IsActiviteInterne && (Entity.ImputationIntervention != null))
            {
                DescriptifCompteRendu = Entity.ImputationIntervention.DescriptifCompteRendu;
                DescriptifDemande = Entity.ImputationIntervention.DescriptifDemande;
            }
        }
        #endregion liaisons entre vues et modèles

        #region chargement des données
        protected override void LoadData()
        {
            IsLoading = true;

            base.LoadData();

            BindToView();

            // The three loaders are async void and return at their first await, so IsLoading goes
            // back to false while their background work may still be running.
            LoadPersonnalisation();

            LoadTauxHoraires();
            LoadTypePointages();

            IsLoading = false;
        }

        private async void LoadTauxHoraires()
        {
            await Task.Run(() => {
                // Row 0 is a placeholder with Tag -1 and no Persistent object, so index 0 means no
                // rate and Submit writes a null id.
                List<ModelItem> temp = new List<ModelItem>
                {
                        new ModelItem{
                            Title= Trad.non_defini,
                            Tag = -1
                        }
                };

                // Reset before the scan, so the placeholder stays selected when no rate matches.
                TauxHoraireIndex = 0;
                foreach (
                    var item in data.DataManager.Offline.GetObjects<dao.TauxHoraire>(engine.Filtres.GetTauxHoraireFiltre())
                    )
                {
                    temp.Add(new ModelItem
                    {
                        Title = item.Libelle,
                        Check = item.Astreinte,
                        Tag = item.Id,
                        Persistent = item
                    });
                    // Matches against the inherited TauxHoraire id. Because the placeholder
                    // occupies row 0, the index is one past the position in the query result; for
                    // example, the third rate returned gives index 3.
                    if (item.Id == TauxHoraire)
                    {
                        TauxHoraireIndex = temp.Count - 1;
                    }
                }


                // The list is swapped in on the main thread, and the index change is raised again
                // there so the picker selects its row once the items exist. The index value itself
                // was already set from the worker thread.
                MainThread.BeginInvokeOnMainThread(() => { TauxHoraireDataSource = temp; RaisePropertyChange("TauxHoraireIndex"); });
            });
            return;
        }

        private async void LoadTypePointages()
        {
            await Task.Run(() =>
            {
                List<ModelItem> temp = new List<ModelItem>
                {
                        new ModelItem{
                            Title= Trad.non_defini,
                            Tag = -1
                        }
                };

                // Uses the same placeholder scheme as the rates: index 0 means no state.
                TypePointageIndex = 0;
                foreach (
                    var item in data.DataManager.Offline.GetObjects<EtatPointage>(engine.Filtres.GetEtatsPointagesFiltre())
                    )
                {
                    temp.Add(new ModelItem
                    {
                        Title = item.Libelle,
                        Tag = item.Id,
                        Persistent = item
                    });
                    // Selects the state whose id equals the inherited Etat value; with no match
                    // the placeholder stays selected.
                    if (item.Id == Etat)
                    {
                        TypePointageIndex = temp.Count - 1;
                    }
                }


                MainThread.BeginInvokeOnMainThread(() => { TypePointageDataSource = temp; RaisePropertyChange("TypePointageIndex"); });
            });
            return;
        }

        #region Personnalisation
        /// <summary>
        /// identifie les champs non obligatoires et variables
        /// </summary>
        public async void LoadPersonnalisation()
        {
            // Rules are computed once per view model, but the flag is set only when the background
            // task ends.
            if (_persoLoaded) return;

            await Task.Run(() =>
            {
                // Starts editable. Any of the checks below can force the whole form read-only, and
                // none of them turns it back to editable.
                var exists = true;

                var niveauModif = EvrenixUtils.GetNiveauModifRapport();

                // With a null modification level, only the current user's own entries stay
                // editable; an entry with no person is locked too.
                if (niveauModif == ENiveauModifRapport.Nul)
                {
                    if ((Entity.ImputationPersonneId != EvrenixServices.Utilisateur) || Entity.ImputationPersonneId is null)
                    {
                        exists = false;
                    }
                }

                // A read-only intervention locks the form, using the same test as Init.
                if ((Entity.ImputationIntervention is not null)
                    && (InterventionFactory.Factory.IsReadOnly(Entity.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not))
                {
                    exists = false;
                }

                // For entries outside internal activities, the configuration key must allow
                // editing time entries.
                if (!IsActiviteInterne)
                {
                    if (!ConfigurationManagerAccess.Manager.GetBoolValue("synchro.intervention.autoriserModificationPointage"))
                    {
                        exists = false;
                    }
                }

                // Either validation stage on the sub-entry locks the form.
                if ((Entity.SousLigneDepense?.Validation1 ?? false) || (Entity.SousLigneDepense?.Validation2 ?? false))
                {
                    exists = false;
                }

                if (!exists)
                {
                    Personnalisation.ReadOnly = true;
                }

                //construction du dictionnaire de propriétés de l'objet courant
                var addons = new Dictionary<string, string>();
                // Each property value of the entry's model is exposed under its name with any
                // trailing "Id" dropped, so TauxHoraireId becomes TauxHoraire. If both forms
                // exist, the one enumerated last wins, and null values become empty strings.
                foreach (var o in typeof(ModelLigneDepense).GetRuntimeProperties())
                {
                    var name = o.Name;
                    if (name.EndsWith("Id"))
                    {
                        name = name.Substring(0, name.Length - 2);
                    }
                    addons[name] = ((Entity is not null) ? o.GetValue(Entity.Model)?.ToString() : "") ?? "";
                }
                // The inherited overload builds the rules of the "Pointage" form from these
                // values; the per-field overrides below are applied after it.
                var personnalisation = LoadPersonnalisation("Pointage", addons);

                Personnalisation.Load(personnalisation);

                // An existing entry already marked as done keeps both its person and its done flag
                // locked.
                if (!Entity.ToCreate && Entity.Realise)
                {
                    Personnalisation.ImputationPersonne.ReadOnly = true;
                    Personnalisation.Realise.ReadOnly = true;
                }

                // An entry dated in the future cannot be marked as done.
                if (Entity.DateAchatVente.Date > DateTime.Now.Date)
                {
                    Personnalisation.Realise.ReadOnly = true;
                }

                // A fixed person, or a null modification level, locks the person field.
                if (Entity.FigeePersonne)
                {
                    Personnalisation.ImputationPersonne.ReadOnly = true;
                }
                if (niveauModif == ENiveauModifRapport.Nul)
                    Personnalisation.ImputationPersonne.ReadOnly = true;

                // A fixed date is locked only when it lies in the future.
                if (Entity.FigeeDate)
                {
                    if (Entity.DateAchatVente.Date > DateTime.Today)
                    {
                        Personnalisation.DateAchatVente.ReadOnly = true;
                    }
                }

                // Internal activities neither show nor require the rate, sub-entry and state
                // fields.
                if (IsActiviteInterne)
                {
                    Personnalisation.TauxHoraire.Visible = false;
                    Personnalisation.TauxHoraire.Required = false;
                    Personnalisation.SousLigneDepenseDB.Visible = false;
                    Personnalisation.SousLigneDepenseDB.Required = false;

                    Personnalisation.Etat.Visible = false;
                    Personnalisation.Etat.Required = false;
                }

                _persoLoaded = true;
            });
            return;
        }
        #endregion Personnalisation
        #endregion chargement des données

        #region Méthodes appelées par les commandes

        #region SelectIntervenant
        private void SelectIntervenant()
        {
            ViewModels.Personne.SelectionPersonneViewModel selectionPersonneViewModel = new ViewModels.Personne.SelectionPersonneViewModel();
            // The picker receives the full list, IntervenantsSelected as its callback, a flag that
            // is true when no person is set yet, the entry, two literal flags whose meaning lies
            // in SelectionPersonneViewModel.Init, and the create flag.
            selectionPersonneViewModel.Init(Trad.intervenant.UpperFirstChar(),
                                            ListIntervenants,
                                            IntervenantsSelected,
                                            string.IsNullOrEmpty(ImputationPersonne),
                                            Entity,
                                            false,
                                            true,
                                            ToCreate);

            ViewForms.Personne.SelectionPersonneView selectionPersonneView = new ViewForms.Personne.SelectionPersonneView(selectionPersonneViewModel);

            Navigation.PushAsync(selectionPersonneView);
        }
        /// <summary>
        /// Callback from the person picker that accepts null, a List&lt;ModelItem&gt; or a
        /// dao.Personne. A one-row list whose row has no Persistent object is treated like null and
        /// clears the person. Any other argument type changes nothing, and the method always
        /// returns true.
        /// </summary>
        public bool IntervenantsSelected(object o)
        {
            var listPersonnesSelected = o as List<ModelItem>;
            var effacerPersonneListeSelection = (listPersonnesSelected?.Count == 1) && (listPersonnesSelected.First().Persistent == null);
            if (o == null || effacerPersonneListeSelection)
            {
                this.ImputationPersonne = "";
                this.ImputationPersonneLibelle = Trad.saisir_intervenant.UpperFirstChar();
                IntervenantLibelle = ImputationPersonneLibelle;
                Personnalisation.TauxHoraire.ReadOnly = false;
                MultiplesIntervenants = false;
                IntervenantsItemSource.Clear();
                foreach (ModelItem item in ListIntervenants)
                {
                    item.Focused = false;
                }
            }
            else if (listPersonnesSelected != null)
            {
                if (listPersonnesSelected.Count == 1)
                {
                    var personne = (listPersonnesSelected.First().Persistent as dao.Personne);
                    this.ImputationPersonne = personne?.Id;
                    this.ImputationPersonneLibelle = personne?.NomComplet ?? Trad.saisir_intervenant.UpperFirstChar();
                    IntervenantLibelle = ImputationPersonneLibelle;
                    // personne.TauxHoraire may be missing, like the name line above it.
                    TauxHoraire = personne?.TauxHoraire?.Id;
                    // FindIndex compares each row's Persistent object with the person's rate. A
                    // person with no rate matches the placeholder at index 0, while a rate absent
                    // from the loaded list gives -1.
                    TauxHoraireIndex = TauxHoraireDataSource.FindIndex(item => { return item.Persistent == personne?.TauxHoraire; });
                    HasModification = true;
                    Personnalisation.TauxHoraire.ReadOnly = false;
                    MultiplesIntervenants = false;
                    IntervenantsItemSource.Clear();
                }
                else
                {
                    // Rows without a person are dropped first, so the first remaining row supplies
                    // ImputationPersonne, via its ModelItem Id, and the default rate. The
                    // displayed person label is left as it was.
                    listPersonnesSelected.RemoveAll(personne => personne.Persistent == null);
                    var firstInlistPersonnesSelected = (listPersonnesSelected.First().Persistent as dao.Personne);
                    this.ImputationPersonne = listPersonnesSelected.First().Id;
                    Personnalisation.TauxHoraire.ReadOnly = false;
                    // The whole list becomes IntervenantsItemSource, and Submit saves one copy of
                    // the entry per row.
                    IntervenantsItemSource = listPersonnesSelected;
                    MultiplesIntervenants = true;
                    TauxHoraire = firstInlistPersonnesSelected.TauxHoraire?.Id;

                    TauxHoraireIndex = TauxHoraireDataSource.FindIndex(item => item.Persistent == firstInlistPersonnesSelected.TauxHoraire);
                }
                // Focuses every row of the full list whose Id is among the selected ones and
                // unfocuses all the others.
                var idsConcatened = new HashSet<string>(listPersonnesSelected.Select(p => { return p.Id; }));
                foreach (ModelItem item in ListIntervenants)
                {
                    if (idsConcatened.Contains(item.Id))
                    {
                        item.Focused = true;
                    }
                    else
                    {
                        item.Focused = false;
                    }
                }
            }
            else
            {
                // A single dao.Personne passed directly is handled like a one-row list, including
                // the focus marking.
                if (o is dao.Personne personne)
                {
                    this.ImputationPersonne = personne?.Id;
                    this.ImputationPersonneLibelle = personne?.NomComplet ?? Trad.saisir_intervenant.UpperFirstChar();
                    IntervenantLibelle = ImputationPersonneLibelle;
                    TauxHoraire = personne.TauxHoraire?.Id;
                    TauxHoraireIndex = TauxHoraireDataSource.FindIndex(item => { return item.Persistent == personne.TauxHoraire; });
                    HasModification = true;
                    Personnalisation.TauxHoraire.ReadOnly = false;
                    MultiplesIntervenants = false;
                    IntervenantsItemSource.Clear();
                    foreach (ModelItem item in ListIntervenants)
                    {
                        if (personne.Id.Equals(item.Id))
                        {
                            item.Focused = true;
                        }
                        else
                        {
                            item.Focused = false;
                        }
                    }
                }
            }
            return true;
        }
        #endregion SelectIntervenant

        #region Submit
        private void Submit()
        {
            IsLoading = true;
            try
            {
                try
                {
                    //contrôle les valeurs obligatoires
                    Etat = TypePointageDataSource[TypePointageIndex].Persistent?.GetUniqueId();
                    // Both ids come from the selected rows; the placeholder row yields null, and
                    // that is what CheckMandatory sees.
                    TauxHoraire = TauxHoraireDataSource[TauxHoraireIndex].Persistent?.GetUniqueId();

                    // On failure the method returns before anything is bound or saved, and the
                    // finally block still clears IsLoading.
                    if (!CheckMandatory())
                    {
                        Toast.Show(Toast.EBadge.Error, Trad.erreur_validation_message.UpperFirstChar());
                        return;
                    }

                    //sauvegarde les données de l'interface
                    BindToEntity();

                    // An entry without an intervention takes the factory's current intervention
                    // entity.
                    if (Entity.ImputationIntervention is null)
                    {
                        Entity.ImputationIntervention = InterventionFactory.Factory.Entity;
                    }

                    // When Init found no sub-entry, a new one is created for the intervention,
                    // with a finished status if the entry is done and a planned status otherwise.
                    if (SousLigneDepense == null)
                    {
                        Entity.SousLigneDepense = DomainObjectFactory.NewObject<dao.SousLigneDepense>();
                        Entity.SousLigneDepense.ImputationIntervention = this.Entity.ImputationIntervention;

                        Entity.SousLigneDepense.Statut = Entity.Realise ? Statuts.Pointage.ObjSP70Termine : Statuts.Pointage.ObjSP10Planifie;

                        Entity.SousLigneDepense.Astreinte = Astreinte;

                        Entity.SousLigneDepense.Save();
                    }
                    else if (SousLigneDepense != null)
                    {
                        SousLigneDepense.Astreinte = Astreinte;
                        SousLigneDepense.Save();
                    }

                    //gestion des dates
                    if (Entity.DateAchatVente == DateTime.MinValue)
                    {
                        // An unset date falls back to the workflow's current date.
                        Entity.DateAchatVente = WorkflowIntervention.Instance.DateCourante;
                    }

                    Entity.DureeAchatVente = DureeAchatView;

                    Entity.Etat = TypePointageDataSource[TypePointageIndex].Persistent as EtatPointage;
                    Entity.TauxHoraire = TauxHoraireDataSource[TauxHoraireIndex].Persistent as dao.TauxHoraire;

                    // The done flag follows the date: a past day gives true, a future day gives
                    // false, and today keeps the user's choice.
                    if (Entity.DateAchatVente.Date < System.DateTime.Today)
                    {
                        Entity.Realise = true;
                    }
                    if (Entity.DateAchatVente.Date > DateTime.Today)
                    {
                        Entity.Realise = false;
                    }


                    //relit l'intervention (pour récupérer le NewId)
                    if (Entity.ImputationIntervention != null)
                    {
                        // The intervention is re-read by its unique id so the entry holds the
                        // stored object, and its label is copied onto the entry.
                        Entity.ImputationIntervention = DomainObjectFactory.GetObject<dao.Intervention>(Entity.ImputationIntervention.GetUniqueId());
                        Entity.Libelle = Entity.ImputationIntervention?.Libelle;
                    }

                    //si le pointage ne correspond pas à une intervention (forme simplifiée) , alors il est associé au taux horaire du collaborateur
                    if (Entity.TauxHoraire == null)
                    {
                        // With no rate selected, the current user's rate is used.
                        Entity.TauxHoraire = Sync.Engine.CurrentUser.TauxHoraire;
                    }

                    Entity.TypeMouvement = CodeLibelles.TypeMouvement.ObjT40PointageHeures;
                    Entity.TypeAchatVente = CodeLibelles.TypeAchatVente.ObjInterneMO;


                    //suppression étape suivante intervention
                    if (Entity.ImputationIntervention?.EtapeApres != null)
                    {
                        // Saving a time entry clears the intervention's next step.
                        Entity.ImputationIntervention.EtapeApres = null;
                        Entity.ImputationIntervention.Save();
                    }

                    // Persists the description texts that BindToEntity wrote for internal
                    // activities, but only when the intervention reports a change.
                    if (IsActiviteInterne && Entity.ImputationIntervention != null && Entity.ImputationIntervention.HaveChanged)
                    {
                        Entity.ImputationIntervention.Save();
                    }


                    // save stays true unless a not-done entry points to an abandoned or finished
                    // intervention that may not return to in-progress. In that case the entry is
                    // still saved below, but the success message and the navigation back are
                    // skipped.
                    bool save = true;
                    if (!Entity.Realise && Entity.ImputationIntervention != null)
                    {
                        if ((Entity.ImputationIntervention.Statut?.Code ?? "") == Statuts.Intervention.CodeAbandonnee
                            || (Entity.ImputationIntervention.Statut?.Code ?? "") == Statuts.Intervention.CodeTerminee)
                        {
                            // When allowed, the intervention is reopened: its status becomes in
                            // progress and its sub-status is cleared.
                            if (InterventionFactory.Factory.AllowInterventionStatusEnCours(Entity.ImputationIntervention))
                            {
                                Entity.ImputationIntervention.Statut = StatutHelper.GetObject(Statuts.Intervention.CodeEnCours);
                                Entity.ImputationIntervention.SousStatut = null;
                                Entity.ImputationIntervention.Save();
                            }
                            else
                            {
                                save = false;
                            }
                        }
                    }

                    if (MultiplesIntervenants)
                    {
                        foreach (ModelItem listIntervenant in this.IntervenantsItemSource)
                        {
                            dao.LigneDepense pointage = DomainObjectFactory.NewObject<dao.LigneDepense>();
                            // A shallow copy of every writable public property except NewId, so
                            // reference-typed values are shared with Entity rather than cloned.
                            // Entity itself is not saved in this branch.
                            foreach (var p in typeof(dao.LigneDepense).GetProperties())
                            {
                                if (p.CanWrite && p.Name != nameof(DomainObject.NewId))
                                    p.SetValue(pointage, p.GetValue(this.Entity));
                            }
                            // Each copy then gets its own person from the selected row.
                            pointage.ImputationPersonne = listIntervenant.Persistent as dao.Personne;

                            pointage.Save();
                        }
                    }
                    else
                    {
                        Entity.Save();
                    }

                    if (save)
                    {
                        Toast.Show(Toast.EBadge.Success, Trad.modifications_enregistrees.UpperFirstChar());
                        this.HasModification = false;

                        // Navigates back only after the success message.
                        AbstractAppManager.Instance.Back(true);
                    }
                }
                catch (Exception)
                {
                    // Any exception in the steps above ends with the not-saved message, and saves
                    // already made before it are not undone.
                    Toast.Show(Toast.EBadge.Error, Trad.pointage_non_enregistre.UpperFirstChar());
                }
            }
            finally
            {
                // IsLoading is cleared on every exit: validation failure, success or a caught
                // exception.
                IsLoading = false;
            }
        }
        #endregion Submit
        #endregion Méthodes appelées par les commandes

        #region Delete
        /// <summary>
        /// supprime le pointage
        /// </summary>
        public void Delete(string id)
        {
            dao.LigneDepense pointage = null;
            if (!string.IsNullOrEmpty(id))
            {
                // A dotted id keeps only its second segment, so "a.b" becomes "b" and "a.b.c" also
                // gives "b".
                if (id.Contains("."))
                {
                    id = id.Split('.')[1];
                }

                pointage = DomainObjectFactory.GetObject<dao.LigneDepense>(id);
                // An id unknown to the local store shows an error that includes the id, and the
                // method stops.
                if (pointage == null)
                {
                    Toast.Show(Toast.EBadge.Error, Trad.le_pointage.UpperFirstChar() + id + Trad.pas_disponible_local);
                    return;
                }
            }

            // Deletion is refused first for a read-only intervention and then for an entry whose
            // sub-entry passed the first validation; only Validation1 is checked here.
            if ((pointage.ImputationIntervention != null) && (InterventionFactory.Factory.IsReadOnly(pointage.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not))
            {
                Toast.Show(Toast.EBadge.Error, Trad.intervention_readonly.UpperFirstChar());
            }
            else if (pointage.SousLigneDepense?.Validation1 ?? false)
            {
                Toast.Show(Toast.EBadge.Error, Trad.pointage_valide_ne_peutetre_supprime.UpperFirstChar());
            }
            else
            {
                pointage.Delete("rapportWeb");
                Toast.Show(Toast.EBadge.Success, Trad.pointage_supprime.UpperFirstChar());
            }
        }

        /// <summary>
        /// création d'un pointage.
        /// </summary>
        public void Create(DomainObject parentObject = null)
        {
            // Builds a new entry for the workflow's resource with the current user's rate, using
            // the configured planned quantity as its default length (0 when the key is unset).
            var pointage = DomainObjectFactory.NewObject<dao.LigneDepense>();
            pointage.ImputationPersonne = WorkflowInterventionFactory.Factory.Resource;
            if (pointage.DateAchatVente == DateTime.MinValue)
                pointage.DateAchatVente = DateTime.Now;
            pointage.TauxHoraire = Sync.Engine.CurrentUser.TauxHoraire;
            pointage.QuantiteAchatVente = ConfigurationManagerAccess.Manager.GetDecimalPersonnalisation("option.intervention.chargePlanificationDI", 0);
            if (pointage.DateAchatVente == DateTime.MinValue)
            {
                pointage.DateAchatVente = System.DateTime.Now.AddHours(-1);
                pointage.Realise = true;
            }
            else if (pointage.DateAchatVente.Date == System.DateTime.Today)
                pointage.Realise = true;

            // With no parent and a planned workflow, the workflow's selected intervention becomes
            // the parent.
            if (parentObject == null && WorkflowInterventionFactory.Factory.State == EWorkFlowInterventionState.Plannifiée)
            {
                parentObject = WorkflowIntervention.Instance.InterventionSelectionnee;
            }

            // Under an intervention the entry opens with these defaults; otherwise its start and
            // length are derived from the user's availability for that day.
            if (parentObject is dao.Intervention)
            {
                pointage.ImputationIntervention = (dao.Intervention)parentObject;
                Init(pointage, true);
            }
            else
            {
                List<Disponibilite> dispos = DashBoardFactory.Factory.RecupererDisponibilites(pointage.DateAchatVente.Date, Sync.Engine.CurrentUser);
                DateTime premiereDebut = DateTime.MinValue;
                DateTime dernierFin = DateTime.MinValue;
                DateTime premiereDate = DateTime.MinValue, derniereDate = DateTime.MinValue;
                decimal totalPlanifier = new Decimal();
                // For that day, premiereDate is the start of the slot that ends first and
                // premiereDebut is its end, derniereDate is the latest slot start and dernierFin
                // is the latest end. For example, slots at 08:00 and 14:00 whose quantities
                // convert to four and three hours give 08:00, 12:00, 14:00 and 17:00.
                foreach (Disponibilite dispo in dispos)
                {
                    if (dispo.Jour == pointage.DateAchatVente.Date)
                    {
                        totalPlanifier += dispo.Quantite;
                        if ((premiereDebut == DateTime.MinValue) || (((dispo.Debut.Add(dispo.Quantite.DecimalToTime()))) < premiereDebut))
                        {
                            premiereDate = dispo.Debut;
                            premiereDebut = dispo.Debut.Add(dispo.Quantite.DecimalToTime());
                        }
                        if ((derniereDate == DateTime.MinValue) || (dispo.Debut > derniereDate))
                        {
                            derniereDate = dispo.Debut;
                        }
                        if ((dernierFin == System.DateTime.MinValue) || ((dispo.Debut.Add(dispo.Quantite.DecimalToTime()) > dernierFin)))
                        {
                            dernierFin = dispo.Debut.Add(dispo.Quantite.DecimalToTime());
                        }
                    }
                }
                var defaultDate = pointage.DateAchatVente.Date;
                // defaultDate starts at midnight and moves to the end of any same-day entry that
                // starts after it and is either done or an absence. Because each move compares
                // against the updated value, the result depends on the order in which the store
                // returns entries.
                foreach (dao.LigneDepense sld in data.DataManager.Offline.GetObjects<dao.LigneDepense>(engine.Filtres.GetPointagesFiltre()))
                {
                    if ((sld.DateAchatVente.Date == pointage.DateAchatVente.Date) && (sld.DateAchatVente > defaultDate) && (sld.Realise || (sld.ImputationActivite != null && sld.ImputationActivite.Absence)))
                    {
                        defaultDate = sld.DateAchatVenteFin;
                    }
                }
                // If a done entry moved defaultDate and it ends no later than the latest slot
                // start, the new entry takes that last slot; with the slots above, a done entry
                // from 09:00 to 11:00 gives 14:00 until 17:00. Otherwise the entry takes the slot
                // that ends first, 08:00 until 12:00, and with no slot at all the earlier defaults
                // stay.
                if ((defaultDate != pointage.DateAchatVente.Date) && (defaultDate <= derniereDate) && (derniereDate != DateTime.MinValue))
                {
                    pointage.DateAchatVente = derniereDate;
                    pointage.QuantiteAchatVente = dernierFin.Subtract(derniereDate).TimeToDecimal();
                }
                else if (premiereDebut != DateTime.MinValue)
                {
                    pointage.DateAchatVente = premiereDate;
                    pointage.QuantiteAchatVente = premiereDebut.Subtract(premiereDate).TimeToDecimal();
                }
                // Init runs with the create flag set, so the form opens already marked as
                // modified.
                Init(pointage, true);
            }
        }
        #endregion Delete
        #endregion méthodes
    }
}
