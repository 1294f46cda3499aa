namespace evrenix.mobility.Touch
{
    /// <summary>
    /// An article's stock in one store, as a stock selection hands it back: the article's id and
    /// the store's code, from which a stock issue is prefilled.
    /// </summary>
    public class CustomRelQteArticleMagasin
    {
        public string ArticleId { get; set; }

        public string MagasinCode { get; set; }
    }
}
