// Stands in for Microsoft.AppCenter.Analytics.Analytics (package Microsoft.AppCenter.Analytics):
// TrackEvent(name, properties) writes one record to System.Diagnostics.Trace, so a listener the app
// adds writes it into the app's own log.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var lines = new List<string> { $"TrackEvent (user {AppCenter.UserId}): {name}" };
            if (properties != null)
                lines.AddRange(properties.Select(p => $"  {p.Key} = {p.Value}"));
            Trace.WriteLine(string.Join(Environment.NewLine, lines), "AppCenter.Analytics");
        }
    }
}
