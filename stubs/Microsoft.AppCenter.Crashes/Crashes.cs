// Stands in for Microsoft.AppCenter.Crashes.Crashes (package Microsoft.AppCenter.Crashes): the
// callers' TrackError(exception[, properties]) writes one record to System.Diagnostics.Trace, so a
// listener the app adds writes it into the app's own log. The engine can't be referenced from here
// (it sits above this assembly).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var lines = new List<string> { $"TrackError (user {AppCenter.UserId}): {exception?.GetType().FullName}: {exception?.Message}" };
            if (properties != null)
                lines.AddRange(properties.Select(p => $"  {p.Key} = {p.Value}"));
            if (exception?.StackTrace != null)
                lines.Add(exception.StackTrace);
            Trace.WriteLine(string.Join(Environment.NewLine, lines), "AppCenter.Crashes");
        }
    }
}
