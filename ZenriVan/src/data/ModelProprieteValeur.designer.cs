namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelProprieteValeur : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Identifiant {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Shapetype {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ValeurString {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ValeurInt {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ValeurBool {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ValeurId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ValeurDecimal {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ValeurDate {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ValeurTexte {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="ProprieteDesc")]
        public string DescriptionId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string TypeElementParcId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string EntiteId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="ElementPerspective")]
        public string ElementPerspectiveId {
            get;
            set;
        }
    }
}
