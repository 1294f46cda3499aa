/*
 * Holds an entity name and an ID string as a data contract, and registers an extra known type.
 */
namespace evrenix.antenna.business.connector
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    /// <summary>
    /// KnownType lets the serializer accept a List&lt;ITEMAttributData&gt; where a member is
    /// declared with a less specific type. ITEM710 itself declares no such member.
    /// </summary>
    [DataContract]
    [KnownType(typeof(List<ITEMAttributData>))]
    public class ITEM710 : ITEM
    {


        [DataMember]
        public string ENTITE { get; set; }
        [DataMember]
        public string ID { get; set; }
    }
}
