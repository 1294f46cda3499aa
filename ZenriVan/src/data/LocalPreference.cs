using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace data
{
	/// <summary>
	/// The user's list settings kept in the context state: the chosen filter of each list, by
	/// list key, and the sort of the recap and unplanned interventions lists.
	/// </summary>
	[Serializable, DataContract]
	public class LocalPreference
	{
		[DataMember]
		public Dictionary<string, string> FiltreListe { get; set; } = new Dictionary<string, string>();

		[DataMember]
		public SortingOrder TriRecapNonPlanifiees { get; set; }
	}

	/// <summary>
	/// A list's sort: the property sorted on and its order.
	/// </summary>
	[Serializable, DataContract]
	public class SortingOrder
	{
		[DataMember]
		public string PropertyName { get; set; }

		[DataMember]
		public SortOrder Order { get; set; }
	}

	/// <summary>
	/// Visibility condition of a code, status or property; Hidden keeps it out of the lists.
	/// </summary>
	[Serializable, DataContract]
	public class EvrenixVisibility
	{
		[DataMember]
		public bool Hidden { get; set; }
	}

	/// <summary>
	/// A file found on the server for this user, with its download state.
	/// </summary>
	[Serializable, DataContract]
	public class RemoteFile
	{
		[DataMember]
		public string FileId { get; set; }

		[DataMember]
		public string FileName { get; set; }

		[DataMember]
		public int Priority { get; set; }

		[DataMember]
		public bool Downloaded { get; set; }

		[DataMember]
		public DateTime DateDownloaded { get; set; }

		[DataMember]
		public DateTime DateInvoked { get; set; }

		[DataMember]
		public long ContentSize { get; set; }
	}
}
