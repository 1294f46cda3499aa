namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelTacheIntervention : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumeroOrdre {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CompteRendu {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string TypeTacheId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Tache")]
        public string TacheId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Statut")]
        public string StatutId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="SousStatut")]
        public string SousStatutId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Administrative {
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
        public string DescriptifCompteRendu {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string CauseNonRealisationId {
            get;
            set;
        }
    }
}
