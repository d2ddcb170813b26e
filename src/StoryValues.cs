/*
 * Holds story state as named strings, named ints and a list of visited dialogue nodes, and
 * converts all three to and from one JSON object under the keys strings, ints and spoken. FromJSON
 * calls Reset before reading, so a load replaces the current state instead of merging into it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TorvoLor.Framework;
using Boomlagoon.JSON;

public class StoryValues
{
    public event Action valuesChanged;

    /// <summary>
    /// StoryPlayer reads and writes these collections directly through its key helpers, which also
    /// store booleans here as the ints 1 and 0.
    /// </summary>
    public Dictionary<string, string> stringValues = new Dictionary<string, string>();
    public Dictionary<string, int> intValues = new Dictionary<string, int>();
    public List<string> spokenDialogue = new List<string>();

    #region Visited Content Item
    /// <summary>
    /// Entries are the dialogue name and the node id with a colon between, so "a" with node 12
    /// gives "a:12" and "a1" with node 2 gives "a1:2".
    /// </summary>
    public bool HasSpokenDialogue(string dialogueName, int node)
    {
        return spokenDialogue.Contains(dialogueName + ":" + node);
    }

    /// <summary>
    /// The check keeps each entry only once, so revisiting a node doesn't grow the list or the
    /// saved JSON.
    /// </summary>
    public void MarkSpokenDialogue(string dialogueName, int node)
    {
        if (!HasSpokenDialogue(dialogueName, node))
        {
            spokenDialogue.Add(dialogueName + ":" + node);
        }
    }
    #endregion

    #region JSON
    public JSONObject GetJSON()
    {
      JSONObject json = new JSONObject();
      JSONObject valueObj = new JSONObject();
      foreach (KeyValuePair<string, string> pair in stringValues)
      {
        valueObj.Add(pair.Key, pair.Value);
      }
      json.Add("strings", valueObj);

      JSONObject intObj = new JSONObject();
      foreach (KeyValuePair<string, int> pair in intValues)
      {
        intObj.Add(pair.Key, pair.Value);
      }
      json.Add("ints", intObj);

      JSONArray spokenDialogueArr = new JSONArray();
      for (int i = 0; i < spokenDialogue.Count; i++)
      {
          spokenDialogueArr.Add(spokenDialogue[i]);
      }
      json.Add("spoken", spokenDialogueArr);

      return json;
    }

    public void FromJSON(JSONObject values)
    {
        Reset();

        JSONObject strings = values.GetObject("strings");
        foreach (KeyValuePair<string, JSONValue> pair in strings)
        {
            stringValues[pair.Key] = pair.Value.Str;
        }

        JSONObject ints = values.GetObject("ints");
        foreach (KeyValuePair<string, JSONValue> pair in ints)
        {
            // Numbers are truncated to int on load, so a stored 3.9 comes back as 3.
            intValues[pair.Key] = (int)pair.Value.Number;
        }

        JSONArray spokenDialogueData = values.GetArray("spoken");
        for (int i = 0; i < spokenDialogueData.Length; i++)
        {
            spokenDialogue.Add(spokenDialogueData[i].Str);
        }
    }
    #endregion

    /// <summary>
    /// Clears the collections in place, so any references held to them stay valid and see them
    /// empty.
    /// </summary>
    public void Reset()
    {
        stringValues.Clear();
        intValues.Clear();
        spokenDialogue.Clear();
    }

    private void OnValuesChanged()
    {
        if(valuesChanged != null)
        {
            valuesChanged();
        }
    }
}
