/*
 * Holds a record with Code, Note, two plain booleans and a CodeLibelle-tagged TypeConsigneId,
 * serialized as a data contract over ModelBase. The booleans carry no behaviour in this class.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace data
{
    [DataContract]
    [Serializable]
    public class ModelNatureReleve : ModelBase
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public bool ReleveObligatoire { get; set; }

        [DataMember]
        public bool DuplicationRapport { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string TypeConsigneId { get; set; }

    }
}
