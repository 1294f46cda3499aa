namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelCompetence : ModelBase {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DatePeremption {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="DemandeIntervention")]
        public string DemandeInterventionId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="ElementParc")]
        public string ElementParcId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Intervention")]
        public string InterventionId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string NatureTechniqueId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Niveau {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Personne")]
        public string PersonneId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Principale {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string SpecialiteId {
            get;
            set;
        }
    }
}
