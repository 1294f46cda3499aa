// Stands in for the back-end's token service: JWTs with "alg":"none" (the client only reads them:
// CanReadToken, then "exp" for the expiry), holding the user ("sub"), the kind ("typ": access or
// refresh) and the expiry. Nothing is kept in memory, so tokens outlive a server restart.
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BinarySyncServer
{
    public static class Tokens
    {
        public static string Create(string user, TimeSpan life, string kind)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var header = new JObject { ["alg"] = "none", ["typ"] = "JWT" };
            var payload = new JObject { ["sub"] = user, ["typ"] = kind, ["iat"] = now, ["exp"] = now + (long)life.TotalSeconds };
            return Encode(header.ToString(Formatting.None)) + "." + Encode(payload.ToString(Formatting.None)) + ".";
        }

        /// <summary>The payload of a token of ours, or null.</summary>
        public static JObject Read(string token)
        {
            if (string.IsNullOrEmpty(token)) return null;
            string[] parts = token.Split('.');
            if (parts.Length != 3) return null;
            try
            {
                return JObject.Parse(Encoding.UTF8.GetString(Decode(parts[1])));
            }
            catch
            {
                return null;
            }
        }

        public static bool Expired(JObject claims)
        {
            return (long?)claims["exp"] is long exp && DateTimeOffset.FromUnixTimeSeconds(exp) <= DateTimeOffset.UtcNow;
        }

        static string Encode(string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        static byte[] Decode(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }
    }
}
