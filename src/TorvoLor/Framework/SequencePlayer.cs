using System.Collections;
using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Plays story sequences on screen. The game is in the Sequence state while one plays: a Text
	/// node shows its speaker and text until a key goes down, a Multi node offers its choices as a
	/// menu, and a Custom event node runs as a coroutine; then play goes on.
	/// </summary>
	public class SequencePlayer : MonoBehaviour
	{
		public static bool drawBackground;

		public StoryPlayer storyPlayer;

		private StoryItem _text;
		private int _shownFrame;

		private void Awake()
		{
			storyPlayer = ScriptableObject.CreateInstance<StoryPlayer>();
			storyPlayer.Load();
			storyPlayer.playerEvent += OnPlayerEvent;
		}

		public void Play(string sequenceName)
		{
			storyPlayer.StartSequence(sequenceName);
		}

		private void OnPlayerEvent(StoryPlayer.StoryPlayerEvent type, StoryItem item)
		{
			BaseGameController game = BaseGameController.Instance;
			_text = null;
			if (type == StoryPlayer.StoryPlayerEvent.StartedNewSequence)
			{
				game.state = GameState.Sequence;
			}
			else if (type == StoryPlayer.StoryPlayerEvent.EndedSequence)
			{
				// An action may have ended the game or begun loading a level meanwhile.
				if (game.state == GameState.Sequence)
				{
					game.state = GameState.Running;
				}
			}
			else if (item.type == StoryItem.StoryItemType.Multi)
			{
				game.baseInterfaceManager.stateMachine.Push(new Choices(storyPlayer, item));
			}
			else if (item.type == StoryItem.StoryItemType.Custom)
			{
				StartCoroutine(RunEventAction(item));
			}
			else
			{
				_text = item;
				_shownFrame = Time.frameCount;
			}
		}

		private IEnumerator RunEventAction(StoryItem item)
		{
			yield return (item.actionHandler as IStoryCrafterEventAction).Execute(item);
			storyPlayer.Next();
		}

		private void Update()
		{
			// The key that started the sequence does not also skip its first text.
			if (_text != null && Time.frameCount > _shownFrame && InputController.anyKeyDown)
			{
				_text = null;
				storyPlayer.Next();
			}
		}

		private void OnGUI()
		{
			if (_text == null)
			{
				return;
			}

			if (drawBackground)
			{
				BaseGameController.Instance.baseInterfaceManager.DrawMenuBackground();
			}

			Speaker speaker = storyPlayer.GetSpeakerFromId(_text.speakerId);
			GUI.Label(new Rect(20f, Screen.height - 160f, Screen.width - 40f, 30f), speaker != null ? speaker.displayName : string.Empty);
			GUI.Label(new Rect(20f, Screen.height - 130f, Screen.width - 40f, 100f), storyPlayer.GetContentFromItem(_text));
		}

		/// <summary>
		/// A Multi node's text as the title and its choices as buttons, chosen by mouse or navigation.
		/// </summary>
		private class Choices : InterfaceStateButtons
		{
			public Choices(StoryPlayer player, StoryItem item)
			{
				_drawBackground = drawBackground;
				AddRawTitle(player.GetContentFromItem(item));
				foreach (StoryChoice choice in player.GetChoices())
				{
					StoryChoice taken = choice;
					AddButton(player.GetContentFromItem(choice.storyItem), () => {
						BaseGameController.Instance.baseInterfaceManager.stateMachine.Pop();
						player.TakeChoice(taken);
					});
				}
			}
		}
	}
}
