/*
 * Holds one ordered entry for a CODE_GAMME as a data contract of six string fields.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM570 : ITEM
    {

        [DataMember]
        public string CODE_GAMME { get; set; }
        [DataMember]
        public string CODE_CONS { get; set; }
        [DataMember]
        public string LIBELLE { get; set; }
        /// <summary>
        /// NUM_ORDRE is text, so if entries are sorted by it as strings, "10" comes before "9".
        /// </summary>
        [DataMember]
        public string NUM_ORDRE { get; set; }
        [DataMember]
        public string NOTE { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
    }
}
