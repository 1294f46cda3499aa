namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelSousStatut : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Code {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Statut")]
        public string StatutPrincipalId {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public EvrenixVisibility EvrenixVisibilityCondition {
            get;
            set;
        }
    }
}
