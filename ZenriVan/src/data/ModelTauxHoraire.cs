/*
 * Holds a TauxHoraire as a WCF data contract on top of ModelBase, with a code, an order number, a
 * flag and an Article identifier, all serialized.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace data
{
    /// <summary>
    /// Sturcture du modele TauxHoraire
    /// </summary>
    [Serializable, DataContract]
    public class ModelTauxHoraire : ModelBase
    {	// Les variables
        [DataMember]
        public System.String Code { get; set; }
        /// <summary>
        /// Defaults to 0; nothing here keeps order numbers unique.
        /// </summary>
        [DataMember]
        public int NumeroOrdre { get; set; }
        [DataMember]
        public System.Boolean Astreinte { get; set; }
        /// <summary>
        /// ShapeType Article; null leaves the rate without a linked article.
        /// </summary>
        [DataMember]
        [ModelDesc(ShapeType = "Article")]
        public System.String ArticlePrestationId { get; set; }
    }
}
