using core;
using dao;
using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    /// <summary>
    /// Document list item; Type tells how Chemin is to be read.
    /// </summary>
    public class DocumentModel : ModelItem
    {
        public enum ETypeDocument
        {
            Inconnu = 0,
            Document = 1,
            EnBase = 2,
            Fichier = 3,
            // The spellings the document list uses: a file stored in base, a local file to upload.
            Depose = EnBase,
            DeposerLeFichier = Fichier
        }

        /// <summary>
        /// Overridden only to exclude the entity from JSON.
        /// </summary>
        [JsonIgnore]
        public override DomainObject Persistent { get => base.Persistent; set => base.Persistent = value; }

        public string Chemin { get; set; }
        public ETypeDocument Type { get; set; }
    }
}
