using UnityEngine;

/// <summary>
/// The one live T of the scene, found when it is first asked for and again after the scene is
/// loaded anew. It rests on no Awake, since the scripts keep their own.
/// </summary>
public class SingletonManager<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}
}
