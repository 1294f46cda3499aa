using System;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// The content of the authentication cookie the sign-in page sets (JSON): who signed in, with
    /// which provider, the token and its expiry, and the licence.
    /// </summary>
    [Serializable, DataContract]
    public class EvrenixAuthentication
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Provider { get; set; }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        public string License { get; set; }
    }
}
