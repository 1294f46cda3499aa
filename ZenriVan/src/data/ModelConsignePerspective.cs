using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Consigne
    /// <summary>
    /// Consignes liées à un groupe d'équipements ou de parcs (projets, structures, chantiers...).
    /// </summary>
    public class ModelConsignePerspective : ModelBase
    {   

        [DataMember]
        /// <summary>
        /// Description détaillée de la consigne, consultable dans l'application  mobile
        /// </summary>
        public string Note { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Type de la consigne : Danger / Technique / Pratique, -> &lt;Classe : "TypeConsigne"&gt;.
        /// </summary>
        public string TypeConsigneId { get; set; }

        [DataMember, ModelDesc(ShapeType = "ElementPerspective")]
        /// <summary>
        /// Perspective (Dossier ou projet) concerné par la consigne
        /// </summary>
        public string PerspectiveId { get; set; }
        /// <summary>
        /// Image bytes only; this model has no path field.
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
    }
}
