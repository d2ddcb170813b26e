using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Fades the sprites on its object and below in on Show and out on Hide. They start hidden.
	/// </summary>
	public class FadeInFadeOutSprites : MonoBehaviour
	{
		public float fadeTime = 0.25f;

		private float _alpha;
		private float _targetAlpha;

		public void Show()
		{
			_targetAlpha = 1f;
		}

		public void Hide()
		{
			_targetAlpha = 0f;
		}

		private void Update()
		{
			_alpha = Mathf.MoveTowards(_alpha, _targetAlpha, Time.deltaTime / fadeTime);
			foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
			{
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, _alpha);
			}
		}
	}
}
