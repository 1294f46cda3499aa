using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Consigne
    /// <summary>
    /// Décrit le contexte dans lequel doit être montrée ou validée une consigne.
    /// </summary>
    public class ModelContexteActivation : ModelBase
    {
        
        /// <summary>
        /// Despite the name, this says whether the instruction applies on the mobile app.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Indique si la consigne est appliable à la mobilité
        /// </summary>
        public bool AImprimer { get; set; }


        /// <summary>
        /// Either ConsigneParcId or ConsignePerspectiveId links the context; nothing shown requires
        /// exactly one of them.
        /// </summary>
        [DataMember, ModelDesc(ShapeType = "ConsigneParc")]
        /// <summary>
        /// Consigne liée à un équipement en particulier
        /// </summary>
        public string ConsigneParcId { get; set; }

        [DataMember, ModelDesc(ShapeType = "ConsignePerspective")]
        /// <summary>
        /// Consigne liée à à un parc ou une autre perspective
        /// </summary>
		public string ConsignePerspectiveId { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Classification des contextes permettant d'activer les consignes
        /// </summary>
        public string TypeActivationConsigneId { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Cible pour laquelle la consigne doit êtr montrée (Utilisteur, Client , Sous-traitant)
        /// </summary>
        public string EntiteAlerteeConsigneId { get; set; }

    }
}
