using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// Something in the level that the hero can use. While the hero is inside its trigger it stands
	/// in the focus list, through the two static hooks; its highlight shows while it is focused.
	/// </summary>
	public class UsableBase : MonoBehaviour, IFocus
	{
		public delegate void AddOrRemoveUsableBase(UsableBase usable);

		public static AddOrRemoveUsableBase AddToStandardFocusList;
		public static AddOrRemoveUsableBase RemoveFromStandardFocusList;

		public FadeInFadeOutSprites focus;
		/// <summary>
		/// Where the hero stands to use it; without one, its own position.
		/// </summary>
		public Transform pointOfAction;

		public Vector2 position2D
		{
			get { return transform.position; }
		}

		public void Focus()
		{
			if (focus != null)
			{
				focus.Show();
			}
		}

		public void DeFocus()
		{
			if (focus != null)
			{
				focus.Hide();
			}
		}

		public virtual void Use()
		{
		}

		public Vector2 GetPointOfAction()
		{
			return pointOfAction != null ? (Vector2)pointOfAction.position : position2D;
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.tag == "Player" && AddToStandardFocusList != null)
			{
				AddToStandardFocusList(this);
			}
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			if (other.tag == "Player" && RemoveFromStandardFocusList != null)
			{
				RemoveFromStandardFocusList(this);
			}
		}

		private void OnDestroy()
		{
			if (RemoveFromStandardFocusList != null)
			{
				RemoveFromStandardFocusList(this);
			}
		}
	}
}
