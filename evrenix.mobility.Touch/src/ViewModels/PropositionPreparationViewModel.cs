using System;
using System.Threading.Tasks;
using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Base of the PropositionPreparation screens. BindToView copies the stored record into the bindable
    /// properties, BindToEntity copies them back; a link is kept as its id with its label beside it.
    /// CheckMandatory tests the screen values against the required flags of Personnalisation.
    /// </summary>
    public class PropositionPreparationViewModel : EntityViewModel<dao.PropositionPreparation>
    {
        #region Attributes

        private PersonnalisationPropositionPreparation _personnalisation = new PersonnalisationPropositionPreparation();
        private string _articleLibelle;
        private string _article;
        private decimal _quantiteAchatVente;
        private string _uniteAchatVenteLibelle;
        private string _uniteAchatVente;
        #endregion

        #region Properties

        public PersonnalisationPropositionPreparation Personnalisation
        {
            get => _personnalisation;
            set => SetProperty(ref _personnalisation, value);
        }
        public string ArticleLibelle
        {
            get => _articleLibelle;
            set => SetProperty(ref _articleLibelle, value);
        }

        public string Article
        {
            get => _article;
            set => SetProperty(ref _article, value);
        }

        public decimal QuantiteAchatVente
        {
            get => _quantiteAchatVente;
            set => SetProperty(ref _quantiteAchatVente, value);
        }

        public string UniteAchatVenteLibelle
        {
            get => _uniteAchatVenteLibelle;
            set => SetProperty(ref _uniteAchatVenteLibelle, value);
        }

        public string UniteAchatVente
        {
            get => _uniteAchatVente;
            set => SetProperty(ref _uniteAchatVente, value);
        }
        #endregion

        #region Binding

        public override void BindToView()
        {
            // PersonnalisationObject starts read-only: a proposition is editable once it is shown.
            Personnalisation.ReadOnly = Entity == null;
            if (Entity != null)
            {
                ArticleLibelle = Entity.Article?.Libelle ?? "";
                Article = Entity.ArticleId;
                QuantiteAchatVente = Entity.QuantiteAchatVente;
                UniteAchatVenteLibelle = Entity.UniteAchatVente?.Libelle ?? "";
                UniteAchatVente = Entity.UniteAchatVenteId;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.Article = (dao.Article)DomainObjectFactory.GetObject<dao.Article>(Article);
                Entity.QuantiteAchatVente = QuantiteAchatVente;
                Entity.UniteAchatVente = (dao.UniteGestion)DomainObjectFactory.GetObject<dao.UniteGestion>(UniteAchatVente);
            }
        }

        /// <summary>
        /// False as soon as one required field is empty: null or "" for a text or a link, a year
        /// before 1902 for a date, zero or less for a number.
        /// </summary>
        public bool CheckMandatory()
        {
            if (Personnalisation.Article.Required && string.IsNullOrEmpty(Article))
                return false;
            if (Personnalisation.QuantiteAchatVente.Required && QuantiteAchatVente <= 0)
                return false;
            if (Personnalisation.UniteAchatVente.Required && string.IsNullOrEmpty(UniteAchatVente))
                return false;
            return true;
        }

        #endregion
    }
}

