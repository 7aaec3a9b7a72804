/*
 * Builds the seasons scene: the character and season sequences, the asked arrow, an arrow prefab
 * and three grid levels. Each level is a GridWay of 3 rows by 5 columns of WayCell sequences. The
 * cells on that level's path are flagged, given the arrow of the step into them and listed in path
 * order in wayCells. All levels start inactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using Games.Game18;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>SeasonsGame's scene: three grid levels (3 rows by 5 columns, Level{n}/Cell{row}_{column}) each with its path.</summary>
    public static class Game18
    {
        /// <summary>
        /// Same order as the clips: up, right, down, left.
        /// </summary>
        private static readonly string[] arrows = { "Up", "Right", "Down", "Left" };
        private static readonly string[] seasons = { "Winter", "Spring", "Summer", "Autumn" };

        // each path from the first column to the last: its cells (row, column)
        private static readonly (int, int)[][] paths =
        {
            new[] { (1, 0), (1, 1), (0, 1), (0, 2), (0, 3), (0, 4) },
            new[] { (0, 0), (0, 1), (1, 1), (2, 1), (2, 2), (2, 3), (1, 3), (1, 4) },
            new[] { (2, 0), (2, 1), (2, 2), (1, 2), (1, 3), (1, 4) },
        };

        public static Func<GameResult> Build()
        {
            SeasonsGame game = Add<SeasonsGame>("SeasonsGame");
            game.character = Seq("Character", null, -7, 0, seasons);
            game.seasonSequence = Seq("Season", null, 7, 0, seasons);
            game.Clips = Clips("up", "right", "down", "left");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            game.arrowPrefab = Prefab(Seq("Arrow", null, 0, 0, arrows));
            game.arrow = Seq("AskedArrow", null, 0, 4, arrows);
            game.relistenButton = Obj("Relisten", null, -7, -4);
            game.gridWayLevels = Row(paths.Length, i => Level("Level" + (i + 1), paths[i]));
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }

        private static GridWay Level(string name, (int row, int column)[] path)
        {
            GridWay level = Add<GridWay>(name);
            level.grid = Row(3, r =>
            {
                var row = new GridWayCellArray(5);
                // Cell{r}_{c} sits at x = -4 + 2c and y = 2 - 2r, so row 0 is the top row at y = 2
                // and column 4 is at x = 4.
                for (int c = 0; c < 5; c++) row[c] = Seq<WayCell>($"Cell{r}_{c}", level.gameObject, -4 + c * 2, 2 - r * 2, "Free", "Marked");
                return row;
            });
            level.wayCells = new List<WayCell>();
            for (int i = 0; i < path.Length; i++)
            {
                // The level's cells are looked up row first, then column.
                WayCell cell = level[path[i].row][path[i].column];
                cell.isWayCell = true;
                // the arrow of a cell is the step that comes into it; the first comes in from the left
                (int dr, int dc) = i == 0 ? (0, 1) : (path[i].row - path[i - 1].row, path[i].column - path[i - 1].column);
                // Rows are tested before columns, and dr = dc = 0 would fall through to LEFT. The
                // paths contain only single steps.
                cell.cellArrowType = dr < 0 ? ArrowType.UP : dr > 0 ? ArrowType.DOWN : dc > 0 ? ArrowType.RIGHT : ArrowType.LEFT;
                level.wayCells.Add(cell);
            }
            // GameObject.Find, which Program's click uses, finds only active objects, so no cell
            // can be clicked by path while its level is inactive.
            level.gameObject.SetActive(false);
            return level;
        }
    }
}
