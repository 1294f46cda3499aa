using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Pilotage
    /// <summary>
    /// Modèle décrivant les créneaux disponibles pour les techniciens.
    /// </summary> 
    public class ModelDisponibilite : ModelBase
    {
        [DataMember]
        /// <summary>
        /// Heure de début de disponibilité
        /// </summary>
        public DateTime Debut { get; set; }

        /// <summary>
        /// Despite the summary, this is a decimal amount, not a DateTime; its unit is not stated
        /// here.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Fin du créneau de temps disponible.
        /// </summary>
        public decimal Quantite { get; set; }

        /// <summary>
        /// When false, only Jour matters and the time part of Debut carries no meaning.
        /// </summary>
        [DataMember]
        /// <summary>
        /// true si artcile/technicien disponible avec heure significative.
        /// </summary>
        public bool HeureSignificative { get; set; }

        [DataMember]
        /// <summary>
        /// Jour
        /// </summary>
        public DateTime Jour { get; set; }

        [DataMember, ModelDesc(ShapeType = "Personne")]
        /// <summary>
        /// technicien concerné par cette disponibilité.
        /// </summary>
        public string PersonneId { get; set; }

        [DataMember, ModelDesc(ShapeType = "CouleurPlanning")]
        /// <summary>
        /// Couleur de représentation dans le calendrier "Planning" (Plannig).
        /// </summary>
        public string CouleurId { get; set; }
    }
}
