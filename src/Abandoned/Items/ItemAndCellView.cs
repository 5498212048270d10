/*
 * Pairs an item icon with its cell view for one inventory Cell, keeping icon visibility, the
 * quantity display and drag feedback in step with what the cell holds. Initialize must run before
 * the other methods, because they all read the stored cell; it parents both views, gives the icon
 * the cell's rect to return to, and subscribes the drag component to the signals. The Active
 * setter switches the icon object and the cell view together.
 */
using UnityEngine;

namespace Abandoned.Items
{
    public class ItemAndCellView : IOnDragging
    {
        Cell _cell;
        readonly ItemView _itemView;
        readonly CellView _cellView;
        readonly DragAndDrop _dragAndDrop;
        readonly ItemDataBase _itemDataBase;

        /// <summary>
        /// The getter reports the icon's hierarchy state; setting true reactivates the cell view
        /// with the cell's current quantity, and setting false deactivates it.
        /// </summary>
        public bool Active { get { return _itemView.gameObject.activeInHierarchy; } private set { _itemView.gameObject.SetActive(value); if (value) _cellView.Activate(_cell.Quantity); else _cellView.Deactivate(); } }

        public ItemAndCellView(ItemView itemView, CellView cellView, ItemDataBase itemDataBase)
        {
            _itemView = itemView;
            _dragAndDrop = _itemView.GetComponent<DragAndDrop>();
            _cellView = cellView;
            _itemDataBase = itemDataBase;
        }

        public void Initialize(Transform transform, Cell cell, DragAndDropSignals dragAndDropSignals)
        {
            _cell = cell;

            _itemView.UnderTransform(transform);
            _cellView.UnderTransform(transform, cell.IsKey);
            
            // The icon stores the cell view's RectTransform as the target that Reposition moves it
            // back to.
            _itemView.Initialize(_cellView.GetComponent<RectTransform>());
            _dragAndDrop.Listen(dragAndDropSignals);
        }

        public void Set(Vector2 position)
        {
            // Places the icon at the screen point of a world position, then Refresh decides
            // whether it stays visible for the cell's contents.
            _cellView.Activate(_cell.Quantity);
            _itemView.Set(position);
            Active = true;
            Refresh();
        }
        
        /// <summary>
        /// An empty cell hides both the icon and the cell; a filled one shows them.
        /// </summary>
        public void Refresh()
        {
            if (_cell.IsEmpty())
            {
                _itemView.RefreshEmpty();
                _cellView.Deactivate();
                Active = false;
            }
            else
            {
                // The sprite is looked up in the item database by the cell's Thing.
                _itemView.RefreshNotEmpty(_itemDataBase.Get(_cell.Thing).sprite);
                Active = true;
            }
        }

        public void Reposition()
        {
            _itemView.Reposition();
            _cellView.Activate(_cell.Quantity);
        }

        public void OnDragging(Vector2 position)
        {
            // While the cell is marked selected, any drag update ends the drag at once and sends
            // the icon back to its cell.
            if (_cell.Selected) OnEndDragging();
        }
        
        public bool OnMouse => true;
        public void OnStartDragging()
        {
            // The icon is enlarged and drawn above its siblings; with raycasts off it stops
            // blocking pointer hits on whatever lies under it while it is dragged.
            _itemView.Select();
            _itemView.OnFront();
            _itemView.DisableRaycast();
        }
        public void OnEndDragging()
        {
            _itemView.Deselect();
            _itemView.EnableRaycast();
            // After a drop the icon glides back to its cell, and the quantity display is
            // refreshed.
            Reposition();
        }
    }

}
