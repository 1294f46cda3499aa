/*
 * Holds display values for one quote line over the EditModel<LigneDevis> entity. Most values are
 * plain settable copies. Article, UniteAchatVente and RelArticleEtablissement are instead read
 * live from Entity and wrapped in a new ModelItem on every get. The parent/child flags, Margin and
 * ImageSource carry layout state that this class neither reads nor keeps consistent.
 */
using core;
using dao;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch
{
    public class LigneDevisModel : EditModel<LigneDevis>
    {
        public string Numero { get; set; }

        public Color Color { get; set; }

        public string Libelle { get; set; }

        public string Designation { get; set; }

        /// <summary>
        /// Null when Entity or its Article is null. Otherwise each read builds a distinct ModelItem
        /// with the Article as Persistent, its Libelle as Title and its Id as Tag.
        /// </summary>
        public ModelItem Article
        {
            get
            {
                return this.Entity?.Article == null ? null : new ModelItem { Persistent = this.Entity.Article, Title = this.Entity.Article.Libelle, Tag = this.Entity.Article.Id };
            }
        }

        public ModelItem UniteAchatVente
        {
            get
            {
                return this.Entity?.UniteAchatVente == null ? null : new ModelItem { Persistent = this.Entity.UniteAchatVente, Title = this.Entity.UniteAchatVente.Libelle, Tag = this.Entity.UniteAchatVente.Id };
            }
        }

        public string TypeAchatVente { get; set; }

        public string TypeLigne { get; set; }

        public string CodeImputationParc { get; set; }

        public string ImputationParcLibelle { get; set; }

        public string ImputationParcIcone { get; set; }

        /// <summary>
        /// Amounts, unit prices and their Devise counterparts are stored independently; TauxDevise
        /// is not applied here to derive one from another.
        /// </summary>
        public decimal Montant { get; set; }

        public decimal MontantDevise { get; set; }

        public decimal PrixUnitaire { get; set; }

        public decimal PrixUnitaireDevise { get; set; }

        public decimal QuantiteAchatVente { get; set; }

        public decimal Remise { get; set; }

        public int Delai { get; set; }

        public decimal TauxDevise { get; set; }

        public string Entete { get; set; }

        /// <summary>
        /// Unlike the other wrappers, Tag comes from GetUniqueId rather than Id.
        /// </summary>
        public ModelItem RelArticleEtablissement
        {
            get
            {
                return this.Entity?.RelArticleEtablissement == null ? null : new ModelItem { Persistent = this.Entity.RelArticleEtablissement, Title = this.Entity.RelArticleEtablissement.Libelle, Tag = this.Entity.RelArticleEtablissement.GetUniqueId() };
            }
        }

        public string NoteCalculPrix { get; set; }
        public string NoteCalculPrixDescription { get; set; }

        public bool IsFille { get; set; }
        
        public bool IsLot { get; set; } = false;

        public bool IsOuvrageKit { get; set; } = false;

        public bool IsMere { get; set; } = false;

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string MereId { get; set; } = string.Empty;

        public Thickness Margin { get; set; } = new Thickness(0);

        public FileImageSource ImageSource { get; set; }
        
    }
}
