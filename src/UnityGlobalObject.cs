using UnityEngine;

/// <summary>
/// The one T of the whole run, made on its own GameObject the first time it is asked for and kept
/// across scenes.
/// </summary>
public class UnityGlobalObject<T> : MonoBehaviour where T : UnityGlobalObject<T>, new()
{
	private static T _instance;

	public static T GetInstance()
	{
		if (!_instance)
		{
			GameObject holder = new GameObject(typeof(T).Name);
			DontDestroyOnLoad(holder);
			_instance = holder.AddComponent<T>();
		}
		return _instance;
	}
}
