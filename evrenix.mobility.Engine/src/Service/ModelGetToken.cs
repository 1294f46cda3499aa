/*
 * Holds a user, password, licence, application, secret key and scope as plain settable strings,
 * with no behaviour beyond storing them.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Service
{
    /// <summary>
    /// The DefaultValue attributes only describe defaults to serializers and designers and assign
    /// nothing, so a new instance has every property null except Scope, which its initializer sets
    /// to "*".
    /// </summary>
    public class ModelGetToken
    {
        /// <summary>Identifiant de l'utilisateur</summary>
        [DefaultValue( "user" )]
        public string User { get; set; }


        /// <summary>Mot de passe</summary>
        [DefaultValue( "" )]
        public string Mdp { get; set; }


        // ******************************************************************************
        /// <summary>Licence</summary>
        [DefaultValue( "" )]
        public string Licence { get; set; }


        // ******************************************************************************
        /// <summary>Identifiant de l'application</summary>
        [DefaultValue( "" )]
        public string Application { get; set; }


        // ******************************************************************************
        /// <summary>Clef secrete de l'application</summary>
        [DefaultValue( "" )]
        public string SecretKey { get; set; }

        /// <summary>Scopes autorises dans le token</summary>
        [DefaultValue( "*" )]
        public string Scope { get; set; } = "*";


        // ******************************************************************************
        public ModelGetToken() {}
    }
}
