namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelSectionEtablissement : ModelBase {

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Etablissement")]
        public string ImputationEtablissementId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Personne")]
        public string ResponsableId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="SectionBudgetaire")]
        public string SectionId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ImputationDirecteAutorisee {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ValideDepuis {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ValideJusqua {
            get;
            set;
        }
    }
}
