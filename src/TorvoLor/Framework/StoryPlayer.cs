/*
 * Plays a loaded sequence by walking its StoryItem nodes, stopping at each node that needs outside
 * input and reporting it through playerEvent. StartSequence loads the sequence and picks a first
 * node. PlayFromCurrent then executes set, check and custom nodes in passing and follows
 * GetNextItem until a node with an external event stops it or the path runs out, which ends the
 * sequence. The caller resumes with Next; at a multi node it lists options with GetChoices and
 * commits one with TakeChoice, which first runs the state changes gathered on that branch. Story
 * state sits in values and is changed through the key helpers, which raise valuesChanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TorvoLor.Framework;
using Boomlagoon.JSON;

namespace TorvoLor.Framework
{
    public class StoryPlayer : ScriptableObject
    {
        #region Events & Handlers
        /// <summary>
        /// StartedNewSequence and EndedSequence are raised with a null item; StoryItem carries the
        /// node that playback stopped at.
        /// </summary>
        public enum StoryPlayerEvent { StartedNewSequence, StoryItem, EndedSequence }
        public delegate void StoryPlayerEventDelegate(StoryPlayerEvent type, StoryItem item);
        public event StoryPlayerEventDelegate playerEvent;
        public event Action valuesChanged;
        #endregion

        #region Fields
        /// <summary>
        /// Keyed by speaker id, taken from the keys of the speakers JSON.
        /// </summary>
        public Dictionary<int, Speaker> speakers = new Dictionary<int, Speaker>();
        public StoryValues values = new StoryValues();

        /// <summary>
        /// Reused for every sequence: OnEnable and StartSequence create it only if missing, and
        /// each load replaces its contents.
        /// </summary>
        private Sequence _sequence;
        /// <summary>
        /// The node that playback stopped at, or the next one to run; null once the path has ended.
        /// </summary>
        private StoryItem _currentItem;
        private bool _isPlaying;
        #endregion

        #region Properties
        public string sequenceName
        {
            get { return _sequence != null ? _sequence.sequenceName : string.Empty; }
        }

        public bool isPlaying
        {
            get { return _isPlaying; }
        }
        #endregion

        #region Lifecycle
        public void OnEnable()
        {
            if (_sequence == null)
            {
                _sequence = ScriptableObject.CreateInstance<Sequence>();
            }
        }
        #endregion

        #region Public
        public Speaker GetSpeakerFromId(int id)
        {
            if (speakers.ContainsKey(id))
            {
                return speakers[id];
            }

            return null;
        }

        /// <summary>
        /// Case-sensitive substring match on display name or portrait id, so "Ann" also finds
        /// "Anna". The first hit in dictionary enumeration order wins.
        /// </summary>
        public Speaker GetSpeakerByName(string name)
        {
            foreach (KeyValuePair<int, Speaker> pair in speakers)
            {
                Speaker speaker = pair.Value;
                if (speaker.displayName.Contains(name) || speaker.portraitId.Contains(name))
                {
                    return speaker;
                }
            }

            return null;
        }

        public List<StoryChoice> GetChoices()
        {
            return this.GetChoices(_currentItem);
        }

        /// <summary>
        /// A sequence that is still playing is ended first, so listeners get EndedSequence before
        /// StartedNewSequence. Any negative nodeId starts at the sequence's start item; otherwise
        /// playback starts at that node.
        /// </summary>
        public void StartSequence(TextAsset asset, int nodeId = -1)
        {
            if (_isPlaying)
            {
                EndSequence();
            }

            if (_sequence == null)
            {
                _sequence = ScriptableObject.CreateInstance<Sequence>();
            }

            _sequence.LoadFromAsset(asset);
            StartPlaying(nodeId);
        }

        public void StartSequence(string sequenceName, int nodeId = -1)
        {
            if (_isPlaying)
            {
                EndSequence();
            }

            if (_sequence == null)
            {
                _sequence = ScriptableObject.CreateInstance<Sequence>();
            }

            _sequence.LoadFromFile(sequenceName);
            StartPlaying(nodeId);
        }

        /// <summary>
        /// Uses the raw next link rather than GetNextItem, so the current node's connections and
        /// conditions are ignored. Whatever GetItem returns becomes current, and null ends the
        /// sequence.
        /// </summary>
        public void Next()
        {
            _currentItem = _sequence.GetItem(_currentItem.next);
            PlayFromCurrent();
        }

        /// <summary>
        /// Jumps to any node; a node with an external event is reported at once, without moving
        /// past it.
        /// </summary>
        public void Next(StoryItem item)
        {
            _currentItem = item;
            PlayFromCurrent();
        }

        /// <summary>
        /// An id the sequence doesn't have is ignored, and playback stays where it was.
        /// </summary>
        public void Next(int id)
        {
            StoryItem item = _sequence.GetItem(id);
            if (item != null)
            {
                Next(item);
            }
        }

        public void TakeChoice(StoryChoice choiceItem)
        {
            if (choiceItem == null || choiceItem.storyItem == null)
            {
                return;
            }

            // The branch's set and toggled check nodes run first, so their changes are in place
            // before playback resumes.
            this.ExecuteItems(choiceItem.executionList);

            // A multi content node is entered itself, so it stops for choices again or branches.
            // Any other content node becomes current, and Next moves on along its next link, so
            // playback continues after that node without reporting it.
            if (choiceItem.storyItem.type == StoryItem.StoryItemType.Multi)
            {
                this.Next(choiceItem.storyItem);
            }
            else
            {
                _currentItem = choiceItem.storyItem;
                this.Next();
            }
        }

        /// <summary>
        /// Only clears the playing flag and notifies; the loaded sequence and current node stay as
        /// they were.
        /// </summary>
        public void EndSequence()
        {
            _isPlaying = false;
            
            if (playerEvent != null)
            {
                playerEvent(StoryPlayerEvent.EndedSequence, null);
            }
        }

        /// <summary>
        /// Placeholders take the form ##key##; for example, "You have ##gold## coins" with the int
        /// gold at 5 gives "You have 5 coins". String values are replaced before int values, so a
        /// key present in both resolves to its string, and unknown placeholders stay as written.
        /// </summary>
        public string GetContentFromItem(StoryItem storyItem)
        {
            if (!storyItem.content.Contains("##"))
            {
                return storyItem.content;
            }

            string content = storyItem.content;
            foreach (KeyValuePair<string, string> pair in values.stringValues)
            {
                content = content.Replace("##"+pair.Key+"##", pair.Value);
            }

            foreach (KeyValuePair<string, int> pair in values.intValues)
            {
                content = content.Replace("##" + pair.Key + "##", pair.Value.ToString());
            }
 
            return content;
        }
        
        public void MarkItemAsVisited(int id)
        {
            this.values.MarkSpokenDialogue(this._sequence.sequenceName, id);
        }
        #endregion

        #region Private: General
        /// <summary>
        /// Each connection of a multi node becomes one choice by walking ahead to the next node
        /// with an external event. Branches that end before reaching one are dropped, so the list
        /// may be shorter than connections or empty. Anything other than a multi node yields an
        /// empty list.
        /// </summary>
        private List<StoryChoice> GetChoices(StoryItem item)
        {
            List<StoryChoice> options = new List<StoryChoice>();

            if (item == null || item.type != StoryItem.StoryItemType.Multi)
            {
                return options;
            }

            for (int i = 0; i < item.connections.Length; i++)
            {
                StoryItem next = _sequence.GetItem(item.connections[i]);
                StoryChoice choice = this.SearchForNextContentItem(next);
                if (choice.storyItem != null)
                {
                    options.Add(choice);
                }
            }

            return options;
        }

        private void StartPlaying()
        {
            this.StartPlaying( _sequence.GetStartItem());
        }

        private void StartPlaying(int nodeId)
        {
            if (nodeId >= 0)
            {
                this.StartPlaying(_sequence.GetItem(nodeId));
            }
            else
            {
                this.StartPlaying();
            }

        }

        /// <summary>
        /// A missing node is only logged: playback still starts, and PlayFromCurrent finds null and
        /// ends at once, so listeners see StartedNewSequence followed by EndedSequence.
        /// </summary>
        private void StartPlaying(StoryItem item)
        {
            _currentItem = item;
            if (_currentItem == null)
            {
                Debug.Log("Error: Node " + item + " not found in " + _sequence.sequenceName);
            }

            _isPlaying = true;

            if (playerEvent != null)
            {
                playerEvent(StoryPlayerEvent.StartedNewSequence, null);
            }

            PlayFromCurrent();
        }

        /// <summary>
        /// Passes through nodes without an external event, executing each, until a node that has
        /// one is reported or the path ends.
        /// </summary>
        private void PlayFromCurrent()
        {
            while (true)
            {
                if (_currentItem != null)
                {
                    if (_currentItem.hasExternalEvent)
                    {
                        if (playerEvent != null)
                        {
                            playerEvent(StoryPlayerEvent.StoryItem, _currentItem);
                        }
                        break;
                    }

                    // The next node is chosen before the current one executes. Executing a toggled
                    // check marks it visited, and a visited toggled node fails its condition, so
                    // the reverse order would always send it to connections[1].
                    StoryItem itemTemp = _currentItem;
                    _currentItem = this.GetNextItem(_currentItem);

                    this.ExecuteItem(itemTemp);
                }
                else
                {
                    this.EndSequence();
                    break;
                }
            }
        }

        /// <summary>
        /// Builds a choice by walking ahead from fromItem and collecting the set and toggled check
        /// nodes on the way, for TakeChoice to run later. If fromItem itself has an external event,
        /// it is the choice, with nothing to run; a null fromItem gives a choice with no content
        /// node.
        /// </summary>
        private StoryChoice SearchForNextContentItem(StoryItem fromItem)
        {
            StoryChoice choice = new StoryChoice();
            if (fromItem != null && fromItem.hasExternalEvent)
            {
                choice.storyItem = fromItem;
                return choice;
            }

            if (fromItem != null && fromItem.mustBeExecuted)
            {
                choice.executionList.Add(fromItem);
            }

            choice.storyItem = this.GetNextItem(fromItem);
            if (choice.storyItem != null && choice.storyItem.mustBeExecuted)
            {
                choice.executionList.Add(choice.storyItem);
            }

            // Branches are decided by GetNextItem on the state at listing time. A toggled multi
            // node passed here executes its random pick immediately, not when the choice is taken.
            while (choice.storyItem != null && !choice.storyItem.hasExternalEvent)
            {
                choice.storyItem = this.GetNextItem(choice.storyItem);
                if (choice.storyItem != null && choice.storyItem.mustBeExecuted)
                {
                    choice.executionList.Add(choice.storyItem);
                }
            }

            return choice;
        }

        private void ExecuteItems(List<StoryItem> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                this.ExecuteItem(items[i]);
            }
        }

        /// <summary>
        /// Set nodes write values. A toggled check whose condition holds is recorded as visited,
        /// which makes it fail from then on, so it passes only once. Custom nodes run an instant
        /// action and, if they have a check handler, are recorded the same way; a node can be both.
        /// Other types do nothing.
        /// </summary>
        private void ExecuteItem(StoryItem item)
        {
            switch (item.type)
            {
                case StoryItem.StoryItemType.Set:
                    ExecuteSetCondition(item);
                    break;
                case StoryItem.StoryItemType.Check:
                    if (item.toggle && this.CheckStoryItemConditions(item))
                    {
                        this.MarkItemAsVisited(item.id);
                    }
                    break;
                case StoryItem.StoryItemType.Custom:
                    if (item.actionHandler is IStoryCrafterInstantAction)
                    {
                        (item.actionHandler as IStoryCrafterInstantAction).Execute(item);
                    }

                    if (item.actionHandler is IStoryCrafterCheck && item.toggle && this.CheckStoryItemConditions(item))
                    {
                        this.MarkItemAsVisited(item.id);
                    }

                    break;
            }
        }

        /// <summary>
        /// Checks, including custom nodes with a check handler, go to connections[0] when the
        /// condition holds and to connections[1] otherwise. With connections {4, 9}, a true
        /// condition gives node 4 and a false one node 9; a false condition with only {4} ends the
        /// path.
        /// </summary>
        private StoryItem GetNextItem(StoryItem item)
        {
            if (item == null)
            {
                return null;
            }

            if (item.type == StoryItem.StoryItemType.Check ||
                (item.type == StoryItem.StoryItemType.Custom && item.actionHandler != null && item.actionHandler is IStoryCrafterCheck))
            {
                if (this.CheckStoryItemConditions(item) && (item.connections.Length > 0))
                {
                    return _sequence.GetItem(item.connections[0]);
                }
                else if (item.connections.Length > 1)
                {
                    return _sequence.GetItem(item.connections[1]);
                }
                else
                {
                    return null;
                }
            }
            else if (item.type == StoryItem.StoryItemType.Multi)
            {
                // A toggled multi node picks a random choice and runs its collected items here,
                // since this path never reaches TakeChoice; without toggle, null is returned.
                if (item.toggle)
                {
                    List<StoryChoice> choices = this.GetChoices(item);
                    StoryChoice choice = choices.PickRandom();
                    this.ExecuteItems(choice.executionList);

                    return choice.storyItem;
                }
                else
                {
                    return null;
                }
            }
            else if (item.next >= 0)
            {
                return _sequence.GetItem(item.next);
            }
            else
            {
                return null;
            }
        }

        private bool CheckStoryItemConditions(StoryItem item)
        {
            // A toggled node already recorded as visited in this sequence always fails, which is
            // what makes toggle a once-only flag.
            if (item.toggle && values.HasSpokenDialogue(_sequence.sequenceName, item.id))
            {
                return false;
            }

            if (item.type == StoryItem.StoryItemType.Custom && item.actionHandler is IStoryCrafterCheck)
            {
                return (item.actionHandler as IStoryCrafterCheck).Check(item);
            }

            // Missing keys read as an empty string and 0, and content that isn't an int counts as
            // 0. With gold stored as 5 and content "3", GreaterThanNumber tests 5 > 3 and returns
            // true, while content "three" compares 5 with 0.
            string storedStringValue = this.GetStringValue(item.key);
            int storedIntValue = this.GetIntValue(item.key);
            int intValue;
            if (!int.TryParse(item.content, out intValue))
            {
                intValue = 0;
            }

            switch (item.checkConditionType)
            {
                case StoryItem.CheckConditionType.AlwaysTrue:
                    return true;
                case StoryItem.CheckConditionType.AlwaysFalse:
                    return false;
                // IsTrue needs the stored int to be exactly 1, so a counter at 2 is not true.
                case StoryItem.CheckConditionType.IsTrue:
                    return this.IsTrue(item.key);
                case StoryItem.CheckConditionType.IsFalse:
                    return !this.IsTrue(item.key);
                case StoryItem.CheckConditionType.GreaterThanNumber:
                    if (storedIntValue > intValue) return true;
                    break;
                case StoryItem.CheckConditionType.GreaterThanOrEqualToNumber:
                    if (storedIntValue >= intValue) return true;
                    break;
                case StoryItem.CheckConditionType.EqualToNumber:
                    if (storedIntValue == intValue) return true;
                    break;
                case StoryItem.CheckConditionType.DoesNotEqualToNumber:
                    if (storedIntValue != intValue) return true;
                    break;
                case StoryItem.CheckConditionType.LesserThanNumber:
                    if (storedIntValue < intValue) return true;
                    break;
                case StoryItem.CheckConditionType.LesserOrEqualThanNumber:
                    if (storedIntValue <= intValue) return true;
                    break;
                case StoryItem.CheckConditionType.EqualToString:
                    if (storedStringValue == item.content) return true;
                    break;
                case StoryItem.CheckConditionType.NotEqualToString:
                    if (storedStringValue != item.content) return true;
                    break;
                case StoryItem.CheckConditionType.ContainsString:
                    if (storedStringValue.Contains(item.content)) return true;
                    break;
                case StoryItem.CheckConditionType.DoesNotContainString:
                    if (!storedStringValue.Contains(item.content)) return true;
                    break;
                // Compares content with the name of the loaded scene.
                case StoryItem.CheckConditionType.CurrentLevel:
                    if (Application.loadedLevelName == item.content) return true;
                    break;
            }

            return false;
        }

        /// <summary>
        /// Content is parsed as an int first, with 0 for text that isn't one, so AddNumber with
        /// content "x" adds 0. SetString stores content as written.
        /// </summary>
        private void ExecuteSetCondition(StoryItem item)
        {
            int intValue;
            if (!int.TryParse(item.content, out intValue))
            {
                intValue = 0;
            }

            switch (item.setConditionType)
            {
                case StoryItem.SetConditionType.SetTrue:
                    SetBoolValue(item.key, true);
                    break;

                case StoryItem.SetConditionType.SetFalse:
                    SetBoolValue(item.key, false);
                    break;

                case StoryItem.SetConditionType.SetNumber:
                    SetIntValue(item.key, intValue);
                    break;

                // The increment, decrement, add and subtract cases write the dictionary directly
                // and then raise valuesChanged, as the Set cases do. A missing key starts
                // from 0, so Decrement on a new key gives -1 and Subtract 3 gives -3.
                case StoryItem.SetConditionType.IncrementNumber:
                    if (values.intValues.ContainsKey(item.key))
                    {
                        values.intValues[item.key]++;
                    }
                    else if (!string.IsNullOrEmpty(item.key))
                    {
                        values.intValues[item.key] = 1;
                    }
                    OnValuesChanged();
                    break;

                case StoryItem.SetConditionType.DecrementNumber:
                    if (values.intValues.ContainsKey(item.key))
                    {
                        values.intValues[item.key]--;
                    }
                    else if (!string.IsNullOrEmpty(item.key))
                    {
                        values.intValues[item.key] = -1;
                    }
                    OnValuesChanged();
                    break;

                case StoryItem.SetConditionType.AddNumber:
                    if (values.intValues.ContainsKey(item.key))
                    {
                        values.intValues[item.key] += intValue;
                    }
                    else if (!string.IsNullOrEmpty(item.key))
                    {
                        values.intValues[item.key] = intValue;
                    }
                    OnValuesChanged();
                    break;

                case StoryItem.SetConditionType.SubtractNumber:
                    if (values.intValues.ContainsKey(item.key))
                    {
                        values.intValues[item.key] -= intValue;
                    }
                    else if (!string.IsNullOrEmpty(item.key))
                    {
                        values.intValues[item.key] = -intValue;
                    }
                    OnValuesChanged();
                    break;

                case StoryItem.SetConditionType.SetString:
                    SetStringValue(item.key, item.content);
                    break;
            }
        }
        #endregion

        #region Public: Values
        protected void OnValuesChanged()
        {
            if (valuesChanged != null)
            {
                valuesChanged();
            }
        }

        /// <summary>
        /// Only the int 1 is true; a missing key reads as 0 and so as false.
        /// </summary>
        public bool IsTrue(string key)
        {
            return GetIntValue(key) == 1;
        }

        /// <summary>
        /// Booleans share intValues with numbers, so GetIntValue sees a key set here as 1 or 0.
        /// </summary>
        public void SetBoolValue(string key, bool value)
        {
            if(value)
            {
                values.intValues[key] = 1;
            }
            else
            {
                values.intValues[key] = 0;
            }
            OnValuesChanged();
        }

        public bool HasStringValue(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            return values.stringValues.ContainsKey(key);
        }

        /// <summary>
        /// A missing key gives an empty string, so string checks on an unset key compare against
        /// that.
        /// </summary>
        public string GetStringValue(string key)
        {
            return values.stringValues.ContainsKey(key) ? values.stringValues[key] : string.Empty;
        }

        public void SetStringValue(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            values.stringValues[key] = value;
            OnValuesChanged();
        }

        /// <summary>
        /// Raises valuesChanged even when the key wasn't present.
        /// </summary>
        public void RemoveStringValue(string key)
        {
            if (values.stringValues.ContainsKey(key))
            {
                values.stringValues.Remove(key);
            }

            OnValuesChanged();
        }

        public bool HasIntValue(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            return values.intValues.ContainsKey(key);
        }

        /// <summary>
        /// A missing key gives 0, the same as a stored 0; HasIntValue tells the two apart.
        /// </summary>
        public int GetIntValue(string key)
        {
            return values.intValues.ContainsKey(key) ? values.intValues[key] : 0;
        }

        public void SetIntValue(string key, int value)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            values.intValues[key] = value;
            OnValuesChanged();
        }

        public void RemoveIntValue(string key)
        {
            if (values.intValues.ContainsKey(key))
            {
                values.intValues.Remove(key);
            }

            OnValuesChanged();
        }
        #endregion

        #region Loading
        /// <summary>
        /// Loads speakers only; sequences are loaded by StartSequence.
        /// </summary>
        public void Load()
        {
            this.LoadSpeakers();
        }

        /**
         * Imports speaker data from JSON string.
         */
        public static void ImportSpeakerFromJson(Dictionary<int, Speaker> speakers, string data)
        {
            // Clears the target first, so the import replaces rather than merges. Keys of the
            // speakers object are parsed as decimal ids, so "3" gives speaker 3. A non-numeric key
            // makes int.Parse throw, and keys such as "3" and "03" give the same id, which
            // Dictionary.Add rejects with an exception.
            speakers.Clear();
            JSONObject jsonObj = JSONObject.Parse(data);
            JSONObject speakerData = jsonObj.GetObject("speakers");

            foreach (KeyValuePair<string, JSONValue> speakerNode in speakerData)
            {
                string speakerKey = speakerNode.Key;
                JSONObject speakerValue = speakerNode.Value.Obj;

                Speaker speaker = new Speaker();
                speaker.Init(int.Parse(speakerKey), speakerValue.GetString("name"), speakerValue.GetString("portraitId"));
                speakers.Add(speaker.id, speaker);
            }
        }

        private void LoadSpeakers()
        {
            // Loads FrameworkData/speakers from a Resources folder; when that asset isn't found,
            // the dictionary is left as it was.
            TextAsset dataFile = Resources.Load("FrameworkData/speakers") as TextAsset;
            if (dataFile != null)
            {
                ImportSpeakerFromJson(speakers, dataFile.ToString());
            }
        }
        #endregion
    }
}
