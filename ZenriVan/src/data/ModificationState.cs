using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// A creation (Identifiant null) or an update (Identifiant set) of one object: the changed
    /// properties as strings, and the operations to run with it on the server.
    /// </summary>
    [Serializable, DataContract]
    public class ModificationState : SaveState
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string ShapeType { get; set; }

        [DataMember]
        public Dictionary<string, string> ModifiedProperties { get; set; }

        [DataMember]
        public List<OperationState> Operations { get; set; } = new List<OperationState>();
    }
}
