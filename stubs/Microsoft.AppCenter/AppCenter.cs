// Stands in for Microsoft.AppCenter.AppCenter (package Microsoft.AppCenter): only SetUserId is
// called. The id is kept and written to the trace listeners, like the Crashes and Analytics records.
using System.Diagnostics;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>The id last given to SetUserId; null until then.</summary>
        public static string UserId { get; private set; }

        public static void SetUserId(string userId)
        {
            UserId = userId;
            Trace.WriteLine($"AppCenter: user id {userId}", "AppCenter");
        }
    }
}
