namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelChrono : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Valeur {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Longueur {
            get;
            set;
        }
    }
}
