/*
 * Wraps an AnomalieReleve domain object as a list item. The three flags read straight through to
 * the wrapped anomaly, and the constructor copies its label into Title and its unique id into both
 * Tag and SortKey, so items sort by that id.
 */
using dao;

using core;
using service;

using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    public class AnomalieReleveModel : ModelItem
    {
        /// <summary>
        /// Reads through Anomalie, so this works only when Persistent holds a non-null
        /// AnomalieReleve.
        /// </summary>
        public bool AutoriseAbsenceReleve
        {
            get
            {
                return Anomalie.AutoriseAbsenceReleve;
            }
        }
        public bool AutoriseReleveInferieur
        {
            get
            {
                return Anomalie.AutoriseReleveInferieur;
            }
        }
        public bool ValeurRecevable {
            get
            {
                return Anomalie.ValeurRecevable;
            }
        }

        /// <summary>
        /// Excluded from JSON, so serialized output carries the flag values instead of the domain
        /// object.
        /// </summary>
        [JsonIgnore]
        public AnomalieReleve Anomalie { get => (AnomalieReleve)Persistent; }

        /// <summary>
        /// Re-exposes the base property unchanged so that it can carry JsonIgnore.
        /// </summary>
        [JsonIgnore]
        public override DomainObject Persistent { get => base.Persistent; set => base.Persistent = value; }

        public AnomalieReleveModel(AnomalieReleve anomalie) : base(anomalie)
        {
            if (anomalie != null)
            {
                Title = anomalie.Libelle;
                Tag = anomalie.GetUniqueId();
                SortKey = anomalie.GetUniqueId();
            }
        }
    }
}
