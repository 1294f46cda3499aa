namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelStatut : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Code {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Classe {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CouleurFond {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CouleurTexte {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note {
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
