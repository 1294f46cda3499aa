namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelPeriodeAstreinte : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Debut {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Quantite {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HeureSignificative {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Jour {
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
        [ModelDescAttribute(ShapeType="ZoneAstreinte")]
        public string ZoneAstreinteId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CouleurPlanning")]
        public string CouleurId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string TypeAstreinteId {
            get;
            set;
        }
    }
}
