using System.Collections.Generic;
using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// The items the hero carries. It keeps to the bottom left of the screen; while open, each item
	/// shows in a row beside the bag, on the Input layer to be clicked. Opened for the gamepad or
	/// keyboard, the first item is selected and left and right move the selection.
	/// </summary>
	public class AdventureInventory : MonoBehaviour, INavigationInput
	{
		public List<AdventureItem> items = new List<AdventureItem>();
		public AdventureItem selectedItem;

		private bool _isOpen;
		private InputScheme _inputScheme;
		private List<InventoryDisplayItem> _displays = new List<InventoryDisplayItem>();

		public bool isOpen
		{
			get { return _isOpen; }
		}

		public bool hasItems
		{
			get { return items.Count > 0; }
		}

		/// <summary>
		/// Reads the item from Resources/Items; an unknown one is not added.
		/// </summary>
		public void Add(string itemName)
		{
			AdventureItem item = Resources.Load<AdventureItem>("Items/" + itemName);
			if (item == null)
			{
				Debug.LogWarning("Item " + itemName + " not found");
				return;
			}

			items.Add(item);
			Refresh();
		}

		public void Remove(string itemName)
		{
			AdventureItem item = items.Find(i => i.name == itemName);
			if (item == null)
			{
				return;
			}

			items.Remove(item);
			if (selectedItem == item)
			{
				selectedItem = null;
			}

			Refresh();
		}

		public bool HasItem(string itemName)
		{
			return items.Exists(i => i.name == itemName);
		}

		public void Toggle()
		{
			_isOpen = !_isOpen;
			selectedItem = _isOpen && _inputScheme == InputScheme.GamepadOrKeyboard && hasItems ? items[0] : null;
			Refresh();
		}

		public void Select(InventoryDisplayItem display)
		{
			selectedItem = items[display.index];
			ShowSelection();
		}

		public void Deselect()
		{
			selectedItem = null;
			ShowSelection();
		}

		public void SetInputScheme(InputScheme scheme)
		{
			_inputScheme = scheme;
		}

		public void InputUp()
		{
		}

		public void InputDown()
		{
		}

		public void InputLeft()
		{
			MoveSelection(items.Count - 1);
		}

		public void InputRight()
		{
			MoveSelection(1);
		}

		public void InputEnter()
		{
		}

		/// <summary>
		/// The pad's Back button is also its inventory button, which closes it already.
		/// </summary>
		public void InputBack()
		{
		}

		private void MoveSelection(int step)
		{
			if (hasItems)
			{
				selectedItem = items[(System.Math.Max(0, items.IndexOf(selectedItem)) + step) % items.Count];
				ShowSelection();
			}
		}

		private void Update()
		{
			if (Camera.main != null)
			{
				transform.position = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(50f, 50f, 0f));
			}
		}

		private void Refresh()
		{
			foreach (InventoryDisplayItem display in _displays)
			{
				Destroy(display.gameObject);
			}

			_displays.Clear();
			for (int i = 0; _isOpen && i < items.Count; i++)
			{
				GameObject displayObject = new GameObject(items[i].name);
				displayObject.layer = LayerMask.NameToLayer("Input");
				displayObject.transform.parent = transform;
				displayObject.AddComponent<SpriteRenderer>();
				displayObject.AddComponent<BoxCollider2D>().isTrigger = true;
				InventoryDisplayItem display = displayObject.AddComponent<InventoryDisplayItem>();
				GameObject cursorObject = new GameObject("Cursor");
				cursorObject.transform.parent = displayObject.transform;
				cursorObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				display.cursor = cursorObject.AddComponent<SpriteRenderer>();
				display.cursor.sprite = Resources.Load<Sprite>("Art/Selection");
				display.SetItemAndPos(items[i], i);
				display.SetPosX(1.2f * (i + 1));
				_displays.Add(display);
			}

			ShowSelection();
		}

		private void ShowSelection()
		{
			foreach (InventoryDisplayItem display in _displays)
			{
				display.ShowCursor(items[display.index] == selectedItem);
			}
		}
	}
}
