/*
 * Carries a small record of string properties over ITEM, each tagged DataMember so a data contract
 * serializer writes it under its property name, with no parsing of QUANTITE or ACTIF.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    [DataContract]
    public class ITEM430 : ITEM
    {
        [DataMember]
        public String APPE_HABIT { get; set; }

        [DataMember]
        public String CODE_ARTI { get; set; }

        [DataMember]
        public String LIBELLE { get; set; }

        [DataMember]
        public String REF_EXTERNE { get; set; }

        [DataMember]
        public String NOTE { get; set; }

        [DataMember]
        public String QUANTITE { get; set; }

        [DataMember]
        public String ACTIF { get; set; }
    }
}
