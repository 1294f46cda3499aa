using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Configuration
    /// <summary>
    /// Activité ou signification de présence
    /// </summary>
    public class ModelActivite : ModelBase
    {
        [DataMember]
        /// <summary>
        /// true si représente une absence.
        /// </summary>
        public bool Absence { get; set; }

        /// <summary>
        /// ModelDesc gives the shape type that the id points to, here a CodeLibelle entry; the same
        /// pattern holds for every Id property in these models.
        /// </summary>
        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Type d'activité
        /// </summary>
        public string TypeActiviteId { get; set; }

        [DataMember, ModelDesc(ShapeType = "Etablissement")]
        /// <summary>
        /// Site concerné pour la livraison du matériel en réparation
        /// </summary>
        public string SiteId { get; set; }

        [DataMember, ModelDesc(ShapeType = "CouleurPlanning")]
        /// <summary>
        /// Couleur de représentation dans le calendrier "Planning"
        /// </summary>
        public string CouleurId { get; set; }
    }
}
