/*
 * Holds one link from a CODE_OM to a CODE_CPT as a four-field data contract.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;


    [DataContract]
    public class ITEM560 : ITEM
    {

        [DataMember]
        public string CODE_OM { get; set; }
        [DataMember]
        public string CODE_CPT { get; set; }
        /// <summary>
        /// OBLIGATOIRE is a string, not a bool.
        /// </summary>
        [DataMember]
        public string OBLIGATOIRE { get; set; }
        [DataMember]
        public string CODE_RELEVE { get; set; }
    }
}
