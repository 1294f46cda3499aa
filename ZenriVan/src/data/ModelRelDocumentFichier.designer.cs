namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelDocumentFichier : ModelBase {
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
        public bool VuEnDeporte {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Document")]
        public string DocumentId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Fichier")]
        public string FichierId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] BinaryData {
            get;
            set;
        }
        
        public string NomFichierLocal {
            get;
            set;
        }
    }
}
