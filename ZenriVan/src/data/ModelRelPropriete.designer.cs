namespace data {
    
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ModelRelPropriete : ModelBase {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumeroOrdre {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Obligatoire {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ObligatoireSiTerminal {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LectureSeule {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Visible {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HeritageAmont {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ToujoursHeriter {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="ProprieteDesc")]
        public string ProprieteId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Etablissement")]
        public string ParamEtablissement1Id {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="Etablissement")]
        public string ParamEtablissement2Id {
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
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string RoleEtablissementId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string OrigineHeritageId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="ElementPerspective")]
        public string ElementPerspectiveId {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        [ModelDescAttribute(ShapeType="CodeLibelle")]
        public string TypeElementParcId {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public EvrenixVisibility EvrenixVisibilityCondition {
            get;
            set;
        }
    }
}
