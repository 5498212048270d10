using Abandoned.Cola;
using System.Collections.Generic;
using UnityEngine;

namespace FenleZo.Abandoned.Puzzles
{
    /// <summary>
    /// Класс головоломки вырисовывания формы.
    /// </summary>
    public class Htf01Puzzle : AbstractValue
    {
        /// <summary>
        /// Сколько правильных блоков нужно выделить.
        /// </summary>
        [Header("General")]
        public int correctTilesCount = 4;

        /// <summary>
        /// Решена ли головоломка.
        /// </summary>
        public double value;

        /// <summary>
        /// 1 means solved; any other value means unsolved.
        /// </summary>
        public override double Value { 
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Список правильных блоков, которые уже были нажаты.
        /// </summary>
        private Dictionary<int,bool> correctTiles;

        // Start is called before the first frame update
        void Start()
        {
            correctTiles = new Dictionary<int, bool>();
            // A solved puzzle is not rechecked. Otherwise a correctTilesCount of 0 or less marks
            // it solved at once.
            if (value != 1)
            {
                CheckResult();
            }
        }

        /// <summary>
        /// Вызывается при нажатии на правильный блок.
        /// </summary>
        /// <param name="id">Идентификатор блока.</param>
        public void CorrectTilePressed(int id)
        {
            // Repeated presses of the same tile count once. With correctTilesCount 4, ids 3, 7, 7,
            // 9, 12 solve it on 12.
            if (correctTiles.ContainsKey(id))
            {
                return;
            }
            correctTiles.Add(id, true);
            CheckResult();
        }

        /// <summary>
        /// Вызывается при нажатии на неправильный блок.
        /// </summary>
        public void WrongTilePressed()
        {
            // A wrong tile discards all progress, but a solved puzzle stays solved because
            // CheckResult never resets value.
            correctTiles.Clear();
            CheckResult();
        }

        /// <summary>
        /// Проверяет, не была ли решена головоломка.
        /// </summary>
        private void CheckResult()
        {
            if (correctTiles.Keys.Count >= correctTilesCount)
            {
                value = 1;
            }
        }

    }
}
