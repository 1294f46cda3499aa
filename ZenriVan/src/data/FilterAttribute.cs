using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace data
{
	/// <summary>
	/// Sort order of a filter attribute; Unknown (the default) means no sorting. The other names
	/// are the spellings callers use for the same two orders.
	/// </summary>
	[DataContract]
	public enum SortOrder
	{
		[EnumMember] Unknown = 0,
		[EnumMember] Ascending = 1,
		[EnumMember] Acsending = Ascending,
		[EnumMember] ASC = Ascending,
		[EnumMember] Descending = 2,
		[EnumMember] DESC = Descending,
		[EnumMember] Down = Descending
	}

	/// <summary>
	/// One condition of a Filtre on a property: an exact value (several joined by '|'), a range
	/// from InfValue to SupValue, Reverse to negate it, and a sort order.
	/// </summary>
	[DataContract, Serializable]
	[KnownType(typeof(QuandFilterAttribute))]
	[KnownType(typeof(QuiFilterAttribute))]
	public class FilterAttribute
	{
		[DataMember]
		public string PropertyName { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string InfValue { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Value { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string SupValue { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool Reverse { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public SortOrder Sorting { get; set; }
	}

	/// <summary>
	/// "Quand" condition: a date range on the moment the given status was reached.
	/// </summary>
	[DataContract, Serializable]
	public class QuandFilterAttribute : FilterAttribute
	{
		[DataMember]
		public string CodeStatut { get; set; }
	}

	/// <summary>
	/// "Qui" condition: the person who set the given status.
	/// </summary>
	[DataContract, Serializable]
	public class QuiFilterAttribute : FilterAttribute
	{
		[DataMember]
		public string CodeStatut { get; set; }
	}

	/// <summary>
	/// Joins a sub-filter to a Filtre through one of its properties.
	/// </summary>
	[DataContract, Serializable]
	public class Join
	{
		public enum JoinKind { Simple, Group }

		[DataMember]
		public Filtre Filtre { get; set; }

		[DataMember]
		public string Property { get; set; }

		[DataMember]
		public JoinKind Kind { get; set; }

		[DataMember]
		public bool ForeignKey { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Libelle { get; set; }
	}
}
