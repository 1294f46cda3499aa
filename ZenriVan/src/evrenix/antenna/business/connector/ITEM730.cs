/*
 * Holds a code, label and description as a data contract, with no logic.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM730 : ITEM
    {


        [DataMember]
        public string CODE { get; set; }

        /// <summary>
        /// Alphabetical wire order writes CODE, DESCRIPTION, LIBELLE.
        /// </summary>
        [DataMember]
        public string LIBELLE { get; set; }

        [DataMember]
        public string DESCRIPTION { get; set; }
    }
}
