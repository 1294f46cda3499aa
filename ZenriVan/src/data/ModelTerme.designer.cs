namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelTerme : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note1 {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note2 {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Valeur1 {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LectureSeule {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Etablissement")]
        public string SiteId {
            get;
            set;
        }
    }
}
