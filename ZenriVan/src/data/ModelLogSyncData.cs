/*
 * Data contract for one synchronisation log entry: the user, the emitting module, the token, the
 * action, the payload, and flags for a failed or repaired transaction.
 */
using System;
using System.Runtime.Serialization;

namespace data
{
	[DataContract, Serializable]
	public class ModelLogSyncData : ModelBase
	{
		[DataMember]
		public string Utilisateur { get; set; }
		
		[DataMember]
		public DateTime DateLog { get; set; }
		
		[DataMember]
		public string ModuleEmetteur { get; set; }

		[DataMember]
		public string Token { get; set; }

		[DataMember]
		public string Action { get; set; }

		[DataMember]
		public bool Direction { get; set; }

		[DataMember]
		public string Data { get; set; }

		[DataMember]
		public bool TransactionFailed { get; set; }

		[DataMember]
		public bool TransactionRepaired { get; set; }


	}
}
