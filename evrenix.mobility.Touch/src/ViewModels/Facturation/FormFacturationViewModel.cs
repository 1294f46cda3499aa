/*
 * Edits one billing proposal. Create builds a new proposal from an article with quantity 1 and a
 * sale type chosen from the article type. Init hands the proposal to the base view model and marks
 * the form as modified when it is new. Submit copies the view values back into the entity, saves
 * it and closes the page. Add and Remove change QuantiteAchatVente one step at a time.
 */
using System.Windows.Input;

using core;

using evrenix.mobility.Touch.ViewForms.Facturation;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;

using dao;

using data;
using static data.Referentiel;

using tools;

using Xamarin.Forms;

using Trad = evrenix.mobility.Touch.Cultures.Trad;

namespace evrenix.mobility.Touch.ViewModels.Facturation
{
    public class FormFacturationViewModel : PropositionPreparationViewModel
    {
        private PropositionPreparation _propositionPreparation;
        private bool _hasModification = false;

        public bool HasModification
        {
            get => _hasModification;

            set => SetProperty(ref _hasModification, value);
        }

        public PropositionPreparation PropositionPreparation
        {
            get => _propositionPreparation;

            set => SetProperty(ref _propositionPreparation, value);
        }

        public ICommand SubmitCommand { get; set; }

        public FormFacturationViewModel()
        {
            SubmitCommand = new Command(Submit);
        }

        /// <summary>
        /// Starts the base initialization and returns its task without waiting for it, so
        /// BindToView, the title and HasModification are set as soon as base.Init has returned. The
        /// article parameter is not used here.
        /// </summary>
        public virtual System.Threading.Tasks.Task Init(dao.Article article = null, bool toCreate = false, PropositionPreparation propositionPreparation = null)
        {
            var task = base.Init(propositionPreparation);

            BindToView();

            Title = Trad.ajout_facturation.UpperFirstChar();

            HasModification = toCreate;

            return task;
        }

        private void Submit()
        {
            IsLoading = true;

            try
            {
                // View values must be copied into the entity before Save; otherwise the edits on
                // screen would not be stored.
                BindToEntity();

                Entity.Save();

                Toast.Show(Toast.EBadge.Success, Trad.modifications_enregistrees.UpperFirstChar());

                HasModification = false;
            }
            catch (System.Exception)
            {
                Toast.Show(Toast.EBadge.Error, Trad.facturation_non_enregistre.UpperFirstChar());
            }
            finally
            {
                IsLoading = false;
                // This runs in finally, so the page closes after a failed save as well as a
                // successful one. On failure HasModification keeps its previous value.
                AbstractAppManager.Instance.Back();
            }
        }

        public void Add()
        {
            if (Entity != null)
            {
                // The quantity only changes when an entity is bound.
                QuantiteAchatVente += 1;
            }
        }

        public void Remove()
        {
            // At 1 or more the quantity drops by one; below 1 it is reset to 0, so this method
            // never leaves it negative. Example: 1 becomes 0, and 0 stays 0.
            if (this != null && QuantiteAchatVente >= 1)
            {
                QuantiteAchatVente += -1;
            }
            else
            {
                QuantiteAchatVente = 0;
            }
        }

        public void Create(dao.Article article)
        {
            var propositionPreparation = DomainObjectFactory.NewObject<PropositionPreparation>();

            propositionPreparation.Libelle = article.Libelle;
            propositionPreparation.QuantiteAchatVente = 1M;
            propositionPreparation.TypeProposition = CodeLibelles.TypeProposition.ObjAFacturer;
            // The proposal is attached to the intervention currently held by InterventionFactory.
            // Its client comes from that intervention's address and is null when either one is
            // missing.
            propositionPreparation.ImputationIntervention = InterventionFactory.Factory.Entity;
            propositionPreparation.Client = InterventionFactory.Factory.Entity?.Adresse?.EtablissementClient;
            propositionPreparation.Article = article;
            propositionPreparation.UniteAchatVente = article.UniteGestionProposee;

            // Frais articles are sold as ObjVenteFR and prestation articles as ObjVenteService;
            // any other article type becomes ObjVentePiece.
            if (article.TypeArticle == CodeLibelles.TypeArticle.ObjFrais)
            {
                propositionPreparation.TypeAchatVente = CodeLibelles.TypeAchatVente.ObjVenteFR;
            }
            else if (article.TypeArticle == CodeLibelles.TypeArticle.ObjPrestation)
            {
                propositionPreparation.TypeAchatVente = CodeLibelles.TypeAchatVente.ObjVenteService;
            }
            else
            {
                propositionPreparation.TypeAchatVente = CodeLibelles.TypeAchatVente.ObjVentePiece;
            }

            // toCreate is true, so the form opens with HasModification set. The returned task is
            // not awaited.
            Init(article, true, propositionPreparation);
        }
    }
}
