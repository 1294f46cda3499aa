using System;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// A file attached to a log report sent with SendLogMobilite.
    /// </summary>
    [Serializable, DataContract]
    public class EvrenixLogFile
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public byte[] Content { get; set; }
    }
}
