/*
 * Shows or hides one cell's visuals inside its parent's Container child, and keeps hidden cells
 * grouped at one end of the sibling order.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Abandoned.Items
{
	public class CellView : MonoBehaviour
	{
		private RectTransform _cell;
		private Text _label;
		private bool _isKey = false;

		public void Activate(int quantity = 0)
		{
			_cell.gameObject.SetActive(true);
			// The label is blank for 0 or 1 and shows the number from 2 up, so 5 shows "5".
			_label.text = quantity < 2 ? string.Empty : quantity.ToString();
            _label.gameObject.SetActive(true);
		}

		public void Deactivate()
		{
			_cell.gameObject.SetActive(false);

            // Key cells, and regular cells when IsInverseOrder is set, go first. This matches the
            // reversed child order InventoryController gives those containers.
            if (_isKey)
				_cell.SetAsFirstSibling();
			else if (InventoryView.IsInverseOrder)
				_cell.SetAsFirstSibling();
			else
				_cell.SetAsLastSibling();
		}

		public void UnderTransform(Transform parent, bool isKey = false)
		{
			_isKey = isKey;

			transform.SetParent(parent.Find("Container"), false);

			// _cell and _label are set only here, so UnderTransform must run before Activate or
			// Deactivate.
			_cell = GetComponent<RectTransform>();
			_label = GetComponentInChildren<Text>();
		}
	}
}
