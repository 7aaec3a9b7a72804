namespace Games.Game18
{
    /// <summary>A step of the path; its value indexes the arrow sprites and the voice clips.</summary>
    public enum ArrowType { UP, RIGHT, DOWN, LEFT }
}
