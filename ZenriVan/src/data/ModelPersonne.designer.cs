namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelPersonne : ModelBase {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Code {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Nom {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Prenom {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string CiviliteId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Email {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TelephonePortable {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TelephoneBureau {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TelephoneDomicile {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Utilisateur {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Ressource {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Etablissement")]
        public string EtablissementId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Magasin")]
        public string MagasinDefautId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string ServiceEquipePreferentielId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="ZoneAstreinte")]
        public string ZoneAstreintePreferentielId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="TauxHoraire")]
        public string TauxHoraireId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string ProfilId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string GroupeUtilisateurId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Article")]
        public string ArticlePrestationId {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FonctionCode {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FonctionId {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Adresse1 {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Adresse2 {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Adresse3 {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodePostal {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Ville {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Latitude {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Longitude {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int QualiteGeocodage {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NbErreurMDP {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DateErreurMDP {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DateChangementMDP {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Photo {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PhotoPath {
            get;
            set;
        }
    }
}
