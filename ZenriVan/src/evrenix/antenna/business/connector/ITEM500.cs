/*
 * Carries a small record of string properties over ITEM, each written by a data contract
 * serializer under its property name; TYPE and ACTIF accept any text, including null.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    [DataContract]
    public class ITEM500 : ITEM
    {
        [DataMember]
        public String CODE { get; set; }

        [DataMember]
        public String LIBELLE { get; set; }

        [DataMember]
        public String TYPE { get; set; }

        [DataMember]
        public String NOTE { get; set; }

        [DataMember]
        public String REF_EXTERNE { get; set; }

        [DataMember]
        public String ACTIF { get; set; }
    }
}
