/*
 * Fight outcomes are 0–2, and MAX = 3 is the number of outcomes, usable as an exclusive bound.
 */
namespace GameServer.ShareModel
{
    public enum FightResultType
    {
        LOSE = 0,
        WIN = 1,
        DRAW = 2,
        MAX = 3,
    }
}
