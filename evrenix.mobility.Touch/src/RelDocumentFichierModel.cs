/*
 * Describes a file or document attached to a record through its path, names, note and
 * ETypeDocument kind.
 */
using System;
using core;
using dao;
using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    public class RelDocumentFichierModel : ModelItem
    {
        public enum ETypeDocument
        { 
            Inconnu = 0,
            Document = 1,
            EnBase = 2,
            Fichier = 3
        }

        /// <summary>
        /// Overridden only to add JsonIgnore, so the wrapped object stays out of serialized output
        /// while reads and writes still reach the base property.
        /// </summary>
        [JsonIgnore]
        public override DomainObject Persistent { get => base.Persistent; set => base.Persistent = value; }

        public string Chemin { get; set; }

        public string NomFichier { get; set; }
        public string NomDocument { get; set; }


        public string Note { get; set; }
        public double Ghost { get; set; }

        public ETypeDocument Type { get; set; }
    }
}
