using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// A model the server sends with only the selected properties, by name.
    /// </summary>
    [Serializable, DataContract]
    public class ExtendedModelBase : ModelBase
    {
        [DataMember]
        public Dictionary<string, object> ExtendedProperties { get; set; } = new Dictionary<string, object>();
    }
}
