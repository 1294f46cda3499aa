/*
 * Holds the values entered on a login screen together with the chosen service endpoint and the
 * session states. User is normalized when written, and Url is derived from Services.
 */
using System;
using System.Collections.Generic;
using core;
using dao;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;
using data;

namespace evrenix.mobility.Touch
{
    public class LoginModel : ModelItem
    {
        public string Base { get; set; }

        public string User
        {
            get
            {
                return this.user;
            }
            set
            {
                // Null is stored as an empty string and anything else is upper-cased, so "abc" is
                // kept as "ABC" and the backing field is never null.
                this.user = value == null ? "" : value.ToUpper();
            }
        }

        public string Pwd { get; set; }

        public string Services { get; set; }

        public string Url
        {
            get
            {
                // Keeps the text before the first '#', so "A#B" gives "A". A value without '#'
                // comes back whole, and a null Services gives null.
                return this.Services?.Split('#').First();
            }
        }

        public string Type { get; set; }

        public string Port { get; set; }

        public string Domain { get; set; }

        public string ServerName { get; set; }

        public string ServiceName { get; set; }

        public string ServicesDescription { get; set; }

        public string Version { get; set; }

        public bool CanEditUser { get; set; } = true;

        public List<SessionUserState> Sessions { get; set; }

        string user = "";
    }
}
