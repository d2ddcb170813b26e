using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boomlagoon.JSON;

namespace TorvoLor.Framework
{
	/// <summary>
	/// One story graph: its nodes by id and the texts of its Text and Multi nodes. The file is
	/// {"name": ..., "nodes": {"id": node as StoryItem.ExportJSON writes it}, "texts": {"id": text}}.
	/// </summary>
	public class Sequence : ScriptableObject
	{
		public string sequenceName = string.Empty;
		public bool isModified;

		private Dictionary<int, StoryItem> _items = new Dictionary<int, StoryItem>();
		private Dictionary<int, string> _texts = new Dictionary<int, string>();

		/// <summary>
		/// Reads Resources/Sequences/name; a missing file leaves the sequence empty.
		/// </summary>
		public void LoadFromFile(string name)
		{
			TextAsset asset = Resources.Load<TextAsset>("Sequences/" + name);
			if (asset == null)
			{
				Debug.LogWarning("Sequence " + name + " not found");
			}

			LoadFromAsset(asset);
		}

		public void LoadFromAsset(TextAsset asset)
		{
			_items.Clear();
			_texts.Clear();
			sequenceName = asset != null ? asset.name : string.Empty;
			JSONObject json = asset != null ? JSONObject.Parse(asset.text) : null;
			if (json == null)
			{
				return;
			}

			if (json.ContainsKey("name"))
			{
				sequenceName = json.GetString("name");
			}

			// Texts come first, since a Text node reads its content while it is built.
			JSONObject texts = json.GetObject("texts");
			if (texts != null)
			{
				foreach (KeyValuePair<string, JSONValue> pair in texts)
				{
					_texts[int.Parse(pair.Key)] = pair.Value.Str;
				}
			}

			foreach (KeyValuePair<string, JSONValue> node in json.GetObject("nodes"))
			{
				StoryItem item = new StoryItem(int.Parse(node.Key), node.Value.Obj, this);
				item.ReloadContent();
				_items[item.id] = item;
			}

			isModified = false;
		}

		public StoryItem GetItem(int id)
		{
			StoryItem item;
			return _items.TryGetValue(id, out item) ? item : null;
		}

		public StoryItem GetStartItem()
		{
			return _items.Values.FirstOrDefault(item => item.type == StoryItem.StoryItemType.Start);
		}

		public string Text(int id)
		{
			string text;
			return _texts.TryGetValue(id, out text) ? text : string.Empty;
		}

		public void SetText(int id, string text)
		{
			_texts[id] = text;
			MarkAsModified();
		}

		public void MarkAsModified()
		{
			isModified = true;
		}
	}
}
