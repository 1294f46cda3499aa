namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelProprieteDesc : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Code {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Format {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string TypeProprieteId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="NatureReleve")]
        public string NatureReleveId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string UniteTechniqueId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string CategorieProprieteId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note {
            get;
            set;
        }
    }
}
