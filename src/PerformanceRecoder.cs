using System.Collections.Generic;

/// <summary>
/// Keeps the last time, in milliseconds, that each named piece of code took.
/// </summary>
public static class PerformanceRecoder
{
	public static Dictionary<string, long> lastTimes = new Dictionary<string, long>();

	// The caller measures the time itself; only the end is kept.
	public static void SetStart(string name)
	{
	}

	public static void SetEnd(string name, long ms)
	{
		lastTimes[name] = ms;
	}
}
