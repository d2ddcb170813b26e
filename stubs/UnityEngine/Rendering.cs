// Plain stand-in for the Unity engine's camera, immediate-mode GUI, art, animation and sound
// (UnityEngine). Nothing is rendered or played: GUI calls are recorded for the host to read,
// clips played are reported to the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public static Texture2D whiteTexture { get; } = new Texture2D { name = "white" };
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Animator : Component
	{
		/// <summary>Host: the triggers set so far.</summary>
		public readonly List<string> triggers = new List<string>();

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}
	}

	public class AudioSource : Component
	{
		/// <summary>Host: told of every clip played.</summary>
		public static Action<AudioClip, float> played;

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (played != null)
				played(clip, volumeScale);
		}
	}

	/// <summary>An orthographic camera looking along z.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 6f;

		public static Camera main
		{
			get
			{
				GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
				return cameraObject != null ? cameraObject.GetComponent<Camera>() : null;
			}
		}

		float pixelsPerUnit
		{
			get { return Screen.height / (2f * orthographicSize); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			Vector3 center = transform.position;
			return new Vector3(center.x + (point.x - Screen.width * 0.5f) / pixelsPerUnit,
				center.y + (point.y - Screen.height * 0.5f) / pixelsPerUnit, point.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 center = transform.position;
			return new Vector3(Screen.width * 0.5f + (point.x - center.x) * pixelsPerUnit,
				Screen.height * 0.5f + (point.y - center.y) * pixelsPerUnit, point.z);
		}
	}

	/// <summary>
	/// Immediate-mode GUI: a button returns true in the frame the left mouse button goes down on it,
	/// one button a click, and not where a button drawn after it in the last frame lies on top.
	/// </summary>
	public static class GUI
	{
		public struct Element
		{
			public string kind;
			public Rect rect;
			public string text;
			public float alpha;

			public override string ToString()
			{
				return string.Format("{0} \"{1}\" {2} alpha {3:0.00}", kind, text, rect, alpha);
			}
		}

		static List<Element> _current = new List<Element>();
		static bool _clickTaken;

		public static Color color = Color.white;
		/// <summary>Host: what was drawn in the last frame, in order.</summary>
		public static List<Element> drawn = new List<Element>();

		public static void Label(Rect position, string text)
		{
			Record("label", position, text);
		}

		public static bool Button(Rect position, string text)
		{
			Record("button", position, text);
			Vector2 pointer = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (_clickTaken || !Input.GetMouseButtonDown(0) || !position.Contains(pointer)
				|| drawn.Skip(_current.Count).Any(e => e.kind == "button" && e.rect.Contains(pointer)))
				return false;
			_clickTaken = true;
			return true;
		}

		public static bool Button(Rect position, Texture image)
		{
			return Button(position, image != null ? image.name : string.Empty);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("texture", position, image != null ? image.name : string.Empty);
		}

		static void Record(string kind, Rect rect, string text)
		{
			_current.Add(new Element { kind = kind, rect = rect, text = text, alpha = color.a });
		}

		internal static void BeginFrame()
		{
			_current = new List<Element>();
			_clickTaken = false;
			color = Color.white;
		}

		internal static void EndFrame()
		{
			drawn = _current;
		}
	}
}
