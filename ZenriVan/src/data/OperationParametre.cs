using System;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// One named argument of an operation, its value as a string and the server class that reads
    /// it (Formatter, null for a plain value).
    /// </summary>
    [Serializable, DataContract]
    public class OperationParametre
    {
        [DataMember]
        public string Nom { get; set; }

        [DataMember]
        public string Formatter { get; set; }

        [DataMember]
        public virtual string Value { get; set; }
    }
}
