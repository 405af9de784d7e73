using System.Collections.Generic;

namespace alranix
{
	/// <summary>
	/// An analytics service that AnalyticsUtil initializes and hands every event to.
	/// </summary>
	public abstract class BaseAnalyticsProvider
	{
		public abstract string providerId { get; }

		public abstract void Initialize();

		public abstract void LogEvent(string name, string key, object value);

		public abstract void LogEvent(string name, Dictionary<string, object> list);
	}
}
