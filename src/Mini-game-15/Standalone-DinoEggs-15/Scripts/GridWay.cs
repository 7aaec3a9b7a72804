/*
 * Keeps a level's WayCells in a serializable grid, plus the ordered list of cells that form its
 * path. In edit mode, ticking resetGrid clears every cell's path flag once and then unticks
 * itself.
 */
using Games.Game18;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Games.Game18
{
    [Serializable]
    public class GridWayCellArray : EduUtils.Common.MultiDimensionalArray<WayCell>
    {
        public GridWayCellArray(int size) : base(size)
        {
        }
    }
    public class GridWay : EduUtils.GameUtil.GridRepGenereic<WayCell,GridWayCellArray>
    {
        /// <summary>
        /// The path in walking order: SeasonsGame starts at index 0 and places the season beside
        /// the last entry.
        /// </summary>
        public List<WayCell> wayCells;

        public bool resetGrid = false;

        public void Update()
        {
            if (!Application.isPlaying)
            {
                if (resetGrid)
                {
                    resetGrid = false;
                    for (int i = 0; i < grid.Length; i++)
                    {
                        for (int j = 0; j < grid[i].elements.Length; j++)
                        {
                            grid[i][j].isWayCell = false;
                        }
                    }
                }
            }
        }
    }
}
