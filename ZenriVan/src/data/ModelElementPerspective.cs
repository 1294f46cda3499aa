/*
 * Holds an ElementPerspective as a WCF data contract derived from ModelBase, with every property
 * serialized. PereId points to another element of the same kind, so records can be linked into a
 * hierarchy.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace data
{
    /// <summary>
    /// Sturcture du modele ElementPerspective
    /// </summary>
    [Serializable, DataContract]
    public class ModelElementPerspective : ModelBase
    {	// Les variables
        [DataMember]
        public System.String Code { get; set; }
        [DataMember]
        public System.String CodePerspective { get; set; }
        [DataMember]
        public System.String Appellation { get; set; }
        /// <summary>
        /// The ShapeType is ElementPerspective, the same kind as this class, so the value names
        /// another element of this model; null leaves the element with no parent.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType= "ElementPerspective")]
        public System.String PereId { get; set; }
        [DataMember]
        [ModelDesc(ShapeType = "CodeLibelle")]
        public System.String TypePerspectiveId { get; set; }
    }
}
