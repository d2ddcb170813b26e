/*
 * One node of a story graph, holding its type, editor position, next link, branch connections,
 * key, content and condition settings. Public setters flag the owning sequence as modified only
 * when a value really changes, while ImportJSON writes backing fields so that loading flags
 * nothing. ExportJSON and ImportJSON convert the node to and from a JSONObject that holds only the
 * fields its type uses, and Clone goes through both. Text for text and multi nodes lives in the
 * sequence rather than in the node's JSON, and ReloadContent and SaveText move it between the two.
 * Custom nodes build their action handler from a type name by reflection on first use.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;
using TorvoLor.Framework;

[System.Serializable]
public class StoryItem
{
    public int id;
    public Sequence sequence;
    public string customActionType;

    /// <summary>
    /// Created on first read of actionHandler. While customActionType resolves to no type
    /// implementing IStoryCrafterAction, it stays null and each read repeats the lookup.
    /// </summary>
    private IStoryCrafterAction _actionHandler;

    public StoryItem(int id)
    {
        this.id = id;
    }

    /// <summary>
    /// Leaves sequence null, so a text node built here gets no content from the sequence and later
    /// edits flag nothing as modified.
    /// </summary>
    public StoryItem(int id, JSONObject jsonData)
    {
        this.id = id;
        this.ImportJSON(jsonData);
    }

    /// <summary>
    /// Sequence is assigned before ImportJSON because a text node reads its content from the
    /// sequence during import.
    /// </summary>
    public StoryItem(int id, JSONObject jsonData, Sequence sequence)
    {
        this.id = id;
        this.sequence = sequence;
        this.ImportJSON(jsonData);
    }

    public IStoryCrafterAction actionHandler
    {
        get
        {
            if (_actionHandler == null)
            {
                this.GetActionHandler();
            }

            return _actionHandler;
        }
    }

    /// <summary>
    /// Evaluated by StoryPlayer against the value stored under key. Number cases compare the stored
    /// int with content parsed as an int, and string cases compare with content as written.
    /// </summary>
    public enum CheckConditionType
    {
        IsTrue,
        IsFalse,
        EqualToNumber,
        DoesNotEqualToNumber,
        GreaterThanNumber,
        GreaterThanOrEqualToNumber,
        LesserThanNumber,
        LesserOrEqualThanNumber,
        EqualToString,
        NotEqualToString,
        ContainsString,
        DoesNotContainString,
        CurrentLevel,
        AlwaysTrue,
        AlwaysFalse,
    }

    public enum StoryItemType
    {
        Start,
        Text,
        Multi,
        Check,
        Set,
        Custom
    }

    public enum SetConditionType
    {
        SetTrue,
        SetFalse,
        SetNumber,
        IncrementNumber,
        DecrementNumber,
        AddNumber,
        SubtractNumber,
        SetString,
    }

    [SerializeField]
    public StoryItemType type = StoryItemType.Text;

    /// <summary>
    /// -1 means no next node; the player treats any negative next as the end of the path.
    /// </summary>
    private int _next = -1;
    public int next
    {
        // Like the other setters here, only a real change calls MarkAsModified; the value is
        // stored either way.
        set
        {
            if (_next != value)
            {
                this.MarkAsModified();
            }

            _next = value;
        }
        get { return _next; }
    }

    [SerializeField]
    public int[] connections = new int[0];
    
    private int _speakerId;
    public int speakerId
    {
        set
        {
            if (_speakerId != value)
            {
                this.MarkAsModified();
            }

            _speakerId = value;
        }
        get { return _speakerId; }
    }

    private string _key = string.Empty;
    public string key
    {
        get
        {
            return _key;
        }
        set
        {
            if (value != _key)
            {
                this.MarkAsModified();
            }

            _key = value;
        }
    }

    private string _content = string.Empty;
    public string content
    {
        get
        {
            return _content;
        }
        set
        {
            if (value != _content)
            {
                this.MarkAsModified();
            }

            _content = value;
        }
    }

    /// <summary>
    /// Parses content with the current culture's number format; unparsable text such as "abc" gives
    /// 0, just like "0".
    /// </summary>
    public float contentAsFloat
    {
        get
        {
            float number = 0f;
            if (float.TryParse(content, out number))
            {
                return number;
            }

            return 0f;
        }
    }

    /// <summary>
    /// Meaning depends on type. On a multi node it makes the player take a random branch instead of
    /// stopping for choices; on check and custom-check nodes it lets the condition pass only once
    /// for each sequence name and node id.
    /// </summary>
    private bool _toggle;
    public bool toggle
    {
        set
        {
            if (_toggle != value)
            {
                this.MarkAsModified();
            }

            _toggle = value;
        }
        get { return _toggle; }
    }

    [SerializeField]
    private CheckConditionType _checkConditionType = CheckConditionType.EqualToNumber;
    public CheckConditionType checkConditionType
    {
        get
        {
            return _checkConditionType;
        }
        set
        {
            if (value != _checkConditionType)
            {
                this.MarkAsModified();
            }
            _checkConditionType = value;
        }
    }

    [SerializeField]
    private SetConditionType _setConditionType = SetConditionType.SetNumber;
    public SetConditionType setConditionType
    {
        get
        {
            return _setConditionType;
        }
        set
        {
            if (value != _setConditionType)
            {
                this.MarkAsModified();
            }

            _setConditionType = value;
        }
    }

    private float _xPos;
    public float xPos
    {
        set
        {
            if (_xPos != value)
            {
                this.MarkAsModified();
            }

            _xPos = value;
        }
        get { return _xPos; }
    }

    private float _yPos;
    public float yPos
    {
        set
        {
            if (_yPos != value)
            {
                this.MarkAsModified();
            }

            _yPos = value;
        }
        get { return _yPos; }
    }

    /// <summary>
    /// Nodes where the player stops and hands the node to listeners: every text node, a multi node
    /// without toggle, and a custom node whose handler is an event action. All others are passed
    /// through.
    /// </summary>
    public bool hasExternalEvent
    {
        get
        {
            if (type == StoryItemType.Text)
            {
                return true;
            }

            if (type == StoryItemType.Multi && !toggle)
            {
                return true;
            }

            if (type == StoryItemType.Custom && actionHandler != null && actionHandler is IStoryCrafterEventAction)
            {
                return true;
            }

            return false;
        }
    }

    public bool hasTextContent
    {
        get
        {
            return type == StoryItemType.Text || type == StoryItemType.Multi;
        }
    }

    /// <summary>
    /// Nodes that change state when passed on the way to a choice: set nodes, and check nodes with
    /// toggle, which record a visit when their condition holds.
    /// </summary>
    public bool mustBeExecuted
    {
        get
        {
            if (type == StoryItemType.Set)
            {
                return true;
            }

            if (type == StoryItemType.Check && toggle)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Because the copy goes through ExportJSON, the original's key and content are trimmed too. A
    /// text clone takes its content from the sequence, and the action handler is rebuilt on first
    /// use.
    /// </summary>
    public StoryItem Clone()
    {
        JSONObject json = this.ExportJSON();
        return new StoryItem(this.id, json, this.sequence);
    }

    public void ReloadContent()
    {
        // Needs sequence to be set; for other types, content is the node's own data and is left
        // alone.
        if (type == StoryItemType.Text || type == StoryItemType.Multi)
        {
            this.content = this.sequence.Text(this.id);
        }
    }

    /// <summary>
    /// Writes content into the sequence's text under this node's id, the reverse of ReloadContent;
    /// sequence must be set.
    /// </summary>
    public void SaveText()
    {
        this.sequence.SetText(this.id, this.content);
    }

    public void MarkAsModified()
    {
        if (this.sequence != null)
        {
            this.sequence.MarkAsModified();
        }
    }

    /// <summary>
    /// Without an assembly qualifier, Type.GetType finds a name only in the calling assembly and
    /// the core library. A found type that doesn't implement IStoryCrafterAction leaves the handler
    /// null through the as cast.
    /// </summary>
    private void GetActionHandler()
    {
        System.Type type = Type.GetType(customActionType);
        if (type != null)
        {
            this._actionHandler = Activator.CreateInstance(type) as IStoryCrafterAction;
        }
    }

    /// <summary>
    /// Position and next are written for every type; the rest depends on type. Key and content are
    /// first trimmed through their setters, so exporting an item with surrounding whitespace flags
    /// its sequence as modified.
    /// </summary>
    public JSONObject ExportJSON()
    {
        JSONObject json = new JSONObject();
        json.Add("x", this.xPos);
        json.Add("y", this.yPos);
        json.Add("next", this.next);

        // this removes whitespace.
        this.content = this.content.Trim();
        this.key = this.key.Trim();

        // Text and multi nodes export no content, since their text is kept in the sequence.
        switch (this.type)
        {
            case StoryItemType.Start:
                json.Add("type", "start");
                break;

            case StoryItemType.Text:
                json.Add("type", "text");
                json.Add("speaker", this.speakerId);
                break;

            case StoryItemType.Set:
                json.Add("type", "set");
                json.Add("key", this.key);
                json.Add("content", this.content);
                json.Add("setConditionType", this.setConditionType.ToString());
                break;

            case StoryItemType.Multi:
                json.Add("type", "multi");
                json.Add("speaker", this.speakerId);
                json.Add("toggle", this._toggle);
                json.Add("connections", SaveConnectionsAsJson());
                break;

            case StoryItemType.Check:
                json.Add("type", "check");
                json.Add("key", this.key);
                json.Add("content", this.content);
                json.Add("toggle", this._toggle);
                json.Add("checkConditionType", this.checkConditionType.ToString());
                json.Add("connections", SaveConnectionsAsJson());
                break;

            case StoryItemType.Custom:
                json.Add("type", "custom");
                json.Add("action", this.customActionType);
                json.Add("key", this.key);
                json.Add("content", this.content);
                json.Add("toggle", this._toggle);

                // Connections are written for a custom node only when its handler is a check, yet
                // ImportJSON reads them for any custom node whose JSON has them.
                if (this.actionHandler is IStoryCrafterCheck)
                {
                    json.Add("connections", SaveConnectionsAsJson());
                }

                break;

            default:
                break;
        }

        return json;
    }

    private JSONArray SaveConnectionsAsJson()
    {
        JSONArray arr = new JSONArray();
        for (int i = 0; i < connections.Length; i++)
        {
            arr.Add(new JSONValue(connections[i]));
        }

        return arr;
    }

    private void ImportJSON(JSONObject jsonData)
    {
        // Backing fields are set directly so that importing doesn't flag the sequence as modified.
        this._xPos = (float)jsonData.GetNumber("x");
        this._yPos = (float)jsonData.GetNumber("y");
        this._next = (int)jsonData.GetNumber("next");

        // A type string matching no case leaves type at Text, with only position and next loaded.
        string type = jsonData.GetString("type");
        switch (type)
        {
            case "start":
                this.type = StoryItemType.Start;
                break;

            case "text":
                this.type = StoryItemType.Text;

                if (jsonData["speaker"] != null)
                {
                    this._speakerId = (int)jsonData.GetNumber("speaker");
                }

                // get the text content from the sequence instead
                if (this.sequence != null)
                {
                    this._content = this.sequence.Text(this.id);
                }

                break;

            case "set":
                this.type = StoryItemType.Set;
                this._content = jsonData.GetString("content");
                this._key = jsonData.GetString("key");
                // The name must match one written by ToString in ExportJSON; Enum.Parse throws on
                // any other name.
                this._setConditionType = (SetConditionType)Enum.Parse(typeof(SetConditionType),  jsonData.GetString("setConditionType"));
                break;

            case "multi":
                this.type = StoryItemType.Multi;
                if (jsonData["speaker"] != null)
                {
                    this._speakerId = (int)jsonData.GetNumber("speaker");
                }
                this._toggle = jsonData.GetBoolean("toggle");
                ReadConnectionsFromJsonData(jsonData);
                break;

            case "check":
                this.type = StoryItemType.Check;
                this._content = jsonData.GetString("content");
                this._key = jsonData.GetString("key");
                this._toggle = jsonData.GetBoolean("toggle");
                this._checkConditionType = (CheckConditionType)Enum.Parse(typeof(CheckConditionType), jsonData.GetString("checkConditionType"));
                ReadConnectionsFromJsonData(jsonData);
                break;

            case "custom":
                this.type = StoryItemType.Custom;
                this.customActionType = jsonData.GetString("action");
                this._content = jsonData.GetString("content");
                this._key = jsonData.GetString("key");
                this._toggle = jsonData.GetBoolean("toggle");
                ReadConnectionsFromJsonData(jsonData);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Without a connections array, the existing connections are kept, which for a fresh item is
    /// the empty array. Numbers are truncated, so 2.7 becomes 2.
    /// </summary>
    private void ReadConnectionsFromJsonData(JSONObject jsonData)
    {
        if (!jsonData.ContainsKey("connections"))
        {
            return;
        }

        JSONArray arr = jsonData.GetArray("connections");
        if (arr == null)
        {
            return;
        }

        List<int> items = new List<int>();

        for (int i = 0; i < arr.Length; i++)
        {
            items.Add((int)arr[i].Number);
        }

        this.connections = items.ToArray();        
    }
}
