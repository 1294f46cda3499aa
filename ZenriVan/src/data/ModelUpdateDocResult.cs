using System;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// The answer to CheckLatestVersion: the latest version of the application the server offers
    /// and where to get it.
    /// </summary>
    [Serializable, DataContract]
    public class ModelUpdateDocResult
    {
        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Url { get; set; }
    }
}
