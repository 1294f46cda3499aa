using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace data
{
	/// <summary>
	/// Sturcture du modele Devise
	/// </summary>
	[Serializable, DataContract]
    public class ModelDevise : ModelBase
    {
    }
}
