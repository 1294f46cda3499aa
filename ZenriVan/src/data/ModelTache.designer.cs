namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelTache : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string TypeTacheId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumeroOrdre {
            get;
            set;
        }
    }
}
