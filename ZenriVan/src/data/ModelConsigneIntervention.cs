using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Consigne;Tag:Intervention
    /// <summary>
    /// Consignes concernant l'intervention en cours.
    /// </summary>
    public class ModelConsigneIntervention : ModelBase
    {
      

        [DataMember, ModelDesc(ShapeType = "Intervention")]
        /// <summary>
        /// Intervention concernée
        /// </summary>
        public string InterventionId { get; set; }

        [DataMember]
        /// <summary>
        /// Description de la consigne
        /// </summary>
        public string Note { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Origine de l'alerte : Opérateur, Intervenant ou Client.
        /// </summary>
		public string OrigineId { get; set; }
        
        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Niveau de gravité de l'anomalie : Blocage, alerte, avertissement, information
        /// </summary>
        public string TypeConsigneId { get; set; }

        /// <summary>
        /// Points to the generic instruction that shares this text and pictogram; read-only from
        /// the mobile side.
        /// </summary>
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

        /// <summary>
        /// Holds the image bytes; PictogrammePath holds the path to the same image.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Image ou photo illustrant la consigne.
        /// </summary>
        public byte[] Pictogramme { get; set; }

        [DataMember]
        /// <summary>
        /// Chemin renvoyant vers l'Image ou la photo illustrant la consigne.
        /// </summary>
        public string PictogrammePath { get; set; }
    }
}
