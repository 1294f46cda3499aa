using System;
using System.Runtime.Serialization;

namespace data
{
	/// <summary>
	/// Common fields of every record exchanged with the data service and kept in the local store.
	/// </summary>
	[Serializable, DataContract]
	public class ModelBase
	{
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Libelle { get; set; }

		[DataMember]
		public string UniqueId { get; set; }

		[DataMember]
		public string UserCreationId { get; set; }

		[DataMember]
		public string UserModifId { get; set; }

		[DataMember]
		public DateTime DateCreation { get; set; }

		[DataMember]
		public DateTime DateModif { get; set; }

		[DataMember]
		public DateTime DateDerniereSynchro { get; set; }

		[DataMember]
		public bool Actif { get; set; }
	}
}
