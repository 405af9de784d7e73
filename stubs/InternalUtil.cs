// Stand-in for the phone's utilities (vibration, device checks), which the host phone gives the
// game; here the phone is the engine stand-in.
using UnityEngine;

public class InternalUtil
{
	public static InternalUtil Instance = new InternalUtil();

	public static T GetInstance<T>() where T : new()
	{
		return new T();
	}

	public void vibrate_start(long milliseconds, int amplitude, int repeat)
	{
		Handheld.Vibrate();
	}
}

public class AndroidUtil
{
	public bool hasLowPerformanceDevice = false;
}
