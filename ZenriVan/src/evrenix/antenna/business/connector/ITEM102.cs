/*
 * Carries seven string fields as a data contract, with no logic. No hour, duration or colour
 * format is checked here.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM102 : ITEM
    {

        /// <summary>
        /// CODE_CAL is the only property name ITEM102 shares with ITEM101; the two classes declare
        /// it separately.
        /// </summary>
        [DataMember]
        public string CODE_CAL { get; set; }
        [DataMember]
        public string JOUR_SEMAINE { get; set; }
        [DataMember]
        public string NUMERO_SEMAINE { get; set; }
        [DataMember]
        public string DUREE_OUVREE { get; set; }
        [DataMember]
        public string HEURE_DEB { get; set; }
        [DataMember]
        public string HEURE_FIN { get; set; }
        [DataMember]
        public string COULEUR { get; set; }
    }
}
