namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelZoneAstreinte : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="ZoneAstreinte")]
        public string ZoneAstreinteId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Personne")]
        public string PersonneId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ZoneAstreintePreferentiel {
            get;
            set;
        }
    }
}
