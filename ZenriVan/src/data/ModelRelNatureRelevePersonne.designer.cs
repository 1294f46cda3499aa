namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelNatureRelevePersonne : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MatriculeAppareil {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="NatureReleve")]
        public string NatureId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Personne")]
        public string PersonneId {
            get;
            set;
        }
    }
}
