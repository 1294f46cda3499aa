/*
 * Data contract holding only a version string for a library file.
 */
using System;
using System.Runtime.Serialization;

namespace data
{
	[DataContract, Serializable]
	public class ModelVersionData : ModelBase
	{
		[DataMember]
		public string VersionDll { get; set; }
	}
}
