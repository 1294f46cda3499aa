using dao;

namespace evrenix.mobility.Touch
{
    /// <summary>
    /// A catalogue or client price of an article, read by a query on the article/establishment
    /// relation joined to the client's name.
    /// </summary>
    public class CustomRelArticleEtablissement
    {
        public string Id { get; set; }

        public string Libelle { get; set; }

        public string ArticleId { get; set; }

        public decimal QuantiteDeConditionnement { get; set; }

        public string UniteId { get; set; }

        public decimal PrixUnitaire { get; set; }

        public decimal Remise { get; set; }

        public int Delai { get; set; }

        public string ClientNom { get; set; }

        public string ClientId { get; set; }

        public UniteGestion Unite => string.IsNullOrEmpty(UniteId) ? null : DomainObjectFactory.GetObject<UniteGestion>(UniteId);

        public string GetUniqueId()
        {
            return Id;
        }
    }
}
