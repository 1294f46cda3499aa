/*
 * Holds a record with a Code and two Etablissement-tagged links, which may name the same or
 * different records, serialized as a data contract over ModelBase.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace data
{
    [DataContract]
    [Serializable]
    public class ModelMagasin : ModelBase
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string ImputationEtablissementId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Etablissement")]
        public string LieuDeLivraisonId { get; set; }

    }
}
