/*
 * Data contract pairing a remote entity identifier with a local entity identifier under a mode,
 * linked to a sync log entry.
 */
using System;
using System.Runtime.Serialization;

namespace data
{
	[DataContract, Serializable]
	public class ModelEntitySyncData : ModelBase
	{

		[DataMember]
		public string Mode { get; set; }

		[DataMember]
		public string RemoteEntityId { get; set; }

		[DataMember]
		public string EvrenixEntityId { get; set; }

		[DataMember]
		public string FK_LogSyncData { get; set; }
	}
}
