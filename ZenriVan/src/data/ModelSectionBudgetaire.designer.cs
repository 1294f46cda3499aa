namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelSectionBudgetaire : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ImputationDirecteAutorisee {
            get;
            set;
        }
    }
}
