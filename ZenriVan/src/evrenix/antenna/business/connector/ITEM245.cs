/*
 * Holds one lot quantity for a store and article pair as a five-field data contract.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM245 : ITEM
    {

        [DataMember]
        public string CODE_MAG { get; set; }
        [DataMember]
        public string CODE_ARTI { get; set; }
        [DataMember]
        public string CODE_LOT { get; set; }
        /// <summary>
        /// QTE_LOT is text, so "0", empty and null all pass through unchanged.
        /// </summary>
        [DataMember]
        public string QTE_LOT { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
}
