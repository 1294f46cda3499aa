using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:ReleveMesure
    /// <summary>
    /// Compteur ou mesure à relever dans le cadre d'un parcours de relevé.
    /// </summary>
    public class ModelRelReleveCompteur : ModelBase
    {
        /// <summary>
        /// Gives the order within the reading round; nothing shown checks that the numbers are
        /// unique.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Position dans un parcours de relevé
        /// </summary>
        public int NumeroOrdre { get; set; }

        [DataMember]
        /// <summary>
        /// Indique s'il est obligatoire de relever cette mesure pour terminer le parcours.
        /// </summary>
        public bool ReleveObligatoire { get; set; }

        [DataMember, ModelDesc(ShapeType = "CompteurMesure")]
        /// <summary>
        /// Mesure ou compteur concerné par le parcours de relevé.
        /// </summary>
        public string CompteurId { get; set; }

        /// <summary>
        /// Used only when the reading has no nature of its own.
        /// </summary>
        [DataMember, ModelDesc(ShapeType = "NatureReleve")]
        /// <summary>
        /// Nature du relevé si celle-ci n'est pas explicitement attribuée.
        /// </summary>
        public string NatureReleveId { get; set; }

        [DataMember, ModelDesc(ShapeType = "OperationMaintenance")]
        /// <summary> Opération de maintenance préconisée pour le relevé de ce compteur / mesure </summary>
        public string OperationId { get; set; }

        [DataMember, ModelDesc(ShapeType = "ProprieteDesc")]
        /// <summary> Propriété descriptive associée au relevé de ce compteur / mesure </summary>
        public string ProprieteDescId { get; set; }
    }
}
