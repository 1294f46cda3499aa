using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Consigne;Tag:Parc
    /// <summary>
    /// Consignes liées à un équipement ou à un parc (Systèmes, Organes, composants).
    /// </summary>
    public class ModelConsigneParc : ModelBase
    {   

        [DataMember,ModelDesc(ShapeType = "ElementParc")]
        /// <summary>
        /// Equipement concerné par la consigne
        /// </summary>
        public string ParcId { get; set; }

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
        /// A plain site code, not an Id reference to an Etablissement entry.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Code Site (Etablissement) associé à la consigne
        /// </summary>
        public string CodeSite { get; set; }
        
        [DataMember, ModelDesc(ShapeType = "Consigne")]
        /// <summary>
        /// Identifiant de la consigne generique associée (même pictogramme, même texte)(lecture seulment)
        /// </summary>
        public string ConsigneId { get; set; }
        [DataMember]
        /// <summary>
        /// Image ou photo illustrant la consigne.
        /// </summary>
        public byte[] Pictogramme { get; set; }
        [DataMember]
        /// <summary>
        /// Chemin de l'image ou photo illustrant la consigne.
        /// </summary>
        public string PictogrammePath { get; set; }

    }
}
