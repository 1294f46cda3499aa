using System.Collections.Generic;
using core;
using dao;

namespace evrenix.mobility.Touch.Models
{
    /// <summary>
    /// The stock of an article in one store, with the repairable items kept there.
    /// </summary>
    public class MagasinModel : ModelItem
    {
        public MagasinModel(DomainObject stock) : base(stock)
        {
        }

        public string MagasinId { get; set; }

        public List<ModelItem> ListeArticles { get; } = new List<ModelItem>();
    }
}
