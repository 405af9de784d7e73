using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then reads a line at a time from standard input, either a UI
/// method with its arguments (OpenNOADBox 1), as a button's On Click calls it, or the path of a
/// Button to press (7day/C/button), and prints what the screen shows after it.
/// </summary>
public static class Program
{
	public static void Main()
	{
		SceneBuilder.Build();
		AnalyticsUtil.GetInstance();
		Show();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				Do(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			Show();
		}
	}

	/// <summary>Runs a typed line, then frames until the coroutines settle.</summary>
	public static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		if (words[0].Contains('/'))
		{
			Press(words[0]);
		}
		else
		{
			Call(words);
		}
		int frames = 0;
		do
		{
			SceneHost.Frame();
		}
		while (SceneHost.Busy && ++frames < 10000);
	}

	static void Press(string path)
	{
		string[] names = path.Split('/');
		GameObject first = GameObject.Find(names[0]);
		Transform t = first ? first.transform : null;
		for (int i = 1; i < names.Length && t != null; i++)
		{
			t = t.Find(names[i]);
		}
		Button button = t != null && t.gameObject.activeInHierarchy ? t.GetComponent<Button>() : null;
		if (button == null)
		{
			throw new ArgumentException("no button shown at " + path);
		}
		button.onClick.Invoke();
	}

	// The words after the name fill the parameters in order; a callback prints that it was called.
	static void Call(string[] words)
	{
		MethodInfo method = typeof(UI).GetMethod(words[0]) ?? throw new ArgumentException("UI has no method " + words[0]);
		List<object> args = new List<object>();
		int next = 1;
		foreach (ParameterInfo p in method.GetParameters())
		{
			if (typeof(Delegate).IsAssignableFrom(p.ParameterType))
			{
				args.Add(Delegate.CreateDelegate(p.ParameterType, new Callback { name = p.Name }, "Call"));
			}
			else if (next < words.Length)
			{
				args.Add(Convert.ChangeType(words[next++], p.ParameterType, CultureInfo.InvariantCulture));
			}
			else
			{
				args.Add(p.HasDefaultValue ? p.DefaultValue : null);
			}
		}
		object result = method.Invoke(UI.Instance, BindingFlags.DoNotWrapExceptions, null, args.ToArray(), null);
		if (result is IEnumerator routine)
		{
			UI.Instance.StartCoroutine(routine);
		}
	}

	class Callback
	{
		public string name;

		public void Call()
		{
			Console.WriteLine("[play] " + name + " called");
		}
	}

	/// <summary>Prints the shown part of the canvas: a line an object, with its text, input or image.</summary>
	public static void Show()
	{
		Print(GameObject.Find("Canvas").transform, string.Empty);
	}

	static void Print(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		string line = indent + t.name;
		Text text = t.GetComponent<Text>();
		InputField input = t.GetComponent<InputField>();
		Image image = t.GetComponent<Image>();
		if (text) line += " \"" + text.text + "\"";
		if (input) line += " [input \"" + input.text + "\"]";
		if (image) line += " [" + (image.sprite ? image.sprite.name + " " : string.Empty) + "fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture) + "]";
		Console.WriteLine(line);
		foreach (Transform child in t)
		{
			Print(child, indent + "  ");
		}
	}
}
