using System;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// A saved sign-in: server address, database, user and the credentials or token the last
    /// authentication gave.
    /// </summary>
    [Serializable, DataContract]
    public class SessionUserState : ModelBase
    {
        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public string Base { get; set; }

        [DataMember]
        public string User { get; set; }

        /// <summary>
        /// The login typed on a secure (directory) sign-in, when it differs from User.
        /// </summary>
        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string Mdp { get; set; }

        [DataMember]
        public string SecretKey { get; set; }

        [DataMember]
        public string License { get; set; }

        /// <summary>
        /// Version of the service protocol the server answered (0 unknown, 1, 2 and up).
        /// </summary>
        [DataMember]
        public int Protocol { get; set; }

        /// <summary>
        /// "SAML" for a sign-in through the identity provider.
        /// </summary>
        [DataMember]
        public string Provider { get; set; }

        [DataMember]
        public bool Secure { get; set; }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        public DateTime DateLastConnexion { get; set; }
    }
}
