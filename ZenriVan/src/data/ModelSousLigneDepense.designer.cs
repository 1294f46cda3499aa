namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelSousLigneDepense : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Statut")]
        public string StatutId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="SousStatut")]
        public string SousStatutId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Validation1 {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Validation2 {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Astreinte {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SP10_Quand {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SP30_Quand {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SP40_Quand {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SP50_Quand {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SP60_Quand {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SP70_Quand {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Intervention")]
        public string ImputationInterventionId {
            get;
            set;
        }
    }
}
