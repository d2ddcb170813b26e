using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Tints and fades the sprites on its object and below.
	/// </summary>
	public class AdventureAnimationController : MonoBehaviour, IAnimationController
	{
		public float fadeTime = 1f;

		private float _alpha = 1f;
		private bool _fading;

		public void FadeOut()
		{
			_fading = true;
		}

		/// <summary>
		/// Unity also calls Reset in the editor when the component is added or reset.
		/// </summary>
		public void Reset()
		{
			_fading = false;
			_alpha = 1f;
			SetAlpha(_alpha);
		}

		public void SetMaterialColor(Color color)
		{
			foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
			{
				sprite.color = color;
			}
		}

		private void Update()
		{
			if (_fading)
			{
				// With fadeTime 1, alpha falls from 1 to 0 in one second and stays there.
				_alpha = Mathf.MoveTowards(_alpha, 0f, Time.deltaTime / fadeTime);
				SetAlpha(_alpha);
			}
		}

		private void SetAlpha(float alpha)
		{
			foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
			{
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
			}
		}
	}
}
