/*
 * Holds one task line for a CODE_OM as a seven-field data contract. PERIODE is free text.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;


    [DataContract]
    public class ITEM550 : ITEM
    {

        [DataMember]
        public string CODE_OM { get; set; }
        [DataMember]
        public string CODE_TACHE { get; set; }
        [DataMember]
        public string TYPE_TACHE { get; set; }
        [DataMember]
        public string LIBELLE { get; set; }
        /// <summary>
        /// REF_EXTERNE is declared in the middle, but it is still serialized in alphabetical
        /// position.
        /// </summary>
        [DataMember]
        public string REF_EXTERNE { get; set; }
        [DataMember]
        public string PERIODE { get; set; }
        [DataMember]
        public string NOTE { get; set; }
    }
}
