/// <summary>
/// Four work states; Locked is zero, so a default value reads as Locked.
/// </summary>
public enum WorkState
{
    Locked = 0,
    Working = 1,
    Finish = 2,
    Empty = 3,
}
