/*
 * Holds one schedule rule for a CODE_GAMME as a data contract. The rule combines a period,
 * calendar unit and counter with bound values, seven weekday members, twelve month members and
 * COMBIENTIEME. Every member is a string, so flags and numbers are not checked, and the class does
 * not enforce which combinations make sense together.
 */
namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using data;

    [DataContract]
    public class ITEM530 : ITEM
    {

        [DataMember]
        public string CODE_GAMME { get; set; }
        [DataMember]
        public string TYPE_COND { get; set; }
        [DataMember]
        public string PERIODE { get; set; }
        [DataMember]
        public string COMPTEUR { get; set; }
        [DataMember]
        public string UNITE_CAL { get; set; }
        [DataMember]
        public string JOUR_SEMAINE { get; set; }
        [DataMember]
        public string MENSUEL { get; set; }
        [DataMember]
        public string DECL_OFF { get; set; }
        [DataMember]
        public string TYPE_BORNE { get; set; }
        /// <summary>
        /// BORNE_INF and BORNE_SUP are independent strings; no order between them is checked.
        /// </summary>
        [DataMember]
        public string BORNE_INF { get; set; }
        [DataMember]
        public string BORNE_SUP { get; set; }
        /// <summary>
        /// LUN through DIM are the seven weekday members, each its own string.
        /// </summary>
        [DataMember]
        public string LUN { get; set; }
        /// <summary>
        /// MAR, a weekday member, and MARS, a month member, are different properties; confusing
        /// them changes the wrong element.
        /// </summary>
        [DataMember]
        public string MAR { get; set; }
        [DataMember]
        public string MER { get; set; }
        [DataMember]
        public string JEU { get; set; }
        [DataMember]
        public string VEN { get; set; }
        [DataMember]
        public string SAM { get; set; }
        [DataMember]
        public string DIM { get; set; }
        /// <summary>
        /// JAN through DEC are the twelve month members. Alphabetical wire order puts MAR right
        /// before MARS.
        /// </summary>
        [DataMember]
        public string JAN { get; set; }
        [DataMember]
        public string FEV { get; set; }
        [DataMember]
        public string MARS { get; set; }
        [DataMember]
        public string AVR { get; set; }
        [DataMember]
        public string MAI { get; set; }
        [DataMember]
        public string JUIN { get; set; }
        [DataMember]
        public string JUIL { get; set; }
        [DataMember]
        public string AOU { get; set; }
        [DataMember]
        public string SEP { get; set; }
        [DataMember]
        public string OCT { get; set; }
        [DataMember]
        public string NOV { get; set; }
        [DataMember]
        public string DEC { get; set; }
        /// <summary>
        /// COMBIENTIEME is text like the others, so "1" and "01" are not treated as equal here.
        /// </summary>
        [DataMember]
        public string COMBIENTIEME { get; set; }
    }
}
