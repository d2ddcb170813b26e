using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Plays the game's sounds, the interface's own from Resources/Sounds, through one AudioSource.
	/// </summary>
	public class AudioManager : MonoBehaviour
	{
		private AudioSource _source;
		private AudioClip _movementSound;
		private AudioClip _useSound;
		private AudioClip _buttonSound;

		private void Awake()
		{
			// All sounds share this one source; PlayOneShot lets them overlap instead of cutting
			// each other off.
			_source = gameObject.AddComponent<AudioSource>();
			_movementSound = Resources.Load<AudioClip>("Sounds/Movement");
			_useSound = Resources.Load<AudioClip>("Sounds/Use");
			_buttonSound = Resources.Load<AudioClip>("Sounds/Button");
		}

		/// <summary>
		/// Only usable after Awake has added the source.
		/// </summary>
		public void Play(AudioClip clip, float volume)
		{
			_source.PlayOneShot(clip, volume);
		}

		public void MovementCommand()
		{
			Play(_movementSound, 1f);
		}

		public void UseItem()
		{
			Play(_useSound, 1f);
		}

		public void PlayButtonSound()
		{
			Play(_buttonSound, 1f);
		}
	}
}
