/*
 * Data contracts for web calls. ModelWebhookTask records one request (URL, query, body, header,
 * method), its response status, code and text, its timing, and its error count and timeouts.
 * ModelWebApiDesc describes an API endpoint with its base URL and authentication settings. Neither
 * class derives from ModelBase, so ModelWebApiDesc declares its own Id.
 */
using System;
using System.Runtime.Serialization;

namespace data
{
	[DataContract, Serializable]
	public class ModelWebhookTask
	{
		[DataMember]
		public string TaskId { get; set; }

		[DataMember]
		public string Libelle { get; set; }

		[DataMember]
		public string Note { get; set; }


		[DataMember]
		public string Url { get; set; }


		[DataMember]
		public string Query { get; set; }


		[DataMember]
		public string Body { get; set; }


		[DataMember]
		public string Header { get; set; }

		[DataMember]
		public string HttpMethod { get; set; }

		[DataMember]
		public string ResponseStatus { get; set; }

		[DataMember]
		public int ResponseCodeStatus { get; set; }

		[DataMember]
		public string ResponseStatusDescription { get; set; }

		[DataMember]
		public string Response { get; set; }

		[DataMember]
		public DateTime RequestedDate { get; set; }

		[DataMember]
		public DateTime EndTime { get; set; }

		/// <summary>
		/// Identifier of the API used, tagged through ModelDesc with the "NatureReleve" shape type.
		/// </summary>
		[DataMember, ModelDesc(ShapeType = "NatureReleve")]
		public string ApiId { get; set; }

		[DataMember, ModelDesc(ShapeType = "CodeLibelle")]
		public string TypeWebhookId { get; set; }

		[DataMember, ModelDesc(ShapeType = "Personne")]
		public string UserId { get; set; }

		[DataMember]
		public int NbError { get; set; }

		[DataMember]
		public int TaskResult { get; set; }

		[DataMember]
		public int TimeOutToComplete { get; set; }

		[DataMember]
		public int TimeOutToStart { get; set; }

		[DataMember]
		public bool SendResultatOnError { get; set; }

	}

	[DataContract, Serializable]
	public class ModelWebApiDesc
	{
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Libelle { get; set; }

		[DataMember]
		public string Note { get; set; }

		[DataMember]
		public string AuthenticationMode { get; set; }

		[DataMember]
		public string BaseUrl { get; set; }

		[DataMember]
		public string AuthenticatorResource { get; set; }

		[DataMember]
		public string ClientId { get; set; }

		[DataMember]
		public string ClientSecret { get; set; }

		[DataMember]
		public string User { get; set; }

		[DataMember]
		public string Pwd { get; set; }

		[DataMember]
		public string Token { get; set; }

		[DataMember]
		public string ExtraParameters { get; set; }

		/// <summary>
		/// Same CodeLibelle-tagged webhook type field as in ModelWebhookTask.
		/// </summary>
		[DataMember, ModelDesc(ShapeType = "CodeLibelle")]
		public string TypeWebhookId { get; set; }

	}
}
