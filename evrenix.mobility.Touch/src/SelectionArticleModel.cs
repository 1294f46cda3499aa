/*
 * Plain holder of four URL strings: a page URL and data source URLs for general, category and
 * manufacturer lists.
 */
using dao;
using core;
using service;

namespace evrenix.mobility.Touch
{
    public class SelectionArticleModel
    {
        public string Url { get; set; }

        public string DataSourceUrl { get; set; }
        public string DataSourceCategorieUrl { get; set; }
        public string DataSourceFabricantUrl { get; set; }
    }
}
