/*
 * Builds a read-only display summary of a user session from a data.SessionUserState. The
 * constructor copies the id, user label and URL, formats the last connection date and builds a QR
 * code image URL for the session URL. It then splits the URL into a domain and a service name and
 * composes product and API version labels from configuration. Any exception is reported to App
 * Center Crashes with session context and logged as fatal. Properties set before the failure keep
 * their values, and the rest stay null.
 */
using System;
using System.Collections.Generic;
using tools;
using Microsoft.AppCenter.Crashes;

namespace evrenix.mobility.Touch
{
    public class SessionModel : core.ModelItem
    {
        public string Utilisateur { get; private set; }
        public string Url { get; private set; }
        public string QrCode { get; private set; }
        public string Domain { get; private set; }
        public string ServiceName { get; private set; }
        public string DerniereConnexion { get; private set; }
        public string VersionEVRENIX { get; private set; }
        public string VersionAPI { get; private set; }

        public SessionModel(data.SessionUserState session)
        {
            try
            {
                Id = session.Id;
                DerniereConnexion = EvrenixUtils.DateToString(session.DateLastConnexion);
                Utilisateur = session.Libelle;
                Url = session.Url;
                // The session URL is inserted without encoding; "&amp;" is the HTML entity form of
                // the separator.
                QrCode = string.Format("https://api.qrserver.com/v1/create-qr-code/?data={0}&amp;size=100x100", session.Url);

                // Only the part before the first ';' is parsed; a relative or malformed URL makes
                // new Uri throw, which is handled by the catch.
                string firstPartUrl = Url.Split(';')[0];
                Uri url = new Uri(firstPartUrl);

                Domain = url.Scheme + "://" + url.Host;
                if (url.Port != 80 && url.Port != 443)
                {
                    Domain += ":" + url.Port.ToString();
                }

                ServiceName = firstPartUrl.Replace(Domain, "").Trim('/').Trim();

                string versioncorim = "EVRENIX";
                // ModeService selects the edition word, giving e.g. 'EVRENIX Business v' followed
                // by the configured versionEvrenix value.
                if (service.EvrenixServices.ModeService)
                {
                    versioncorim += " Business";
                } else
                {
                    versioncorim += " Progress";
                }
                VersionEVRENIX = versioncorim + " v" + core.ConfigurationManagerAccess.Manager.GetValue("versionEvrenix", "");

                string ver = core.ConfigurationManagerAccess.Manager.GetValue("versionEvrenixApi", "");
                // An empty API version yields an empty label instead of a bare "EVRENIX API v".
                VersionAPI = string.IsNullOrEmpty(ver) ? string.Empty : "EVRENIX API v" + ver;
            }
            catch (Exception ex)
            {
                // The null-conditional lookups keep the report building even when session is null;
                // the version labels show 'N/A' if the failure came before they were set.
                Crashes.TrackError(ex, new Dictionary<string, string>()
                    { { "Url", session?.Url ?? "N/A" }, { "User", session?.User ?? "N/A" }, { "Base", session?.Base ?? "N/A" }, { "VEvrenix", VersionEVRENIX ?? "N/A" }, { "VApi", VersionAPI ?? "N/A" } });
                Diagnostic.Log(Diagnostic.ELevelLog.Fatal, "ctor SessionModel", ex.Message, ex, true);
            }
        }
    }
}
