/*
 * Holds one tournament summary read from a SmartFoxServer object; UpdateObject copies each named
 * key into a read-only property, so the values change only when it runs again.
 */
using TaldaRio.Extensions;

public class Tournament : SFSObjectWrapper<Tournament>
{
    public string Name { get; private set; }
    public long RemainingTime { get; private set; }
    public int Players { get; private set; }
    public long Pot { get; private set; }
    public int MinLevel { get; private set; }
    public int MaxLevel { get; private set; }
    public int MinToEnter { get; private set; }
    public int PrizesNumber { get; private set; }
    public long LastUpdate { get; private set; }

    public Tournament(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        // Name and Pot are read without a fallback argument, unlike the other keys.
        Name = rawObj.GetUtfString("name");
        RemainingTime = rawObj.GetLong("remainingTime", 0L);
        Players = rawObj.GetInt("players", 0);
        Pot = rawObj.GetLong("pot");
        MinLevel = rawObj.GetInt("minLevel", 0);
        MaxLevel = rawObj.GetInt("maxLevel", 0);
        MinToEnter = rawObj.GetInt("minToEnter", 0);
        PrizesNumber = rawObj.GetInt("prizesNumber", 0);
        LastUpdate = rawObj.GetLong("lastUpdate", 0L);
    }
}
