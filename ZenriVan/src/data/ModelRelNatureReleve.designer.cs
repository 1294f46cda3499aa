namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelNatureReleve : ModelBase {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReleveObligatoire {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AutoriseEnReleveAdditionnel {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Preferentiel {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="NatureReleve")]
        public string NatureId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string NatureTechniqueId {
            get;
            set;
        }
    }
}
