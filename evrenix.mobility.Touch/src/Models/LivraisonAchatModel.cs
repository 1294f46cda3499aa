using core;
using dao;

namespace evrenix.mobility.Touch.Models
{
    /// <summary>
    /// A delivery note of the list, with the status text and colour it shows.
    /// </summary>
    public class LivraisonAchatModel : ModelItem
    {
        public LivraisonAchatModel(LivraisonAchat livraisonAchat) : base(livraisonAchat)
        {
        }

        public new LivraisonAchat Persistent
        {
            get { return (LivraisonAchat)base.Persistent; }
            set { base.Persistent = value; }
        }

        public object Tag { get; set; }

        public string TextStatut { get; set; }

        public string ColorStatut { get; set; }
    }
}
