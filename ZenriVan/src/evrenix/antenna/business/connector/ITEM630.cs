namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    /// <summary>
    /// Holds one time entry for an intervention as an eight-field data contract. DATE, DUREE and
    /// REALISE are text.
    /// </summary>
    [DataContract]
    public class ITEM630 : ITEM
    {

        [DataMember]
        public string INTERVENTION { get; set; }
        [DataMember]
        public string INTERVENANT { get; set; }
        [DataMember]
        public string DATE { get; set; }
        /// <summary>
        /// DUREE keeps its text unchanged, so "1.5" and "01:30" are equally accepted.
        /// </summary>
        [DataMember]
        public string DUREE { get; set; }
        [DataMember]
        public string CODE_TAUX { get; set; }
        [DataMember]
        public string REALISE { get; set; }
        [DataMember]
        public string REF_EXTERNE { get; set; }
        [DataMember]
        public string TYPE_POINTAGE { get; set; }
    }
}
