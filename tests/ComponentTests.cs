/*
 * Drives single components through the Host test helpers: a quick save and load round trip, a hash
 * flag that quick load puts back, a pooled animation's toggle and its timed disable events, a
 * follower that copies only X, and a sprite picked by language index. Each test starts from
 * Host.Start or Engine.Reset, so it doesn't depend on objects left by another test.
 */
using System.IO;
using TorvoLor.Framework;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	static Game StartWithSaves()
	{
		Game game = Host.Start();
		// The save folder is set after Host.Start, under the system temp path, so quick saves from
		// these tests are written there.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "adventure-tests");
		return game;
	}

	[Fact]
	public void QuickLoadPutsBackWhatQuickSaveWrote()
	{
		Game game = StartWithSaves();
		StoryPlayer story = game.sequencePlayer.storyPlayer;
		story.SetIntValue("gold", 7);
		game.inventory.Add("Key");
		game.gameStateData.wasUsed.Add(42);
		// Every value is changed after the save, so the asserts can only pass if quick load
		// restores each one.
		Host.Key("QuickSave");
		story.SetIntValue("gold", 1);
		game.inventory.Remove("Key");
		game.gameStateData.wasUsed.Clear();
		// Leaving for Cellar and stepping a frame lets the last assert show that quick load also
		// returns to the saved level, Village.
		Application.LoadLevel("Cellar");
		Host.Frames(1);
		Host.Key("QuickLoad");
		Assert.Equal(7, story.GetIntValue("gold"));
		Assert.True(game.inventory.HasItem("Key"));
		Assert.Equal(new[] { 42 }, game.gameStateData.wasUsed);
		Assert.Equal("Village", Application.loadedLevelName);
	}

	[Fact]
	public void AnEnteredHashIsKeptAcrossQuickSaveAndQuickLoad()
	{
		StartWithSaves();
		GameObject used = new GameObject("Used");
		used.transform.position = new Vector3(1f, 2f);
		MonoBehaviourWithHash withHash = used.AddComponent<MonoBehaviourWithHash>();
		withHash.EnterHash();
		Assert.True(withHash.hashWasEntered);
		Host.Key("QuickSave");
		withHash.RemoveHash();
		Assert.False(withHash.hashWasEntered);
		Host.Key("QuickLoad");
		Assert.True(withHash.hashWasEntered);
	}

	[Fact]
	public void APooledAnimationReplaysOnToggleOnAndIsDisabledEverySecond()
	{
		Engine.Reset();
		GameObject pooled = new GameObject("Pooled");
		Animator animator = pooled.AddComponent<Animator>();
		AnimationPoolObject animation = pooled.AddComponent<AnimationPoolObject>();
		int disabled = 0;
		// Counts isDisabled events. The asserts expect the first 20 frames after ToggleOn and a
		// second 20 frames later; the 30 frames spent toggled off don't count.
		animation.isDisabled += togglable => disabled++;
		animation.ToggleOff();
		Assert.False(pooled.activeInHierarchy);
		Host.Frames(30);
		animation.ToggleOn();
		Assert.True(pooled.activeInHierarchy);
		// ToggleOn both reactivates the object and fires the animator's reset trigger exactly
		// once.
		Assert.Equal(new[] { "reset" }, animator.triggers);
		Host.Frames(19);
		Assert.Equal(0, disabled);
		Host.Frames(1);
		Assert.Equal(1, disabled);
		Host.Frames(19);
		Assert.Equal(1, disabled);
		Host.Frames(1);
		Assert.Equal(2, disabled);
	}

	[Fact]
	public void HorizontalFollowFollowsOnlyX()
	{
		Engine.Reset();
		GameObject target = new GameObject("Target");
		GameObject follower = new GameObject("Follower");
		// Y and Z differ from the target's, so after one frame the expected (3, 4, 1) shows that
		// only X was copied.
		follower.transform.position = new Vector3(0f, 4f, 1f);
		follower.AddComponent<HorizontalFollow>().target = target.transform;
		target.transform.position = new Vector3(3f, 5f, 6f);
		Host.Frames(1);
		Assert.Equal(new Vector3(3f, 4f, 1f), follower.transform.position);
	}

	[Fact]
	public void ALanguageDependentSpriteShowsTheLanguagesSpriteOrKeepsItsOwn()
	{
		Engine.Reset();
		GameObject sign = new GameObject("Sign");
		SpriteRenderer renderer = sign.AddComponent<SpriteRenderer>();
		Sprite english = new Sprite(), german = new Sprite();
		// The object stays inactive while sprites is assigned, so it is activated with the sprites
		// already in place.
		sign.SetActive(false);
		sign.AddComponent<LanguageDependentSprite>().sprites = new[] { english, german };
		sign.SetActive(true);
		Assert.Same(english, renderer.sprite);
		TextManager.currentLanguageIndex = 1;
		Assert.Same(german, renderer.sprite);
		// Index 2 has no sprite in the array, and the renderer keeps german from the previous
		// index.
		TextManager.currentLanguageIndex = 2;
		Assert.Same(german, renderer.sprite);
		TextManager.currentLanguageIndex = 0;
		Assert.Same(english, renderer.sprite);
	}
}
