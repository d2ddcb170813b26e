/*
 * Displays one inventory slot: Awake caches the transform and sprite renderer and hides the
 * optional cursor, and SetItemAndPos and SetPosX rely on those cached references.
 */
using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	public class InventoryDisplayItem : MonoBehaviour
	{
		public SpriteRenderer cursor;
		public TextMesh textMesh;
		
		protected SpriteRenderer _display;
		protected Transform _transform;
		
		/// <summary>
		/// Stays -1 until SetItemAndPos assigns a slot.
		/// </summary>
		public int index = -1;
		public virtual void Awake()
		{
			_transform = transform;
			_display = GetComponent<SpriteRenderer>();
			
			ShowCursor(false);
		}
		
		public void SetItemAndPos(AdventureItem item, int currentIndex)
		{
			_display.sprite = item.picture;
			index = currentIndex;
			
			if(textMesh != null)
			{
				textMesh.text = item.name;
			}
		}
		
		public void ShowCursor(bool show)
		{
			if(cursor != null)
			{
				cursor.enabled = show;
			}
		}
		
		public void SetPosX(float posX)
		{
			// Resets local y and z to zero, so only x places the slot.
			_transform.localPosition = new Vector3(posX, 0, 0);
		}
	}
}
