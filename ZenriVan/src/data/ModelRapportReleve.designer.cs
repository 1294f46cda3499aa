namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRapportReleve : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PrenomSignataire {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NomSignataire {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ComplementAdresse {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Commentaire {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Signe {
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
        public string TypeRapportReleveId {
            get;
            set;
        }
    }
}
