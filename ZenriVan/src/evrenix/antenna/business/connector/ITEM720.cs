/*
 * Holds two strings, EN_BASE and CHEMIN_FICH, as a data contract. Neither is parsed.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using data;

    [DataContract]
    public class ITEM720 : ITEM
    {

        /// <summary>
        /// EN_BASE is a string rather than a bool.
        /// </summary>
        [DataMember]
        public string EN_BASE { get; set; }

        [DataMember]
        public string CHEMIN_FICH { get; set; }
    }
}
