/*
 * Moves a cursor over a grid of locations with wrap-around on both axes and teleports to the
 * selected cell. It then marks the screen as opened in openedValue, which is reset to 0 every time
 * the component is enabled. TransitionManager is supplied through Zenject injection.
 */
using Abandoned;
using Abandoned.Cola;
using Abandoned.Controllers;
using FenleZo.Abandoned.Model.Managers;
using UnityEngine;
using Zenject;

namespace FenleZo.Chambers
{
    public class Logic14 : MonoBehaviour
    {
        [Header("Screen opened")]
        public AbstractValue openedValue;

        [Header("Coordinates")]
        public int x;
        /// <summary>
        /// Row index into locationRows. Up increases it and Down decreases it.
        /// </summary>
        public int y;

        [Header("Locations")]
        public LocationsRow[] locationRows;

        [Inject]
        TransitionManager transitionManager;

        void OnEnable()
        {
            openedValue.Value = 0;
        }

        void Start()
        {

        }

        public void Left()
        {
            x--;
            if(x < 0)
            {
                // Wraps to the last column. With 4 cells, Left from 0 gives 3.
                x = locationRows[0].cells.Length - 1;
            }
        }

        public void Right()
        {
            x++;
            // Wraps to the first column. With 4 cells, Right from 3 gives 0.
            if(x > locationRows[0].cells.Length - 1)
            {
                x = 0;
            }
        }

        public void Down()
        {
            y--;
            if(y < 0)
            {
                // Wraps to the top row. With 3 rows, Down from 0 gives 2.
                y = locationRows.Length - 1;
            }
        }

        public void Up()
        {
            y++;
            if (y > locationRows.Length - 1)
            {
                y = 0;
            }
        }

        public void OpenScreen()
        {
            // Teleports to the identifier of the current cell with a null first argument, then
            // sets openedValue to 1.
            transitionManager.Translate(null, locationRows[y].cells[x].identifier, TransitionType.Teleportation);
            openedValue.Value = 1;
        }

        [System.Serializable]
        public class LocationsRow
        {
            public Location[] cells;
        }
    }
}
