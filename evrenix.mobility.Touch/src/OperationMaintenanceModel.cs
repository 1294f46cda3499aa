/*
 * Edit model for a maintenance operation. Its typed accessor casts Persistent and is left out of
 * JSON, and its display strings default to empty rather than null.
 */
using dao;
using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    public class OperationMaintenanceModel : EditModel<OperationMaintenance>
    {
        [JsonIgnore]
        public OperationMaintenance OpertationMaintenance { get => (OperationMaintenance)Persistent; }

        public string Code { get; set; }

        public string CheminParc { get; set; } = "";

        public string Libelle { get; set; } = "";

        public string Type { get; set; } = "";

        public string Nature { get; set; } = "";

    }
}
