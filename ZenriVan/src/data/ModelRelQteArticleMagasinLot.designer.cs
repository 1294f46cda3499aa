namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelQteArticleMagasinLot : ModelBase {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Quantite {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Lot")]
        public string LotId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="RelQteArticleMagasin")]
        public string ArticleStockeId {
            get;
            set;
        }
    }
}
