using System;

namespace data
{
	/// <summary>
	/// Names the shape type of the record a model member refers to; Joined marks a member whose
	/// record comes with the owner.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = false)]
	public class ModelDescAttribute : Attribute
	{
		public string ShapeType { get; set; }

		public bool Joined { get; set; }
	}

	/// <summary>
	/// Describes an import/export item: the versions it serves, its import operation, its shape
	/// type and its spreadsheet template.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class ItemDescriptionAttribute : Attribute
	{
		public string[] Versions { get; }

		public string Import { get; set; }

		public string ShapeType { get; set; }

		public string Matrice { get; set; }

		public ItemDescriptionAttribute(params string[] versions)
		{
			Versions = versions;
		}
	}
}
