/*
 * Tests the story player and its data: sequences loaded by name or built from inline JSON, the
 * start, text, check, set and multi node types, stored values and their JSON round trip, and
 * speaker lookup. Each test gets a fresh StoryPlayer whose playerEvent is recorded as strings, so
 * a test can compare the order of events. Play and PassesCheck build small node graphs from
 * compact JSON text.
 */
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using TorvoLor.Framework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StoryTests
{
	readonly StoryPlayer _player = ScriptableObject.CreateInstance<StoryPlayer>();
	readonly List<string> _events = new List<string>();

	public StoryTests()
	{
		// An event with an item is recorded as its type plus the item id, for example "StoryItem
		// 4"; an event without one is just the type, for example "EndedSequence".
		_player.playerEvent += (type, item) => _events.Add(type + (item != null ? " " + item.id : ""));
	}

	/// <summary>Plays a sequence of nodes written with ' for ", starting at node 0.</summary>
	void Play(string nodes)
	{
		// Ending a sequence that is still running and clearing the events ensures that _events[0]
		// is the new sequence's start event.
		if (_player.isPlaying)
			_player.EndSequence();
		_events.Clear();
		// For example, "'0':{'type':'start','next':1}" becomes
		// {"nodes":{"0":{"type":"start","next":1}}}, played as a sequence named Test.
		_player.StartSequence(new TextAsset { name = "Test", text = ("{'nodes':{" + nodes + "}}").Replace('\'', '"') });
	}

	bool PassesCheck(string condition, string key, string content, bool toggle = false)
	{
		// The start node leads to check node 1, whose first connection, text 2, is the passing
		// branch and whose second, text 3, is the failing one.
		Play("'0':{'type':'start','next':1},'2':{'type':'text','next':-1},'3':{'type':'text','next':-1}," +
			"'1':{'type':'check','key':'" + key + "','content':'" + content + "','toggle':" + (toggle ? "true" : "false") +
			",'checkConditionType':'" + condition + "','connections':[2,3]}");
		// The expected event order shows that the check node raises no event of its own, so
		// _events[1] is the text it led to.
		return _events[1] == "StoryItem 2";
	}

	[Fact]
	public void GuardSequencePlaysNodeByNodeAndTheOneShotCheckFailsTheSecondTime()
	{
		_player.StartSequence("Guard");
		Assert.Equal(new[] { "StartedNewSequence", "StoryItem 1" }, _events);
		Assert.Equal("You have 5 gold.", _player.GetContentFromItem(GuardItem(1)));
		// Node 1 is a text; Next moves on to node 4, which offers the two choices.
		_player.Next();
		Assert.Equal("StoryItem 4", _events.Last());
		List<StoryChoice> choices = _player.GetChoices();
		Assert.Equal(new[] { "Yes, please.", "No, thanks." }, choices.Select(c => _player.GetContentFromItem(c.storyItem)));
		// The chosen line was shown on its button, so play goes on past it.
		_player.TakeChoice(choices[1]);
		Assert.Equal("EndedSequence", _events.Last());

		_events.Clear();
		_player.StartSequence("Guard");
		// The same node 1 now reads 10 gold, after the first play left gold at 10. On the second
		// play the one-shot check fails, so Next goes to node 9.
		Assert.Equal("You have 10 gold.", _player.GetContentFromItem(GuardItem(1)));
		_player.Next();
		Assert.Equal(new[] { "StartedNewSequence", "StoryItem 1", "StoryItem 9" }, _events);
		Assert.Equal(10, _player.GetIntValue("gold"));
	}

	static StoryItem GuardItem(int id)
	{
		// Loads a Sequence of its own, apart from the player's, only to fetch the item whose
		// content is filled in.
		Sequence sequence = ScriptableObject.CreateInstance<Sequence>();
		sequence.LoadFromFile("Guard");
		return sequence.GetItem(id);
	}

	[Fact]
	public void SpeakersAreFoundByIdAndName()
	{
		_player.Load();
		Assert.Equal("Guard", _player.GetSpeakerFromId(1).displayName);
		Assert.Equal(3, _player.GetSpeakerByName("Woman").id);
		// After Load, an id with no speaker gives null.
		Assert.Null(_player.GetSpeakerFromId(99));
	}

	[Fact]
	public void EveryNodeTypeSurvivesExportAndImportAndTextsGoThroughTheSequence()
	{
		Sequence sequence = ScriptableObject.CreateInstance<Sequence>();
		sequence.LoadFromFile("Guard");
		Assert.Equal("Do you want the key to the door?", sequence.GetItem(4).content);
		Assert.Equal(1, sequence.GetItem(4).speakerId);
		Assert.False(sequence.isModified);
		// Each listed node is exported, rebuilt from its JSON and cloned. Its JSON must match in
		// each case, and the rebuilt item's content must match after ReloadContent.
		foreach (int id in new[] { 0, 1, 2, 3, 4, 6 })
		{
			StoryItem item = sequence.GetItem(id);
			StoryItem copy = new StoryItem(id, item.ExportJSON(), sequence);
			copy.ReloadContent();
			Assert.Equal(item.ExportJSON().ToString(), copy.ExportJSON().ToString());
			Assert.Equal(item.content, copy.content);
			Assert.Equal(item.ExportJSON().ToString(), item.Clone().ExportJSON().ToString());
		}

		StoryItem text = sequence.GetItem(1);
		text.content = "Changed";
		// SaveText writes the text back into the sequence and marks it modified; an item built
		// afterwards from the same JSON reads the changed text.
		text.SaveText();
		Assert.True(sequence.isModified);
		StoryItem other = new StoryItem(1, text.ExportJSON(), sequence);
		Assert.Equal("Changed", other.content);
	}

	[Fact]
	public void StoryValuesComeBackFromTheirJson()
	{
		StoryValues values = new StoryValues();
		values.stringValues["name"] = "Hero";
		values.intValues["gold"] = 7;
		values.MarkSpokenDialogue("Guard", 3);
		StoryValues loaded = new StoryValues();
		// The "old" key is missing after FromJSON, as the exact match on intValues shows, so
		// loading replaces the values instead of merging them.
		loaded.intValues["old"] = 1;
		loaded.FromJSON(JSONObject.Parse(values.GetJSON().ToString()));
		Assert.Equal("Hero", loaded.stringValues["name"]);
		Assert.Equal(new Dictionary<string, int> { { "gold", 7 } }, loaded.intValues);
		Assert.True(loaded.HasSpokenDialogue("Guard", 3));
	}

	/// <summary>
	/// The values are flag = true, two = 2, n = 5 and s = "abc". For example, 5 &gt; 5 fails, 5
	/// &gt;= 5 passes, 5 &lt; 6 passes and 5 &lt;= 4 fails. IsTrue fails on the int 2.
	/// </summary>
	[Theory]
	[InlineData("IsTrue", "flag", "", true)]
	[InlineData("IsTrue", "two", "", false)]
	[InlineData("IsFalse", "flag", "", false)]
	[InlineData("EqualToNumber", "n", "5", true)]
	[InlineData("EqualToNumber", "missing", "abc", true)]
	[InlineData("DoesNotEqualToNumber", "n", "5", false)]
	[InlineData("GreaterThanNumber", "n", "5", false)]
	[InlineData("GreaterThanOrEqualToNumber", "n", "5", true)]
	[InlineData("LesserThanNumber", "n", "6", true)]
	[InlineData("LesserOrEqualThanNumber", "n", "4", false)]
	[InlineData("EqualToString", "s", "abc", true)]
	[InlineData("NotEqualToString", "s", "abc", false)]
	[InlineData("ContainsString", "s", "b", true)]
	[InlineData("DoesNotContainString", "s", "b", false)]
	[InlineData("CurrentLevel", "", "Elsewhere", false)]
	[InlineData("AlwaysTrue", "", "", true)]
	[InlineData("AlwaysFalse", "", "", false)]
	public void CheckConditionsChooseTheBranch(string condition, string key, string content, bool passes)
	{
		_player.SetBoolValue("flag", true);
		_player.SetIntValue("two", 2);
		_player.SetIntValue("n", 5);
		_player.SetStringValue("s", "abc");
		Assert.Equal(passes, PassesCheck(condition, key, content));
	}

	/// <summary>
	/// With n = 5: SetTrue and SetFalse read back as 1 and 0, and 5 + 3 gives 8. The missing key
	/// "new" acts as 0, so decrementing gives -1, adding 3 gives 3 and subtracting 3 gives -3.
	/// </summary>
	[Theory]
	[InlineData("SetTrue", "n", "", 1)]
	[InlineData("SetFalse", "n", "", 0)]
	[InlineData("SetNumber", "n", "7", 7)]
	[InlineData("IncrementNumber", "n", "", 6)]
	[InlineData("DecrementNumber", "new", "", -1)]
	[InlineData("AddNumber", "n", "3", 8)]
	[InlineData("AddNumber", "new", "3", 3)]
	[InlineData("SubtractNumber", "new", "3", -3)]
	public void SetConditionsChangeTheValues(string condition, string key, string content, int expected)
	{
		_player.SetIntValue("n", 5);
		Play("'0':{'type':'start','next':1},'1':{'type':'set','next':-1,'key':'" + key + "','content':'" + content +
			"','setConditionType':'" + condition + "'}");
		Assert.Equal(expected, _player.GetIntValue(key));
		// Each case also checks SetString, which stores text under s.
		Play("'0':{'type':'start','next':1},'1':{'type':'set','next':-1,'key':'s','content':'text','setConditionType':'SetString'}");
		Assert.Equal("text", _player.GetStringValue("s"));
	}

	[Fact]
	public void AOneShotCheckPassesOnlyOnce()
	{
		// Every play uses the same sequence name and node id. After the first play the one-shot
		// check fails, while the same check without toggle still passes.
		Assert.True(PassesCheck("AlwaysTrue", "", "", true));
		Assert.False(PassesCheck("AlwaysTrue", "", "", true));
		Assert.True(PassesCheck("AlwaysTrue", "", ""));
	}

	[Fact]
	public void ARandomMultiTakesOneChoiceAndRunsItsSetNodes()
	{
		HashSet<string> seen = new HashSet<string>();
		// In each play the pick value, set to 3 or 5 by the branch taken, must match the text
		// reached, and over 40 plays both branches must appear.
		for (int i = 0; i < 40; i++)
		{
			Play("'0':{'type':'start','next':1},'1':{'type':'multi','next':-1,'toggle':true,'connections':[2,4]}," +
				"'2':{'type':'set','next':3,'key':'pick','content':'3','setConditionType':'SetNumber'},'3':{'type':'text','next':-1}," +
				"'4':{'type':'set','next':5,'key':'pick','content':'5','setConditionType':'SetNumber'},'5':{'type':'text','next':-1}");
			Assert.Equal("StoryItem " + _player.GetIntValue("pick"), _events[1]);
			seen.Add(_events[1]);
		}
		Assert.Equal(2, seen.Count);
	}

	[Fact]
	public void AChoiceListsTheNodesOnItsWayAndRunsThemWhenTaken()
	{
		// Branch 2 leads through set 2 and the one-shot check 3 to text 4, while branch 5 only
		// sets d and reaches no text, so the node offers a single choice.
		Play("'0':{'type':'start','next':1},'1':{'type':'multi','next':-1,'connections':[2,5]}," +
			"'2':{'type':'set','next':3,'key':'c','content':'1','setConditionType':'AddNumber'}," +
			"'3':{'type':'check','next':-1,'toggle':true,'checkConditionType':'AlwaysTrue','connections':[4]}," +
			"'4':{'type':'text','next':-1},'5':{'type':'set','next':-1,'key':'d','content':'1','setConditionType':'AddNumber'}");
		StoryChoice choice = _player.GetChoices().Single();
		Assert.Equal(4, choice.storyItem.id);
		Assert.Equal(new[] { 2, 3 }, choice.executionList.Select(i => i.id));
		// c is still 0 while the choice is only listed: the nodes on its way run when it is taken,
		// and the one-shot check 3 is then marked as spoken.
		Assert.Equal(0, _player.GetIntValue("c"));
		_player.TakeChoice(choice);
		Assert.Equal(1, _player.GetIntValue("c"));
		Assert.True(_player.values.HasSpokenDialogue("Test", 3));
		Assert.Equal("EndedSequence", _events.Last());
	}
}
