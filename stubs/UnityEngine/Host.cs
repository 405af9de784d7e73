// Stand-in for the engine (Unity): the frame loop, game time and coroutines. The host (play/ or a
// test) runs a frame with SceneHost.Frame and clears the scene with SceneHost.Clear.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1f / 30f; } }

		public static float time { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneHost
	{
		class Routine
		{
			public IEnumerator body;
			public int frame;
			public float at;
		}

		static List<Routine> routines = new List<Routine>();
		static int frameCount;

		/// <summary>Whether a coroutine is still running.</summary>
		public static bool Busy { get { return routines.Count > 0; } }

		internal static void Run(IEnumerator body)
		{
			Routine r = new Routine { body = body };
			if (Step(r)) routines.Add(r);
		}

		// Runs a coroutine to its next yield; a WaitForSeconds resumes it after that much game
		// time, any other value on the next frame.
		static bool Step(Routine r)
		{
			if (!r.body.MoveNext()) return false;
			r.frame = frameCount + 1;
			r.at = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			return true;
		}

		/// <summary>One frame: Start before a script's first Update, Update, then the coroutines.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in GameObject.all.ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour b && b.enabled && g.activeInHierarchy) live.Add(b);
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (!b.started && b)
				{
					b.started = true;
					b.Send("Start");
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (b && b.enabled && b.gameObject.activeInHierarchy) b.Send("Update");
			}
			foreach (Routine r in routines.ToArray())
			{
				if (r.frame <= frameCount && r.at <= Time.time && !Step(r)) routines.Remove(r);
			}
		}

		/// <summary>Unloads the scene: its scripts are disabled and its objects destroyed, but for
		/// those kept by DontDestroyOnLoad.</summary>
		public static void Clear()
		{
			routines.Clear();
			List<GameObject> doomed = GameObject.all.FindAll(g => !Root(g).kept);
			foreach (GameObject g in doomed)
			{
				if (g.transform.parent == null && g.activeSelf) g.Switch(false);
			}
			foreach (GameObject g in doomed)
			{
				g.destroyed = true;
				GameObject.all.Remove(g);
			}
		}

		static GameObject Root(GameObject g)
		{
			Transform t = g.transform;
			while (t.parent != null) t = t.parent;
			return t.gameObject;
		}
	}
}
