using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Consigne
    /// <summary>
    ///  Modèle décrivant les consignes portant sur des sites, des parcs ou des interventions
    /// </summary>
	public class ModelConsigne : ModelBase
    {      
        [DataMember]
        /// <summary>
        /// Description détaillée de la consigne, consultable dans l'application  mobile
        /// </summary>
        public string Note { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Type de la consigne : Danger / Technique / Pratique 
        /// </summary>
        public string TypeConsigneId { get; set; }

        /// <summary>
        /// Generic instruction that the specific instructions point to through ConsigneId.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Image ou photo illustrant la consigne.
        /// </summary>
        public byte[] Pictogramme { get; set; }
    }
}
