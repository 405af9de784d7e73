// Stand-in for the engine (Unity): values, components and UI widgets that the scripts call. Nothing
// is drawn or played; an animation or a sound only notes what it was asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
	}

	/// <summary>A blend between two colours.</summary>
	public class Gradient
	{
		public Color from, to;

		public Color Evaluate(float time)
		{
			return Color.Lerp(from, to, time);
		}
	}

	public class Sprite : Object
	{
		public string name;
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			Console.WriteLine("[Animator] " + name + " plays " + stateName);
		}
	}

	public class AudioSource : Behaviour
	{
		// There is no sound device here.
		public void Play()
		{
		}
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxGradient
		{
			public Color color;
		}

		// A handle on its particle system, as in the engine: setting a value sets the system's.
		public struct MainModule
		{
			internal ParticleSystem system;

			public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
		}

		MinMaxGradient startColor;

		public MainModule main { get { return new MainModule { system = this }; } }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
		public Color color;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color;
		public float fillAmount = 1f;
	}

	public class InputField : Component
	{
		public string text = string.Empty;
	}

	public class Button : Component
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class CanvasScaler : Component
	{
		public Vector2 referenceResolution;
		public float matchWidthOrHeight;
	}
}
