/// <summary>
/// Reward state ordered from not claimable (0) to claimable (1) to claimed (2).
/// </summary>
public enum RewardState
{
    disableGet = 0,
    canGet = 1,
    isGet = 2,
}
