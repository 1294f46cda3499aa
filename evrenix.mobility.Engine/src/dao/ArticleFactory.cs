namespace dao
{
    /// <summary>
    /// Single shared factory for stock articles, reached through Factory.
    /// </summary>
    public class ArticleFactory : BaseAvecDocumentsFactory<Article>
    {
        /// <summary>
        /// Created once when the type is initialized, so every caller gets the same instance.
        /// </summary>
        private static readonly ArticleFactory instance = new ArticleFactory();

        //private constructor to avoid client applications to use constructor
        private ArticleFactory() { }

        public static ArticleFactory Factory { get => instance; }
    }
}
