//小船漂动方向,RLGT为方向数
public enum BoatMoveState
{
    /// <summary>
    /// Valid directions run from 0 to 3.
    /// </summary>
    Left = 0,
    Up = 1,
    Right = 2,
    Down = 3,
    /// <summary>
    /// Not a direction itself: this is the count of the four directions above.
    /// </summary>
    RLGT = 4,
}
