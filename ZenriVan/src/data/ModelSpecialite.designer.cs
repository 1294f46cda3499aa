namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelSpecialite : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note {
            get;
            set;
        }
    }
}
