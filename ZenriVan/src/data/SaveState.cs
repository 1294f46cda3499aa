using System;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// A change waiting in AppData for the next synchronisation: a modification, a deletion or an
    /// operation. Erreur and DesriptionErreur hold the server's refusal when a push failed.
    /// </summary>
    [Serializable, DataContract]
    [KnownType(typeof(ModificationState))]
    [KnownType(typeof(SuppressionState))]
    [KnownType(typeof(OperationState))]
    public class SaveState : ModelBase
    {
        /// <summary>
        /// The model the change was made on (the object as it was saved locally).
        /// </summary>
        [DataMember]
        public ModelBase Persistent { get; set; }

        [DataMember]
        public string OperationType { get; set; }

        [DataMember]
        public bool Erreur { get; set; }

        [DataMember]
        public string DesriptionErreur { get; set; }
    }
}
