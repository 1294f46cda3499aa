namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelLot : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DatePeremption {
            get;
            set;
        }
    }
}
