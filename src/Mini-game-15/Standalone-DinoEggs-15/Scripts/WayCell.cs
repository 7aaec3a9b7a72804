/*
 * A path cell whose used, exit and path flags and arrow type SeasonsGame reads, plus a click
 * source typed to WayCell.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;

namespace Games.Game18
{
    [ExecuteInEditMode]
    public class WayCell : ObjectSequence
    {
        public bool used = false;

        public bool isExitCell = false;

        public bool isWayCell = false;

        public ArrowType cellArrowType; 
    }
    public class WayCellMouseEventSystem : GenericMouseEvent<WayCell>
    {
    }
}
