/*
 * View model over a persisted Article entity. It derives family text from the entity and holds
 * settable display fields for code, store, stock, location, recap HTML, image, manufacturer,
 * filters, stocks, sale price and swipe or select state.
 */
using core;
using dao;
using System.Collections.Generic;
using data;
using Newtonsoft.Json;
using evrenix.mobility.Touch.ViewModels.Devis;

namespace evrenix.mobility.Touch
{
    public class ArticleModel : EditModel<Article>
    {
        /// <summary>
        /// Casts Persistent to Article and is kept out of JSON. A null Persistent gives null, and
        /// any other entity type throws InvalidCastException.
        /// </summary>
        [JsonIgnore]
        public Article Article
        {
            get
            {
                return (Article)Persistent;
            }
        }

        public CustomRelArticleEtablissement RelArticleEtablissement { get; set; }

        public string FamilleArticle
        {
            // Uses the family Libelle, or the translated "non defini" with its first letter raised
            // when there is no family. A non-empty Appellation is added in brackets, so Libelle
            // "Pompes" with Appellation "PMP" gives "Pompes (PMP)".
            get
            {
                string famille = Article?.FamilleArticle?.Libelle ?? Cultures.Trad.non_defini.UpperFirstChar();
                // Null-safe on Article, like the line above.
                if (!string.IsNullOrEmpty(Article?.FamilleArticle?.Appellation))
                {
                    famille += " (" + Article.FamilleArticle.Appellation + ")";
                }
                return famille;
            }
        }

        /// <summary>
        /// Gives an empty string when the family or its CodePerspective is null.
        /// </summary>
        public string CodeFamilleArticle => Article.FamilleArticle?.CodePerspective ?? "";

        public string Code { get; set; }
        public string Libelle { get; set; }
        public string Magasin { get; set; }
        public string LibelleMagasin { get; set; }
        public string QuantiteStock { get; set; }
        public string Emplacement { get; set; }
        public string RecapHTML { get; set; }
        public string RecapMagasinHTML { get; set; }
        public string ImageUrl { get; set; }
        public string FamilleLibelle { get; set; }
        public string FamilleId { get; set; }
        public string Note { get; set; }
        public string RefFabricant { get; set; }
        public string FabricantId { get; set; }
        public string FabricantNom { get; set; }
        public List<string> Filtres { get; set; }

        public bool IsReparable { get; set; }
        public List<RelQteArticleMagasin> Stocks { get; set; }
        public bool EnStock { get; set; }
        public decimal PrixVente { get; set; }

        public bool IsSwipable { get; set; }

        public bool SelectEnabled { get; set; }
    }
}
