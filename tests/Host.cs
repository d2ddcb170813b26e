using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the example's scene as the host does: frames, keys, the pad and clicks.
/// </summary>
static class Host
{
	public static readonly List<string> sounds = new List<string>();
	public static readonly List<string> logs = new List<string>();

	/// <summary>The example's scene, in the menu, or running after a click on Start.</summary>
	public static Game Start(bool running = true)
	{
		AudioSource.played = (clip, volume) => sounds.Add(clip != null ? clip.name : null);
		Debug.output = logs.Add;
		sounds.Clear();
		logs.Clear();
		Scene.Start();
		if (running)
			Click(400, 300);
		return Game.Instance;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step();
			InControl.InputManager.ActiveDevice.EndFrame();
		}
	}

	public static void Key(string name)
	{
		Input.Press(name);
		Frames(1);
	}

	public static void Pad(string name)
	{
		InControl.InputManager.ActiveDevice.Press(name);
		Frames(1);
	}

	/// <summary>A click at a GUI point, origin top left.</summary>
	public static void Click(float x, float y)
	{
		Input.Click(0, new Vector3(x, Screen.height - y));
		Frames(1);
	}

	public static void ClickButton(string text)
	{
		Rect rect = GUI.drawn.First(e => e.text == text).rect;
		Click(rect.center.x, rect.center.y);
	}

	public static void ClickOn(GameObject target)
	{
		Input.Click(0, Camera.main.WorldToScreenPoint(target.transform.position));
		Frames(1);
	}

	public static void PointAt(GameObject target)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
		Frames(10);
	}

	public static bool Drawn(string text)
	{
		return GUI.drawn.Any(e => e.text == text);
	}

	/// <summary>The selection cursor of an item's display in the open inventory.</summary>
	public static SpriteRenderer Cursor(string item)
	{
		return GameObject.Find(item).transform.FindChild("Cursor").GetComponent<SpriteRenderer>();
	}

	public static float Highlight(string name)
	{
		return GameObject.Find(name).transform.FindChild("Highlight").GetComponent<SpriteRenderer>().color.a;
	}

	public static GameObject Hero
	{
		get { return GameObject.FindGameObjectWithTag("Player"); }
	}
}
