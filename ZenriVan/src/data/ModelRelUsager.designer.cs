namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelUsager : ModelBase {

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="ElementParc")]
        public string ElementParcId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumeroOrdre {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Personne")]
        public string UsagerId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string RoleUsagerId {
            get;
            set;
        }
    }
}
