namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelZoneAstreinte : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Etablissement")]
        public string SiteId {
            get;
            set;
        }
    }
}
