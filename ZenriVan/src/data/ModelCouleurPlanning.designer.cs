namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelCouleurPlanning : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Couleur {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string TypeCouleurId {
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
