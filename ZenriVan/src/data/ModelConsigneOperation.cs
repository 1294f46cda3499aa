using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Consigne;Tag:Opération
    /// <summary>
    /// Consignes liées à une opération de maintenance ou de relevé 
    /// </summary>
    public class ModelConsigneOperation : ModelBase
    {   

        [DataMember,ModelDesc(ShapeType = "OperationMaintenance")]
        /// <summary>
        /// Opération concernée par la consigne
        /// </summary>
        public string OperationId { get; set; }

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

        [DataMember,ModelDesc(ShapeType = "ElementPerspective")]
        /// <summary>
        /// Perspective  associée à la consigne
        /// </summary>
        public string PerspectiveId { get; set; }
        
        /// <summary>
        /// Only the byte form is kept here; this model has no PictogrammePath.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Image ou photo illustrant la consigne.
        /// </summary>
        public byte[] Pictogramme { get; set; }

        [DataMember,ModelDesc(ShapeType = "Consigne")]
        /// <summary>
        /// Identifiant de la consigne generique associée (même pictogramme, même texte)(lecture seulment)
        /// </summary>
        public string ConsigneId { get; set; }
        [DataMember, ModelDesc(ShapeType = "ContexteActivation")]
        /// <summary>
        /// Contexte 'Intervention' associé à cette consigne
        /// </summary>
		public string ContexteActivationId { get; set; }
    }
}
