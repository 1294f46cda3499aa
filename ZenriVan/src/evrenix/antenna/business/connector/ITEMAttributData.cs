/*
 * Holds one ID and value pair as a data contract that does not derive from ITEM. It is the element
 * type ITEM710 registers through KnownType.
 */
namespace evrenix.antenna.business.connector
{
    using data;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [DataContract]
    public class ITEMAttributData
    {

        [DataMember]
        public string ID_ATTRIBUT { get; set; }
        /// <summary>
        /// VALEUR_ATTRIBUT is always text, whatever the attribute holds.
        /// </summary>
        [DataMember]
        public string VALEUR_ATTRIBUT { get; set; }
    }
}
