// Plain stand-in for the Unity engine's resources folder (UnityEngine). Resources.Load("A/b") reads
// the file Resources/A/b.<any extension> beside the program: a text file gives a TextAsset, a JSON
// file gives a ScriptableObject with its public fields set (a string names another resource for an
// object field), and art or sound gives a named placeholder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text = string.Empty;

		public override string ToString()
		{
			return text;
		}
	}

	public static class Resources
	{
		/// <summary>Host: the resources folder.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			return Load(path, typeof(TextAsset));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type type)
		{
			string directory = Path.GetDirectoryName(Path.Combine(root, path));
			string file = Directory.Exists(directory)
				? Directory.GetFiles(directory, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			if (file == null)
				return null;
			Object asset;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				asset = FromJson(type, File.ReadAllText(file));
			else if (type == typeof(TextAsset))
				asset = new TextAsset { text = File.ReadAllText(file) };
			else
				asset = (Object)Activator.CreateInstance(type);
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		static ScriptableObject FromJson(Type type, string json)
		{
			ScriptableObject asset = ScriptableObject.Create(type);
			using (JsonDocument document = JsonDocument.Parse(json))
				foreach (JsonProperty property in document.RootElement.EnumerateObject())
				{
					FieldInfo field = type.GetField(property.Name, BindingFlags.Public | BindingFlags.Instance);
					if (field == null)
						continue;
					if (typeof(Object).IsAssignableFrom(field.FieldType))
						field.SetValue(asset, Load(property.Value.GetString(), field.FieldType));
					else
						field.SetValue(asset, property.Value.Deserialize(field.FieldType));
				}
			return asset;
		}
	}
}
