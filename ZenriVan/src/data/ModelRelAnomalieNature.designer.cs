namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelAnomalieNature : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="AnomalieReleve")]
        public string AnomalieId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="NatureReleve")]
        public string NatureId {
            get;
            set;
        }
    }
}
