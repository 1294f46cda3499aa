namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelQteArticleMagasin : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Designation {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Article")]
        public string ArticleId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Magasin")]
        public string MagasinId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Pump {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Emplacement {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal QuantiteStock {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="UniteGestion")]
        public string UniteGestionId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="ElementPerspective")]
        public string FamilleArticleId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SuiviParLot {
            get;
            set;
        }
    }
}
