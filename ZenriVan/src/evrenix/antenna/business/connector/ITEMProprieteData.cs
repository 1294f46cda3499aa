/*
 * Holds one property name and value pair as a standalone data contract that does not derive from
 * ITEM.
 */
namespace evrenix.antenna.business.connector
{
    using data;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [DataContract]
    public class ITEMProprieteData
    {

        [DataMember]
        public string PROPRIETE { get; set; }
        /// <summary>
        /// VALEUR is a string, so typed values must be converted by the reader.
        /// </summary>
        [DataMember]
        public string VALEUR { get; set; }
    }
}
