using System;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// A deletion of the object Identifiant of ShapeType, waiting for the next synchronisation.
    /// </summary>
    [Serializable, DataContract]
    public class SuppressionState : SaveState
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string ShapeType { get; set; }
    }
}
