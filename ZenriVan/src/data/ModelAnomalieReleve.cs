using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:ReleveMesure;Tag:Reference
    /// <summary>
    /// Anomalie ou commentaire de relevé
    /// </summary>
    public class ModelAnomalieReleve : ModelBase
    {
        [DataMember]
        /// <summary>
        /// Code unique de référence externe
        /// </summary>
        public string Code { get; set; }

        [DataMember]
        /// <summary>
        /// Description explicite de l'anomalie
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Lets a reading fall below the previous one, which otherwise looks like a counter going
        /// backwards.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Indique si la valeur inférieur au relevé précédent est autorisée
        /// </summary>
        public bool AutoriseReleveInferieur { get; set; }

        [DataMember]
        /// <summary>
        /// Indique si l'abence de relevet est autorisée
        /// </summary>
        public bool AutoriseAbsenceReleve { get; set; }

        [DataMember]
        /// <summary>
        /// Indique si une valeur de relevé est attendue
        /// </summary>
        public bool ValeurRecevable { get; set; }

        [DataMember]
        /// <summary>
        /// Indique si ce commentaire est applicable aux compteurs
        /// </summary>
        public bool CompatibleCompteur { get; set; }

        [DataMember]
        /// <summary>
        /// Indique si ce commentaire est applicable aux mesures
        /// </summary>
        public bool CompatibleMesure { get; set; }

        [DataMember]
        /// <summary>
        /// Indique si ce commentaire est applicable aux états
        /// </summary>
        public bool CompatibleEtat { get; set; }
    }
}
