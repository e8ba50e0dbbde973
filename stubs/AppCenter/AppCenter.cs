// Stands in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics, .Crashes and .Push (NuGet
// Microsoft.AppCenter.*, not served). No telemetry service is rebuilt: every call is a no-op.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) { }
        public static void Start(params Type[] services) { }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) { }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) { }
    }
}

namespace Microsoft.AppCenter.Push
{
    public static class Push { }
}
