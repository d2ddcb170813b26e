/*
 * Integration tests that start the game with Host.Start, play named sequences through
 * game.sequencePlayer, step frames and press Submit through Host, then check the results. The
 * checks cover the inventory, camera and actor positions, log lines, the loaded level, game state,
 * the GUI drawn in the last frame and the sounds played.
 */
using TorvoLor.Framework;
using TorvoLor.Framework.Adventure;
using UnityEngine;
using Xunit;

public class ActionTests
{
	[Fact]
	public void ItemActionsChangeTheInventoryAndHasItemChoosesTheBranch()
	{
		Game game = Host.Start();
		game.sequencePlayer.Play("Door");
		Host.Frames(1);
		Assert.True(Host.Drawn("It is locked."));
		// Submit closes the "locked" text before the key is added, so the second Door run takes
		// the other branch.
		Host.Key("Submit");
		game.inventory.Add("Key");
		game.sequencePlayer.Play("Door");
		Host.Frames(1);
		Assert.True(Host.Drawn("I could open it with the key."));
		Host.Key("Submit");
		game.sequencePlayer.Play("DoorKey");
		Host.Key("Submit");
		Assert.False(game.inventory.HasItem("Key"));
		// "REMOVE" maps to Remove, so the type name is matched regardless of case, and "Give" is
		// accepted as another name for Get.
		Assert.Equal(ItemAction.ItemActionType.Remove, ItemAction.TypeFromString("REMOVE"));
		Assert.Equal(ItemAction.ItemActionType.Get, ItemAction.TypeFromString("Give"));
	}

	[Fact]
	public void SceneActionsPointTheCameraWalkAndWaitTriggerAndDestroy()
	{
		Game game = Host.Start();
		game.sequencePlayer.Play("Tower");
		Host.Frames(60);
		Assert.True(Vector2.Distance(Camera.main.transform.position, new Vector2(2.5f, -1.5f)) < 0.1f);
		Host.Key("Submit");
		Host.Frames(60);
		Assert.True(Vector2.Distance(Camera.main.transform.position, new Vector2(-6.5f, 3.5f)) < 0.1f);
		Host.Key("Submit");
		Assert.Same(Host.Hero.transform, Camera.main.GetComponent<CameraSmoothFollow2D>().target);
		Host.Frames(60);
		Assert.Empty(Host.logs);
		// Polls for up to 60 frames until the crate is gone, so the test does not depend on the
		// exact frame it is destroyed.
		for (int i = 0; i < 60 && GameObject.Find("Crate") != null; i++)
			Host.Frames(1);
		Assert.True(Vector2.Distance(GameObject.Find("Guard").transform.position, new Vector2(-6.5f, 3.5f)) <= 0.1f);
		// These warnings come only after the earlier 60-frame wait, as the empty log before it
		// shows.
		Assert.Equal(new[] { "Warning: Actor Nobody not found", "Warning: TriggerAction: Nobody not found" }, Host.logs);
		Assert.False(DynamicObstacle.Blocks(new Vector2(-2.5f, -2.5f)));
		Host.Frames(20);
		Assert.True(GameObject.Find("Ghost").GetComponent<SpriteRenderer>().color.a < 0.1f);
		Host.Frames(20);
		// Twenty frames leave the ghost almost transparent; twenty more destroy it, and Find then
		// gives null.
		Assert.Null(GameObject.Find("Ghost"));
		Assert.Equal(CameraAction.CameraActionType.Player, CameraAction.TypeFromString(null));
	}

	[Fact]
	public void TeleportLoadsTheLevelAndTheHeroWalksOnItsGridFromTheEntry()
	{
		Game game = Host.Start();
		game.sequencePlayer.Play("DoorKey");
		Host.Key("Submit");
		Assert.Equal("Cellar", Application.loadedLevelName);
		Assert.Equal(GameState.Running, game.state);
		Assert.Equal(new Vector3(-4.5f, -2.5f), Host.Hero.transform.position);
		// Click takes screen pixels, so the world target is turned into a screen point through the
		// main camera.
		Input.Click(0, Camera.main.WorldToScreenPoint(new Vector3(3.5f, -2.5f)));
		for (int i = 0; i < 200; i++)
		{
			Host.Frames(1);
			// Every frame of the walk is checked, so the hero never stands on a blocked point on
			// the way.
			Assert.False(DynamicObstacle.Blocks(Host.Hero.transform.position));
		}
		Assert.True(Vector2.Distance(Host.Hero.transform.position, new Vector2(3.5f, -2.5f)) <= 0.5f);
	}

	[Fact]
	public void CutsceneActionsShowImagesWaitPlaySoundChainSequencesAndEndTheGame()
	{
		Game game = Host.Start();
		game.sequencePlayer.Play("Statue");
		Host.Frames(1);
		Assert.True(Host.Drawn("MenuBackground") && Host.Drawn("A statue of the founder."));
		Host.Key("Submit");
		Host.Frames(40);
		Assert.True(Host.Drawn("Painting"));
		Host.Key("Submit");
		Host.Frames(20);
		Assert.True(Host.Drawn("Logo"));
		Host.Frames(55);
		// About 75 frames after Submit the logo is gone, but the chime comes only during the next
		// 30 frames.
		Assert.False(Host.Drawn("Logo"));
		Assert.DoesNotContain("Chime", Host.sounds);
		Host.Frames(30);
		Assert.Contains("Chime", Host.sounds);
		Assert.True(Host.Drawn("An old well. The water is far below.") && !Host.Drawn("MenuBackground"));
		Host.Key("Submit");
		game.sequencePlayer.Play("Light");
		Host.Key("Submit");
		Assert.Equal(GameState.Ended, game.state);
	}
}
