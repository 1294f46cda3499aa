/*
 * Drives the screen where a user records why an intervention failed or was abandoned. The
 * constructor builds the page title from the parent intervention's entity. BindToView can mark the
 * report text as mandatory. LoadData fills the reason list on a background thread, keeping the
 * active sub-statuses that belong to the configured abandon status. Submit validates the choice
 * and the report, sends a pointage action through the parent InterventionViewModel, then navigates
 * back. The shared state is ListRaisons, ListRaisonIndex, RaisonSelected and RaisonHidden, and
 * ListRaisons must be filled before a non-negative index is set.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using static engine.Sync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Dialogs = evrenix.mobility.UIKit.Dialogs;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    public class ChoixRaisonAbandonViewModel : InterventionViewModel
    {
        #region Accesseurs

        public ObservableCollectionFast<ModelItem> ListRaisons
        {
            get => _listRaison;
            set
            {
                SetProperty(ref _listRaison, value);
            }
        }
        private ObservableCollectionFast<ModelItem> _listRaison;

        public int ListRaisonIndex
        {
            get => _listRaisonIndex;
            set
            {
                SetProperty(ref _listRaisonIndex, value);
                // -1 maps to no selection; any other value indexes ListRaisons directly, so
                // setting an index before LoadData has built the list fails. Index 2 selects the
                // third reason.
                RaisonSelected = value < 0 ? null : ListRaisons[value];
            }
        }
        private int _listRaisonIndex;

        public bool RaisonHidden
        {
            get => _raisonHidden;
            set => SetProperty(ref _raisonHidden, value);
        }
        private bool _raisonHidden;

        public ModelItem RaisonSelected { get; set; } = null;

        public InterventionViewModel InterventionViewModel { get; private set; }

        #endregion

        #region Commandes

        public ICommand SubmitCommand { get; private set; }

        #endregion

        #region Constructeur

        public ChoixRaisonAbandonViewModel(InterventionViewModel interventionViewModel)
        {
            this.InterventionViewModel = interventionViewModel;

            // A numbered title is used only when the entity exists, is not pending creation and
            // its unique id has no hyphen. A null entity makes both null-conditional comparisons
            // false, so the "not synchronised" label is shown instead.
            var id = this.InterventionViewModel.Entity?.ToCreate == false && this.InterventionViewModel.Entity?.GetUniqueId()?.Contains("-") == false ? Trad.num + this.InterventionViewModel.Entity.Id : Trad.non_synchronise.UpperFirstChar();
            Title = $"{Trad.intervention.UpperFirstChar()} {id} > {Trad.echec.UpperFirstChar()}";

            SubmitCommand = new Command(Submit);
        }

        #endregion

        #region Méthodes

        public override void BindToView()
        {
            base.BindToView();

            // The report requirement is checked only when the abandon code is the abandoned code
            // or the in-progress code; for any other code, Required is left as it was.
            if (InterventionFactory.Factory.CodeStatutAbandon == data.Referentiel.Statuts.Intervention.CodeAbandonnee
                || InterventionFactory.Factory.CodeStatutAbandon == data.Referentiel.Statuts.Intervention.CodeEnCours)
            {
                if (InterventionFactory.Factory.CompteRenduObligatoire(InterventionFactory.Factory.CodeStatutAbandon))
                {
                    Personnalisation.DescriptifCompteRendu.Required = true;
                }
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it. Any exception inside the task is
        /// swallowed, which leaves the list empty. RaisonHidden is written from the worker thread,
        /// while ListRaisons is assigned on the main thread.
        /// </summary>
        public async void LoadData()
        {
            await Task.Run(() =>
            {
                if (InterventionViewModel.Entity != null)
                {
                    try
                    {
                        Load();

                        // sous statut abandon
                        List<DomainObject> listSousStatuts = engine.Sync.Engine.GetSousStatuts();
                        // With no sub-statuses at all, RaisonHidden is set and no list is built.
                        if (listSousStatuts.Count > 0)
                        {
                            // Sorting happens before filtering, so the filtered reasons keep the
                            // sorted order.
                            listSousStatuts.Sort();
                            var statutAbandon = InterventionFactory.Factory.CodeStatutAbandon;
                            var models = new List<ModelItem>();
                            foreach (var entity in listSousStatuts)
                            {
                                var sousStatut = (SousStatut)entity;
                                // Only sub-statuses whose parent status id equals the abandon
                                // code, and that are active, become reasons.
                                if (sousStatut.StatutPrincipal.GetUniqueId() == statutAbandon)
                                {
                                    if (sousStatut.Actif)
                                    {
                                        // Tag keeps the unique id, which Submit turns back into
                                        // the sub-status object through SousStatutHelper.
                                        models.Add(new ModelItem(sousStatut) { Tag = sousStatut.GetUniqueId(), Title = sousStatut.Libelle });
                                    }
                                }
                            }

                            // When nothing matches, the picker is hidden and Submit no longer
                            // requires a reason.
                            RaisonHidden = models.Count <= 0;

                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                if (!RaisonHidden)
                                {
                                    ListRaisons = new ObservableCollectionFast<ModelItem>(models);
                                    // Resetting to -1 clears RaisonSelected, so the user has to
                                    // choose explicitly.
                                    ListRaisonIndex = -1;
                                }
                            });
                        }
                        else
                        {
                            RaisonHidden = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            });
        }

        public async void Submit()
        {
            // On met à jour l'entèté.

            BindToEntity();

            // Validation fails if the picker is visible with no reason chosen, or if the report is
            // required and empty. With RaisonHidden true and Required false, the submission goes
            // through with a null sub-status.
            if ((RaisonSelected == null && !RaisonHidden)
                || (Personnalisation.DescriptifCompteRendu.Required && string.IsNullOrEmpty(DescriptifCompteRendu)))
            {
                Dialogs.Toast.Show(Dialogs.Toast.EBadge.Warning, Trad.erreur_validation_message.UpperFirstChar());
            }
            else
            {
                await Task.Run(() =>
                {
                    var action = InterventionFactory.Factory.CodeStatutAbandon;
                    InterventionViewModel.ActionPointage(new ActionPointageParametre()
                    {
                        State = EWorkFlowInterventionState.Campaignin,
                        Action = dao.WorkflowInterventionFactory.EWorkflowAction.Campaignin,
                        CompteRendu = DescriptifCompteRendu,
                        SousStatut = RaisonSelected == null ? null : data.SousStatutHelper.GetObject((string)RaisonSelected.Tag),
                        Statut = action == data.Referentiel.Statuts.Intervention.CodeEnCours ? data.Referentiel.Statuts.Intervention.ObjEnCours 
                        : action == data.Referentiel.Statuts.Intervention.CodeAbandonnee ? data.Referentiel.Statuts.Intervention.ObjAbandonnee
                        : null 
                    });
                });
                // Navigation happens only after the awaited action has finished, and it is
                // marshalled to the main thread.
                MainThread.BeginInvokeOnMainThread(() => AbstractAppManager.Instance.Back());
            }

        }

        #endregion
    }
}
