using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Configuration
    /// <summary>
    /// Modèle décrivant les contrats liés aux sites clients.
    /// </summary>
    public class ModelContrat : ModelBase
    {
        [DataMember]
        /// <summary>
        /// Date de validité de la période de ventes locales des garanties restantes des articles du parc introduits dans le relevé .
        /// Equivalent à la checkbox "Ventes locales" + "Date".
        /// </summary>
        public DateTime FinValiditeVente { get; set; }

        [DataMember]
        /// <summary>
        /// Date de fin de validité du contrat de maintenance.
        /// </summary>
        public DateTime FinValidite { get; set; }

        /// <summary>
        /// Expressed in days, and kept as a decimal so that fractions of a day are possible.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Durée maximum en JOURS de traitement d'un bon de travail créé automatiquement.
        /// </summary>
        public decimal DelaiItvContratVendu { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Type principal du contrat de maintenance.
        /// </summary>
        public string TypeContratId { get; set; }
    }
}
