/*
 * Runs the form for one material-resource expense line (LigneDepense). Create fills a new line
 * with defaults and calls Init. Init marks the form read-only when the line's intervention can't
 * be edited, passes the line to the base class, then loads the field customizations in the
 * background. Submit converts the entered duration into the quantity, validates the line, fills
 * its date, Realise flag and type codes, saves it and goes back.
 */
using System.Windows.Input;
using Xamarin.Forms;
using dao;
using tools;
using evrenix.mobility.Touch.Cultures;
using System;
using System.Reflection;
using System.Threading.Tasks;
using static engine.Sync;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.ViewModels.LigneDepense;
using core;
using static data.Referentiel;
using data;

namespace evrenix.mobility.Touch.ViewModels.Fourniture
{
    public class FormRessourcesMateriellesViewModel : LigneDepense.LigneDepenseViewModel
    {
        #region Attributes
        /// <summary>
        /// Set by Init from the intervention's read-only state and applied to the customizations
        /// after they load.
        /// </summary>
        private bool _readonly = false;
        /// <summary>
        /// Makes LoadPersonnalisation do its work only once per view model.
        /// </summary>
        private bool _persoLoaded = false;
        private bool _hasModification = false;
        #endregion

        #region Properties
        public bool Readonly
        {
            get => _readonly;
            set => SetProperty(ref _readonly, value);
        }
        public bool HasModification
        {
            get => _hasModification;
            set => SetProperty(ref _hasModification, value);
        }
        public ICommand SubmitCommand { get; set; }
        public ICommand AjouterCommand { get; private set; }
        #endregion

        public FormRessourcesMateriellesViewModel()
        {
            SubmitCommand = new Command(Submit);
        }

        #region Methods
        public virtual Task Init(dao.LigneDepense ligneDepense = null)
        {
            Title = Trad.ressource_materielle.UpperFirstChar();
            // Any read-only level other than Not locks the form; a line with no intervention stays
            // editable.
            if (ligneDepense?.ImputationIntervention != null && InterventionFactory.Factory.IsReadOnly(ligneDepense.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not)
            {
                Readonly = true;
            }
            Ressource = ligneDepense?.RessourceId;
            RessourceLibelle = ligneDepense?.Libelle ?? string.Empty;
            // A line not yet saved counts as modified from the start.
            HasModification = ligneDepense?.ToCreate ?? false;

            var ret = base.Init(ligneDepense);

            // LoadPersonnalisation reads Entity, so it runs after the line has been handed to the
            // base class; it is not awaited.
            LoadPersonnalisation();
            return ret;
        }

        /// <summary>
        /// exit decides whether the page closes in finally. Validation failures clear it so the
        /// user stays on the form. An exception shows a toast and goes back, and clears exit so
        /// the finally block does not call Back again.
        /// </summary>
        private void Submit()
        {
            bool exit = true;
            try
            {
                // The duration shown in the form becomes the line quantity before the mandatory
                // fields are checked.
                QuantiteAchatVente = EvrenixUtils.TimeToDecimal(DureeAchatView);

                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.BADGE_INFO, Trad.erreur_validation_message.UpperFirstChar());
                    exit = false;
                    return;
                }

                BindToEntity();

                // Only the Hours and Minutes parts are checked, so a duration showing 0:00 is
                // refused.
                if (Entity.DureeAchatVente.Hours == 0 && Entity.DureeAchatVente.Minutes == 0)
                {
                    Toast.Show(Toast.EBadge.BADGE_INFO, Trad.erreur_validation_message.UpperFirstChar());
                    exit = false;
                    return;
                }

                // A line with no date takes the current date of the intervention workflow.
                if (Entity.DateAchatVente == DateTime.MinValue)
                {
                    Entity.DateAchatVente = WorkflowIntervention.Instance.DateCourante;
                }

                Entity.ImputationPersonne = engine.Sync.Engine.CurrentUser;
                // A past date marks the line done and a future date marks it not done; a line
                // dated today keeps its Realise value.
                if (Entity.DateAchatVente.Date < DateTime.Today)
                {
                    Entity.Realise = true;
                }
                if (Entity.DateAchatVente.Date > DateTime.Today)
                {
                    Entity.Realise = false;
                }
                // The movement and purchase/sale types are forced to the material-resource codes
                // whatever the line held before.
                Entity.TypeMouvement = CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle;
                Entity.TypeAchatVente = CodeLibelles.TypeAchatVente.ObjRessourceMaterielle;

                Entity.Save();
                Toast.Show(Toast.EBadge.BADGE_SUCCESS, Trad.modifications_enregistrees.UpperFirstChar());
                HasModification = false;
            }
            catch
            {
                Toast.Show(Toast.EBadge.BADGE_INFO, Trad.pointage_non_enregistre.UpperFirstChar());
                exit = false;
                AbstractAppManager.Instance.Back(true);
            }
            finally
            {
                IsLoading = false;
                if (exit) AbstractAppManager.Instance.Back(true);
            }
        }
        /// <summary>
        /// Builds an unsaved expense line for ressource on the current intervention, with a
        /// quantity of 1, the current user, a rounded current time and Realise set, then opens the
        /// form on it.
        /// </summary>
        public void Create(Ressource ressource)
        {
            dao.LigneDepense ligneDepense = DomainObjectFactory.NewObject<dao.LigneDepense>();
            ligneDepense.TypeMouvement = CodeLibelles.TypeMouvement.ObjT60RessourceMaterielle;
            ligneDepense.TypeAchatVente = CodeLibelles.TypeAchatVente.ObjRessourceMaterielle;
            ligneDepense.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
            ligneDepense.ImputationPersonne = engine.Sync.Engine.CurrentUser;
            ligneDepense.QuantiteAchatVente = 1;
            ligneDepense.ImputationIntervention = InterventionFactory.Factory.Entity;
            ligneDepense.Ressource = ressource;
            ligneDepense.Libelle = ressource?.Libelle ?? string.Empty;
            ligneDepense.Realise = true;
            Init(ligneDepense);
        }

        /// <summary>
        /// Builds a map from each ModelLigneDepense property name to its value as text and loads
        /// the "RapportEltPaye" customizations from it. A trailing "Id" is removed from each name,
        /// e.g. RessourceId becomes Ressource. Every value is empty when Entity is null.
        /// </summary>
        public async void LoadPersonnalisation()
        {
            if (_persoLoaded)
                return;

            await System.Threading.Tasks.Task.Run(() =>
            {
                // Read-only is cleared before loading, so an editable form is not left locked by
                // an earlier state.
                Personnalisation.ReadOnly = false;
                var data = new System.Collections.Generic.Dictionary<string, string>();
                var PropList = typeof(ModelLigneDepense).GetRuntimeProperties();
                foreach (var prop in PropList)
                {
                    var key = prop.Name;
                    if (key.EndsWith("Id"))
                    {
                        key = key.Substring(0, key.Length - 2);
                    }
                    data[key] = Entity != null ? prop.GetValue(Entity.Model)?.ToString() ?? "" : "";
                }
                var listPerso = LoadPersonnalisation("RapportEltPaye", data);
                Personnalisation.Load(listPerso);

                // The read-only state is applied after Load so the loaded customizations can't
                // make a locked form editable.
                if (Readonly)
                {
                    Personnalisation.ReadOnly = Readonly;
                }

                _persoLoaded = true;
            });
        }
        #endregion

    }
}
