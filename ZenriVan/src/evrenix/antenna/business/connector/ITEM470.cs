/*
 * Holds a small record of string properties over ITEM for a data contract serializer; NUM_ORDRE is
 * a string, so no numeric value or uniqueness is enforced here.
 */
using System;
using System.Runtime.Serialization;

namespace evrenix.antenna.business.connector
{
    [DataContract]
    public class ITEM470 : ITEM
    {
        [DataMember]
        public String APPE_HABIT { get; set; }

        [DataMember]
        public String CODE_CONS { get; set; }

        [DataMember]
        public String LIBELLE { get; set; }

        [DataMember]
        public String NUM_ORDRE { get; set; }

        [DataMember]
        public String NOTE { get; set; }

        [DataMember]
        public String REF_EXTERNE { get; set; }
    }
}
