/*
 * Kinds of balance question; a test uses this to set the right pan's glass count.
 */
namespace Games.Game12
{
    public enum QuestionType { ANGLE_LEFT, ANGLE_RIGHT, EQUILIBRIUM }
}
