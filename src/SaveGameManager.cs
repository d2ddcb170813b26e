using System.IO;
using UnityEngine;
using Boomlagoon.JSON;
using TorvoLor.Framework;
using TorvoLor.Framework.Adventure;

/// <summary>
/// One quick save: the story values, the items carried, the hashes of the objects used and the
/// level's name, in one JSON file under the persistent data path.
/// </summary>
public class SaveGameManager : MonoBehaviour
{
	private string path
	{
		get { return Path.Combine(Application.persistentDataPath, "quicksave.json"); }
	}

	public void QuickSave()
	{
		Game game = Game.Instance;
		JSONObject json = new JSONObject();
		json.Add("values", game.sequencePlayer.storyPlayer.values.GetJSON());
		JSONArray items = new JSONArray();
		foreach (AdventureItem item in game.inventory.items)
		{
			items.Add(item.name);
		}
		json.Add("items", items);
		JSONArray wasUsed = new JSONArray();
		foreach (int hash in game.gameStateData.wasUsed)
		{
			wasUsed.Add(hash);
		}
		json.Add("wasUsed", wasUsed);
		json.Add("level", Application.loadedLevelName);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(path, json.ToString());
		Debug.Log("Saved to " + path);
	}

	/// <summary>
	/// Puts everything back; the saved level is loaded when another one is loaded now.
	/// </summary>
	public void QuickLoad()
	{
		if (!File.Exists(path))
		{
			Debug.LogWarning("No quick save in " + path);
			return;
		}

		Game game = Game.Instance;
		JSONObject json = JSONObject.Parse(File.ReadAllText(path));
		game.sequencePlayer.storyPlayer.values.FromJSON(json.GetObject("values"));
		while (game.inventory.hasItems)
		{
			game.inventory.Remove(game.inventory.items[0].name);
		}
		JSONArray items = json.GetArray("items");
		for (int i = 0; i < items.Length; i++)
		{
			game.inventory.Add(items[i].Str);
		}
		game.gameStateData.wasUsed.Clear();
		JSONArray wasUsed = json.GetArray("wasUsed");
		for (int i = 0; i < wasUsed.Length; i++)
		{
			game.gameStateData.wasUsed.Add((int)wasUsed[i].Number);
		}
		if (json.GetString("level") != Application.loadedLevelName)
		{
			Application.LoadLevel(json.GetString("level"));
		}
		Debug.Log("Loaded from " + path);
	}
}
