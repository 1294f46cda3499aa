/*
 * Data contract for one log entry: time, level, logger, message, exception text and user name.
 */
using System;
using System.Runtime.Serialization;

namespace data
{
	[DataContract, Serializable]
	public class ModelLog : ModelBase
	{
		[DataMember]
		public DateTime DateLog { get; set; }

		[DataMember]
		public string LevelLog { get; set; }

		[DataMember]
		public string Logger { get; set; }

		[DataMember]
		public string Message { get; set; }

		[DataMember]
		public string Exception { get; set; }

		[DataMember]
		public string Username { get; set; }
	}
}
