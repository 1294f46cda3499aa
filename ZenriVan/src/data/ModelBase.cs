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

		/// <summary>
		/// The key the local caches file a record under; a record that was given none (a filter,
		/// a record read from the server) goes under its Id, as DomainObject.GetUniqueId does.
		/// </summary>
		[DataMember]
		public string UniqueId { get { return _uniqueId ?? Id; } set { _uniqueId = value; } }
		private string _uniqueId;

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
