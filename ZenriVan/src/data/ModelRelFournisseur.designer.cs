namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelFournisseur : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodeClient {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool FournisseurComptoir {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Personne")]
        public string AcheteurId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Etablissement")]
        public string FournisseurId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Etablissement")]
        public string SiteImputeId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Personne")]
        public string CommercialId {
            get;
            set;
        }
    }
}
