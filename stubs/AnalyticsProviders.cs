// Stand-ins for the four analytics SDKs, whose services can't be had here: each prints the calls
// it receives, so that a run shows that they reached it.
using System;
using System.Collections.Generic;

namespace alranix
{
	public class PrintedAnalyticsProvider : BaseAnalyticsProvider
	{
		public override string providerId { get { return GetType().Name; } }

		public override void Initialize()
		{
			Console.WriteLine("[" + providerId + "] Initialize");
		}

		public override void LogEvent(string name, string key, object value)
		{
			Console.WriteLine("[" + providerId + "] " + name + " " + key + "=" + value);
		}

		public override void LogEvent(string name, Dictionary<string, object> list)
		{
			Console.WriteLine("[" + providerId + "] " + name + " " + string.Join(", ", list));
		}
	}

	public class FacebookAnalyticsProvider : PrintedAnalyticsProvider { }

	public class AppsFlyerAnalyticsProvider : PrintedAnalyticsProvider { }

	public class UmengAnalyticsProvider : PrintedAnalyticsProvider { }

	public class CMPlayAnalyticsProvider : PrintedAnalyticsProvider { }
}
