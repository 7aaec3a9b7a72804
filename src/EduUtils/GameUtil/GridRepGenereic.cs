using EduUtils.Common;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>A grid of cells, row by row, as the scene holds it.</summary>
    public class GridRepGenereic<TCell, TRow> : MonoBehaviour where TRow : MultiDimensionalArray<TCell>
    {
        public TRow[] grid;

        public int Length => grid.Length;

        public TRow this[int row] => grid[row];
    }
}
