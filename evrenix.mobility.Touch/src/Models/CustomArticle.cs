using dao;

namespace evrenix.mobility.Touch
{
    /// <summary>
    /// An article as a selection list hands it back; it is handled as the article it is.
    /// </summary>
    public class CustomArticle : Article
    {
    }
}
